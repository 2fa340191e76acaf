using System.Collections.Generic;
using RoR2;

namespace BelnoTra.Modules.Characters {
	/// <summary>
	/// Fills a character's item display rule set with the rules its subclass gives.
	/// </summary>
	internal abstract class ItemDisplaysBase {
		public void SetItemDisplays(ItemDisplayRuleSet itemDisplayRuleSet) {
			List<ItemDisplayRuleSet.KeyAssetRuleGroup> itemDisplayRules = new List<ItemDisplayRuleSet.KeyAssetRuleGroup>();
			SetItemDisplayRules(itemDisplayRules);
			itemDisplayRuleSet.keyAssetRuleGroups = itemDisplayRules.ToArray();
		}

		protected abstract void SetItemDisplayRules(List<ItemDisplayRuleSet.KeyAssetRuleGroup> itemDisplayRules);
	}
}
