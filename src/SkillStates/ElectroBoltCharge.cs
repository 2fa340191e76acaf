/*
 * Charge state for the primary. While the button is held, it grows a charge fraction from 0 to 1
 * over 0.8 s divided by attack speed and shows it as crosshair bloom. Once the charge is full, it
 * plays the ready particles and sound once. On release it writes 1 minus the charge into CAMORef's
 * local z and hands over to ElectroBoltCannon, which reads that value back.
 */
using EntityStates;
using RoR2;
using UnityEngine;


namespace BelnoTra.SkillStates
{
    internal class ElectroBoltCharge : BaseSkillState
    {
        private float baseDuration = 0.8f;
        private uint enterSoundID;
        private float duration = 0.0f;
        private float chargeDuration = 1f;
        private bool released = false;
        protected Animator animator;
        Transform modelTransform;
        ChildLocator component;
        Transform CAMORef;
        private Vector3 Camo;
        private string FP = "";
        private GameObject ReadyLeft;
        private GameObject ReadyRight;
        IndicatorHolder Creator;
        private bool pinged = false;
        private float chargeFraction;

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

            // Clears z on CAMORef at entry; the real charge value is written only on release.
            Camo = CAMORef.localPosition;
            Camo.z = 0f;
            CAMORef.localPosition = Camo;





            Creator = new IndicatorHolder();
            ReadyRight = Creator.CreateReadyRight(component);
            ReadyLeft = Creator.CreateReadyLeft(component);
        }

        public override void Update()
        {
            base.Update();
            // Charge fraction taken from the state's age. For example, at attack speed 1 and age
            // 0.4 s it is 0.4 / 0.8 = 0.5. FixedUpdate uses the most recent value set here.
            chargeFraction = Mathf.Clamp(base.age / this.duration, 0f, 1f);
            base.characterBody.SetSpreadBloom(chargeFraction, true);
        }

        public override void FixedUpdate()
        {
            base.FixedUpdate();
            base.characterBody.SetAimTimer(1f);

            // Stored inverted, so a full charge leaves 0, which ElectroBoltCannon turns into no
            // spread and the shortest bolt gap.
            Camo.z = (1f - chargeFraction);

            if (chargeFraction >= 1f)
            {

                if (pinged == false)
                    pinged = Creator.playready(ReadyLeft, ReadyRight, component, base.gameObject, 1);
            }


            // A missing input bank counts as a release, so the volley fires at once.
            if (!this.released && (!this.inputBank || !this.inputBank.skill1.down))
            {
                this.released = true;
            }

            if (this.released)
            {
                this.CAMORef.localPosition = this.Camo;
                this.outer.SetNextState(new ElectroBoltCannon());


            }
        }

        /// <summary>
        /// Indicators are destroyed and bloom reset on any exit, including interruption.
        /// </summary>
        public override void OnExit()
        {
            Creator.killready(ReadyLeft, ReadyRight);
            base.characterBody.SetSpreadBloom(0f, true);

            base.OnExit();
        }

        public override InterruptPriority GetMinimumInterruptPriority()
        {
            return InterruptPriority.Skill;
        }
    }
}
