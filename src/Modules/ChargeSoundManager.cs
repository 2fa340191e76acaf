using UnityEngine;

namespace BelnoTra.Modules {
	/// <summary>
	/// Holds the id of the charge sound that is playing, so any state can stop it.
	/// </summary>
	internal class ChargeSoundManager : MonoBehaviour {
		public uint ChargeSound;
	}
}
