// The start: does the loader's part and the game's part, no more, to load the plug-in and run one of
// the survivor's skills. Arguments: <slot> <variant> [seconds held, let go, held ...].
using System;
using System.IO;
using System.Linq;
using BelnoTra;
using BepInEx;
using BepInEx.Bootstrap;
using RoR2;
using RoR2.ContentManagement;
using UnityEngine;

public static class Host {
	public static readonly string[] Slots = { "primary", "secondary", "utility", "special" };
	private const string Usage = "usage: dotnet run --project example -- <primary|secondary|utility|special> <variant> [seconds held, let go, held ...]";

	public static int Main(string[] args) {
		int slot = args.Length >= 2 ? Array.IndexOf(Slots, args[0]) : -1;
		float[] seconds = new float[0];
		if (slot < 0 || !int.TryParse(args[1], out int variant) || !TryParseSeconds(args.Skip(2), out seconds)) {
			Console.WriteLine(Usage);
			return 1;
		}
		SurvivorDef survivor = LoadGame(Path.Combine(AppContext.BaseDirectory, "config"));
		PrintSurvivor(survivor);
		if (variant < 0 || variant >= Skill(survivor.bodyPrefab, slot).skillFamily.variants.Length) {
			Console.WriteLine(Usage);
			return 1;
		}

		CharacterBody body = Spawn(survivor, slot, variant);
		Press(body, slot, seconds);
		Console.WriteLine($"position {body.transform.position}, velocity {body.GetComponent<CharacterMotor>().velocity}");
		foreach (BuffDef buff in ContentManager.buffDefs.Where(b => body.HasBuff(b))) {
			Console.WriteLine($"buff {buff.name} x{body.GetBuffCount(buff)}");
		}
		return 0;
	}

	private static bool TryParseSeconds(System.Collections.Generic.IEnumerable<string> args, out float[] seconds) {
		seconds = args.Select(a => float.TryParse(a, System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out float s) && s >= 0 ? s : -1f).ToArray();
		return seconds.All(s => s >= 0);
	}

	// The loader's part: the plug-ins on one loader object. Then the game's: its content, and in it the survivor.
	public static SurvivorDef LoadGame(string configPath, bool withAutoSprint = true) {
		Paths.ConfigPath = configPath;
		var manager = new GameObject("BepInEx_Manager");
		if (withAutoSprint) {
			Chainloader.LoadPlugin(manager, typeof(RTAutoSprintEx.AutoSprintStandIn));
		}
		Chainloader.LoadPlugin(manager, typeof(JallatixMachinistPlugin));
		string configFile = Path.Combine(configPath, "JallatixMachinist.cfg");
		Console.WriteLine("config " + configFile + ":\n" + File.ReadAllText(configFile));

		ContentManager.LoadContent();
		return ContentManager.survivorDefs.First(s => s.bodyPrefab.name == "JallatixMachinistBody");
	}

	// As the character select screen shows it.
	public static void PrintSurvivor(SurvivorDef survivor) {
		CharacterBody body = survivor.bodyPrefab.GetComponent<CharacterBody>();
		GameObject model = survivor.bodyPrefab.GetComponent<ModelLocator>().modelTransform.gameObject;
		Console.WriteLine($"{Language.GetString(survivor.displayNameToken)}, {Language.GetString(body.subtitleNameToken)}");
		Console.WriteLine(Language.GetString(survivor.descriptionToken));
		Console.WriteLine($"health {body.baseMaxHealth}, regen {body.baseRegen}, armour {body.baseArmor}, jumps {body.baseJumpCount}");
		for (int slot = 0; slot < Slots.Length; slot++) {
			var names = Skill(survivor.bodyPrefab, slot).skillFamily.variants.Select((v, i) => $"{i} {Language.GetString(v.skillDef.skillNameToken)}");
			Console.WriteLine($"{Slots[slot]}: {string.Join(", ", names)}");
		}
		foreach (SkinDef skin in model.GetComponent<ModelSkinController>().skins) {
			Console.WriteLine($"skin {Language.GetString(skin.nameToken)}" + (skin.unlockableDef ? ", locked behind " + Language.GetString(skin.unlockableDef.nameToken) : ""));
		}
		Console.WriteLine($"item display rules: {model.GetComponent<CharacterModel>().itemDisplayRuleSet.keyAssetRuleGroups.Length}");
	}

	public static GenericSkill Skill(GameObject body, int slot) {
		SkillLocator skills = body.GetComponent<SkillLocator>();
		return new[] { skills.primary, skills.secondary, skills.utility, skills.special }[slot];
	}

	// A player's body with the chosen skill in the slot, aiming and running ahead.
	public static CharacterBody Spawn(SurvivorDef survivor, int slot, int variant) {
		GameObject bodyObject = UnityEngine.Object.Instantiate(survivor.bodyPrefab);
		GenericSkill skill = Skill(bodyObject, slot);
		skill.SetBaseSkill(skill.skillFamily.variants[variant].skillDef);
		bodyObject.GetComponent<TeamComponent>().teamIndex = TeamIndex.Player;
		InputBankTest input = bodyObject.GetComponent<InputBankTest>();
		input.aimDirection = Vector3.forward;
		input.moveVector = Vector3.forward;
		return bodyObject.GetComponent<CharacterBody>();
	}

	// Holds the slot's button down for the first number of seconds, up for the next, and so on; then
	// steps until every state machine is back in its main state, for at most 15 s in all.
	public static void Press(CharacterBody body, int slot, params float[] seconds) {
		InputBankTest input = body.GetComponent<InputBankTest>();
		int[] edges = seconds.Select((s, i) => (int)Math.Round(seconds.Take(i + 1).Sum() / Time.fixedDeltaTime)).ToArray();
		for (int step = 0; step * Time.fixedDeltaTime < 15f; step++) {
			int phase = Array.FindIndex(edges, e => step < e);
			if (phase < 0 && body.GetComponents<EntityStateMachine>().All(m => m.nextState == null && m.state?.GetType() == m.mainStateType.stateType)) {
				return;
			}
			bool down = phase >= 0 && phase % 2 == 0;
			switch (slot) {
				case 0: input.skill1.PushState(down); break;
				case 1: input.skill2.PushState(down); break;
				case 2: input.skill3.PushState(down); break;
				default: input.skill4.PushState(down); break;
			}
			PlayerLoop.Step();
		}
	}
}
