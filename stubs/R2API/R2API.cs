// Stand-in for the R2API library: text tokens into the game's language lookup, unlockables whose
// achievement the game installs for each local user, prefab clones kept out of the scene, and the
// attributes the plug-in carries.
using System;
using RoR2;
using UnityEngine;

namespace R2API {
	public static class LanguageAPI {
		public static void Add(string key, string value) => Language.strings[key] = value;
	}

	public static class PrefabAPI {
		/// <summary>
		/// The registerNetwork argument is ignored in this stub; in R2API a true value also
		/// registers the clone for networking.
		/// </summary>
		public static GameObject InstantiateClone(GameObject g, string nameToSet, bool registerNetwork = true) {
			GameObject clone = UnityEngine.Object.Instantiate(g, GameObject.Prefabs);
			clone.name = nameToSet;
			return clone;
		}
	}

	public interface IModdedUnlockableDataProvider {
		string AchievementIdentifier { get; }
		string UnlockableIdentifier { get; }
		string AchievementNameToken { get; }
		string PrerequisiteUnlockableIdentifier { get; }
		string UnlockableNameToken { get; }
		string AchievementDescToken { get; }
		Sprite Sprite { get; }
	}

	public abstract class ModdedUnlockable : BaseAchievement, IModdedUnlockableDataProvider {
		public abstract string AchievementIdentifier { get; }
		public abstract string UnlockableIdentifier { get; }
		public abstract string AchievementNameToken { get; }
		public abstract string PrerequisiteUnlockableIdentifier { get; }
		public abstract string UnlockableNameToken { get; }
		public abstract string AchievementDescToken { get; }
		public abstract Sprite Sprite { get; }
	}

	public static class UnlockableAPI {
		public static UnlockableDef AddUnlockable<TUnlockable>(Type serverTrackerType = null) where TUnlockable : BaseAchievement, IModdedUnlockableDataProvider, new() {
			var data = new TUnlockable();
			var unlockableDef = ScriptableObject.CreateInstance<UnlockableDef>();
			unlockableDef.cachedName = data.UnlockableIdentifier;
			unlockableDef.nameToken = data.UnlockableNameToken;
			unlockableDef.achievementIcon = data.Sprite;
			AchievementManager.achievementDefs.Add(new AchievementDef {
				identifier = data.AchievementIdentifier,
				unlockableRewardIdentifier = data.UnlockableIdentifier,
				nameToken = data.AchievementNameToken,
				descriptionToken = data.AchievementDescToken,
				type = typeof(TUnlockable)
			});
			return unlockableDef;
		}
	}
}

namespace R2API.Utils {
	public enum CompatibilityLevel { NoNeedForSync, EveryoneMustHaveMod }
	public enum VersionStrictness { DifferentModVersionsAreOk, EveryoneNeedSameModVersion }

	[AttributeUsage(AttributeTargets.Class | AttributeTargets.Assembly)]
	public class NetworkCompatibility : Attribute {
		/// <summary>
		/// Both arguments are discarded here, whereas R2API keeps them on the attribute.
		/// </summary>
		public NetworkCompatibility(CompatibilityLevel compatibility, VersionStrictness versionStrictness) { }
	}

	[AttributeUsage(AttributeTargets.Class)]
	public class R2APISubmoduleDependency : Attribute {
		public R2APISubmoduleDependency(params string[] submodules) { }
	}
}
