using System.IO;
using System.Linq;
using BelnoTra.Modules;
using BelnoTra.Modules.Characters;
using BelnoTra.SkillStates;
using BepInEx.Bootstrap;
using RoR2;
using RoR2.ContentManagement;
using RoR2.Projectile;
using UnityEngine;
using Xunit;

namespace BelnoTra.Tests {
	public class LoadingTests {
		private const string AutoSprint = "com.johnedwa.RTAutoSprintEx";

		/// <summary>
		/// Throws while the entry is missing from PluginInfos, so the removal test takes the
		/// instance before removing it.
		/// </summary>
		private static RTAutoSprintEx.AutoSprintStandIn AutoSprintPlugin => (RTAutoSprintEx.AutoSprintStandIn)Chainloader.PluginInfos[AutoSprint].Instance;

		[Fact]
		public void FirstLoadWritesTheConfigAndNamesTheSprintStates() {
			Assert.NotNull(Game.Survivor);
			string config = File.ReadAllText(Path.Combine(Game.ConfigPath, "JallatixMachinist.cfg"));
			Assert.Contains("[DisplaySection]", config);
			Assert.Contains("## Set to 1 for True, 0 for False", config);
			Assert.Contains("DisplayItems = 1", config);
			// Nine names with ElectroBoltCharge twice; Assert.Equal on sequences checks both count
			// and order, so the duplicate is part of what is checked.
			string[] states = { "ElectroBoltCharge", "JallatixAOECharge", "JallatixOvercharge", "JallatixScattercannon", "ElectroBoltCharge", "ElectroBoltCannon", "Shoot", "JallatixScattergun", "JallatixHurtAOECharge" };
			Assert.Equal(states.Select(s => "BelnoTra.SkillStates." + s), AutoSprintPlugin.sprintDisabledStates);
		}

		[Fact]
		public void WithoutTheAutoSprintPluginNothingIsSentAndLoadingGoesOn() {
			Assert.NotNull(Game.Survivor);
			RTAutoSprintEx.AutoSprintStandIn autoSprint = AutoSprintPlugin;
			Chainloader.PluginInfos.Remove(AutoSprint);
			try {
				var plugin = Chainloader.LoadPlugin(new GameObject("Loader"), typeof(JallatixMachinistPlugin));
				Assert.Same(plugin, JallatixMachinistPlugin.instance);
				Assert.NotNull(CharacterBase.instance.bodyPrefab.GetComponent<CharacterBody>());
				Assert.Equal(9, autoSprint.sprintDisabledStates.Count);
			} finally {
				// Done in finally so that the entry is back for later tests even when an assertion
				// fails.
				Chainloader.PluginInfos[AutoSprint] = new BepInEx.PluginInfo { Instance = autoSprint };
			}
		}

		[Fact]
		public void EveryTokenThatTheContentNamesHasItsText() {
			SurvivorDef survivor = Game.Survivor;
			CharacterBody body = survivor.bodyPrefab.GetComponent<CharacterBody>();
			Assert.Equal("Jallatix Machinist", Language.GetString(survivor.displayNameToken));
			Assert.Equal("Ex-Captain", Language.GetString(body.subtitleNameToken));
			Assert.Equal("Alternate", Language.GetString("NorlaLio_JallatixMachinist_BODY_MASTERY_SKIN_NAME"));

			SkinDef[] skins = Game.Model(body).GetComponent<ModelSkinController>().skins;
			AchievementDef achievement = AchievementManager.achievementDefs.First(a => a.type == typeof(Achievements.JallatixMasteryAchievement));
			var tokens = new[] { survivor.displayNameToken, survivor.descriptionToken, survivor.outroFlavorToken, survivor.mainEndingEscapeFailureFlavorToken,
				body.baseNameToken, body.subtitleNameToken, achievement.nameToken, achievement.descriptionToken, JallatixUnlockables.JallatixMasteryUnlockableDef.nameToken }
				.Concat(skins.Select(s => s.nameToken))
				.Concat(ContentManager.skillDefs.SelectMany(s => new[] { s.skillNameToken, s.skillDescriptionToken }));
			// A token counts as having text when GetString returns something other than the token
			// itself.
			Assert.All(tokens, token => Assert.NotEqual(token, Language.GetString(token)));
		}

