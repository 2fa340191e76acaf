/*
 * Sets up a timed skill state by passing a 1.5 base duration and a 0.2 start time to
 * InitDurationValues after the base OnEnter, with OnCastEnter overridden empty.
 */
using EntityStates;
using UnityEngine;
using RoR2;

using UnityEngine.Networking;
using RoR2.Projectile;
using RoR2.Skills;
using RoR2.ContentManagement;

namespace BelnoTra.SkillStates.BaseStates
{
    //a basic skill that gives a delay before casting
    public class ExampleDelayedSkillState : BaseTimedSkillState
    {
        /// <summary>
        /// Static, so one change applies to every instance of the state.
        /// </summary>
        public static float SkillBaseDuration = 1.5f;
        public static float SkillStartTime = 0.2f;

        public override void OnEnter()
        {
            base.OnEnter();
            InitDurationValues(SkillBaseDuration, SkillStartTime, 1f);
        }

        protected override void OnCastEnter()
        {

        }
    }
}
