using System;
using EntityStates;
using UnityEngine;
using RoR2;
using UnityEngine.Networking;
using UnityEngine.AddressableAssets;
using BelnoTra;
namespace BelnoTra.SkillStates
{
    /// <summary>
    /// Single delayed shot. Each shot in a row raises the stored bullet count, which shortens the
    /// next shot's windup and duration.
    /// </summary>
    internal class JallatixScattergun : BaseSkillState
    {
        private string muzzleString;

        private Animator animator;

        private Transform modelTransform;

        private ChildLocator component;

        private GameObject muzzleFlash;

        private GameObject impactFlash;

        private string FPoint;

        private Modules.JallatixDataScript MD;

        private Transform muzzleTransform;

        private Transform muzzleVfxTransform;
        public void FireGun()
        {
            this.MD.Barrel++;
            // The barrel counter lives on the shared data component, so the rotation continues
            // across separate shots.
            int num = this.MD.Barrel % 4;
            switch (num)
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
            Transform modelTransform = component.FindChild(FPoint);
            Util.PlaySound(EntityStates.ClayBruiser.Weapon.MinigunFire.fireSound, modelTransform.gameObject);
            EffectManager.SimpleMuzzleFlash(EntityStates.Wisp1Monster.FireEmbers.effectPrefab, base.gameObject, FPoint, true);
            muzzleTransform = modelTransform;
            if (base.isAuthority)
            {
                base.characterBody.AddSpreadBloom(1.5f);
                Ray aimRay = base.GetAimRay();
                Vector3 origin = aimRay.origin;
                Vector3 vector = origin;
                vector += aimRay.direction;
                float num2 = .015f;
                // The shot direction is jittered by up to 0.015 on each axis, then renormalised.
                vector += new Vector3(UnityEngine.Random.Range(-num2, num2), UnityEngine.Random.Range(-num2, num2), UnityEngine.Random.Range(-num2, num2));
                vector -= origin;
                vector = vector.normalized;
                new BulletAttack
                {
                    bulletCount = 1u,
                    aimVector = vector,
                    origin = modelTransform.position,
                    damage = DamageCoef * damageStat,
                    damageColorIndex = DamageColorIndex.Default,
                    damageType = DamageType.Generic,
                    falloffModel = BulletAttack.FalloffModel.DefaultBullet,
                    maxDistance = range,
                    force = Shoot.force,
                    hitMask = LayerIndex.CommonMasks.bullet,
                    minSpread = 0f,
                    maxSpread = 0,
                    isCrit = base.RollCrit(),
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
                    hitEffectPrefab = EntityStates.ClayBruiser.Weapon.MinigunFire.bulletHitEffectPrefab
                }.Fire();
            }
        }
        public void AddBuff(int bulletCount)
        {
            Log.Debug("In Add Buffs");
            if (base.isAuthority)
            {
                // The stack count is clamped to 1–10.
                RoR2.Projectile.ProjectileManager.instance.FireProjectile(BelnoTra.Modules.Projectiles.cheese, new Vector3(0, 0, -100), new Quaternion(0f, 0f, 0f, 0f), base.gameObject, Mathf.Clamp(bulletCount,1,10), 0, false, DamageColorIndex.Default);
            }
            Log.Debug("Out of Add Buffs");
        }
        public float Interpolate(float a, float b, float time)
        {
            return b * time + a * (1 - time);
        }
        float Duration = 0.4f;
        float Windup = 0.1f;
        bool hasFired = false;
        float chargePercent;
        System.Random rand = new System.Random();
        float deviationMultiplier = 0.05f;
        int Buffcount = 1;
        private float DamageCoef = 1.5f;
        bool Finished = false;
        float maxBuff = 4f;
        private bool hasDashed = false;
        private float range = 50;
        public override void OnEnter()
        {
            base.OnEnter();
            // The speed-up factor runs from 2x to 4x attack speed as the count grows.
            float Min = 2f * attackSpeedStat;
            float Max = 4f * attackSpeedStat;
            MD = base.GetComponent<Modules.JallatixDataScript>();
            // The clamp only raises values below 1. Buffcount is the count before this shot's
            // increment.
            Buffcount = Mathf.Clamp(MD.BulletCount, 1, MD.BulletCount);
            // The bullet count is capped at 10.
            if (MD.BulletCount < 10)
                MD.BulletCount++;
            MD.pause = true;
            AddBuff(MD.BulletCount);
            // Buffcount 1 divides by 2.2, giving a 0.4 s duration of about 0.18 s. Buffcount 10
            // divides by 4, giving 0.1 s.
            Duration /= Interpolate(Min, Max, Buffcount / 10f);
            Windup /= Interpolate(Min, Max, Buffcount / 10f);
            deviationMultiplier /= (Buffcount + 1);
            
            base.characterBody.SetAimTimer(2f);
            muzzleString = "Muzzle";
            animator = base.GetModelAnimator();
            base.StartAimMode(1f + Duration, false);
            base.characterBody.outOfCombatStopwatch = 0f;
            animator.SetBool("attacking", true);
            modelTransform = base.GetModelTransform();
            component = modelTransform.GetComponent<ChildLocator>();
            muzzleFlash = EntityStates.Commando.CommandoWeapon.FireShrapnel.effectPrefab;
            // This scales the shared prefab, so the shrink builds up each time the state is
            // entered.
            muzzleFlash.transform.localScale *= 0.05f;
            impactFlash = EntityStates.Commando.CommandoWeapon.FireBarrage.hitEffectPrefab;
            impactFlash.transform.localScale *= 1f;
            
            
            
        }
        public override void FixedUpdate()
        {
            base.FixedUpdate();
            if (inputBank.skill3.down)
                hasDashed = true;
            //Gun is a delayed shot semi auto
            if (base.fixedAge >= Windup)
            {
                if (!hasFired)
                {
                    FireGun();
                    hasFired = true;
                }
                else
                if (base.fixedAge >= Duration)
                {
                    Finished = true;
                    this.outer.SetNextStateToMain();
                }
            }
            return;
        }
        public override void OnExit()
        {
            if (!Finished || hasDashed)
            {

                Log.Debug("Has dashed");
            }
            if ((bool)this.muzzleVfxTransform)
            {
                EntityState.Destroy(this.muzzleVfxTransform.gameObject);
                this.muzzleVfxTransform = null;
            }
            base.OnExit();
            return;
        }
        public override InterruptPriority GetMinimumInterruptPriority()
        {
            return InterruptPriority.Skill;
        }
    }
}
