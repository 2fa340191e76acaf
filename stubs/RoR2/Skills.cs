// Stand-in for the game's skills (RoR2, RoR2.Skills): skill definitions and families, and the skill
// slot on a body with its stock, recharge and the state it starts on its state machine.
using System;
using EntityStates;
using RoR2.Skills;
using UnityEngine;

namespace RoR2.Skills {
	public class SkillDef : ScriptableObject {
		public string skillName, skillNameToken, skillDescriptionToken, activationStateMachineName;
		public string[] keywordTokens = new string[0];
		public Sprite icon;
		public SerializableEntityStateType activationState;
		public InterruptPriority interruptPriority;
		public int baseMaxStock = 1, rechargeStock = 1, requiredStock = 1, stockToConsume = 1;
		public float baseRechargeInterval;
		public bool beginSkillCooldownOnSkillEnd, canceledFromSprinting, forceSprintDuringState, fullRestockOnAssign = true;
		public bool resetCooldownTimerOnUse, isCombatSkill, mustKeyPress, cancelSprintingOnActivation;
	}

	public class SteppedSkillDef : SkillDef {
		public interface IStepSetter {
			void SetStep(int i);
		}
	}

	public class SkillFamily : ScriptableObject {
		public struct Variant {
			public SkillDef skillDef;
			public UnlockableDef unlockableDef;
		}

		public Variant[] variants = new Variant[0];
		public uint defaultVariantIndex;

		public SkillDef defaultSkillDef => variants[defaultVariantIndex].skillDef;
	}
}

namespace RoR2 {
	public class SkillLocator : MonoBehaviour {
		public GenericSkill primary, secondary, utility, special;
	}

	public class GenericSkill : MonoBehaviour {
		public string skillName;
		public SkillFamily _skillFamily;
		public int stock;
		public float rechargeStopwatch;

		public SkillFamily skillFamily => _skillFamily;
		public SkillDef baseSkill { get; private set; }
		public SkillDef skillDef => baseSkill;
		public EntityStateMachine stateMachine { get; private set; }
		/// <summary>
		/// The bonus stock that the game adds from items is left out here, so this is only the
		/// definition's base stock.
		/// </summary>
		public int maxStock => skillDef.baseMaxStock;
		public bool mustKeyPress => skillDef.mustKeyPress;

		private void Awake() => SetBaseSkill(skillFamily.defaultSkillDef);

		public void SetBaseSkill(SkillDef newSkillDef) {
			baseSkill = newSkillDef;
			stateMachine = EntityStateMachine.FindByCustomName(gameObject, newSkillDef.activationStateMachineName);
			rechargeStopwatch = 0f;
			if (newSkillDef.fullRestockOnAssign) {
				stock = maxStock;
			}
		}

		public bool ExecuteIfReady() {
			if (stock < skillDef.requiredStock || !stateMachine.CanInterruptState(skillDef.interruptPriority)) {
				return false;
			}
			var state = (EntityState)Activator.CreateInstance(skillDef.activationState.stateType);
			if (state is BaseSkillState skillState) {
				skillState.activatorSkillSlot = this;
			}
			stateMachine.SetInterruptState(state, skillDef.interruptPriority);
			stock -= skillDef.stockToConsume;
			if (skillDef.resetCooldownTimerOnUse) {
				rechargeStopwatch = 0f;
			}
			return true;
		}

		// With beginSkillCooldownOnSkillEnd, the recharge waits while the skill's first state runs.
		private void FixedUpdate() {
			if (stock >= maxStock || skillDef.beginSkillCooldownOnSkillEnd && stateMachine.state?.GetType() == skillDef.activationState.stateType) {
				return;
			}
			// The recharge runs at the plain base interval here; the game also scales it by the
			// body's cooldown reduction.
			rechargeStopwatch += Time.fixedDeltaTime;
			if (rechargeStopwatch >= skillDef.baseRechargeInterval) {
				rechargeStopwatch -= skillDef.baseRechargeInterval;
				stock = Math.Min(stock + skillDef.rechargeStock, maxStock);
			}
		}
	}
}
