/*
 * Single-bullet primary fire whose speed builds with a streak count kept on the body's
 * JallatixDataScript. Each entry reads the count, raises it up to 10, and fires a
 * Projectiles.cheese projectile that carries the new count as its damage value. It then divides
 * windup and total time by a rate that grows with attack speed and the count. After the windup,
 * FireGun takes the next of four fire points from the shared barrel counter and fires one bullet
 * on the authority; the state returns to main once Duration has passed.
 */
using EntityStates;
using BelnoTra.Modules;
using RoR2;
using RoR2.Projectile;
using System;
using UnityEngine;

namespace BelnoTra.SkillStates
{
    /// <summary>
    /// Primary shot. Each entry fires one bullet and raises a stack count kept on
    /// JallatixDataScript, so later shots in a streak wind up and recover faster.
    /// </summary>
    internal class JallatixScattergun : EntityStates.BaseSkillState
    {
        /// <summary>
        /// Base times in seconds, before OnEnter divides them by the speed rate.
        /// </summary>
        private float Duration = 0.4f;
        private float Windup = 0.1f;
        private bool hasFired = false;
        private float chargePercent = 0;
        private System.Random rand = new System.Random();
        private float deviationMultiplier = 0.05f;
        private int Buffcount = 1;
        private float DamageCoef = 1.5f;
        private string muzzleString;
        private bool Finished = false;
        private float maxBuff = 4;

        private Animator animator;

        private Transform modelTransform;
        private ChildLocator component;
        private float range = 50;

        private GameObject muzzleFlash;
        private GameObject impactFlash;
        private string FPoint;
        private JallatixDataScript dataScript;
        private Transform muzzleTransform;
        private Transform muzzleVfxTransform;
        private bool hasDashed = false;

        /// <summary>
        /// Barrel is incremented before the modulo, so shots go FirePoint1, 2, 3, 4 and repeat. The
        /// counter lives on JallatixDataScript, so it carries across state instances.
        /// </summary>
        public void FireGun()
        {
            dataScript.Barrel++;
            int i = dataScript.Barrel % 4;

            switch (i)
            {
                case 0:
                    FPoint = "FirePoint4";
                    break;
                case 1:
                    FPoint = "FirePoint1";
                    break;
                case 2:
                    FPoint = "FirePoint2";
                    break;
                case 3:
                    FPoint = "FirePoint3";
                    break;
            }

            Transform firePoint = component.FindChild(FPoint);

            // Sound and muzzle flash play on every peer; the bullet and spread bloom only on the
            // authority.
            Util.PlaySound(EntityStates.ClayBruiser.Weapon.MinigunFire.fireSound, firePoint.gameObject);
            EffectManager.SimpleMuzzleFlash(EntityStates.Wisp1Monster.FireEmbers.effectPrefab, this.gameObject, FPoint, true);
            this.muzzleTransform = firePoint;

            if (base.isAuthority)
            {
                base.characterBody.AddSpreadBloom(1.5f);
                Ray aimRay = base.GetAimRay();
                Vector3 origin = aimRay.origin;
                // Adding and then removing origin leaves aim direction plus offset. Each axis gets
                // up to ±0.015 of random offset before normalizing, a spread of roughly 0.015
                // radians, applied here because the bullet's own spread is zero.
                Vector3 vector = origin;
                vector += aimRay.direction;
                float maxOffset = 0.015f;
                Vector3 offset = new Vector3(UnityEngine.Random.Range(-maxOffset, maxOffset),UnityEngine.Random.Range(-maxOffset, maxOffset),UnityEngine.Random.Range(-maxOffset, maxOffset));
                vector += offset;
                vector -= origin;
                vector = vector.normalized;
                // Damage is 1.5 × damage stat with default falloff over 50 units; the bullet
                // starts at the fire point, not at the aim origin.
                new BulletAttack
                {
                    bulletCount = 1U,
                    aimVector = vector,
                    origin = firePoint.position,
                    damage = DamageCoef * damageStat,
                    damageColorIndex = DamageColorIndex.Default,
                    damageType = DamageType.Generic,
                    falloffModel = BulletAttack.FalloffModel.DefaultBullet,
                    maxDistance = range,
                    force = Shoot.force,
                    hitMask = LayerIndex.CommonMasks.bullet,
                    minSpread = 0f,
                    maxSpread = 0f,
                    isCrit = RollCrit(),
                    owner = base.gameObject,
                    muzzleName = FPoint,
                    smartCollision = false,
                    procChainMask = default(ProcChainMask),
                    procCoefficient = 0.5f,
                    radius = 0.75f,
                    sniper = false,
                    stopperMask = LayerIndex.CommonMasks.bullet,
                    weapon = null,
                    tracerEffectPrefab = EntityStates.ClayBruiser.Weapon.MinigunFire.bulletTracerEffectPrefab,
                    spreadPitchScale = 0f,
                    spreadYawScale = 0f,
                    queryTriggerInteraction = QueryTriggerInteraction.UseGlobal,
                    hitEffectPrefab = EntityStates.ClayBruiser.Weapon.MinigunFire.bulletHitEffectPrefab,
                }.Fire();
            }
        }


