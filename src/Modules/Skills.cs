/*
 * Sets up a body's four skill slots with their families and fills them with SkillDefs.
 * CreateSkillFamilies needs a prefab that already has a SkillLocator and must run before any
 * Add…Skills call, since those read the families it stores there. CreateSkillDef copies a
 * SkillDefInfo field by field and registers the result, as happens to each new family, so both
 * reach the content pack.
 */
using System;
using EntityStates;
using RoR2;
using RoR2.Skills;
using UnityEngine;

namespace BelnoTra.Modules {
	internal static class Skills {
		/// <summary>
		/// Gives the body its four skill slots, "Primary" to "Special", each with an empty family.
		/// </summary>
		internal static void CreateSkillFamilies(GameObject targetPrefab, bool destroyExisting) {
			// DestroyImmediate removes the old slots at once, before the new ones are added,
			// rather than at the end of the frame as Destroy would.
			if (destroyExisting) {
				foreach (GenericSkill obj in targetPrefab.GetComponentsInChildren<GenericSkill>()) {
					UnityEngine.Object.DestroyImmediate(obj);
				}
			}

			// Slots are assigned primary to special, each a new GenericSkill on the prefab itself.
			SkillLocator skillLocator = targetPrefab.GetComponent<SkillLocator>();
			skillLocator.primary = CreateGenericSkillWithSkillFamily(targetPrefab, "Primary");
			skillLocator.secondary = CreateGenericSkillWithSkillFamily(targetPrefab, "Secondary");
			skillLocator.utility = CreateGenericSkillWithSkillFamily(targetPrefab, "Utility");
			skillLocator.special = CreateGenericSkillWithSkillFamily(targetPrefab, "Special");
		}

		private static GenericSkill CreateGenericSkillWithSkillFamily(GameObject targetPrefab, string familyName) {
			GenericSkill skill = targetPrefab.AddComponent<GenericSkill>();
			skill.skillName = familyName;
			SkillFamily newFamily = ScriptableObject.CreateInstance<SkillFamily>();
			// Joins prefab name and slot: a prefab named "XBody" gets "XBodyPrimaryFamily" for its
			// primary.
			newFamily.name = targetPrefab.name + familyName + "Family";
			skill._skillFamily = newFamily;
			Content.AddSkillFamily(newFamily);
			return skill;
		}

		/// <summary>
		/// Each call appends to its slot's family, so calling it twice adds both lists in turn.
		/// </summary>
		internal static void AddPrimarySkills(GameObject targetPrefab, params SkillDef[] skillDefs) {
			AddSkillsToFamily(targetPrefab.GetComponent<SkillLocator>().primary.skillFamily, skillDefs);
		}

		internal static void AddSecondarySkills(GameObject targetPrefab, params SkillDef[] skillDefs) {
			AddSkillsToFamily(targetPrefab.GetComponent<SkillLocator>().secondary.skillFamily, skillDefs);
		}

		internal static void AddUtilitySkills(GameObject targetPrefab, params SkillDef[] skillDefs) {
			AddSkillsToFamily(targetPrefab.GetComponent<SkillLocator>().utility.skillFamily, skillDefs);
		}

		internal static void AddSpecialSkills(GameObject targetPrefab, params SkillDef[] skillDefs) {
			AddSkillsToFamily(targetPrefab.GetComponent<SkillLocator>().special.skillFamily, skillDefs);
		}

		/// <summary>
		/// Appends each skill as a new variant, so the order of the calls is the order of the loadout.
		/// </summary>
		private static void AddSkillsToFamily(SkillFamily skillFamily, SkillDef[] skillDefs) {
			foreach (SkillDef skillDef in skillDefs) {
				// Grows the array by one per skill: a family with 1 variant given 2 skills resizes
				// to 2 then 3, placing them at indices 1 and 2; an empty list changes nothing.
				Array.Resize(ref skillFamily.variants, skillFamily.variants.Length + 1);
				skillFamily.variants[skillFamily.variants.Length - 1] = new SkillFamily.Variant { skillDef = skillDef };
			}
		}

		/// <summary>
		/// Nothing is checked: fields left unset in the info keep their C# defaults, such as 0
		/// stock or a null state machine name.
		/// </summary>
		internal static SkillDef CreateSkillDef(SkillDefInfo skillDefInfo) {
			SkillDef skillDef = ScriptableObject.CreateInstance<SkillDef>();
			skillDef.name = skillDefInfo.skillName;
			skillDef.skillName = skillDefInfo.skillName;
			skillDef.skillNameToken = skillDefInfo.skillNameToken;
			skillDef.skillDescriptionToken = skillDefInfo.skillDescriptionToken;
			skillDef.icon = skillDefInfo.skillIcon;
			skillDef.activationState = skillDefInfo.activationState;
			skillDef.activationStateMachineName = skillDefInfo.activationStateMachineName;
			skillDef.baseMaxStock = skillDefInfo.baseMaxStock;
			skillDef.baseRechargeInterval = skillDefInfo.baseRechargeInterval;
			skillDef.beginSkillCooldownOnSkillEnd = skillDefInfo.beginSkillCooldownOnSkillEnd;
			skillDef.canceledFromSprinting = skillDefInfo.canceledFromSprinting;
			skillDef.forceSprintDuringState = skillDefInfo.forceSprintDuringState;
			skillDef.fullRestockOnAssign = skillDefInfo.fullRestockOnAssign;
			skillDef.interruptPriority = skillDefInfo.interruptPriority;
			skillDef.resetCooldownTimerOnUse = skillDefInfo.resetCooldownTimerOnUse;
			skillDef.isCombatSkill = skillDefInfo.isCombatSkill;
			skillDef.mustKeyPress = skillDefInfo.mustKeyPress;
			skillDef.cancelSprintingOnActivation = skillDefInfo.cancelSprintingOnActivation;
			skillDef.rechargeStock = skillDefInfo.rechargeStock;
			skillDef.requiredStock = skillDefInfo.requiredStock;
			skillDef.stockToConsume = skillDefInfo.stockToConsume;
			skillDef.keywordTokens = skillDefInfo.keywordTokens;
			// Registered on creation, so a SkillDef made here reaches the content pack even if no
			// family uses it.
			Content.AddSkillDef(skillDef);
			return skillDef;
		}
	}

	/// <summary>
	/// The values of one skill, copied into a SkillDef by Skills.CreateSkillDef.
	/// </summary>
	internal class SkillDefInfo {
		/// <summary>
		/// Used as both the asset name and skillName.
		/// </summary>
		public string skillName;
		public string skillNameToken;
		public string skillDescriptionToken;
		public Sprite skillIcon;

		public SerializableEntityStateType activationState;
		/// <summary>
		/// Must match a machine on the body; CharacterBase bodies have Body, Weapon and Slide.
		/// </summary>
		public string activationStateMachineName;
		public int baseMaxStock;
		public float baseRechargeInterval;
		public bool beginSkillCooldownOnSkillEnd;
		public bool canceledFromSprinting;
		public bool forceSprintDuringState;
		public bool fullRestockOnAssign;
		public InterruptPriority interruptPriority;
		public bool resetCooldownTimerOnUse;
		public bool isCombatSkill;
		public bool mustKeyPress;
		public bool cancelSprintingOnActivation;
		public int rechargeStock;
		public int requiredStock;
		public int stockToConsume;
		/// <summary>
		/// Starts empty rather than null, so a skill with no keywords still gets an array.
		/// </summary>
		public string[] keywordTokens = new string[0];
	}
}
