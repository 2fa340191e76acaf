using EntityStates;
using UnityEngine;
using RoR2;
using UnityEngine.Networking;
using UnityEngine.AddressableAssets;
using BelnoTra;
namespace BelnoTra.SkillStates
{
	/// <summary>
	/// Hides Particle1 and returns to main on the first tick.
	/// </summary>
	public class ParticleEnable : BaseSkillState

	{
        private int duration = 0;
        private Transform modelTransform;
        private ChildLocator component;

        public override void OnEnter()
        {
            base.OnEnter();
            modelTransform = base.GetModelTransform();
            component = modelTransform.GetComponent<ChildLocator>();
            component.FindChild("Particle1").gameObject.SetActive(false);
            // duration is only a done flag. Setting it to 1 makes the next FixedUpdate leave.
            duration = 1;
        }

        public override void FixedUpdate()
        {
            base.FixedUpdate();
            if (duration >= 1)
                this.outer.SetNextStateToMain();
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
