/*
 * Holds the character in the boost windup. Each tick it refreshes the aim timer and turns the body
 * to the aim direction. The model's ThrusterWarble flag stays on from OnEnter until OnExit, which
 * also clears the FOV override and the spread bloom.
 */
using EntityStates;
using UnityEngine;
using RoR2;
using UnityEngine.Networking;
using BelnoTra;
namespace BelnoTra.SkillStates
{
    /// <summary>
    /// Hold state for the boost skill. It keeps facing the aim until skill3 is released, then
    /// switches to JallatixBoostAction.
    /// </summary>
    public class JallatixBoostCharge : BaseSkillState
    {
        public float duration = 0.25f;
        public static float initialSpeedCoefficient = 5f;
        public static float finalSpeedCoefficient = 2.5f;
        public static string dodgeSoundString = "JallatixMachinistRoll";
        public static float dodgeFOV = EntityStates.Commando.DodgeState.dodgeFOV;
        private float rollSpeed;
        private Vector3 forwardDirection;
        private Animator animator;
        private Vector3 previousPosition;
        private Vector3 targetLocation;
        private Vector3 targetDirection;
        private bool released = false;
        private float maxcharge = 2f;
        public float minDuration = .1f;
        private Transform modelTransform;
        private ChildLocator component;
        private Transform CAMORef;
        private Vector3 Camo;
        public override void OnEnter()
        {
            base.OnEnter();
            animator = base.GetModelAnimator();
            targetDirection = getMovementVector();
            targetLocation = base.transform.position + targetDirection * 10;
            animator.SetBool("ThrusterWarble", true);
            modelTransform = base.GetModelTransform();
            component = modelTransform.GetComponent<ChildLocator>();
            CAMORef = component.FindChild("CAMORef");
            Camo = CAMORef.localScale;
            previousPosition = base.transform.position;
            int chargecapacity = 1;
            // Each two charges of stock beyond the skill's base maximum add one capacity, by
            // integer division. A base of 1 and a max of 5 give 1 + 4 / 2 = 3, while one extra
            // charge gives 1 + 0 = 1.
            int AdditionalStock = this.activatorSkillSlot.maxStock - this.activatorSkillSlot.baseSkill.baseMaxStock;
            chargecapacity += (AdditionalStock / 2);
        }
        protected Vector3 getMovementVector()
        {
            return base.inputBank.aimDirection;
        }
        public override void FixedUpdate()
        {
            base.FixedUpdate();
            base.characterBody.SetAimTimer(1f);
            base.characterDirection.forward = getMovementVector();
            if (base.isAuthority)
            {
                // Only the authority decides the release. A missing inputBank counts as released,
                // and once the flag is set it stays true, so the switch is requested on every tick
                // until the machine leaves.
                if (!released && (!inputBank || !inputBank.skill3.down))
                {
                    released = true;
                }
                if (released)
                {
                    outer.SetNextState(new JallatixBoostAction());
                }
            }
        }
        public override void OnExit()
        {
            if (base.cameraTargetParams)
            {
                base.cameraTargetParams.fovOverride = -1f;
            }
            base.characterBody.SetSpreadBloom(0f, true);
            animator.SetBool("ThrusterWarble", false);
            base.OnExit();
        }
        public override InterruptPriority GetMinimumInterruptPriority()
        {
            // Vehicle sits above Skill and Pain in InterruptPriority, so those interrupts cannot
            // end the hold.
            return InterruptPriority.Vehicle;
        }
        public override void OnSerialize(NetworkWriter writer)
        {
            base.OnSerialize(writer);
            // Both ends use the same single Vector3, so the write must match the read.
            writer.Write(forwardDirection);
        }
        public override void OnDeserialize(NetworkReader reader)
        {
            base.OnDeserialize(reader);
            forwardDirection = reader.ReadVector3();
        }

    }
}
