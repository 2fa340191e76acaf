/*
 * Wraps the character build: unlockables are made before the body, and a SurvivorDef after it,
 * since that needs the finished bodyPrefab; the SurvivorDef is then queued in Content. Its tokens
 * are survivorTokenPrefix plus a fixed suffix.
 */
using BepInEx.Configuration;
using RoR2;
using UnityEngine;

namespace BelnoTra.Modules.Survivors {
	/// <summary>
	/// A character the player can pick: the body, then the survivor that offers it.
	/// </summary>
	internal abstract class SurvivorBase : CharacterBase {
		public abstract string survivorTokenPrefix { get; }
		public abstract UnlockableDef characterUnlockableDef { get; }
		public abstract ConfigEntry<bool> characterEnabledConfig { get; }

		public override void InitializeCharacter() {
			InitializeUnlockables();
			base.InitializeCharacter();
			InitializeSurvivor();
		}

		public abstract void InitializeUnlockables();

		private void InitializeSurvivor() {
			SurvivorDef survivorDef = ScriptableObject.CreateInstance<SurvivorDef>();
			// Uses bodyName, the model's name, not bodyInfo.bodyName.
			survivorDef.name = bodyName;
			survivorDef.cachedName = bodyName;
			survivorDef.bodyPrefab = bodyPrefab;
			survivorDef.primaryColor = bodyInfo.bodyColor;
			survivorDef.displayNameToken = survivorTokenPrefix + "NAME";
			survivorDef.descriptionToken = survivorTokenPrefix + "DESCRIPTION";
			survivorDef.outroFlavorToken = survivorTokenPrefix + "OUTRO_FLAVOR";
			survivorDef.mainEndingEscapeFailureFlavorToken = survivorTokenPrefix + "OUTRO_FAILURE";
			survivorDef.unlockableDef = characterUnlockableDef;
			Content.AddSurvivorDef(survivorDef);
		}
	}
}
