/*
 * Registers the character's display text with R2API's LanguageAPI, pairing token keys with English
 * strings for the name, description, lore, outros, skins, passive, each skill slot and the mastery
 * achievement. Every key is the shared prefix plus a suffix, so the full name token reads
 * NorlaLio_JallatixMachinist_BODY_NAME. The long description is built up in steps before it is
 * added, and the skill descriptions put their damage figures in through string.Format.
 */
using System;
using RoR2;
using R2API;
namespace BelnoTra.Modules {
	internal static class Tokens {
		internal static void AddTokens() {
			#region Character
			// Editing this prefix renames every token below at once, since each key is built by
			// concatenating onto it.
			string prefix = "NorlaLio_JallatixMachinist_BODY_";

			// The first paragraph ends by opening a color tag that no part of the string closes,
			// so rich text draws every tip after it in that color.
			string desc = "The Jallatix Machinist is a ranged powerhouse with good manuverability, however he has a large hitbox and low health" + Environment.NewLine +
			"Charging his attacks increases their effectiveness, but makes you more vulnerable." + "<color=#CCD3E0>" + Environment.NewLine + Environment.NewLine;
			// Each tip is appended with desc = desc + and ends with two line breaks, which leaves
			// one blank line between tips.
			desc = desc + "< ! > Charging Electrobolt cannon reduces the spread and increases the firerate of the burst." + Environment.NewLine +
			"Sprinting cancels charging." + Environment.NewLine + Environment.NewLine;
			desc = desc + "< ! > Bezier Boost can be used to access hard to reach places, it maintains some velocity as you exit so be careful." + Environment.NewLine +
				"Can be held to delay the dodge and charge up another." + Environment.NewLine + Environment.NewLine;
			desc = desc + "< ! > Directional Boost can be used quickly avoid attacks without taking your eyes off target." + Environment.NewLine + Environment.NewLine;
			desc = desc + "< ! > Dumbfire Impulse missile is good for forcing enemies away when you need to hold a position." + Environment.NewLine +
				"Push force charge capacity is multiplied by firerate, sprinting cancels charging." + Environment.NewLine + Environment.NewLine;
			desc = desc + "< ! > Overcharge is a longrange laser, Damage and Proc-chance." + Environment.NewLine +
				"Potential is multiplied by firerate, Fires up to 1 seconds based on charge. sprinting cancels charging." + Environment.NewLine + Environment.NewLine;

			// The outros are held in locals and added below under the OUTRO_FLAVOR and
			// OUTRO_FAILURE keys.
			string outro = "..and so he left, searching for a new ship.";
			string outroFailure = "..and so he vanished, sick of the stench of greel.";

			LanguageAPI.Add(prefix + "NAME", "Jallatix Machinist");
			LanguageAPI.Add(prefix + "DESCRIPTION", desc);
			LanguageAPI.Add(prefix + "SUBTITLE", "Ex-Captain");
			LanguageAPI.Add(prefix + "LORE", "Big fluffy boi got Isekai'd into ROR2");
			LanguageAPI.Add(prefix + "OUTRO_FLAVOR", outro);
			LanguageAPI.Add(prefix + "OUTRO_FAILURE", outroFailure);

			// These are the display names for the two skins. The mastery skin is the one tied to
			// the unlock in JallatixUnlockables.
			LanguageAPI.Add(prefix + "DEFAULT_SKIN_NAME", "Default");
			LanguageAPI.Add(prefix + "MASTERY_SKIN_NAME", "Alternate");
			#endregion

			#region Passive
			LanguageAPI.Add(prefix + "PASSIVE_NAME", "JallatixMachinist passive");
			LanguageAPI.Add(prefix + "PASSIVE_DESCRIPTION", "Sample text.");
			#endregion

			#region Primary
			LanguageAPI.Add(prefix + "ELECTROBOLTCANNON_TOKEN", "Electro Bolt Cannon");
			// string.Format puts the number where {0} is, so 260f prints as 260 and the text reads
			// 4x260% damage; the literal only sets the figure shown.
			LanguageAPI.Add(prefix + "ELECTROBOLTCANNON_DESCRIPTION", "<style=cIsUtility>Agile.</style> " + string.Format("Fire four projectiles for <style=cIsDamage>4x{0}% damage</style>.", 260f) + Environment.NewLine +
				"Charge to increase accuracy and firerate of Barrage");

			LanguageAPI.Add(prefix + "PULSECANNON_TOKEN", "Pulse Cannon");
			// Same pattern: 125f gives up to 4x125% damage, and the charge hint goes on its own
			// line after Environment.NewLine.
			LanguageAPI.Add(prefix + "PULSECANNON_DESCRIPTION", string.Format("Fire four projectiles for up to <style=cIsDamage>4x{0}% damage</style>.", 125f) + Environment.NewLine +
				"Charge to increase accuracy and damage of Barrage, autofires once Charge is complete");

			LanguageAPI.Add(prefix + "SCATTERCANNON_TOKEN", "Scatter Cannon");
			// The percent sign follows {0} directly, so 250f renders as 250% damage.
			LanguageAPI.Add(prefix + "SCATTERCANNON_DESCRIPTION", string.Format("Fire one bullet for <style=cIsDamage>{0}% damage </style>. Fire rate increases as ability is held for up to 20 bullets.", 250f));
			#endregion

			#region Secondary
			LanguageAPI.Add(prefix + "MURATHDUMBFIREROCKET_TOKEN", "Dumbfire impulse missile");
			// The formatted damage line and the charge hint are joined with Environment.NewLine,
			// so the hint appears on a line under the damage text.
			LanguageAPI.Add(prefix + "MURATHDUMBFIREROCKET_DESCRIPTION",
				string.Format("Fire a missle, Explodes on impact for <style=cIsDamage>{0}% damage</style>, pushing enemies away from it's point of detonation.", 50f) +
				Environment.NewLine +
				"charge the attack to increase push force");

			LanguageAPI.Add(prefix + "MURATHMAGMINE_TOKEN", "Dumbfire shrapnel missile");
			LanguageAPI.Add(prefix + "MURATHMAGMINE_DESCRIPTION",
				string.Format("Fire a missle, Explodes on impact for <style=cIsDamage>{0}% damage </style>.", 200f) +
				Environment.NewLine +
				"charge the attack to increase damage");
			#endregion

			#region Utility
			LanguageAPI.Add(prefix + "UTILITY_ROLL_NAME", "Bezier Boost");
			LanguageAPI.Add(prefix + "UTILITY_ROLL_DESCRIPTION", "Boost a Medium distance in a downward arc, Velocity is preserved, launching you upward and the end of the skill");

			LanguageAPI.Add(prefix + "UTILITY_DIRECTIONAL_NAME", "Directional Boost");
			LanguageAPI.Add(prefix + "UTILITY_DIRECTIONAL_DESCRIPTION", "Quickly boost based on your Directional input");
			#endregion

			#region Special
			LanguageAPI.Add(prefix + "MURATHOVERCHARGE_TOKEN", "Over charge");
			// 195f renders as 195% damage per fixed update; the 50% bonus in the second line is
			// written straight into the string, not formatted.
			LanguageAPI.Add(prefix + "MURATHOVERCHARGE_DESCRIPTION",
				string.Format("Fire four lasers for <style=cIsDamage>{0}% damage</style> per fixed update.", 195f) +
				Environment.NewLine +
				"Charge to increase damage and proc rate. Trigger again to fire, if fired within half a second of completing charge, damage is increased by 50%");
			#endregion

			#region Achievements
			// The achievement name and the unlockable name share the same text under two different
			// keys.
			LanguageAPI.Add(prefix + "MASTERYUNLOCKABLE_ACHIEVEMENT_NAME", "JallatixMachinist: Mastery");
			LanguageAPI.Add(prefix + "MASTERYUNLOCKABLE_ACHIEVEMENT_DESC", "As JallatixMachinist, beat the game or obliterate on Monsoon.");
			LanguageAPI.Add(prefix + "MASTERYUNLOCKABLE_UNLOCKABLE_NAME", "JallatixMachinist: Mastery");
			#endregion
		}
	}
}
