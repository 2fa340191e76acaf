// Stand-in for the optional auto-sprint plug-in: a plug-in with its GUID that keeps and logs each
// state name another plug-in sends it to keep sprinting from cancelling that state.
using System.Collections.Generic;
using BepInEx;

namespace RTAutoSprintEx {
	[BepInPlugin("com.johnedwa.RTAutoSprintEx", "RTAutoSprintEx", "1.0.0")]
	public class AutoSprintStandIn : BaseUnityPlugin {
		public readonly List<string> sprintDisabledStates = new List<string>();

		public void RT_SprintDisableMessage(string state) {
			sprintDisabledStates.Add(state);
			Logger.LogInfo("Sprint disabled for " + state);
		}
	}
}
