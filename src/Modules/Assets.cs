using System.IO;
using System.Reflection;
using RoR2;
using UnityEngine;

namespace BelnoTra.Modules {
	internal static class Assets {
		internal static AssetBundle mainAssetBundle;

		/// <summary>
		/// Shown on the fire points when a charge is full, see IndicatorHolder.
		/// </summary>
		internal static GameObject ChargeReady;
		/// <summary>
		/// The beam effect that JallatixScattercannon places on each shot.
		/// </summary>
		internal static GameObject OverchargeShot2;

		/// <summary>
		/// The bundle is carried inside the plug-in's own assembly.
		/// </summary>
		internal static void Initialize() {
			using (Stream assetStream = Assembly.GetExecutingAssembly().GetManifestResourceStream("BelnoTra.jallatixbundle")) {
				mainAssetBundle = AssetBundle.LoadFromStream(assetStream);
			}
			ChargeReady = mainAssetBundle.LoadAsset<GameObject>("ChargeReady");
			OverchargeShot2 = mainAssetBundle.LoadAsset<GameObject>("OverchargeShot2");
		}

		/// <summary>
		/// One of the game's own crosshairs, by the name of the survivor that uses it.
		/// </summary>
		internal static GameObject LoadCrosshair(string crosshairName) {
			return LegacyResourcesAPI.Load<GameObject>("Prefabs/Crosshair/" + crosshairName + "Crosshair");
		}
	}
}
