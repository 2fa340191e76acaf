/*
 * Holds the mastery unlockable; it stays null until RegisterUnlockables builds it through R2API
 * from the achievement type.
 */
using R2API;
using RoR2;
namespace BelnoTra.Modules {
	internal class JallatixUnlockables {
		public static UnlockableDef JallatixMasteryUnlockableDef = null;

		public static void RegisterUnlockables() {
			JallatixMasteryUnlockableDef = UnlockableAPI.AddUnlockable<Achievements.JallatixMasteryAchievement>(null);
		}
	}
}
