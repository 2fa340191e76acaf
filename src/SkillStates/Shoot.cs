/*
 * Charges and then fires a four-shot volley. Each physics tick sets chargePercent to the elapsed
 * fraction of duration (0.5 s divided by attack speed) and shows it as spread bloom. Once the
 * primary input is no longer held, or duration has passed, each following tick calls Fire for the
 * next of four child fire points, and after the fourth the state returns to main. Charge raises
 * each bullet's damage and shrinks its random aim jitter.
 */
using EntityStates;
using BelnoTra.Modules;
using RoR2;
using RoR2.Skills;
using UnityEngine;

namespace BelnoTra.SkillStates
{
    public class Shoot : BaseSkillState
    {
        private Transform modelTransform;
        private ChildLocator component;

        protected Animator animator;
        private float damageMult = 1;
        private bool released = false;
        /// <summary>
        /// Counts which fire point shoots next, 1 to 4; after the fourth it is 5 and no case
        /// matches.
        /// </summary>
        private float i = 1;
        public static float damageCoefficient = 2.0833333f;
        public static float procCoefficient = 2.5f;
        public static float baseDuration = 0.5f;
        public static float force = 0f;
        public static float recoil = 3f;
        public static float range = 80f;
        public static GameObject tracerEffectPrefab = LegacyResourcesAPI.Load<GameObject>("Prefabs/Effects/Tracers/TracerGoldGat");

        internal static bool muzzleFlashScaled;

        private float duration;
        private float fireTime;
        private bool hasFired;
        private string muzzleString;

        private uint enterSoundID;

        private GameObject muzzleFlash;
        private GameObject impactFlash;

        public override void OnEnter()
        {
            base.OnEnter();
            // For example, at attack speed 2 duration is 0.25 s, so full charge comes after 0.25
            // s.
            this.duration = Shoot.baseDuration / this.attackSpeedStat;

            base.characterBody.SetAimTimer(2f);
            this.muzzleString = "Muzzle";
            this.animator = base.GetModelAnimator();

            base.StartAimMode(0.5f + this.duration, false);
            base.characterBody.outOfCombatStopwatch = 0f;

            this.animator.SetBool("attacking", true);
            this.modelTransform = base.GetModelTransform();
            this.component = this.modelTransform.GetComponent<ChildLocator>();

            this.muzzleFlash = EntityStates.Commando.CommandoWeapon.FireShrapnel.effectPrefab;
            // The borrowed prefab itself is scaled, which changes every later spawn of it and
            // would compound on each cast, so the static flag limits it to one shrink while the
            // program runs.
            if (!muzzleFlashScaled)
            {
                this.muzzleFlash.transform.localScale *= 0.05f;
                muzzleFlashScaled = true;
            }
            this.impactFlash = EntityStates.Commando.CommandoWeapon.FireBarrage.hitEffectPrefab;
            this.impactFlash.transform.localScale *= 1f;
        }

        /// <summary>
        /// Read by Fire for damage and jitter, so FixedUpdate updates it before calling Fire.
        /// </summary>
        private float chargePercent = 0;

        public override void OnExit()
        {
            // Clears the bloom that FixedUpdate set from the charge, and the GunCharge animator
            // value.
            base.characterBody.SetSpreadBloom(0, true);
            this.animator.SetFloat("GunCharge", 0);
            base.OnExit();
        }

        private System.Random rand = new System.Random();

        float deviationMultiplier = 0.25f;

