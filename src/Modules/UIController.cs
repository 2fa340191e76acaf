/*
 * Finds the GenericSkill named Utility once in Start, then each physics step clamps its stock to
 * 0..maxStock and divides by maxStock, so 1 of 2 gives 0.5.
 */
using RoR2;
using UnityEngine;
using UnityEngine.Networking;

namespace BelnoTra.Modules {

	internal class UIController : MonoBehaviour {
		private GenericSkill util;

		public void Start() {
			foreach (GenericSkill i in base.GetComponents<GenericSkill>()) {
				if (i.skillName == "Utility") {
					this.util = i;
				}
			}
		}
		public void FixedUpdate() {
			int maxStock = this.util.maxStock;
			int new_stock = Mathf.Clamp(this.util.stock, 0, maxStock);
			float ratio = (float)new_stock / maxStock;
			CharacterBody body = base.GetComponent<CharacterBody>();
			if (body.isPlayerControlled && body.hasAuthority) {

			}
		}
	}
}
