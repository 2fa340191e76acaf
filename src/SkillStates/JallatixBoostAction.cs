/*
 * Launches the character along a curved path for half a second. OnEnter fixes a launch frame by
 * turning the CAMORef child toward a point ten units along the aim. Each FixedUpdate builds a
 * direction in that frame that swings from forward-down to forward-up, and scales the motor
 * velocity by an envelope that fades in and out at the ends. On the authority the state ends at
 * duration with a fixed exit push and returns to main, and OnExit restores fall damage, air
 * control and the FOV.
 */
using EntityStates;
using UnityEngine;
using RoR2;
using UnityEngine.Networking;
using BelnoTra;
namespace BelnoTra.SkillStates
{
    public class JallatixBoostAction : BaseSkillState
    {
        public static float duration = 0.5f;
        public static float initialSpeedCoefficient = 5f;
        public static float finalSpeedCoefficient = 2.5f;
        public static string dodgeSoundString = "JallatixMachinistJallatixBoostAction";
        public static float dodgeFOV = EntityStates.Commando.DodgeState.dodgeFOV;
        private Vector3 forwardDirection;
        /// <summary>
        /// Each instance builds its own GameObject when it is constructed, and OnExit destroys it.
        /// </summary>
        private GameObject refTransform = new GameObject();
        private float start = -.5f;
        private float end = .5f;
        private float Detour = 0f; 
        private float a = 0f;
        private float b = 1f;
        private float c = 0f;
        private Animator animator;
        private Vector3 previousPosition;
        private Vector3 targetLocation;
        private Vector3 targetDirection;
        private float velocityDisplace = 20f;
        private static float distance = 2500f;
        private Transform modelTransform;
        private ChildLocator component;
        private Transform CAMORef;
        private OverlapAttack attack;
        public override void OnEnter()
        {
            base.OnEnter();
            Util.PlaySound(EntityStates.Commando.SlideState.soundString, base.gameObject);
            modelTransform = base.GetModelTransform();
            component = modelTransform.GetComponent<ChildLocator>();
            CAMORef = component.FindChild("CAMORef");

            animator = base.GetModelAnimator();
            targetDirection = getMovementVector();
            targetLocation = base.transform.position + targetDirection * 10;
            // Fall damage stays off for the whole boost and is cleared again in OnExit.
            base.characterBody.bodyFlags |= CharacterBody.BodyFlags.IgnoreFallDamage;
            previousPosition = base.transform.position;
            base.PlayAnimation("FullBody, Override", "Roll", "Roll.playbackRate", duration);
            base.characterDirection.forward = getMovementVector();
            CAMORef.transform.LookAt(targetLocation);
            refTransform.transform.position = modelTransform.position;
            refTransform.transform.LookAt(targetLocation, Vector3.up);
            base.characterBody.bodyFlags |= CharacterBody.BodyFlags.IgnoreFallDamage;
        }
        protected Vector3 getMovementVector()
        {
            return base.inputBank.aimDirection;
        }
        public override void FixedUpdate()
        {
            base.FixedUpdate();
            // The envelope rises from 0 to 1 in the first twentieth of duration and falls back to
            // 0 in the last. At fixedAge 0.0125 the first factor is 20 × 0.025 = 0.5 and the
            // second clamps to 1, so pre is 0.5. From 0.025 s to 0.475 s it is 1.
            float pre = Mathf.Clamp(velocityDisplace * (base.fixedAge / duration), 0f, 1f) * Mathf.Clamp(velocityDisplace - velocityDisplace * (base.fixedAge / duration), 0f, 1f);
            float Interpolator = base.fixedAge / duration;
            // This is a quadratic Bezier from start through Detour to end. With Detour at 0 it
            // reduces to c = Interpolator - 0.5, so newvector runs from (0, -0.5, 1.5) through (0,
            // 0, 1) to (0, 0.5, 0.5), in CAMORef's local axes.
            a = start * (1f - Interpolator) + Detour * Interpolator;
            b = Detour * (1f - Interpolator) + end * Interpolator;
            c = (a * (1 - Interpolator) + (b) * Interpolator);
            Vector3 newvector = new Vector3(0, c, 1f - c);
            CAMORef.transform.position = previousPosition;
            if (base.characterMotor && base.characterDirection)
            {
                base.characterDirection.forward = getMovementVector();
                // Speed is 2500 / duration = 5000 times the tick length, times pre and the length
                // of the rotated newvector.
                base.characterMotor.velocity = pre * CAMORef.transform.TransformDirection(newvector) * (distance * (1f / duration)) * Time.fixedDeltaTime;
            }
            if (base.isAuthority && base.fixedAge >= duration)
            {
                // At exit newvector is near (0, 0.5, 0.5), so the push is about 35 units per
                // second, forward and up in the launch frame.
                base.characterMotor.velocity = CAMORef.transform.TransformDirection(newvector) * 50;
                outer.SetNextStateToMain();
            }
        }
        public override void OnExit()
        {
            if (base.cameraTargetParams)
            {
                base.cameraTargetParams.fovOverride = -1f;
            }
            base.characterMotor.disableAirControlUntilCollision = false;
            base.characterBody.bodyFlags &= ~CharacterBody.BodyFlags.IgnoreFallDamage;
            // CAMORef's rotation and local position are reset because JallatixOvercharge and
            // JallatixScattercannon read the same child, but only through its localScale.
            CAMORef.transform.rotation = Quaternion.identity;
            CAMORef.transform.localPosition = Vector3.zero;
            Destroy(refTransform);
            base.OnExit();
        }
        public override InterruptPriority GetMinimumInterruptPriority()
        {
            return InterruptPriority.Skill;
        }
        /// <summary>
        /// forwardDirection goes over the wire as one Vector3, so the writes and reads must stay in
        /// the same order.
        /// </summary>
        public override void OnSerialize(NetworkWriter writer)
        {
            base.OnSerialize(writer);
            writer.Write(forwardDirection);
        }
        public override void OnDeserialize(NetworkReader reader)
        {
            base.OnDeserialize(reader);
            forwardDirection = reader.ReadVector3();
        }

    }
    }
