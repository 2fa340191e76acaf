/*
 * Fires one bomb projectile on entry, then waits out ElectroBoltCannon's base duration scaled by
 * attack speed. Consecutive shots alternate between MissilePoint1 and MissilePoint2, using
 * CAMORef's local y as a shared toggle. The charge left in CAMORef's local x scale by
 * JallatixAOECharge sizes the shot. getdamageBool picks the mode: by default the charge goes into
 * bomb force, while hurtAOE's override puts it into damage.
 */
using EntityStates;
using R2API;
using RoR2;
using RoR2.Projectile;
using System;
using UnityEngine;
using UnityEngine.Networking;


namespace BelnoTra.SkillStates
{
    internal class JallatixAOE : BaseSkillState
    {
        public static float damageCoefficient = 0.5f;
        public static float procCoefficient = 2f;
        public static float baseDuration = 0.5f;
        private float duration;
        /// <summary>
        /// Base multiplier for the damage mode, giving damage × damageStat × aoeMult.
        /// </summary>
        public float damage = 3f;
        public float damageMult = 1f;
        public float ForceMultiplier = 12f;
        public static float force = 800f;
        public static float recoil = 3f;
        public static float range = 256f;

        public static GameObject tracerEffectPrefab = LegacyResourcesAPI.Load<GameObject>("Prefabs/Effects/Tracers/TracerGoldGat");
        private float fireTime = 0f;

        private bool hasFired = false;
        private int barrelCount = 0;
        private string FP = "FirePoint4";
        private string muzzleString;
        protected Animator animator;
        public bool damageBool = false;

        protected virtual bool getdamageBool()
        {
            return false;
        }
        public override void OnEnter()
        {
            base.OnEnter();
            damageBool = getdamageBool();
            // Uses ElectroBoltCannon's shared 0.5 s base, scaled by attack speed; for example,
            // attack speed 2 gives 0.25 s.
            this.duration = ElectroBoltCannon.baseDuration / this.attackSpeedStat;
            this.fireTime = 0.2f * duration;
            characterBody.SetAimTimer(2f);

            animator = GetModelAnimator();

            this.StartAimMode(0.5f + this.duration, false);
            this.characterBody.outOfCombatStopwatch = 0f;
            animator.SetBool("attacking", true);
            ForceMultiplier = (this.damageStat - 11f);
            ElectroBoltFire();
        }

        public override void OnExit()
        {
            base.OnExit();
        }

        public void ElectroBoltFire()

        {
            Transform modelTransform = base.GetModelTransform();
            ChildLocator component = modelTransform.GetComponent<ChildLocator>();
            Transform CAMORef = component.FindChild("CAMORef");
            this.FP = "MissilePoint1";
            Vector3 camoPosition = CAMORef.localPosition;
            
            // y acts as a toggle. With 0, the bomb fires from MissilePoint1 and y becomes 1; with
            // 1, it fires from MissilePoint2 and y becomes 0. Any other value fires from
            // MissilePoint1 and leaves y unchanged.
            switch (CAMORef.localPosition.y)
            {

                case (0f):
                    camoPosition.y = 1f;
                    CAMORef.localPosition = camoPosition;
                    break;
                case (1f):
                    this.FP = "MissilePoint2";
                    camoPosition.y = 0;
                    CAMORef.localPosition = camoPosition;
                    break;
            }
            muzzleString = this.FP;
            Transform firePoint = component.FindChild(this.FP);
            EffectManager.SimpleMuzzleFlash(EntityStates.Commando.CommandoWeapon.FirePistol2.muzzleEffectPrefab, this.gameObject, muzzleString, false);
            if (base.isAuthority)
            {
                bool crit = Util.CheckRoll(this.critStat, base.characterBody.master);
                // aoeMult is the charge scale plus one, doubled on this crit roll; for example,
                // charge 2 with a crit gives (2 + 1) × 2 = 6. The projectile's own crit flag comes
                // from a separate roll.
                float aoeMult = (CAMORef.localScale.x + 1);
                if (crit)
                {
                    aoeMult *= 2;
                }
                
                Ray aimRay = base.GetAimRay();
                try
                {
                    if (!damageBool)
                    {
                        // Default mode: damage is 0.5 × damageStat and force is 1500 × aoeMult,
                        // for example 9000 with aoeMult 6.
                        ProjectileManager.instance.FireProjectile(BelnoTra.Modules.Projectiles.bombPrefab, firePoint.position, Util.QuaternionSafeLookRotation(aimRay.direction), base.gameObject, damageCoefficient * this.damageStat, 1500 * aoeMult, Util.CheckRoll(this.critStat, base.characterBody.master), DamageColorIndex.Default, null, -1f);

                        
                    }
                    else
                    {
                        // Damage mode: damage is 3 × damageStat × aoeMult, with a flat force of
                        // 15.
                        ProjectileManager.instance.FireProjectile(BelnoTra.Modules.Projectiles.bombPrefab, firePoint.position, Util.QuaternionSafeLookRotation(aimRay.direction), base.gameObject, this.damage * this.damageStat * aoeMult, 15f, Util.CheckRoll(this.critStat, base.characterBody.master), DamageColorIndex.Default, null, -1f);
                        
                    }
                    
                }
                catch (System.NullReferenceException e)
                {
                    Log.Debug(e);
                }
            }
        }


        public override void FixedUpdate()
        {
            base.FixedUpdate();
            // Only the authority leaves the state; other peers follow the state machine's sync.
            if (this.fixedAge >= this.duration && base.isAuthority)
            {
                this.outer.SetNextStateToMain();
            }
        }

        public override InterruptPriority GetMinimumInterruptPriority()
        {
            return InterruptPriority.PrioritySkill;
        }
    }
}
