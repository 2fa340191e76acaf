/*
 * Fires one mine projectile per use, alternating between MissilePoint1 and MissilePoint2 by
 * flipping MineCount on the body's JallatixDataScript. After a 0.1 s windup, the authority fires
 * once. The state ends when the attack-speed-scaled duration has passed and the windup is
 * complete.
 */
using EntityStates;
using RoR2;
using RoR2.Projectile;
using System;
using UnityEngine;

namespace BelnoTra.SkillStates
{
    internal class MagMine : BaseSkillState
    {
        private ChildLocator locator;
        private Transform modelTransform;
        private Modules.JallatixDataScript MD;
        private Animator animator;
        ChildLocator component;

        private bool hasFired = false;
        /// <summary>
        /// 0.25 s divided by attack speed in OnEnter. The windup stays a fixed 0.1 s, so above
        /// attack speed 2.5 the windup alone sets the state's length.
        /// </summary>
        private float Duration = 0.25f;
        private bool windupComplete = false;
        private float windup = 0.1f;
        public override void OnEnter()
        {
            base.OnEnter();
            modelTransform = base.GetModelTransform();
            locator = this.modelTransform.GetComponent<ChildLocator>();
            MD = base.GetComponent<BelnoTra.Modules.JallatixDataScript>();
            // Flips MineCount between 0 and 1 on every use, and any other stored value becomes 1.
            // The flip happens before the shot, so a value of 1 sends the mine from MissilePoint2.
            if(MD.MineCount == 1)
            {
                MD.MineCount = 0;
            }
            else
            {
                MD.MineCount = 1;
            }
            this.Duration /= this.attackSpeedStat;
            animator = GetModelAnimator();
            StartAimMode(0.5f + Duration, false);
            characterBody.outOfCombatStopwatch = 0f;
            animator.SetBool("attacking", true);
            modelTransform = GetModelTransform();
            component = modelTransform.GetComponent<ChildLocator>();
        }

        public override void FixedUpdate()
        {
            base.FixedUpdate();

            if (base.isAuthority)
            {
                if (!this.hasFired && windupComplete)
                {
                    this.hasFired = true;

                    Ray aimRay = base.GetAimRay();
                    Log.Debug("FindingChild");
                    Transform firePoint = locator.FindChild("MissilePoint1");
                    if(MD.MineCount == 1)
                    {
                        firePoint = locator.FindChild("MissilePoint2");
                    }
                    try
                    {
                        // Mine damage is a flat 10 times damageStat, with no force.
                        ProjectileManager.instance.FireProjectile(BelnoTra.Modules.Projectiles.MarkerProj, firePoint.position, Util.QuaternionSafeLookRotation(aimRay.direction), base.gameObject, 10f * this.damageStat, 0f, Util.CheckRoll(this.critStat, base.characterBody.master), DamageColorIndex.Default, null, -1f);
                    }
                    catch (NullReferenceException e)
                    {
                        Log.Debug(e);
                    }
                }
            }
            // Non-authority peers never fire, so they only wait for the duration and the windup.
            if (base.fixedAge >= this.Duration && (this.hasFired || !base.isAuthority) && windupComplete)
            {
                this.outer.SetNextStateToMain();
            }

            // Set after the firing check, so the mine leaves on the FixedUpdate after the windup
            // time is first reached.
            if(base.fixedAge >= windup)
            {
                windupComplete = true;
            }
        }

        public override void OnExit()
        {
            base.OnExit();
        }
        public override InterruptPriority GetMinimumInterruptPriority()
        {
            return InterruptPriority.PrioritySkill;
        }
    }
}
