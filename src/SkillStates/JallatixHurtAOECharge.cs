/*
 * Reuses JallatixAOECharge, except that its getNextState hook yields a new hurtAOE.
 */
using EntityStates;
using UnityEngine;
using RoR2;
using UnityEngine.Networking;
using BelnoTra;
namespace BelnoTra.SkillStates
{
    internal class JallatixHurtAOECharge : JallatixAOECharge
    {
        protected override EntityState getNextState()
        {
            return new hurtAOE();
        }
    }
 }
