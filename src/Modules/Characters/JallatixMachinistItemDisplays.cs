using RoR2;
using UnityEngine;
using UnityEngine.Networking;

namespace BelnoTra.Modules.Characters
{
	internal partial class JallatixMachinistItemDisplays : ItemDisplaysBase
	{
		/// <summary>
		/// Private config file backing this display's settings; unset until assigned elsewhere.
		/// </summary>
		private static BepInEx.Configuration.ConfigFile CustomConfigFile { get; set; }
		/// <summary>
		/// Public so other mod code can read this integer option.
		/// </summary>
		public static BepInEx.Configuration.ConfigEntry<int> MyConfigEntry { get; set; }
	}
}
