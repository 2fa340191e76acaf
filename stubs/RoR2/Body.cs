// Stand-in for the game's (RoR2) character parts: body with stats, buffs, bloom and aim timer, input,
// motor (moves by its velocity, no gravity or collision), direction, camera, team, model and skins,
// and the definitions that content is made of. Single player, who is the host.
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace RoR2 {
	public enum BodyIndex { None = -1 }

	public class CharacterBody : MonoBehaviour {
		[System.Flags]
		public enum BodyFlags { None = 0, IgnoreFallDamage = 1, SprintAnyDirection = 2 }

		private class TimedBuff {
			public BuffDef buffDef;
			public float timer;
		}

		public string baseNameToken, subtitleNameToken;
		public Texture portraitIcon;
		public Color bodyColor;
		public GameObject _defaultCrosshairPrefab, preferredPodPrefab;
		public float baseMaxHealth, baseRegen, baseArmor, baseDamage, baseAttackSpeed, baseCrit, baseMoveSpeed;
		public int baseJumpCount;
		public BodyIndex bodyIndex = BodyIndex.None;
		public BodyFlags bodyFlags;
		public CharacterMaster master;
		public float outOfCombatStopwatch, aimTimer, spreadBloom;
		public float maxHealth, regen, armor, damage, attackSpeed, crit, moveSpeed;
		public int maxJumpCount;
		private List<TimedBuff> timedBuffs = new List<TimedBuff>();

		/// <summary>
		/// Both are fixed to true in this stub; in the game they depend on the body's controller
		/// and its network authority.
		/// </summary>
		public bool isPlayerControlled => true;
		public bool hasAuthority => true;

		private void Start() => RecalculateStats();

		public void RecalculateStats() => On.RoR2.CharacterBody.Run(this);

		/// <summary>
		/// Every stat is simply its base value here; the game's calculation also adds level growth
		/// and item effects.
		/// </summary>
		internal void RecalculateStatsWithoutHooks() {
			maxHealth = baseMaxHealth;
			regen = baseRegen;
			armor = baseArmor;
			damage = baseDamage;
			attackSpeed = baseAttackSpeed;
			crit = baseCrit;
			moveSpeed = baseMoveSpeed;
			maxJumpCount = baseJumpCount;
		}

		public void SetSpreadBloom(float value, bool canOnlyIncrease = true) {
			if (!canOnlyIncrease || value >= spreadBloom) {
				spreadBloom = Mathf.Clamp(value, 0f, 1f);
			}
		}

		public void AddSpreadBloom(float value) => spreadBloom = Mathf.Clamp(spreadBloom + value, 0f, 1f);

		public void SetAimTimer(float duration) => aimTimer = duration;

		// At the stack cap, the stack closest to running out is renewed instead.
		public void AddTimedBuff(BuffDef buffDef, float duration, int maxStacks) {
			TimedBuff[] stacks = timedBuffs.Where(b => b.buffDef == buffDef).OrderBy(b => b.timer).ToArray();
			if (stacks.Length >= maxStacks) {
				stacks[0].timer = duration;
			} else {
				timedBuffs.Add(new TimedBuff { buffDef = buffDef, timer = duration });
			}
		}

		public void ClearTimedBuffs(BuffDef buffDef) => timedBuffs.RemoveAll(b => b.buffDef == buffDef);

		public int GetBuffCount(BuffDef buffDef) => timedBuffs.Count(b => b.buffDef == buffDef);

		public bool HasBuff(BuffDef buffDef) => GetBuffCount(buffDef) > 0;

		private void FixedUpdate() {
			aimTimer -= Time.fixedDeltaTime;
			timedBuffs.ForEach(b => b.timer -= Time.fixedDeltaTime);
			timedBuffs.RemoveAll(b => b.timer <= 0f);
		}
	}

	public class CharacterMaster : MonoBehaviour { }

	public class InputBankTest : MonoBehaviour {
		public struct ButtonState {
			public bool down;
			public bool hasPressBeenClaimed;

			public void PushState(bool newState) {
				if (newState && !down) {
					hasPressBeenClaimed = false;
				}
				down = newState;
			}
		}

		public ButtonState skill1, skill2, skill3, skill4;
		public Vector3 aimDirection = Vector3.forward;
		public Vector3 moveVector;

		public Vector3 aimOrigin => transform.position;
	}

	public class CharacterMotor : MonoBehaviour {
		public Vector3 velocity;
		public bool disableAirControlUntilCollision;

		private void FixedUpdate() => transform.position += velocity * Time.fixedDeltaTime;
	}

	public class CharacterDirection : MonoBehaviour {
		public Vector3 forward = Vector3.forward;
	}

	public class CameraTargetParams : MonoBehaviour {
		public float fovOverride = -1f;
	}

	public enum TeamIndex { None = -1, Neutral, Player, Monster }

	public class TeamComponent : MonoBehaviour {
		public TeamIndex teamIndex = TeamIndex.None;

		public static TeamIndex GetObjectTeam(GameObject gameObject) => gameObject.GetComponent<TeamComponent>()?.teamIndex ?? TeamIndex.None;
	}

	public class ModelLocator : MonoBehaviour {
		public Transform modelTransform;
	}

	public class CharacterModel : MonoBehaviour {
		public struct RendererInfo {
			public Renderer renderer;
			public Material defaultMaterial;
			public bool ignoreOverlays;
		}

		public RendererInfo[] baseRendererInfos = new RendererInfo[0];
		public SkinnedMeshRenderer mainSkinnedMeshRenderer;
		public ItemDisplayRuleSet itemDisplayRuleSet;
	}

	public class AimAnimator : MonoBehaviour {
		public bool enableAimWeight = true;
	}

	public class ModelSkinController : MonoBehaviour {
		public SkinDef[] skins = new SkinDef[0];
	}

	public class SkinDef : ScriptableObject {
		public struct MeshReplacement {
			public Renderer renderer;
			public Mesh mesh;
		}

		public string nameToken;
		public Sprite icon;
		public CharacterModel.RendererInfo[] rendererInfos = new CharacterModel.RendererInfo[0];
		public MeshReplacement[] meshReplacements = new MeshReplacement[0];
		public GameObject rootObject;
		public UnlockableDef unlockableDef;
	}

	public class BuffDef : ScriptableObject {
		public bool canStack;
	}

	public class ItemDef : ScriptableObject { }

	public class UnlockableDef : ScriptableObject {
		public string cachedName, nameToken;
		public Sprite achievementIcon;
	}

	public class SurvivorDef : ScriptableObject {
		public GameObject bodyPrefab;
		public Color primaryColor;
		public string cachedName, displayNameToken, descriptionToken, outroFlavorToken, mainEndingEscapeFailureFlavorToken;
		public UnlockableDef unlockableDef;
	}

	public enum ItemDisplayRuleType { ParentedPrefab, LimbMask }

	public struct ItemDisplayRule {
		public ItemDisplayRuleType ruleType;
		public GameObject followerPrefab;
		public string childName;
		public Vector3 localPos, localAngles, localScale;
	}

	public struct DisplayRuleGroup {
		public ItemDisplayRule[] rules;
	}

	public class ItemDisplayRuleSet : ScriptableObject {
		public struct KeyAssetRuleGroup {
			public Object keyAsset;
			public DisplayRuleGroup displayRuleGroup;
		}

		public KeyAssetRuleGroup[] keyAssetRuleGroups = new KeyAssetRuleGroup[0];
	}
}

// The game keeps this one outside its namespace. It finds a child of the model by name.
public class ChildLocator : MonoBehaviour {
	/// <summary>
	/// Here any descendant is found by its object name; the game's ChildLocator looks only through
	/// its own list of named entries.
	/// </summary>
	private Transform[] Children => gameObject.Tree().Skip(1).Select(g => g.transform).ToArray();

	public Transform FindChild(string childName) => Children.FirstOrDefault(t => t.name == childName);

	public int FindChildIndex(string childName) => System.Array.FindIndex(Children, t => t.name == childName);
}
