/*
 * JallatixAOE variant that puts the charge into bomb damage instead of bomb force.
 */
using EntityStates;
using R2API;
using RoR2;
using UnityEngine;
using UnityEngine.Networking;


namespace BelnoTra.SkillStates
{
    internal class hurtAOE : JallatixAOE
    {
        protected override bool getdamageBool()
        {
            return true;
        }
    }
}
