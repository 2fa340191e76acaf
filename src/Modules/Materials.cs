using RoR2;
using UnityEngine;

namespace BelnoTra.Modules {
	internal static class Materials {
		/// <summary>
		/// Loads a material from the bundle and moves it onto the game's standard shader.
		/// </summary>
		internal static Material CreateHopooMaterial(string materialName) {
			Material material = Assets.mainAssetBundle.LoadAsset<Material>(materialName);
			material.shader = LegacyResourcesAPI.Load<Shader>("Shaders/Deferred/HGStandard");
			return material;
		}
	}
}
