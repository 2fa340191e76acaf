/*
 * Fires both secondary variants and reads the single bomb projectile line each press produces.
 * Impulse force and shrapnel damage both scale by (charge + 1), where the charge is read from
 * CAMORef's local x scale. The impulse test also follows the charge sound, which is stopped by its
 * "#" id, and checks which missile point each launch's effect uses.
 */
using System.Linq;
using RoR2;
using UnityEngine;
using Xunit;

namespace BelnoTra.Tests {
	public class SecondaryTests {
		[Fact]
		public void AFullImpulseMissileChargeFiresOneBombWithDoubleForce() {
			CharacterBody body = Game.Spawn(1, 0);
			Host.Press(body, 1, 1.5f);
			string chargeSound = Game.Lines("sound").First();
			Assert.Contains("ChargeMegaLaser", chargeSound);
			Assert.Equal(new[] { "Paint.enterSoundString", "Paint.enterSoundString" }, Game.Lines("sound").Skip(1).Where(l => !l.Contains("stop")).Select(l => l.Split(' ')[2]));
			// The stop line must carry the same id that follows "#" in the charge sound's line.
			Assert.Contains(Game.Lines("sound"), l => l.EndsWith($"sound stop #{Game.Number(chargeSound, "#")}"));

			Assert.Equal(1f, Game.Child(body, "CAMORef").localScale.x);
			string bomb = Assert.Single(Game.Lines("projectile"));
			Assert.Contains("JallatixBombProjectile at " + Game.Child(body, "MissilePoint1").position, bomb);
			// A full charge of 1 gives force 1500 x (1 + 1) = 3000.
			Assert.Equal((6f, 3000f), (Game.Number(bomb, "damage"), Game.Number(bomb, "force")));
			string[] states = Game.Lines("state").Where(l => l.Contains("Weapon:")).ToArray();
			// The last two Weapon state changes must be 0.5 s apart.
			Assert.Equal(0.5f, Game.Number(states.Last(), "[") - Game.Number(states[states.Length - 2], "["), 2);
		}

		// Force is 1500 x (charge + 1); the top charge is 2 x clamp(a x a / 2) at attack speed a.
		[Fact]
		public void ImpulseForceFollowsTheChargeAndMissilePointsAlternate() {
			CharacterBody body = Game.Spawn(1, 0);
			Host.Press(body, 1, 0.02f);
			float tap = Game.Child(body, "CAMORef").localScale.x;
			Assert.InRange(tap, 0f, 0.02f);
			Assert.Equal(1500f * (tap + 1), Game.Number(Game.Lines("projectile")[0], "force"), 2);
			Host.Press(body, 1, 0f, 0.6f, 0.02f);
			Host.Press(body, 1, 0f, 4f, 0.02f);
			// Across three presses the effects alternate MissilePoint1, MissilePoint2,
			// MissilePoint1.
			Assert.Equal(new[] { "MissilePoint1", "MissilePoint2", "MissilePoint1" }, Game.Lines("effect").Select(l => l.Split(' ').Last()));

			body = Game.Spawn(1, 0);
			body.baseAttackSpeed = 2f;
			Host.Press(body, 1, 1.5f);
			// At attack speed 2, 2 x 2 / 2 is 2 and doubled gives 4, so the force is 1500 x (4 +
			// 1) = 7500.
			Assert.Equal(4f, Game.Child(body, "CAMORef").localScale.x);
			Assert.Equal(7500f, Game.Number(Game.Lines("projectile")[0], "force"));
		}

		[Fact]
		public void ShrapnelMissileDamageFollowsTheCharge() {
			CharacterBody body = Game.Spawn(1, 1);
			Host.Press(body, 1, 1.5f);
			string bomb = Assert.Single(Game.Lines("projectile"));
			Assert.Equal((72f, 15f), (Game.Number(bomb, "damage"), Game.Number(bomb, "force")));
			Assert.Contains(Trace.lines, l => l.EndsWith("state Weapon: hurtAOE"));

			Host.Press(body, 1, 0.02f);
			float tap = Game.Child(body, "CAMORef").localScale.x;
			Assert.InRange(tap, 0f, 0.02f);
			// Index 1 is used because the trace still holds the full-charge bomb, whose 72 was 36
			// x (1 + 1).
			Assert.Equal(36f * (tap + 1), Game.Number(Game.Lines("projectile")[1], "damage"), 2);
		}
	}
}
