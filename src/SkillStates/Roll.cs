/*
 * Performs a dash along a curved path. OnEnter turns the model child "CAMORef" toward a point 10
 * units along the aim, and each physics tick sets the character's velocity from a curve expressed
 * in that child's local axes, eased in and out. When fixedAge reaches duration the authority
 * applies a last push and returns to the main state. OnExit resets the child's transform, clears
 * the SprintAnyDirection flag and destroys the helper object.
 */
using UnityEngine;
using UnityEngine.Networking;
using EntityStates;
using RoR2;
using RoR2.Projectile;
using RoR2.Skills;
using BelnoTra;

namespace BelnoTra.SkillStates
{
    public class Roll : BaseSkillState
    {
        public static float duration = 0.5f;
        public static float initialSpeedCoefficient = 5f;
        public static float finalSpeedCoefficient = 2.5f;

        public static string dodgeSoundString = "JallatixMachinistRoll";
        public static float dodgeFOV = EntityStates.Commando.DodgeState.dodgeFOV;
        private static float distance = 2500f;

        private Vector3 forwardDirection;
        private Animator animator;
        private Vector3 previousPosition;
        private Vector3 targetLocation;
        private Vector3 targetDirection;

        private Transform modelTransform;
        private ChildLocator component;
        private OverlapAttack attack;

        public override void OnEnter()
        {
            base.OnEnter();
            Util.PlaySound(EntityStates.Commando.SlideState.soundString, base.gameObject);
            modelTransform = base.GetModelTransform();
            component = modelTransform.GetComponent<ChildLocator>();
            CAMORef = component.FindChild("CAMORef");
            Camo = CAMORef.localScale;

            this.animator = base.GetModelAnimator();

            this.targetDirection = getMovementVector();
            this.targetLocation = base.transform.position  + (this.targetDirection * 10);

            base.characterBody.bodyFlags |= CharacterBody.BodyFlags.SprintAnyDirection;

            this.previousPosition = base.transform.position;

            base.PlayAnimation("FullBody, Override", "Roll", "Roll.playbackRate", duration);
            base.characterDirection.forward = this.getMovementVector();
            CAMORef.transform.LookAt(this.targetLocation);
            refTransform.transform.position = modelTransform.position;
            refTransform.transform.LookAt(this.targetLocation, Vector3.up);
            base.characterBody.bodyFlags |= CharacterBody.BodyFlags.SprintAnyDirection;
        }

        protected Vector3 getMovementVector()
        {
            return base.inputBank.aimDirection;
        }

        /// <summary>
        /// start, Detour and end are the control points of a quadratic Bézier in x =
        /// fixedAge/duration; a and b are its two lerps and c is the point on the curve.
        /// </summary>
        float start = -0.5f;
        float end = 0.5f;
        float Detour = 0;
        float a = 0;
        float b = 1;
        float c = 0; 

        float velocityDisplace = 20;

        /// <summary>
        /// Built when the state object is constructed, so every Roll makes its own, which OnExit
        /// destroys.
        /// </summary>
        GameObject refTransform = new GameObject();
        public override void FixedUpdate()
        {
            base.FixedUpdate();

            // Envelope clamp(20t, 0..1) × clamp(20−20t, 0..1) with t = fixedAge/duration, so it is
            // 0 at t=0, 1 from t=0.05 to 0.95, and e.g. 0.5 at t=0.975.
            float alpha = Mathf.Clamp(velocityDisplace * (base.fixedAge / duration), 0, 1) * Mathf.Clamp(velocityDisplace - (velocityDisplace * (base.fixedAge / duration)), 0, 1);

            float x = (base.fixedAge / duration);
            a = (start * (1 - x)) + Detour * x;
            b = Detour * (1 - x) + end * x;
            // With Detour 0 this reduces to c = x − 0.5, so moveVector goes from (0, −0.5, 1.5)
            // through (0, 0, 1) at midway to (0, 0.5, 0.5): local down-and-forward turning to
            // up-and-forward.
            c = a * (1 - x) + b * x;
            Vector3 moveVector = new Vector3(0, c, 1 - c);

            // Pinned to the start position every tick; TransformDirection below depends only on
            // its rotation.
            CAMORef.transform.position = previousPosition;

            if (base.characterMotor && base.characterDirection)
            {
                base.characterDirection.forward = this.getMovementVector();

                // Speed is distance/duration × fixed step, e.g. 2500 / 0.5 × 0.02 = 100 per unit
                // of moveVector at a 0.02 step.
                base.characterMotor.velocity = alpha * ( CAMORef.transform.TransformDirection(moveVector) * distance * (1 / duration) * Time.fixedDeltaTime );
            }
            if (base.isAuthority && base.fixedAge >= duration)
            {
                base.characterMotor.velocity = CAMORef.transform.TransformDirection(moveVector) * 50;
                this.outer.SetNextStateToMain();
            }
        }
        Vector3 Camo;

        public override void OnExit()
        {
            if (base.cameraTargetParams) base.cameraTargetParams.fovOverride = -1f;
            // Returns the shared child to rest, with z scale 1, no rotation and zero local offset,
            // undoing OnEnter's LookAt and the per-tick pinning.
            Camo = CAMORef.localScale;
            Camo.z = 1;
            CAMORef.localScale = Camo;
            base.characterMotor.disableAirControlUntilCollision = false;
            base.characterBody.bodyFlags &= ~CharacterBody.BodyFlags.SprintAnyDirection;
            CAMORef.transform.rotation = Quaternion.identity;
            CAMORef.transform.localPosition = Vector3.zero;
            base.characterBody.bodyFlags &= ~CharacterBody.BodyFlags.SprintAnyDirection;
            Destroy(refTransform);
            base.OnExit();
        }

        public override void OnSerialize(NetworkWriter writer)
        {
            base.OnSerialize(writer);
            writer.Write(this.forwardDirection);
        }

        public override void OnDeserialize(NetworkReader reader)
        {
            base.OnDeserialize(reader);
            this.forwardDirection = reader.ReadVector3();
        }

        private Transform CAMORef;
    }
}
