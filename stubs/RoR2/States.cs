// Stand-in for the game's entity states (EntityStates, RoR2): state machines with next states, main
// states and interrupt priorities; states that age and copy the body's stats on enter; the main state
// that turns held buttons into skill use; and the game's own states whose static prefabs and sound
// names the plug-in reads, as named placeholders.
using System;
using EntityStates;
using RoR2;
using UnityEngine;
using UnityEngine.Networking;

namespace EntityStates {
	public enum InterruptPriority { Any, Skill, PrioritySkill, Pain, Stun, Frozen, Vehicle, Death }

	public struct SerializableEntityStateType {
		public SerializableEntityStateType(Type stateType) => this.stateType = stateType;

		public Type stateType { get; }
	}

	public class EntityState {
		public EntityStateMachine outer;
		public float fixedAge, age;

		protected GameObject gameObject => outer.gameObject;
		protected Transform transform => outer.transform;
		/// <summary>
		/// This is fixed to true in this stub; in the game it holds only where the state machine
		/// has network authority.
		/// </summary>
		protected bool isAuthority => true;
		protected CharacterBody characterBody => outer.GetComponent<CharacterBody>();
		protected InputBankTest inputBank => outer.GetComponent<InputBankTest>();
		protected CharacterMotor characterMotor => outer.GetComponent<CharacterMotor>();
		protected CharacterDirection characterDirection => outer.GetComponent<CharacterDirection>();
		protected CameraTargetParams cameraTargetParams => outer.GetComponent<CameraTargetParams>();
		protected SkillLocator skillLocator => outer.GetComponent<SkillLocator>();

		public virtual void OnEnter() { }
		public virtual void OnExit() { }
		public virtual void FixedUpdate() => fixedAge += Time.fixedDeltaTime;
		public virtual void Update() => age += Time.deltaTime;
		public virtual InterruptPriority GetMinimumInterruptPriority() => InterruptPriority.Any;
		public virtual void OnSerialize(NetworkWriter writer) { }
		public virtual void OnDeserialize(NetworkReader reader) { }

		protected T GetComponent<T>() => outer.GetComponent<T>();
		protected Transform GetModelTransform() => outer.GetComponent<ModelLocator>()?.modelTransform;
		protected Animator GetModelAnimator() => GetModelTransform()?.GetComponent<Animator>();

		/// <summary>
		/// The duration is ignored and the rate parameter is set to 1; the game sets the rate so
		/// that the clip fills the given duration.
		/// </summary>
		protected void PlayAnimation(string layerName, string animationStateName, string playbackRateParam, float duration) {
			Animator animator = GetModelAnimator();
			animator.SetFloat(playbackRateParam, 1f);
			animator.Play(animationStateName, animator.GetLayerIndex(layerName));
		}

		public static void Destroy(UnityEngine.Object obj) => UnityEngine.Object.Destroy(obj);
	}

	public class BaseState : EntityState {
		protected float attackSpeedStat = 1f, damageStat, critStat, moveSpeedStat;

		public override void OnEnter() {
			base.OnEnter();
			if (characterBody) {
				attackSpeedStat = characterBody.attackSpeed;
				damageStat = characterBody.damage;
				critStat = characterBody.crit;
				moveSpeedStat = characterBody.moveSpeed;
			}
		}

		protected Ray GetAimRay() => new Ray(inputBank.aimOrigin, inputBank.aimDirection);

		/// <summary>
		/// The facing is set at once whatever the snap argument is; in the game only a snap turns
		/// the body at once.
		/// </summary>
		protected void StartAimMode(float duration = 2f, bool snap = false) {
			characterDirection.forward = inputBank.aimDirection;
			characterBody.SetAimTimer(duration);
		}

		protected bool RollCrit() => Util.CheckRoll(critStat, characterBody.master);
	}

	public class BaseSkillState : BaseState {
		public GenericSkill activatorSkillSlot { get; set; }
	}

	public class Idle : EntityState { }

	// Uses a skill while its button is held; a skill that must be pressed needs a press not yet used.
	public class GenericCharacterMain : BaseState {
		/// <summary>
		/// Only skills are handled here; the game's main state also moves, jumps and sprints the
		/// body from its input.
		/// </summary>
		public override void FixedUpdate() {
			base.FixedUpdate();
			HandleSkill(skillLocator.primary, ref inputBank.skill1);
			HandleSkill(skillLocator.secondary, ref inputBank.skill2);
			HandleSkill(skillLocator.utility, ref inputBank.skill3);
			HandleSkill(skillLocator.special, ref inputBank.skill4);
		}

