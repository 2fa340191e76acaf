/*
 * Hides the Particle1 child on the model, then returns to the main state on its first physics
 * tick.
 */
using EntityStates;
using RoR2;
using UnityEngine;

namespace BelnoTra.SkillStates
{
    public class ParticleEnable : BaseSkillState
    {
        private Transform modelTransform;
        private ChildLocator component;
        private int duration = 0;

        public override void OnEnter()
        {
            base.OnEnter();
            modelTransform = GetModelTransform();
            component = modelTransform.GetComponent<ChildLocator>();
            component.FindChild("Particle1").gameObject.SetActive(false);
            // duration works as a flag: it is set to 1 here, so the check in FixedUpdate passes at
            // once and the state ends on its first tick.
            duration = 1;

        }

        public override void FixedUpdate()
        {
            base.FixedUpdate();
            if (duration < 1) return;
            outer.SetNextStateToMain();
        }

        public override void OnExit()
        {
            base.OnExit();
        }

        public override InterruptPriority GetMinimumInterruptPriority()
        {
            return InterruptPriority.Any;
        }
    }
}
