/*
 * Passes each skill state type the character uses to Content.AddEntityState, one call per type, in
 * one fixed list that RegisterStates runs through in order. A state class that is not named in
 * this list is never handed to Content, so adding a new skill state means adding a line here.
 */
using EntityStates;
using BelnoTra.SkillStates;
using BelnoTra.SkillStates.BaseStates;
using UnityEngine;

namespace BelnoTra.Modules {
	public static class States {
		internal static void RegisterStates() {
			Content.AddEntityState(typeof(BaseMeleeAttack));
			Content.AddEntityState(typeof(SlashCombo));
			Content.AddEntityState(typeof(Shoot));
			Content.AddEntityState(typeof(Roll));
			Content.AddEntityState(typeof(ThrowBomb));
			Content.AddEntityState(typeof(ElectroBoltCharge));
			Content.AddEntityState(typeof(ElectroBoltCannon));
			Content.AddEntityState(typeof(hurtAOE));
			Content.AddEntityState(typeof(JallatixHurtAOECharge));
			Content.AddEntityState(typeof(JallatixAOE));
			Content.AddEntityState(typeof(JallatixAOECharge));
			Content.AddEntityState(typeof(JallatixBoostCharge));
			Content.AddEntityState(typeof(JallatixBoostAction));

			Content.AddEntityState(typeof(JallatixDirectionalBoost));
			Content.AddEntityState(typeof(Shoot));
			Content.AddEntityState(typeof(JallatixScattergun));
			Content.AddEntityState(typeof(JallatixOvercharge));
			Content.AddEntityState(typeof(JallatixScattercannon));
		}
	}
}
