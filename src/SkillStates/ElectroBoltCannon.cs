/*
 * Fires a volley of four bolt projectiles from FirePoint2, FirePoint1, FirePoint4 and FirePoint3
 * in that order. Afterwards it returns to the main state or, if the primary was held late in the
 * state, loops back into ElectroBoltCharge. The charge state leaves 1 minus its charge fraction in
 * CAMORef's local z. This state reads that value both to space the bolts and to set their spread,
 * so a full charge fires tight, near-simultaneous bolts and a quick tap fires wider, slower ones.
 * Only the authority spawns projectiles, while muzzle flashes play on every peer.
 */
using EntityStates;
using RoR2;
using UnityEngine;
using UnityEngine.Networking;
using System;
using RoR2.Projectile;
using RoR2.Skills;

namespace BelnoTra.SkillStates
{
    internal class ElectroBoltCannon : BaseSkillState, SteppedSkillDef.IStepSetter
    {
        public enum FirePort
        {
            topL,
            topR,
            BottomL,
            BottomR,
        }
        /// <summary>
        /// Per-bolt multiplier of damageStat, so a full volley deals 4 × 3.4 = 13.6 times the
        /// damage stat before crits.
        /// </summary>
        public static float damageCoefficient = 3.4f;
        public static float procCoefficient = 2f;
        /// <summary>
        /// Divided by attack speed in OnEnter; for example, at attack speed 2 the state lasts 0.25
        /// s.
        /// </summary>
        public static float baseDuration = 0.5f;
        private float duration;
        public static float force = 800f;
        public static float recoil = 3f;
        public static float range = 256f;
        public static GameObject tracerEffectPrefab = LegacyResourcesAPI.Load<GameObject>("Prefabs/Effects/Tracers/TracerGoldGat");
        private float fireTime = 0f;

        private bool hasFired = false;
        private int barrelCount = 0;
        private string FP = "FirePoint4";
        private bool allFired = false;
        private float timer = 0;
        private float staging = 0;
        private string muzzleString;
        private float thisloopFirePos = 0f;

        /// <summary>
        /// One generator per state instance; it picks the sign of each spread axis.
        /// </summary>
        System.Random rand = new System.Random();
        /// <summary>
        /// Index of the next bolt; reaching 4 ends the volley.
        /// </summary>
        int iteration = 0;

        protected Animator animator;
        Transform modelTransform;
        ChildLocator component;
        Transform CAMORef;
        private Vector3 Camo;

        private FirePort fireport;

        /// <summary>
        /// Step values from the skill def: 0 to 3 map to FirePoint1 to FirePoint4.
        /// </summary>
        void SteppedSkillDef.IStepSetter.SetStep(int i)
        {
            switch ((FirePort)i)
            {
                case (FirePort.topL):
                    FP = "FirePoint1";
                    break;
                case (FirePort.topR):
                    FP = "FirePoint2";
                    break;
                case (FirePort.BottomL):
                    FP = "FirePoint3";
                    break;
                case (FirePort.BottomR):
                    FP = "FirePoint4";
                    break;
            }
        }

        public override void OnEnter()
        {
            base.OnEnter();
            duration = baseDuration / this.attackSpeedStat;
            this.fireTime = 0.2f * duration;
            characterBody.SetAimTimer(2f);
            muzzleString = "FirePoint1";
            animator = GetModelAnimator();
            StartAimMode(0.5f + duration, false);
            characterBody.outOfCombatStopwatch = 0f;
            animator.SetBool("attacking", true);
            modelTransform = GetModelTransform();
            component = modelTransform.GetComponent<ChildLocator>();
            CAMORef = component.FindChild("CAMORef");

            FP = "FirePoint2";
            Camo = CAMORef.localPosition;
            thisloopFirePos = CAMORef.localPosition.x;


            // The z value is 1 minus the charge fraction, clamped to 0.01..1 so the division never
            // hits zero. staging then runs from 8 with no charge (4 + 4/1) to 404 at full charge
            // (4 + 4/0.01). The gap between bolts is duration / staging, for example 0.5 / 8 =
            // 0.0625 s at attack speed 1.
            float uncharged = Mathf.Clamp(CAMORef.transform.localPosition.z, 0.01f, 1f);
            float stagingBase = 4;
            staging = stagingBase + (stagingBase / uncharged);
        }



        public override void OnExit()
        {
            base.OnExit();
        }

