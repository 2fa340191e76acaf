/*
 * Charge state for the secondary. While the button is held, it ramps an interpolation value from 0
 * to 1 over one second and maps it onto a charge that tops out at maxcharge. Progress shows
 * through crosshair bloom, the GunCharge2 animator float and a charge sound. When full, it stops
 * the charge sound and plays the ready indicators once. On release, the authority writes the
 * charge into CAMORef's local x scale and moves to the state from getNextState, which JallatixAOE
 * reads as its area multiplier.
 */
using EntityStates;
using RoR2;
using UnityEngine;

namespace BelnoTra.SkillStates
{
    internal class JallatixAOECharge : BaseSkillState
    {
        private float baseDuration = 1f;
        private float duration = 0.0f;
        private float chargeDuration = 2f;
        private bool released = false;
        private float maxcharge = 2f;
        protected Animator animator;
        Transform modelTransform;
        ChildLocator component;
        Transform CAMORef;
        private Vector3 Camo;
        private string FP = "";
        private uint enterSoundID;
        public EntityState nextState = new JallatixAOE();
        private GameObject ReadyLeft;
        private GameObject ReadyRight;
        IndicatorHolder Creator;
        private float chargeFraction;
        private float interpolate = 0f;
        private bool pinged = false;

        /// <summary>
        /// Override point for subclasses to choose which firing state follows the charge.
        /// </summary>
        protected virtual EntityState getNextState()
        {
            return new JallatixAOE();
        }

        public override void OnEnter()
        {
            base.OnEnter();
            this.duration = baseDuration / this.attackSpeedStat;
            animator = GetModelAnimator();
            this.StartAimMode(0.5f + this.duration, false);
            this.characterBody.outOfCombatStopwatch = 0f;
            animator.SetBool("attacking", true);
            modelTransform = GetModelTransform();
            component = modelTransform.GetComponent<ChildLocator>();
            CAMORef = component.FindChild("CAMORef");
            FP = "FirePoint2";
            Camo = CAMORef.localScale;
            Camo.x = 1f;
            CAMORef.localScale = Camo;
            // maxcharge = 2 × clamp(a × a / 2, 0, 400) for attack speed a, so a = 1 gives 1 and a
            // = 2 gives 4.
            this.maxcharge *= Mathf.Clamp(attackSpeedStat * (attackSpeedStat / 2), 0, 400);

            nextState = getNextState();
            enterSoundID = Util.PlayAttackSpeedSound(EntityStates.TitanMonster.ChargeMegaLaser.chargeAttackSoundString, this.gameObject, attackSpeedStat);
            modelTransform.GetComponent<Modules.ChargeSoundManager>().ChargeSound = enterSoundID;
            Creator = new IndicatorHolder();
            ReadyRight = Creator.CreateReadyRight(component);
            ReadyLeft = Creator.CreateReadyLeft(component);

        }

        public override void Update()
        {
            base.Update();
        }

        public override void FixedUpdate()
        {
            base.FixedUpdate();
            base.characterBody.SetAimTimer(1f);

            // Linear blend from 0 to maxcharge. It is computed before interpolate advances, so it
            // trails by one step.
            Camo.x = (0 * (1 - interpolate)) + (interpolate * maxcharge);
            if(interpolate >= 1.0)
            {
                // Once full, the sound is stopped on every step. playready returns true, so the
                // ready effect plays only once.
                AkSoundEngine.StopPlayingID(modelTransform.GetComponent<Modules.ChargeSoundManager>().ChargeSound);
                if (pinged == false)
                    pinged = Creator.playready(ReadyLeft, ReadyRight, component, base.gameObject, 2);
            }
            // Advances over a fixed 1 s base; inside FixedUpdate, Time.deltaTime equals the fixed
            // step. Attack speed therefore changes the top charge but not how long it takes to
            // reach it.
            interpolate = Mathf.Clamp(interpolate + (Time.deltaTime / baseDuration), 0, 1);
            characterBody.SetSpreadBloom(interpolate, true);

            // The animator gets the charge fraction, capped at 0.9.
            animator.SetFloat("GunCharge2", Mathf.Clamp((Camo.x / maxcharge), 0f, 0.9f));

            if (base.isAuthority)
            {
                // A missing input bank counts as a release; only the authority checks for release.
                if (!this.released && (!this.inputBank || !this.inputBank.skill2.down))
                {
                    this.released = true;
                }

                if (this.released)
                {
                    this.CAMORef.localScale = this.Camo;
                    this.outer.SetNextState(this.nextState);
                    

                }
            }
        }

        /// <summary>
        /// Runs on every exit: it destroys the indicators, resets bloom and GunCharge2, and stops
        /// the charge sound, which matters when the release came before a full charge.
        /// </summary>
        public override void OnExit()
        {
            Creator.killready(ReadyLeft, ReadyRight);
            characterBody.SetSpreadBloom(0f, true);
            animator.SetFloat("GunCharge2", 0);

            AkSoundEngine.StopPlayingID(modelTransform.GetComponent<Modules.ChargeSoundManager>().ChargeSound);

            base.OnExit();
        }

        public override InterruptPriority GetMinimumInterruptPriority()
        {
            return InterruptPriority.PrioritySkill;
        }
    }
}