		private static void HandleSkill(GenericSkill skill, ref InputBankTest.ButtonState button) {
			if (button.down && skill && (!skill.mustKeyPress || !button.hasPressBeenClaimed) && skill.ExecuteIfReady()) {
				button.hasPressBeenClaimed = true;
			}
		}
	}
}

namespace RoR2 {
	public class EntityStateMachine : MonoBehaviour {
		public string customName;
		public SerializableEntityStateType initialStateType, mainStateType;
		public EntityState state, nextState;

		public static EntityStateMachine FindByCustomName(GameObject gameObject, string customName) {
			return Array.Find(gameObject.GetComponents<EntityStateMachine>(), m => m.customName == customName);
		}

		private void Start() => SetState((EntityState)Activator.CreateInstance(initialStateType.stateType));

		public void SetNextState(EntityState newNextState) {
			newNextState.outer = this;
			nextState = newNextState;
		}

		public void SetNextStateToMain() => SetNextState((EntityState)Activator.CreateInstance(mainStateType.stateType));

		public bool CanInterruptState(InterruptPriority interruptPriority) => (nextState ?? state).GetMinimumInterruptPriority() <= interruptPriority;

		public bool SetInterruptState(EntityState newNextState, InterruptPriority interruptPriority) {
			if (!CanInterruptState(interruptPriority)) {
				return false;
			}
			SetNextState(newNextState);
			return true;
		}

		public void SetState(EntityState newState) {
			nextState = null;
			newState.outer = this;
			state?.OnExit();
			Trace.Line($"state {customName}: {newState.GetType().Name}");
			state = newState;
			state.OnEnter();
		}

		private void FixedUpdate() {
			if (nextState != null) {
				SetState(nextState);
			}
			state.FixedUpdate();
		}

		private void Update() => state.Update();
	}
}

namespace EntityStates.Commando {
	public static class DodgeState {
		public static float dodgeFOV = 60f;
	}

	public static class SlideState {
		public static string soundString = "SlideState.soundString";
	}
}

namespace EntityStates.Commando.CommandoWeapon {
	public static class FirePistol2 {
		public static GameObject muzzleEffectPrefab = Placeholder.Effect("FirePistol2.muzzleEffectPrefab");
		public static GameObject hitEffectPrefab = Placeholder.Effect("FirePistol2.hitEffectPrefab");
	}

	public static class FireShrapnel {
		public static GameObject effectPrefab = Placeholder.Effect("FireShrapnel.effectPrefab");
		public static GameObject tracerEffectPrefab = Placeholder.Effect("FireShrapnel.tracerEffectPrefab");
	}

	public static class FireBarrage {
		public static GameObject hitEffectPrefab = Placeholder.Effect("FireBarrage.hitEffectPrefab");
	}
}

namespace EntityStates.Engi.EngiMissilePainter {
	public static class Paint {
		public static string enterSoundString = "Paint.enterSoundString";
	}
}

namespace EntityStates.ClayBruiser.Weapon {
	public static class MinigunFire {
		public static string fireSound = "MinigunFire.fireSound";
		public static GameObject bulletTracerEffectPrefab = Placeholder.Effect("MinigunFire.bulletTracerEffectPrefab");
		public static GameObject bulletHitEffectPrefab = Placeholder.Effect("MinigunFire.bulletHitEffectPrefab");
	}
}

namespace EntityStates.Wisp1Monster {
	public static class FireEmbers {
		public static GameObject effectPrefab = Placeholder.Effect("FireEmbers.effectPrefab");
	}
}

namespace EntityStates.TitanMonster {
	public static class ChargeMegaLaser {
		public static string chargeAttackSoundString = "ChargeMegaLaser.chargeAttackSoundString";
	}

	public static class FireMegaLaser {
		public static string playLoopSoundString = "FireMegaLaser.playLoopSoundString";
		public static string stopLoopSoundString = "FireMegaLaser.stopLoopSoundString";
	}
}

namespace EntityStates.GolemMonster {
	public static class FireLaser {
		public static GameObject hitEffectPrefab = Placeholder.Effect("FireLaser.hitEffectPrefab");
	}
}

namespace EntityStates {
	internal static class Placeholder {
		internal static GameObject Effect(string name) => LegacyResourcesAPI.Load<GameObject>("Prefabs/Effects/" + name);
	}
}