        /// <summary>
        /// Plays the muzzle flash at FPoint on every peer. On the authority only, it also fires one
        /// bolt from that child's position along the aim ray, offset by a random spread vector.
        /// </summary>
        public void ElectroBoltFire(string FPoint, ChildLocator component)
        {
            muzzleString = FPoint;
            Transform firePoint = component.FindChild(FPoint);
            EffectManager.SimpleMuzzleFlash(EntityStates.Commando.CommandoWeapon.FirePistol2.muzzleEffectPrefab, base.gameObject, muzzleString, false);
            if (base.isAuthority)
            {
                Vector3 spreadVector = Vector3.zero;
                // Spread comes from the same charge value as staging. Below 0.2, meaning more than
                // 80 percent charged, bolts fly straight.
                float spread = CAMORef.transform.localPosition.z;

                if (spread < 0.2)
                {
                    spread = 0;
                }



                // Each axis gets exactly plus or minus the spread, never a value in between. A
                // spread of 1 therefore adds (±1, ±1, ±1) / 15 to the aim direction.
                for (int i = 0; i < 3; i++)
                {
                    if (rand.NextDouble() > 0.5)
                    {

                        spreadVector[i] = spread;
                    }
                    else
                    {

                        spreadVector[i] = -spread;
                    }
                }

                Ray aimRay = base.GetAimRay();
                // A null reference from the projectile manager or the fire point is logged at
                // debug level and the state carries on.
                try
                {
                    ProjectileManager.instance.FireProjectile(BelnoTra.Modules.Projectiles.boltPrefab, firePoint.position, Util.QuaternionSafeLookRotation(aimRay.direction + (spreadVector / 15f)), base.gameObject, damageCoefficient * this.damageStat, 0f, Util.CheckRoll(this.critStat, base.characterBody.master), DamageColorIndex.Default, null, -1f);
                }
                catch (System.NullReferenceException e)
                {
                    Log.Debug(e);
                }
            }
        }


        public override void FixedUpdate()
        {
            // Re-applied every step so the character keeps aiming and stays in combat for the
            // whole volley.
            characterBody.SetAimTimer(2f);
            muzzleString = "FirePoint1";
            StartAimMode(0.5f + duration, false);
            characterBody.outOfCombatStopwatch = 0f;
            // allFired is set after the fourth bolt, after which the state only waits out its
            // duration.
            if (timer <= 0 && !allFired)
            {
                switch (iteration)
                {
                    case 0:
                        iteration++;
                        ElectroBoltFire("FirePoint2", component);



                        break;
                    case 1:
                        ElectroBoltFire("FirePoint1", component);
                        iteration++;


                        break;
                    case 2:
                        ElectroBoltFire("FirePoint4", component);
                        iteration++;

                        break;
                    case 3:
                        ElectroBoltFire("FirePoint3", component);
                        iteration++;
                        allFired = true;
                        break;

                }
                // Restarts after each shot and counts down by fixedDeltaTime, so at most one bolt
                // leaves per FixedUpdate even when the gap is shorter than a step.
                timer = (duration / staging);
            }
            // Pressing the primary from 80 percent of the duration onward queues another charge.
            // pressed latches, so releasing afterwards does not cancel it.
            if (this.fixedAge >= (duration * 0.8) && (pressed == false && inputBank.skill1.down == true))
            {
                pressed = true;
            }
            timer -= Time.fixedDeltaTime;
            base.FixedUpdate();
            // The state leaves only after the fourth bolt has fired and the full duration has
            // passed.
            if (this.fixedAge >= this.duration && base.isAuthority && allFired)
            {
                if(pressed == true)
                {
                    outer.SetNextState(new ElectroBoltCharge());
                }
                else
                    this.outer.SetNextStateToMain();
            }
        }

        public override InterruptPriority GetMinimumInterruptPriority()
        {
            return InterruptPriority.Skill;
        }

        /// <summary>
        /// fireport travels to other peers as a single byte alongside the state.
        /// </summary>
        public override void OnSerialize(NetworkWriter writer)
        {
            base.OnSerialize(writer);
            writer.Write((byte)fireport);
        }



        public override void OnDeserialize(NetworkReader reader)
        {
            base.OnDeserialize(reader);
            fireport = (ElectroBoltCannon.FirePort)reader.ReadByte();
        }

        private bool pressed = false;

    }
}
