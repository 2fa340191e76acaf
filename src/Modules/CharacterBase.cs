/*
 * Builds a character prefab in a fixed order: an empty clone becomes the prefab, then it gets the
 * body components and three state machines, the model and its renderers, the subclass's skills,
 * hitboxes and skins, and the item display rules, and only then is it queued in Content. Later
 * steps lean on earlier ones: the item display step reads the CharacterModel that the model step
 * adds. Subclasses give the body values, renderers, main state and item displays through the
 * abstract members.
 */
using System;
using System.Linq;
using BelnoTra.Modules.Characters;
using EntityStates;
using R2API;
using RoR2;
using UnityEngine;

namespace BelnoTra.Modules {
	/// <summary>
	/// Builds a character's body and model from its overrides, then its skills, skins and item
	/// displays, and registers the body.
	/// </summary>
	internal abstract class CharacterBase {
		/// <summary>
		/// Overwritten by each Initialize call, so with several characters it refers to the last
		/// one built.
		/// </summary>
		public static CharacterBase instance;

		public abstract string bodyName { get; }
		public abstract BodyInfo bodyInfo { get; set; }
		public abstract CustomRendererInfo[] customRendererInfos { get; set; }
		internal abstract int mainRendererIndex { get; set; }
		public abstract Type characterMainState { get; }
		public abstract ItemDisplaysBase itemDisplays { get; }

		public GameObject bodyPrefab;

		/// <summary>
		/// instance is set before the build, so it already refers to this character while
		/// InitializeCharacter runs.
		/// </summary>
		public void Initialize() {
			instance = this;
			InitializeCharacter();
		}

		public virtual void InitializeCharacter() {
			// The prefab is cloned from a throwaway object that is then destroyed;
			// bodyInfo.bodyName names the prefab, while the abstract bodyName picks the model
			// asset and rule set names.
			GameObject empty = new GameObject(bodyInfo.bodyName);
			bodyPrefab = PrefabAPI.InstantiateClone(empty, bodyInfo.bodyName);
			UnityEngine.Object.Destroy(empty);

			// The order matters: InitializeItemDisplays reads the ModelLocator and CharacterModel
			// that InitializeModel adds, and skill setup needs the SkillLocator added by
			// InitializeCharacterBody.
			InitializeCharacterBody();
			InitializeModel();
			InitializeSkills();
			InitializeHitboxes();
			InitializeSkins();
			InitializeItemDisplays();

			// Queued last, so Content only ever receives the fully built prefab.
			Content.AddCharacterBodyPrefab(bodyPrefab);
		}

		private void InitializeCharacterBody() {
			CharacterBody body = bodyPrefab.AddComponent<CharacterBody>();
			body.baseNameToken = bodyInfo.bodyNameToken;
			body.subtitleNameToken = bodyInfo.subtitleNameToken;
			body.portraitIcon = bodyInfo.characterPortrait;
			body.bodyColor = bodyInfo.bodyColor;
			body._defaultCrosshairPrefab = bodyInfo.crosshair;
			body.preferredPodPrefab = bodyInfo.podPrefab;
			body.baseMaxHealth = bodyInfo.maxHealth;
			body.baseRegen = bodyInfo.healthRegen;
			body.baseArmor = bodyInfo.armor;
			body.baseJumpCount = bodyInfo.jumpCount;
			body.baseDamage = bodyInfo.damage;
			body.baseAttackSpeed = bodyInfo.attackSpeed;
			body.baseCrit = bodyInfo.crit;
			body.baseMoveSpeed = bodyInfo.moveSpeed;

			bodyPrefab.AddComponent<TeamComponent>();
			bodyPrefab.AddComponent<InputBankTest>();
			bodyPrefab.AddComponent<CharacterMotor>();
			bodyPrefab.AddComponent<CharacterDirection>();
			bodyPrefab.AddComponent<CameraTargetParams>();
			bodyPrefab.AddComponent<SkillLocator>();
			bodyPrefab.AddComponent<JallatixDataScript>();

			// Every skill names one of these machines.
			AddStateMachine("Body", characterMainState);
			// Weapon and Slide idle when no skill runs on them; Body's main state is chosen by the
			// subclass.
			AddStateMachine("Weapon", typeof(Idle));
			AddStateMachine("Slide", typeof(Idle));
		}

