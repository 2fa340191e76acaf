using System.Collections.Generic;
using RoR2;
using UnityEngine;

namespace BelnoTra.Modules {
	internal static class ItemDisplays {
		/// <summary>
		/// Each item's display prefab, keyed by the item, as the game's own rule set shows them.
		/// </summary>
		internal static Dictionary<Object, GameObject> itemDisplayPrefabs = new Dictionary<Object, GameObject>();

		internal static void PopulateDisplays() {
			ItemDisplayRuleSet itemDisplayRuleSet = LegacyResourcesAPI.Load<ItemDisplayRuleSet>("ItemDisplayRuleSets/idrsCommando");

			foreach (ItemDisplayRuleSet.KeyAssetRuleGroup group in itemDisplayRuleSet.keyAssetRuleGroups) {
				foreach (ItemDisplayRule rule in group.displayRuleGroup.rules) {
					itemDisplayPrefabs[group.keyAsset] = rule.followerPrefab;
				}
			}
		}
	}
}
