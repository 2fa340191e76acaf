// Loads the plug-in once through the start's own host code, and spawns bodies as it does. The
// stand-in engine is one world, so the tests run one at a time.
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using RoR2;
using RoR2.Projectile;
using UnityEngine;

[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

namespace BelnoTra.Tests {
	internal static class Game {
		internal static readonly string ConfigPath = Path.Combine(Path.GetTempPath(), "jallatix-tests-" + Guid.NewGuid());
		internal static readonly SurvivorDef Survivor = Host.LoadGame(ConfigPath);
		private static CharacterBody body;

		// A new body with the skill in the slot and no crits, in a world cleared of the last one.
		internal static CharacterBody Spawn(int slot, int variant) {
			if (body) {
				UnityEngine.Object.Destroy(body.gameObject);
			}
			foreach (ProjectileController projectile in UnityEngine.Object.FindObjectsOfType<ProjectileController>()) {
				UnityEngine.Object.Destroy(projectile.gameObject);
			}
			body = Host.Spawn(Survivor, slot, variant);
			body.baseCrit = 0f;
			Trace.lines.Clear();
			return body;
		}

		internal static string[] Lines(string kind) => Trace.lines.Where(l => l.Contains("] " + kind + " ")).ToArray();

		// The number after a word of a trace line, or its time for "[".
		internal static float Number(string line, string name) => float.Parse(Regex.Match(line, Regex.Escape(name) + @" ?(-?[0-9.]+)").Groups[1].Value, CultureInfo.InvariantCulture);

		// The time between each trace line and the next, to the hundredth of a second.
		internal static float[] Gaps(string[] lines) => lines.Zip(lines.Skip(1), (a, b) => (float)Math.Round(Number(b, "[") - Number(a, "["), 2)).ToArray();

		internal static Transform Child(CharacterBody body, string name) => body.GetComponent<ModelLocator>().modelTransform.GetComponent<ChildLocator>().FindChild(name);

		internal static Transform Model(CharacterBody body) => body.GetComponent<ModelLocator>().modelTransform;
	}
}
