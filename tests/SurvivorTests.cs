/*
 * Checks the built survivor prefab: base stats, icons and the order of its state machines. It then
 * checks each slot's skill family, comparing every variant as a tuple of name, entry state,
 * machine, stock, recharge, interrupt priority and key-press rule. Both skins' renderers, meshes
 * and materials are compared against the model's base renderer infos. It also plays several run
 * endings to find which ones grant the mastery unlockable, and checks the aim animator after the
 * first player loop step.
 */
using System;
using System.Linq;
using BelnoTra.Modules;
using BelnoTra.SkillStates;
using EntityStates;
using RoR2;
using RoR2.Skills;
using UnityEngine;
using Xunit;

namespace BelnoTra.Tests {
	public class SurvivorTests {
		[Fact]
		public void TheBodyHasItsStatsAndFourFamiliesInOrder() {
			GameObject prefab = Game.Survivor.bodyPrefab;
			CharacterBody body = prefab.GetComponent<CharacterBody>();
			Assert.Equal("JallatixMachinistBody", prefab.name);
			// Max health 85, regen 1.5, armour 0 and one jump.
			Assert.Equal((85f, 1.5f, 0f, 1), (body.baseMaxHealth, body.baseRegen, body.baseArmor, body.baseJumpCount));
			Assert.Equal(Color.white, body.bodyColor);
			Assert.Equal(("texJallatixMachinistIcon", "CaptainCrosshair", "SurvivorPod"), (body.portraitIcon.name, body._defaultCrosshairPrefab.name, body.preferredPodPrefab.name));
			// The custom names must appear in this order among the prefab's EntityStateMachine
			// components.
			Assert.Equal(new[] { "Body", "Weapon", "Slide" }, prefab.GetComponents<EntityStateMachine>().Select(m => m.customName));

			// There is one row per slot in Host.Slots order. Each tuple is matched against one
			// built by the Select below from the variant's SkillDef, with the name looked up
			// through Language.
			var expected = new (string name, Type state, string machine, int stock, float recharge, InterruptPriority priority, bool mustKeyPress)[][] {
				new[] {
					("Electro Bolt Cannon", typeof(ElectroBoltCharge), "Weapon", 1, 0f, InterruptPriority.Any, true),
					("Pulse Cannon", typeof(Shoot), "Weapon", 1, 0f, InterruptPriority.Any, false),
					("Scatter Cannon", typeof(JallatixScattergun), "Weapon", 1, 0f, InterruptPriority.Any, false)
				},
				new[] {
					("Dumbfire impulse missile", typeof(JallatixAOECharge), "Weapon", 2, 4f, InterruptPriority.Skill, true),
					("Dumbfire shrapnel missile", typeof(JallatixHurtAOECharge), "Weapon", 2, 4f, InterruptPriority.Skill, true)
				},
				new[] {
					("Bezier Boost", typeof(JallatixBoostCharge), "Slide", 1, 2.5f, InterruptPriority.PrioritySkill, true),
					("Directional Boost", typeof(JallatixDirectionalBoost), "Slide", 4, 2f, InterruptPriority.PrioritySkill, true)
				},
				new[] { ("Over charge", typeof(JallatixOvercharge), "Weapon", 1, 10f, InterruptPriority.PrioritySkill, false) }
			};
			for (int slot = 0; slot < 4; slot++) {
				GenericSkill skill = Host.Skill(prefab, slot);
				// The slot's skillName must equal the Host.Slots entry once lowercased.
				Assert.Equal(Host.Slots[slot], skill.skillName.ToLowerInvariant());
				Assert.Equal(expected[slot], skill.skillFamily.variants.Select(v => v.skillDef).Select(s =>
					(Language.GetString(s.skillNameToken), s.activationState.stateType, s.activationStateMachineName, s.baseMaxStock, s.baseRechargeInterval, s.interruptPriority, s.mustKeyPress)));
			}
			// Only the second utility variant carries the KEYWORD_AGILE token.
			Assert.Equal(new[] { "KEYWORD_AGILE" }, Host.Skill(prefab, 2).skillFamily.variants[1].skillDef.keywordTokens);
		}

