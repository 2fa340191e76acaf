/*
 * Dashes along the horizontal move input for half a second, at a speed that starts high and
 * decays. OnEnter takes the direction from input or, with none, from the facing, and starts the
 * enter animation and the slide sound. Each tick re-reads and flattens the heading and overwrites
 * the motor velocity. OnExit sets the EndDirectional animator flag that OnEnter cleared.
 */
using EntityStates;
using UnityEngine;
using RoR2;
using UnityEngine.Networking;
using BelnoTra;
namespace BelnoTra.SkillStates
{
    internal class JallatixDirectionalBoost : BaseSkillState
    {
        private static float DodgeMultiplier = 10;

        private float Duration = 0.5f;

        private Transform modelTransform;

        private ChildLocator component;

        private Transform CAMORef;
        private Animator animator;
        private Vector3 direction; 
        protected Vector3 GetDirection()
        {
            return ((base.inputBank.moveVector == Vector3.zero) ? base.characterDirection.forward : base.inputBank.moveVector).normalized;
        }
        protected Vector3 GetDirection2()
        {
            // Re-read every tick. With no input it keeps the dash's current direction, so a dash
            // keeps its heading after input is released.
            return ((base.inputBank.moveVector == Vector3.zero) ? direction : base.inputBank.moveVector).normalized;
        }
        private int layerIndex;
        public override void OnEnter()
        {
            base.OnEnter();
            modelTransform = base.GetModelTransform();
            component = modelTransform.GetComponent<ChildLocator>();
            CAMORef = component.FindChild("CAMORef");
            animator = base.GetModelAnimator();
            animator.SetBool("EndDirectional", false);
            layerIndex = animator.GetLayerIndex("Fullbody, Override");
            base.PlayAnimation("FullBody, Override", "EnterDirectional", "EnterDirectional.playbackRate", JallatixBoostAction.duration);
            Util.PlaySound(EntityStates.Commando.SlideState.soundString, base.gameObject);
            direction = GetDirection();
            direction.y = 0f;
            direction = direction.normalized * 7f;
            // AfterBurnerCount is one plus half the extra stock, rounded down, so two extra
            // charges give 2.
            int additionalStock = this.activatorSkillSlot.maxStock - this.activatorSkillSlot.baseSkill.baseMaxStock;
            AfterBurnerCount = 1; 
            AfterBurnerCount += additionalStock / 2;
        }
        private int AfterBurnerCount = 0;
        private bool presstest = false;
        public override void FixedUpdate()
        {
            // The direction is refreshed before base.FixedUpdate. Its y is zeroed and its length
            // set to 7, so steering changes the heading but not the base speed.
            direction = GetDirection2();
            direction.y = 0f;
            direction = direction.normalized * 7f;
            base.FixedUpdate();
            // t is measured against JallatixBoostAction.duration, which is 0.5, and that equals
            // this state's Duration.
            float t = base.fixedAge / JallatixBoostAction.duration;
            // The multiplier is 10 - 10t, clamped to 1..10. That gives 70 units per second at the
            // start, 35 at 0.25 s, and the floor of 7 from 0.45 s until the exit at 0.5 s.
            base.characterMotor.velocity = direction * Mathf.Clamp(DodgeMultiplier - DodgeMultiplier * t, 1f, DodgeMultiplier);
            if (base.isAuthority && base.fixedAge >= Duration)
            {
                outer.SetNextStateToMain();
            }
        }
        public override InterruptPriority GetMinimumInterruptPriority()
        {
            return InterruptPriority.Any;
        }
        public override void OnExit()
        {
            animator.SetBool("EndDirectional", true);
            base.OnExit();
        }
    }
}