        public void AddBuff(int bulletCount)
        {
            Log.Debug("In Add Buffs");
            // Only the authority fires the projectile. It spawns at (0, 0, -100) with an all-zero
            // rotation, and its damage argument is the stack count clamped to 1..10.
            if (base.isAuthority)
            {
                ProjectileManager.instance.FireProjectile(
                    BelnoTra.Modules.Projectiles.cheese,
                    new Vector3(0, 0, -100),
                    new Quaternion(0, 0, 0, 0),
                    base.gameObject,
                    Mathf.Clamp(bulletCount, 1, 10),
                    0f,
                    false,
                    DamageColorIndex.Default,
                    null,
                    -1f,
                    null);
            }
            Log.Debug("Out of Add Buffs");
        }

        public float Interpolate(float a, float b, float time)
        {
            // Linear blend: time 0 gives a, time 1 gives b, 0.5 gives their midpoint.
            return b * time + a * (1.0f - time);
        }

        public override void OnEnter()
        {
            base.OnEnter();
            float MinimumAnimationSpeed = 2 * this.attackSpeedStat;
            float MaxAnimationSpeed = 4 * this.attackSpeedStat;

            dataScript = base.GetComponent<JallatixDataScript>();
            
            // Buffcount is the count before this shot, raised to at least 1; the stored count then
            // grows by one up to 10, so a long streak reaches Buffcount 10.
            Buffcount = Mathf.Clamp(dataScript.BulletCount, 1, dataScript.BulletCount);
            if (dataScript.BulletCount < 10)
                dataScript.BulletCount++;

            dataScript.pause = true;
            AddBuff(dataScript.BulletCount);

            // Rate = blend of 2 × and 4 × attack speed by Buffcount / 10. At attack speed 1,
            // Buffcount 1 gives 2.2, so Duration 0.4 becomes about 0.18 s and Windup about 0.045
            // s; Buffcount 10 gives 4, so 0.1 s and 0.025 s.
            Duration /= Interpolate(MinimumAnimationSpeed, MaxAnimationSpeed, (Buffcount / 10f));
            Windup /= Interpolate(MinimumAnimationSpeed, MaxAnimationSpeed, (Buffcount / 10f));
            deviationMultiplier /= Buffcount + 1;
            base.characterBody.SetAimTimer(2f);
            muzzleString = "Muzzle";
            animator = GetModelAnimator();
            base.StartAimMode(1f + Duration, false);
            base.characterBody.outOfCombatStopwatch = 0f;

            animator.SetBool("attacking", true);
            modelTransform = GetModelTransform();
            component = modelTransform.GetComponent<ChildLocator>();

            if (EntityStates.Commando.CommandoWeapon.FireShrapnel.effectPrefab != null)
            {
                muzzleFlash = EntityStates.Commando.CommandoWeapon.FireShrapnel.effectPrefab;
                // The prefab is shared, so it is shrunk once per process, under Shoot's flag.
                if (!Shoot.muzzleFlashScaled)
                {
                    muzzleFlash.transform.localScale *= 0.05f;
                    Shoot.muzzleFlashScaled = true;
                }
            }
            if (EntityStates.Commando.CommandoWeapon.FireBarrage.hitEffectPrefab != null)
            {
                impactFlash = EntityStates.Commando.CommandoWeapon.FireBarrage.hitEffectPrefab;
                impactFlash.transform.localScale *= 1f;
            }
        }

        public override void FixedUpdate()
        {
            base.FixedUpdate();
            // Records any skill3 press during the shot; OnExit only logs it.
            if (base.inputBank.skill3.down)
                hasDashed = true;
            // The bullet fires on the first tick at or after Windup; the exit check runs only on
            // later ticks, so the state lasts at least one tick past the shot.
            if (this.fixedAge >= Windup)
            {
                if (this.hasFired == false)
                {
                    FireGun();
                    this.hasFired = true;
                }
                else
                {
                    if (base.fixedAge >= this.Duration)
                    {
                        Finished = true;
                        this.outer.SetNextStateToMain();
                        return;
                    }
                }
            }
        }

        public override void OnExit()
        {
            // A shot ended early by interruption, or one with a dash press, is logged for
            // debugging.
            if (!Finished || hasDashed)
            {
                Log.Debug("Has dashed");
            }
            if (muzzleVfxTransform)
            {
                Destroy(muzzleVfxTransform.gameObject);
                muzzleVfxTransform = null;
            }
            base.OnExit();
        }


        public override InterruptPriority GetMinimumInterruptPriority()
        {
            // Skill priority or higher can interrupt the shot.
            return InterruptPriority.Skill;
        }
    }
}