		private void AddStateMachine(string customName, Type mainState) {
			EntityStateMachine stateMachine = bodyPrefab.AddComponent<EntityStateMachine>();
			stateMachine.customName = customName;
			// Initial and main state are the same type, so each machine starts in the state it
			// returns to when a skill ends.
			stateMachine.initialStateType = new SerializableEntityStateType(mainState);
			stateMachine.mainStateType = new SerializableEntityStateType(mainState);
		}

		/// <summary>
		/// The model keeps its bundle name, which AimAnimCorrecter looks for.
		/// </summary>
		private void InitializeModel() {
			GameObject model = UnityEngine.Object.Instantiate(Assets.mainAssetBundle.LoadAsset<GameObject>("mdl" + bodyName), bodyPrefab.transform);
			// Instantiate appends "(Clone)" to the name, which this undoes.
			model.name = "mdl" + bodyName;
			bodyPrefab.AddComponent<ModelLocator>().modelTransform = model.transform;

			ChildLocator childLocator = model.GetComponent<ChildLocator>();
			CharacterModel characterModel = model.AddComponent<CharacterModel>();
			// Each renderer is found by its child name in the model's ChildLocator, so a name the
			// locator lacks makes this step fail.
			characterModel.baseRendererInfos = customRendererInfos.Select(info => new CharacterModel.RendererInfo {
				renderer = childLocator.FindChild(info.childName).GetComponent<Renderer>(),
				defaultMaterial = info.material,
				ignoreOverlays = info.ignoreOverlays
			}).ToArray();

			model.AddComponent<ChargeSoundManager>();
			model.AddComponent<AimAnimCorrecter>().AimAnimator = model.AddComponent<AimAnimator>();
		}

		public abstract void InitializeSkills();
		public abstract void InitializeHitboxes();
		public abstract void InitializeSkins();

		private void InitializeItemDisplays() {
			ItemDisplayRuleSet itemDisplayRuleSet = ScriptableObject.CreateInstance<ItemDisplayRuleSet>();
			itemDisplayRuleSet.name = "idrs" + bodyName;
			// An empty rule set is attached first and filled afterwards, so the model holds the
			// same object that SetItemDisplays populates.
			bodyPrefab.GetComponent<ModelLocator>().modelTransform.GetComponent<CharacterModel>().itemDisplayRuleSet = itemDisplayRuleSet;
			itemDisplays.SetItemDisplays(itemDisplayRuleSet);
		}
	}

	/// <summary>
	/// The body's texts and base stats. The stats below the tokens default to the game's usual values.
	/// </summary>
	internal class BodyInfo {
		/// <summary>
		/// Names the prefab; this is separate from CharacterBase.bodyName, which names the model
		/// asset.
		/// </summary>
		public string bodyName = "";
		public string bodyNameToken = "";
		public string subtitleNameToken = "";

		public Texture characterPortrait;
		public Color bodyColor = Color.white;
		public GameObject crosshair;
		public GameObject podPrefab;

		public float maxHealth = 100f;
		public float healthRegen = 1f;
		public float armor = 0f;
		public int jumpCount = 1;
		public float damage = 12f;
		public float attackSpeed = 1f;
		public float crit = 1f;
		public float moveSpeed = 7f;
	}

	/// <summary>
	/// One renderer of the model, by its child's name, with the material it starts with.
	/// </summary>
	internal class CustomRendererInfo {
		/// <summary>
		/// Must match a child registered in the model's ChildLocator.
		/// </summary>
		public string childName;
		public Material material;
		public bool ignoreOverlays;
	}
}
