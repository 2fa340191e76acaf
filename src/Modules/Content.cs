/*
 * Static lists the registration helpers append to, with no check for duplicates or nulls.
 * ContentPacks copies each list when the game loads static content, so everything must be added
 * before that call to reach the game.
 */
using System;
using System.Collections.Generic;
using RoR2;
using RoR2.Skills;
using UnityEngine;

namespace BelnoTra.Modules {
	/// <summary>
	/// Everything the mod registers, kept until ContentPacks hands it to the game.
	/// </summary>
	internal static class Content {
		internal static List<GameObject> bodyPrefabs = new List<GameObject>();
		internal static List<SurvivorDef> survivorDefs = new List<SurvivorDef>();
		internal static List<SkillFamily> skillFamilies = new List<SkillFamily>();
		internal static List<SkillDef> skillDefs = new List<SkillDef>();
		internal static List<Type> entityStates = new List<Type>();
		internal static List<BuffDef> buffDefs = new List<BuffDef>();
		internal static List<GameObject> projectilePrefabs = new List<GameObject>();

		/// <summary>
		/// Each Add method only appends, so the order of registration is the order the content pack
		/// receives.
		/// </summary>
		internal static void AddCharacterBodyPrefab(GameObject bodyPrefab) {
			bodyPrefabs.Add(bodyPrefab);
		}

		internal static void AddSurvivorDef(SurvivorDef survivorDef) {
			survivorDefs.Add(survivorDef);
		}

		internal static void AddSkillFamily(SkillFamily skillFamily) {
			skillFamilies.Add(skillFamily);
		}

		internal static void AddSkillDef(SkillDef skillDef) {
			skillDefs.Add(skillDef);
		}

		internal static void AddEntityState(Type entityState) {
			entityStates.Add(entityState);
		}

		internal static void AddBuffDef(BuffDef buffDef) {
			buffDefs.Add(buffDef);
		}

		internal static void AddProjectilePrefab(GameObject projectilePrefab) {
			projectilePrefabs.Add(projectilePrefab);
		}
	}
}
