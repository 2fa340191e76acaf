using RoR2;
using UnityEngine;

namespace BelnoTra.Modules {
	internal static class Buffs {
		/// <summary>
		/// Stacks once per shot in a scatter cannon streak, see JallatixBuffCheese.
		/// </summary>
		internal static BuffDef ScatterGunBuff;

		internal static void RegisterBuffs() {
			ScatterGunBuff = ScriptableObject.CreateInstance<BuffDef>();
			ScatterGunBuff.name = "JallatixScatterGunBuff";
			ScatterGunBuff.canStack = true;
			Content.AddBuffDef(ScatterGunBuff);
		}
	}
}
