// Stand-in for the game's content loading (RoR2.ContentManagement), body catalog, language lookup,
// runs and achievements (RoR2), and the hook assembly's On.RoR2.CharacterBody.RecalculateStats.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using RoR2.ContentManagement;
using RoR2.Skills;
using UnityEngine;

namespace RoR2.ContentManagement {
	/// <summary>
	/// Builds all content in one blocking call to LoadContent, which drives each provider's
	/// enumerators to their end at once, whereas the game steps its providers' loading over frames
	/// at start-up.
	/// </summary>
	public class ContentPack {
		public string identifier;
		public List<GameObject> bodyPrefabs = new List<GameObject>(), projectilePrefabs = new List<GameObject>();
		public List<SurvivorDef> survivorDefs = new List<SurvivorDef>();
		public List<SkillDef> skillDefs = new List<SkillDef>();
		public List<SkillFamily> skillFamilies = new List<SkillFamily>();
		public List<Type> entityStateTypes = new List<Type>();
		public List<BuffDef> buffDefs = new List<BuffDef>();
		public List<UnlockableDef> unlockableDefs = new List<UnlockableDef>();

		public static void Copy(ContentPack from, ContentPack to) {
			to.identifier = from.identifier;
			to.bodyPrefabs.AddRange(from.bodyPrefabs);
			to.projectilePrefabs.AddRange(from.projectilePrefabs);
			to.survivorDefs.AddRange(from.survivorDefs);
			to.skillDefs.AddRange(from.skillDefs);
			to.skillFamilies.AddRange(from.skillFamilies);
			to.entityStateTypes.AddRange(from.entityStateTypes);
			to.buffDefs.AddRange(from.buffDefs);
			to.unlockableDefs.AddRange(from.unlockableDefs);
		}
	}

	public class LoadStaticContentAsyncArgs { }

	public class GetContentPackAsyncArgs {
		public ContentPack output = new ContentPack();
	}

	public interface IContentPackProvider {
		string identifier { get; }
		IEnumerator LoadStaticContentAsync(LoadStaticContentAsyncArgs args);
		IEnumerator GenerateContentPackAsync(GetContentPackAsyncArgs args);
	}

	public static class ContentManager {
		public delegate void AddContentPackProviderDelegate(IContentPackProvider contentPackProvider);

		public static event Action<AddContentPackProviderDelegate> collectContentPackProviders;

		public static GameObject[] bodyPrefabs, projectilePrefabs;
		public static SurvivorDef[] survivorDefs;
		public static SkillDef[] skillDefs;
		public static SkillFamily[] skillFamilies;
		public static Type[] entityStateTypes;
		public static BuffDef[] buffDefs;
		public static UnlockableDef[] unlockableDefs;

		// The game's part at start-up: collects the providers and has each build its pack into one.
		public static void LoadContent() {
			var args = new GetContentPackAsyncArgs();
			// Every provider writes into the same args.output here, so all packs pile into one
			// list per kind; the game gives each provider its own content pack and merges them
			// afterwards.
			collectContentPackProviders?.Invoke(provider => {
				for (IEnumerator e = provider.LoadStaticContentAsync(new LoadStaticContentAsyncArgs()); e.MoveNext();) { }
				for (IEnumerator e = provider.GenerateContentPackAsync(args); e.MoveNext();) { }
			});
			ContentPack all = args.output;
			bodyPrefabs = all.bodyPrefabs.ToArray();
			projectilePrefabs = all.projectilePrefabs.ToArray();
			survivorDefs = all.survivorDefs.ToArray();
			skillDefs = all.skillDefs.ToArray();
			skillFamilies = all.skillFamilies.ToArray();
			entityStateTypes = all.entityStateTypes.ToArray();
			buffDefs = all.buffDefs.ToArray();
			unlockableDefs = all.unlockableDefs.ToArray();
			for (int i = 0; i < bodyPrefabs.Length; i++) {
				bodyPrefabs[i].GetComponent<CharacterBody>().bodyIndex = (BodyIndex)i;
			}
		}
	}
}