		[Fact]
		public void TheGamesContentHoldsWhatThePluginRegisters() {
			SurvivorDef survivor = Game.Survivor;
			Assert.Contains(survivor.bodyPrefab, ContentManager.bodyPrefabs);
			Assert.Equal(8, ContentManager.skillDefs.Length);
			Assert.Equal(4, ContentManager.skillFamilies.Length);
			// The skill defs must equal the families' variants taken in order, family by family.
			Assert.Equal(ContentManager.skillDefs, ContentManager.skillFamilies.SelectMany(f => f.variants.Select(v => v.skillDef)));
			Assert.All(new[] { typeof(ElectroBoltCannon), typeof(hurtAOE), typeof(JallatixAOE), typeof(JallatixBoostAction), typeof(JallatixScattercannon), typeof(Roll), typeof(SlashCombo) }
				.Concat(ContentManager.skillDefs.Select(s => s.activationState.stateType)), type => Assert.Contains(type, ContentManager.entityStateTypes));
			BuffDef buff = Assert.Single(ContentManager.buffDefs);
			Assert.True(buff.canStack);
			// Order matters, because the cheese check below reads index 2.
			Assert.Equal(new[] { "JallatixBoltProjectile", "JallatixBombProjectile", "JallatixCheeseProjectile" }, ContentManager.projectilePrefabs.Select(p => p.name));
			Assert.All(ContentManager.projectilePrefabs, p => Assert.NotNull(p.GetComponent<ProjectileDamage>()));
			Assert.NotNull(ContentManager.projectilePrefabs[2].GetComponent<JallatixBuffCheese>());
			Assert.Equal("NorlaLio_JallatixMachinist_BODY_MASTERYUNLOCKABLE_REWARD_ID", Assert.Single(ContentManager.unlockableDefs).cachedName);
		}

		[Fact]
		public void TheStatHookLeavesTheGamesStats() {
			CharacterBody body = Game.Spawn(0, 0);
			PlayerLoop.Step();
			// One step runs Start and the update phases, so any stat change the hook makes has
			// already happened; the tuple holds the values expected to stay untouched.
			Assert.Equal((12f, 1f, 85f, 1.5f, 0f, 1), (body.damage, body.attackSpeed, body.maxHealth, body.regen, body.armor, body.maxJumpCount));
		}

		// The item displays follow the DisplayItems entry of the config file, read on each load.
		[Fact]
		public void ItemDisplayRulesFollowTheDisplayItemsSetting() {
			ItemDisplayRuleSet rules = Game.Model(Game.Survivor.bodyPrefab.GetComponent<CharacterBody>()).GetComponent<CharacterModel>().itemDisplayRuleSet;
			Assert.Equal(ItemDisplays.itemDisplayPrefabs.Count, rules.keyAssetRuleGroups.Length);
			Assert.Equal(new[] { "DisplaySyringe", "DisplayHoof", "DisplayBear", "DisplayMissile" }, rules.keyAssetRuleGroups.Select(g => g.displayRuleGroup.rules.Single().followerPrefab.name));

			string file = Path.Combine(Game.ConfigPath, "JallatixMachinist.cfg");
			// Relies on the exact text the first load wrote; the file stays at 0 afterwards.
			File.WriteAllText(file, File.ReadAllText(file).Replace("DisplayItems = 1", "DisplayItems = 0"));
			Chainloader.LoadPlugin(new GameObject("Loader"), typeof(JallatixMachinistPlugin));
			Assert.Equal(0, JallatixMachinistItemDisplays.MyConfigEntry.Value);
			// Read through CharacterBase.instance after the reload, not through Game.Survivor,
			// which holds what the first load returned.
			Assert.Empty(Game.Model(CharacterBase.instance.bodyPrefab.GetComponent<CharacterBody>()).GetComponent<CharacterModel>().itemDisplayRuleSet.keyAssetRuleGroups);
		}
	}
}
