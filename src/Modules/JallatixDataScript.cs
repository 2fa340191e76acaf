using RoR2;
using UnityEngine;

namespace BelnoTra.Modules {
	/// <summary>
	/// Scatter cannon state kept on the body between shots: the barrel turn and the streak.
	/// </summary>
	internal class JallatixDataScript : MonoBehaviour {
		public int Barrel = 0;
		public int BulletCount = 0;
		/// <summary>
		/// Set by a shot until its buff stacks arrive, so the streak is not reset in between.
		/// </summary>
		public bool pause = false;

		public void FixedUpdate() {
			if (GetComponent<CharacterBody>().HasBuff(Buffs.ScatterGunBuff)) {
				pause = false;
			} else if (!pause) {
				BulletCount = 0;
			}
		}
	}
}
