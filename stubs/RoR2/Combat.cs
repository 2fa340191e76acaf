// Stand-in for the game's attacks, effects, sounds and projectiles (RoR2, RoR2.Projectile, and the sound
// engine's AkSoundEngine). Bullets, blasts, effects and sounds are not simulated: each is traced, one
// line. A projectile is spawned from its prefab with its owner, damage, force and crit set, and traced.
using System.Collections.Generic;
using UnityEngine;

namespace RoR2 {
	public enum DamageType { Generic = 0 }
	public enum DamageColorIndex { Default }
	public struct ProcChainMask { }

	public struct LayerIndex {
		public LayerMask mask;

		public static LayerIndex defaultLayer = new LayerIndex { mask = 1 << 0 };
		public static LayerIndex world = new LayerIndex { mask = 1 << 11 };
		public static LayerIndex entityPrecise = new LayerIndex { mask = 1 << 22 };

		public static class CommonMasks {
			public static LayerMask bullet = world.mask | entityPrecise.mask;
		}
	}

	public class BulletAttack {
		public enum FalloffModel { None, DefaultBullet }

		public uint bulletCount;
		public Vector3 aimVector, origin;
		public float damage, force, maxDistance, minSpread, maxSpread, procCoefficient, radius, spreadPitchScale, spreadYawScale;
		public DamageColorIndex damageColorIndex;
		public DamageType damageType;
		public FalloffModel falloffModel;
		public LayerMask hitMask, stopperMask;
		public bool isCrit, smartCollision, sniper;
		public GameObject owner, weapon, tracerEffectPrefab, hitEffectPrefab;
		public string muzzleName;
		public ProcChainMask procChainMask;
		public QueryTriggerInteraction queryTriggerInteraction;

		public void Fire() => Trace.Line($"bullet from {muzzleName} at {origin} along {aimVector} damage {damage:0.###} range {maxDistance} crit {isCrit}");
	}

	public class BlastAttack {
		public enum FalloffModel { None, Linear }

		public GameObject attacker, inflictor;
		public TeamIndex teamIndex;
		public float baseDamage, baseForce, radius, procCoefficient;
		public Vector3 position;
		public FalloffModel falloffModel;
		public ProcChainMask procChainMask;
		public bool crit;
		public DamageType damageType;

		public void Fire() => Trace.Line($"blast at {position} radius {radius} damage {baseDamage:0.###} force {baseForce:0.###} team {teamIndex} crit {crit}");
	}

	public class OverlapAttack { }

	public class EffectData {
		public Vector3 origin, start;
		public GameObject rootObject;
		public int modelChildIndex;

		public void SetChildLocatorTransformReference(GameObject rootObject, int childIndex) {
			this.rootObject = rootObject;
			modelChildIndex = childIndex;
		}
	}

	public static class EffectManager {
		public static void SimpleMuzzleFlash(GameObject effectPrefab, GameObject gameObject, string muzzleName, bool transmit) => Trace.Line($"effect {effectPrefab.name} at {muzzleName}");
		public static void SimpleEffect(GameObject effectPrefab, Vector3 position, Quaternion rotation, bool transmit) => Trace.Line($"effect {effectPrefab.name} at {position}");
		public static void SpawnEffect(GameObject effectPrefab, EffectData effectData, bool transmit) => Trace.Line($"effect {effectPrefab.name} at {effectData.origin}");
	}

	public static class Util {
		public static uint PlaySound(string soundString, GameObject gameObject) {
			uint id = ++AkSoundEngine.lastID;
			AkSoundEngine.playing.Add(id);
			Trace.Line($"sound {soundString} #{id} on {gameObject.name}");
			return id;
		}

		/// <summary>
		/// The attack speed is ignored here; the game also passes it to the sound engine as a
		/// playback parameter.
		/// </summary>
		public static uint PlayAttackSpeedSound(string soundString, GameObject gameObject, float attackSpeedStat) => PlaySound(soundString, gameObject);

		/// <summary>
		/// The master is ignored, so luck never rerolls the chance here as it does in the game.
		/// </summary>
		public static bool CheckRoll(float percentChance, CharacterMaster effectOriginMaster) => Random.Range(0f, 100f) < percentChance;

		public static Quaternion QuaternionSafeLookRotation(Vector3 forward) => Quaternion.LookRotation(forward);
	}

	// The game's resources: each path gives a named placeholder; a projectile path one with the
	// projectile parts, and the item display rule set path the game's own small set.
	public static class LegacyResourcesAPI {
		private static readonly Dictionary<string, Object> loaded = new Dictionary<string, Object>();

		/// <summary>
		/// Unlike the game, a path with no asset never gives null here: a placeholder is made and
		/// cached instead.
		/// </summary>
		public static T Load<T>(string path) where T : Object {
			if (!loaded.TryGetValue(path, out Object asset)) {
				if (typeof(T) == typeof(GameObject)) {
					var go = new GameObject();
					go.transform.SetParent(GameObject.Prefabs);
					if (path.StartsWith("Prefabs/Projectiles/")) {
						go.AddComponent<Projectile.ProjectileController>();
						go.AddComponent<Projectile.ProjectileDamage>();
					}
					asset = go;
				} else {
					asset = (Object)System.Activator.CreateInstance(typeof(T));
				}
				asset.name = path.Substring(path.LastIndexOf('/') + 1);
				loaded[path] = asset;
				if (asset is ItemDisplayRuleSet set) {
					set.keyAssetRuleGroups = System.Array.ConvertAll(new[] { "Syringe", "Hoof", "Bear", "Missile" }, item => new ItemDisplayRuleSet.KeyAssetRuleGroup {
						keyAsset = new ItemDef { name = item },
						displayRuleGroup = new DisplayRuleGroup { rules = new[] { new ItemDisplayRule { followerPrefab = Load<GameObject>("Prefabs/PickupModels/Display" + item), childName = "Chest" } } }
					});
				}
			}
			return (T)asset;
		}
	}
}

namespace RoR2.Projectile {
	public class ProjectileController : MonoBehaviour {
		public GameObject owner;

		public GameObject Networkowner { get => owner; set => owner = value; }
	}

	public class ProjectileDamage : MonoBehaviour {
		public float damage, force;
		public bool crit;
	}

	public class ProjectileManager {
		public static ProjectileManager instance = new ProjectileManager();

		/// <summary>
		/// The target, speed override, damage colour and damage type are all ignored in this stub,
		/// while the game uses them.
		/// </summary>
		public void FireProjectile(GameObject prefab, Vector3 position, Quaternion rotation, GameObject owner, float damage, float force, bool crit,
			DamageColorIndex damageColorIndex = DamageColorIndex.Default, GameObject target = null, float speedOverride = -1f, DamageType? damageType = null) {
			GameObject projectile = Object.Instantiate(prefab, position, rotation);
			projectile.GetComponent<ProjectileController>().Networkowner = owner;
			ProjectileDamage projectileDamage = projectile.GetComponent<ProjectileDamage>();
			projectileDamage.damage = damage;
			projectileDamage.force = force;
			projectileDamage.crit = crit;
			Trace.Line($"projectile {prefab.name} at {position} along {rotation * Vector3.forward} damage {damage:0.###} force {force:0.###} crit {crit}");
		}
	}
}

public static class AkSoundEngine {
	internal static uint lastID;
	internal static readonly HashSet<uint> playing = new HashSet<uint>();

	// Stopping a sound that is not playing does nothing.
	public static void StopPlayingID(uint playingID) {
		if (playing.Remove(playingID)) {
			Trace.Line($"sound stop #{playingID}");
		}
	}
}
