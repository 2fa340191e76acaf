/*
 * Clones three of the game's projectile prefabs under new names and registers them; two come from
 * the same grenade, and only the cheese clone gets JallatixBuffCheese.
 */
using R2API;
using RoR2;
using UnityEngine;

namespace BelnoTra.Modules {
	internal static class Projectiles {
		internal static GameObject boltPrefab;
		internal static GameObject bombPrefab;
		/// <summary>
		/// Carries no attack: its damage is the streak count that JallatixBuffCheese turns into buff
		/// stacks on its owner.
		/// </summary>
		internal static GameObject cheese;

		internal static void RegisterProjectiles() {
			boltPrefab = CloneProjectilePrefab("MageLightningboltBasic", "JallatixBoltProjectile");
			bombPrefab = CloneProjectilePrefab("CommandoGrenadeProjectile", "JallatixBombProjectile");
			cheese = CloneProjectilePrefab("CommandoGrenadeProjectile", "JallatixCheeseProjectile");
			cheese.AddComponent<JallatixBuffCheese>();

			Content.AddProjectilePrefab(boltPrefab);
			Content.AddProjectilePrefab(bombPrefab);
			Content.AddProjectilePrefab(cheese);
		}

		private static GameObject CloneProjectilePrefab(string prefabName, string newPrefabName) {
			// Loads the game's prefab by its legacy resource path and clones it, so changes made
			// here touch only the clone.
			return PrefabAPI.InstantiateClone(LegacyResourcesAPI.Load<GameObject>("Prefabs/Projectiles/" + prefabName), newPrefabName);
		}
	}
}