        void Fire(string FPoint)
        {
            if (!hasFired)
            {
                Transform muzzle = this.component.FindChild(FPoint);
                base.characterBody.AddSpreadBloom(1.5f);

                // Spawned before the authority check, so this runs wherever the state runs; the
                // true argument asks EffectManager to transmit the effect.
                EffectManager.SimpleEffect(muzzleFlash, muzzle.transform.position, muzzle.transform.rotation, true);
                if (base.isAuthority)
                {
                    Ray aimRay = base.GetAimRay();
                    // vector is the ray's end at 80 units; point becomes the first world, default
                    // or entityPrecise hit along the ray, or stays at that end.
                    Vector3 vector = aimRay.origin + aimRay.direction * Shoot.range;
                    Vector3 point = vector;
                    RaycastHit raycastHit;
                    if (Physics.Raycast(aimRay, out raycastHit, Shoot.range, LayerIndex.world.mask | LayerIndex.defaultLayer.mask | LayerIndex.entityPrecise.mask))
                    {
                        point = raycastHit.point;
                    }


                    Vector3 deviation = Vector3.zero;
                    // Full charge gives the largest per-axis offset, but "deviation *=" below scales it
                    // by (1 - chargePercent), which cancels it to zero.
                    for (int vi = 0; vi < 3; vi++) if (rand.NextDouble() > 0.5) deviation[vi] = chargePercent * deviationMultiplier; else deviation[vi] = chargePercent * -deviationMultiplier;
                    // When the aim hit is no farther from the camera than the muzzle, direction
                    // is built from the far end of the ray instead, so it does not point backward.
                    float distanceAim = Vector3.Distance(point, aimRay.origin);
                    float eDistance = Vector3.Distance(muzzle.position, aimRay.origin);
                    deviation *= Vector3.Distance(muzzle.transform.position, point) * (1 - chargePercent);

                    Vector3 direction = (muzzle.position - (point + deviation)) / Shoot.range;
                    if (distanceAim <= eDistance)
                    {
                        direction = (aimRay.origin - (vector + deviation)) / Shoot.range;
                    }
                    aimRay = this.GetAimRay();
                    Vector3 origin = aimRay.origin;
                    Vector3 normalized = origin;
                    normalized += aimRay.direction;
                    // Jitter: the origin added above and removed below leaves the aim direction
                    // plus a uniform offset up to deviationMax per axis, then normalized; at
                    // charge 0 that is ±0.05, at 0.5 it is ±0.025, and at full charge there is
                    // none.
                    float deviationMax = 0.05f * (1 - chargePercent);
                    normalized += new Vector3(UnityEngine.Random.Range(-deviationMax, deviationMax), UnityEngine.Random.Range(-deviationMax, deviationMax), UnityEngine.Random.Range(-deviationMax, deviationMax));
                    normalized -= origin;
                    normalized = normalized.normalized;

                    // Damage scales with charge plus 0.1: at full charge 2.0833333 × 1.1 ≈ 2.29 ×
                    // damageStat per bullet, about 9.17 × across four; at zero charge about 0.21
                    // ×. Built-in spread is zero, so the jitter above sets the deviation.
                    BulletAttack bulletAttack = new BulletAttack
                    {
                        bulletCount = 1U,
                        aimVector = normalized,
                        origin = muzzle.position,
                        damage = Shoot.damageCoefficient * this.damageStat * (chargePercent + 0.1f),
                        damageColorIndex = DamageColorIndex.Default,
                        damageType = DamageType.Generic,
                        falloffModel = BulletAttack.FalloffModel.DefaultBullet,
                        maxDistance = Shoot.range,
                        force = Shoot.force,
                        hitMask = LayerIndex.CommonMasks.bullet,
                        minSpread = 0f,
                        maxSpread = 0f,
                        isCrit = base.RollCrit(),
                        owner = base.gameObject,
                        muzzleName = FPoint,
                        smartCollision = false,
                        procChainMask = default(ProcChainMask),
                        procCoefficient = Shoot.procCoefficient,
                        radius = 0.75f,
                        sniper = false,
                        stopperMask = LayerIndex.CommonMasks.bullet,
                        weapon = null,
                        tracerEffectPrefab = EntityStates.Commando.CommandoWeapon.FireShrapnel.tracerEffectPrefab,
                        spreadPitchScale = 0f,
                        spreadYawScale = 0f,
                        queryTriggerInteraction = QueryTriggerInteraction.UseGlobal,
                        hitEffectPrefab = impactFlash
                    };
                    bulletAttack.Fire();
                }
            }
        }

        public override void FixedUpdate()
        {
            base.FixedUpdate();

            damageMult += Time.fixedDeltaTime;

            // Set before the release check so a shot fired this tick uses the current charge. It
            // keeps rising through the volley: with duration 0.5 and 0.02 steps, a release at 0.5
            // charge fires shots at 0.5, 0.54, 0.58 and 0.62.
            chargePercent = Mathf.Clamp(fixedAge / this.duration, 0f, 1f);
            base.characterBody.SetSpreadBloom(chargePercent, true);
            // Groups as (!released && not held) || fixedAge >= duration: a missing inputBank
            // counts as released, and released is never cleared, so pressing again does not stop
            // the volley.
            if(!released && !(this.inputBank && this.inputBank.skill1.down) || fixedAge >= duration)
            {
                released = true;
            }

            if (released)
            {
                // One fire point per tick, so the four shots land on four consecutive ticks, in
                // order.
                switch (i)
                {
                    case 1:
                        Fire("FirePoint1");
                        i++;
                        break;
                    case 2:
                        Fire("FirePoint2");
                        i++;
                        break;
                    case 3:
                        Fire("FirePoint3");
                        i++;
                        break;
                    case 4:
                        Fire("FirePoint4");
                        i++;
                        outer.SetNextStateToMain();
                        break;
                }
            }
        }

        public override InterruptPriority GetMinimumInterruptPriority()
        {
            // The state can only be interrupted by a state of Skill priority or higher.
            return InterruptPriority.Skill;
        }
    }
}
