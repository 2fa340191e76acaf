/*
 * Turns every key asset and prefab pair in ItemDisplays.itemDisplayPrefabs into a display rule
 * parented to the "Armour" child, gated by an integer config entry.
 */
using System.Collections.Generic;
using RoR2;
using UnityEngine;
using UnityEngine.Networking;

namespace BelnoTra.Modules.Characters
{
	internal partial class JallatixMachinistItemDisplays : ItemDisplaysBase
	{
		private static BepInEx.Configuration.ConfigFile CustomConfigFile { get; set; }
		/// <summary>
		/// Must be bound before SetItemDisplayRules runs, or reading Value throws.
		/// </summary>
		public static BepInEx.Configuration.ConfigEntry<int> MyConfigEntry { get; set; }

		/// <summary>
		/// With the entry at 1, every display that ItemDisplays gathered from the game is shown on
		/// the armour; otherwise none is.
		/// </summary>
		protected override void SetItemDisplayRules(List<ItemDisplayRuleSet.KeyAssetRuleGroup> itemDisplayRules)
		{
			// Values such as 0, 2 or -1 leave the list untouched.
			if (MyConfigEntry.Value != 1)
			{
				return;
			}
			foreach (KeyValuePair<Object, GameObject> display in ItemDisplays.itemDisplayPrefabs)
			{
				// Zero offsets and unit scale stack every prefab at the Armour origin.
				ItemDisplayRule rule = new ItemDisplayRule
				{
					ruleType = ItemDisplayRuleType.ParentedPrefab,
					followerPrefab = display.Value,
					childName = "Armour",
					localPos = Vector3.zero,
					localAngles = Vector3.zero,
					localScale = Vector3.one
				};
				// The new groups are appended to the caller's list.
				itemDisplayRules.Add(new ItemDisplayRuleSet.KeyAssetRuleGroup
				{
					keyAsset = display.Key,
					displayRuleGroup = new DisplayRuleGroup { rules = new ItemDisplayRule[] { rule } }
				});
			}
		}
	}
}
