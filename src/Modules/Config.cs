using BelnoTra.Modules.Characters;

namespace BelnoTra.Modules {
	internal static class Config {
		/// <summary>
		/// Hands the plug-in's DisplayItems entry to the item displays, which read it when the
		/// survivor is built.
		/// </summary>
		internal static void ReadConfig() {
			JallatixMachinistItemDisplays.MyConfigEntry = JallatixMachinistPlugin.MyConfigEntry;
		}
	}
}