namespace RoR2 {
	public static class BodyCatalog {
		public static BodyIndex FindBodyIndex(string bodyName) => (BodyIndex)Array.FindIndex(ContentManager.bodyPrefabs, b => b.name == bodyName);
	}

	public static class Language {
		internal static readonly Dictionary<string, string> strings = new Dictionary<string, string>();

		public static string GetString(string token) => token != null && strings.TryGetValue(token, out string text) ? text : token;
	}

	public enum DifficultyIndex { Easy, Normal, Hard }

	public class DifficultyDef {
		public float scalingValue;
	}

	public static class DifficultyCatalog {
		private static readonly DifficultyDef[] difficultyDefs = {
			new DifficultyDef { scalingValue = 1f },
			new DifficultyDef { scalingValue = 2f },
			new DifficultyDef { scalingValue = 3f }
		};

		public static DifficultyDef GetDifficultyDef(DifficultyIndex difficultyIndex) => difficultyDefs[(int)difficultyIndex];
	}

	public class GameEndingDef : ScriptableObject {
		public bool isWin;
	}

	public static class RoR2Content {
		public static class GameEndings {
			public static GameEndingDef MainEnding = new GameEndingDef { name = "MainEnding", isWin = true };
			public static GameEndingDef ObliterationEnding = new GameEndingDef { name = "ObliterationEnding" };
			public static GameEndingDef StandardLoss = new GameEndingDef { name = "StandardLoss" };
		}
	}

	public class RunReport {
		public GameEndingDef gameEnding;
	}

	public class Run {
		public static event Action<Run, RunReport> onClientGameOverGlobal;

		public DifficultyIndex selectedDifficulty;

		public void BeginGameOver(GameEndingDef gameEndingDef) => onClientGameOverGlobal?.Invoke(this, new RunReport { gameEnding = gameEndingDef });
	}

	public class AchievementDef {
		public string identifier, unlockableRewardIdentifier, nameToken, descriptionToken;
		public Type type;
	}

	public static class AchievementManager {
		public static readonly List<AchievementDef> achievementDefs = new List<AchievementDef>();
	}

	public class UserProfile {
		public readonly HashSet<string> achievements = new HashSet<string>(), unlockables = new HashSet<string>();

		public bool HasUnlockable(UnlockableDef unlockableDef) => unlockableDef == null || unlockables.Contains(unlockableDef.cachedName);
	}

	// A local player: every registered achievement is installed for it when it is made.
	public class LocalUser {
		public UserProfile userProfile = new UserProfile();
		public CharacterBody cachedBody;

		public LocalUser() {
			foreach (AchievementDef def in AchievementManager.achievementDefs) {
				var achievement = (BaseAchievement)Activator.CreateInstance(def.type);
				achievement.localUser = this;
				achievement.achievementDef = def;
				achievement.OnInstall();
			}
		}
	}

	public abstract class BaseAchievement {
		public LocalUser localUser;
		public AchievementDef achievementDef;

		public virtual void OnInstall() { }
		public virtual void OnUninstall() { }

		public void Grant() {
			localUser.userProfile.achievements.Add(achievementDef.identifier);
			localUser.userProfile.unlockables.Add(achievementDef.unlockableRewardIdentifier);
		}
	}
}

namespace On.RoR2 {
	public static class CharacterBody {
		public delegate void orig_RecalculateStats(global::RoR2.CharacterBody self);
		public delegate void hook_RecalculateStats(orig_RecalculateStats orig, global::RoR2.CharacterBody self);

		private static readonly List<hook_RecalculateStats> hooks = new List<hook_RecalculateStats>();

		public static event hook_RecalculateStats RecalculateStats { add => hooks.Add(value); remove => hooks.Remove(value); }

		// The game's own calculation runs innermost; the last hook added runs first.
		internal static void Run(global::RoR2.CharacterBody self) {
			orig_RecalculateStats call = body => body.RecalculateStatsWithoutHooks();
			foreach (hook_RecalculateStats hook in hooks) {
				orig_RecalculateStats inner = call;
				call = body => hook(inner, body);
			}
			call(self);
		}
	}
}
