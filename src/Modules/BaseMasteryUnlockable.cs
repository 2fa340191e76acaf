/*
 * Subscribes to the client game-over event only while installed and checks the finished run there,
 * so a subclass supplies just a token prefix, a sprite name, a body name and a difficulty
 * threshold.
 */
using R2API;
using RoR2;
using UnityEngine;

namespace BelnoTra.Modules {
	/// <summary>
	/// Granted when a run as RequiredCharacterBody is won, or ends in obliteration, on a difficulty
	/// of at least RequiredDifficultyCoefficient. Its tokens are AchievementTokenPrefix plus a suffix.
	/// </summary>
	public abstract class BaseMasteryUnlockable : ModdedUnlockable {
		public abstract string AchievementTokenPrefix { get; }
		public abstract string AchievementSpriteName { get; }
		public abstract string RequiredCharacterBody { get; }
		public abstract float RequiredDifficultyCoefficient { get; }

		public override string AchievementIdentifier => AchievementTokenPrefix + "UNLOCKABLE_ACHIEVEMENT_ID";
		public override string UnlockableIdentifier => AchievementTokenPrefix + "UNLOCKABLE_REWARD_ID";
		public override string AchievementNameToken => AchievementTokenPrefix + "UNLOCKABLE_ACHIEVEMENT_NAME";
		public override string AchievementDescToken => AchievementTokenPrefix + "UNLOCKABLE_ACHIEVEMENT_DESC";
		public override string UnlockableNameToken => AchievementTokenPrefix + "UNLOCKABLE_UNLOCKABLE_NAME";
		/// <summary>
		/// Looked up in the bundle on every read, so Assets.Initialize must already have run; a
		/// name the bundle lacks gives null.
		/// </summary>
		public override Sprite Sprite => Assets.mainAssetBundle.LoadAsset<Sprite>(AchievementSpriteName);

		public override void OnInstall() {
			base.OnInstall();
			Run.onClientGameOverGlobal += OnClientGameOverGlobal;
		}

		public override void OnUninstall() {
			// Unsubscribes before the base teardown, the reverse of the order in OnInstall.
			Run.onClientGameOverGlobal -= OnClientGameOverGlobal;
			base.OnUninstall();
		}

		private void OnClientGameOverGlobal(Run run, RunReport runReport) {
			bool ended = runReport.gameEnding.isWin || runReport.gameEnding == RoR2Content.GameEndings.ObliterationEnding;
			// A threshold of 3, for example, passes a difficulty whose scaling value is 3 or more
			// and fails one of 2.5.
			bool difficulty = DifficultyCatalog.GetDifficultyDef(run.selectedDifficulty).scalingValue >= RequiredDifficultyCoefficient;
			// cachedBody is tested first because the user may have no body at game over; the
			// required body's index is looked up by name on every game over.
			if (ended && difficulty && localUser.cachedBody && localUser.cachedBody.bodyIndex == BodyCatalog.FindBodyIndex(RequiredCharacterBody)) {
				Grant();
			}
		}
	}
}