		[Fact]
		public void TheSkinsReplaceTheirMeshesAndMaterials() {
			GameObject model = Game.Model(Game.Survivor.bodyPrefab.GetComponent<CharacterBody>()).gameObject;
			CharacterModel.RendererInfo[] renderers = model.GetComponent<CharacterModel>().baseRendererInfos;
			Assert.Equal(new[] { "Flesh", "Guns", "Armour", "Overalls", "Gloves", "Booster", "Thrust1", "Emitters" }, renderers.Select(r => r.renderer.name));
			SkinDef[] skins = model.GetComponent<ModelSkinController>().skins;

			Assert.Null(skins[0].unlockableDef);
			// The default skin reuses the base renderer infos unchanged and gives every renderer a
			// replacement mesh, in the same renderer order.
			Assert.Equal(renderers, skins[0].rendererInfos);
			Assert.Equal(new[] { "RetoHead", "Guns", "MainPieces", "Overalls", "Gloves", "Thrusters", "NewThrusters", "Emitters" }, skins[0].meshReplacements.Select(m => m.mesh.name));
			Assert.Equal(renderers.Select(r => r.renderer), skins[0].meshReplacements.Select(m => m.renderer));

			Assert.Equal(JallatixUnlockables.JallatixMasteryUnlockableDef.cachedName, skins[1].unlockableDef.cachedName);
			// The mastery skin changes only the first three materials; renderers 3 onward keep
			// their base material.
			Assert.Equal(new[] { "SpaceManBody", "SpaceManGun", "SpaceManBody" }, skins[1].rendererInfos.Take(3).Select(r => r.defaultMaterial.name));
			Assert.Equal(renderers.Skip(3).Select(r => r.defaultMaterial), skins[1].rendererInfos.Skip(3).Select(r => r.defaultMaterial));
			// Each pair is a mesh and the index of its renderer in the base list. GunEnds goes on
			// renderer 7 (Emitters), and EmptyPlaceholder on 4 (Gloves) and 3 (Overalls).
			// Renderers 5 and 6 get no replacement.
			Assert.Equal(new[] { ("OxygenTanks", 0), ("SpaceGuns", 1), ("SpaceMan", 2), ("GunEnds", 7), ("EmptyPlaceholder", 4), ("EmptyPlaceholder", 3) },
				skins[1].meshReplacements.Select(m => (m.mesh.name, Array.FindIndex(renderers, r => r.renderer == m.renderer))));
		}

		[Fact]
		public void MasteryComesWithAWinOnMonsoonAsThisBodyAndUnlocksTheAlternateSkin() {
			CharacterBody body = Game.Spawn(0, 0);
			UnlockableDef skinUnlockable = Game.Model(body).GetComponent<ModelSkinController>().skins[1].unlockableDef;
			var otherBody = new GameObject("OtherBody").AddComponent<CharacterBody>();
			var user = new LocalUser { cachedBody = otherBody };

			// Three endings grant nothing: a MainEnding on Hard while the user's cachedBody is
			// another body, a Normal win, and a Hard StandardLoss with this body.
			new Run { selectedDifficulty = DifficultyIndex.Hard }.BeginGameOver(RoR2Content.GameEndings.MainEnding);
			user.cachedBody = body;
			new Run { selectedDifficulty = DifficultyIndex.Normal }.BeginGameOver(RoR2Content.GameEndings.MainEnding);
			new Run { selectedDifficulty = DifficultyIndex.Hard }.BeginGameOver(RoR2Content.GameEndings.StandardLoss);
			Assert.False(user.userProfile.HasUnlockable(skinUnlockable));

			// A MainEnding on DifficultyIndex.Hard with this body as cachedBody grants the skin's
			// unlockable.
			new Run { selectedDifficulty = DifficultyIndex.Hard }.BeginGameOver(RoR2Content.GameEndings.MainEnding);
			Assert.True(user.userProfile.HasUnlockable(skinUnlockable));

			// A second user with this body shows that an ObliterationEnding on Hard also grants
			// it.
			var obliterated = new LocalUser { cachedBody = body };
			new Run { selectedDifficulty = DifficultyIndex.Hard }.BeginGameOver(RoR2Content.GameEndings.ObliterationEnding);
			Assert.True(obliterated.userProfile.HasUnlockable(skinUnlockable));
		}

		[Fact]
		public void TheAimCorrectionTurnsTheAimAnimatorOffOnItsFirstLateUpdate() {
			Transform model = Game.Model(Game.Spawn(0, 0));
			// A single PlayerLoop step is enough: afterwards aimPitchCycle sits at 0.5, and both
			// the AimAnimator and its aim weight are off.
			PlayerLoop.Step();
			Assert.Equal(0.5f, model.GetComponent<Animator>().GetFloat("aimPitchCycle"));
			AimAnimator aimAnimator = model.GetComponent<AimAnimator>();
			Assert.False(aimAnimator.enabled);
			Assert.False(aimAnimator.enableAimWeight);
		}
	}
}
