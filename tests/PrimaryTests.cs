/*
 * Drives each primary variant through Host.Press on a freshly spawned body and checks what the
 * Game helpers report. They report trace lines for sounds, projectiles, bullets and state changes,
 * along with scene objects and child transforms. Game.Lines reads from Trace.lines, so clearing
 * that list starts a fresh record. Variant 0 is checked for bolt count, timing, placement and
 * spread. Variant 1 is checked for per-bullet damage while the charge keeps rising, and variant 2
 * for the scatter streak, its buff stacks and its reset. Times come from the "[" field of trace
 * lines, so gaps are differences of those stamps.
 */
using System;
using System.Linq;
using BelnoTra.Modules;
using RoR2;
using RoR2.Projectile;
using UnityEngine;
using Xunit;

namespace BelnoTra.Tests {
	public class PrimaryTests {
		/// <summary>
		/// Collects every ProjectileDamage in the scene, so the checks see all bolts present rather
		/// than only those from the latest press.
		/// </summary>
		private static ProjectileDamage[] Bolts() => UnityEngine.Object.FindObjectsOfType<ProjectileDamage>();

		[Fact]
		public void AFullElectroBoltChargeFiresFourStraightBoltsOnConsecutiveSteps() {
			CharacterBody body = Game.Spawn(0, 0);
			Host.Press(body, 0, 1.0f);
			Assert.Single(Game.Lines("sound"));
			Assert.Empty(UnityEngine.Object.FindObjectsOfType<ParticleSystem>().Where(p => p.name == "ChargeReady(Clone)"));

			string[] shots = Game.Lines("projectile");
			// Four shots give three gaps, and a gap of 0.02 s puts each shot on the step after the
			// previous one.
			Assert.Equal(new[] { 0.02f, 0.02f, 0.02f }, Game.Gaps(shots));
			Assert.All(shots, s => Assert.Equal(40.8f, Game.Number(s, "damage")));
			// The bolts must sit at FirePoint2, FirePoint1, FirePoint4 and FirePoint3 in that
			// order, compared position by position with the bolts found.
			Assert.Equal(new[] { "FirePoint2", "FirePoint1", "FirePoint4", "FirePoint3" }.Select(p => Game.Child(body, p).position), Bolts().Select(b => b.transform.position));
			Assert.All(Bolts(), b => Assert.Equal(Vector3.forward, b.transform.rotation * Vector3.forward));
		}

		// Charge left in CAMORef's z is one minus the charge: a tap leaves about 1.
		[Fact]
		public void ATappedElectroBoltSpreadsEachAxisAndSpacesTheBoltsFourStepsApart() {
			CharacterBody body = Game.Spawn(0, 0);
			Host.Press(body, 0, 0.02f);
			float spread = Game.Child(body, "CAMORef").localPosition.z;
			Assert.InRange(spread, 0.95f, 1f);

			string[] shots = Game.Lines("projectile");
			Assert.Equal(new[] { 0.08f, 0.08f, 0.08f }, Game.Gaps(shots));
			// The aim (0, 0, 1) plus (±a, ±a, ±a), a = spread / 15, before it is normalised.
			float a = spread / 15f;
			foreach (ProjectileDamage bolt in Bolts()) {
				Vector3 direction = bolt.transform.rotation * Vector3.forward;
				for (int axis = 0; axis < 2; axis++) {
					// Dividing each side axis by z cancels the normalisation, and only x and y are
					// checked. With spread 1, a is 0.0667, so |x/z| is 0.0625 when z got +a and
					// 0.0714 when it got -a.
					Assert.Contains(Math.Round(Math.Abs(direction[axis] / direction.z), 4), new[] { Math.Round(a / (1 + a), 4), Math.Round(a / (1 - a), 4) });
				}
			}
		}

		[Fact]
		public void HoldingAgainLateInTheVolleyGoesBackIntoTheCharge() {
			CharacterBody body = Game.Spawn(0, 0);
			Host.Press(body, 0, 1.0f, 0.3f, 0.1f);
			Assert.Equal(4, Game.Lines("projectile").Length);
			Host.Press(body, 0, 1.0f, 0.1f, 0.5f);
			// In the second press ElectroBoltCannon goes straight back to ElectroBoltCharge before
			// Idle. The total of 12 projectiles means two more volleys of four followed the first
			// four.
			Assert.Equal(new[] { "Idle", "ElectroBoltCharge", "ElectroBoltCannon", "Idle", "ElectroBoltCharge", "ElectroBoltCannon", "ElectroBoltCharge", "ElectroBoltCannon", "Idle" },
				Game.Lines("state").Where(l => l.Contains("Weapon:")).Select(l => l.Split(' ').Last()));
			Assert.Equal(12, Game.Lines("projectile").Length);
		}

		[Fact]
		public void AFullPulseCannonChargeFiresFourStraightBullets() {
			CharacterBody body = Game.Spawn(0, 1);
			Host.Press(body, 0, 0.5f);
			string[] bullets = Game.Lines("bullet");
			Assert.Equal(new[] { "FirePoint1", "FirePoint2", "FirePoint3", "FirePoint4" }, bullets.Select(b => b.Split(' ')[3]));
			Assert.All(bullets, b => Assert.Equal(27.5f, Game.Number(b, "damage")));
			Assert.All(bullets, b => Assert.Contains("along (0.00, 0.00, 1.00)", b));
			Assert.All(bullets, b => Assert.Equal(80f, Game.Number(b, "range")));
		}

		// The charge is the state's age over 0.5 s, and it keeps growing while the bullets leave.
		[Fact]
		public void PulseCannonDamageFollowsTheChargeAtEachBullet() {
			CharacterBody body = Game.Spawn(0, 1);
			Host.Press(body, 0, 0.1f);
			// 2.0833333 x 12 is 25, so the four bullets, taken at charges 0.24 to 0.36 in steps of
			// 0.04, expect 25 x (charge + 0.1): 8.5, 9.5, 10.5 and 11.5.
			Assert.Equal(new[] { 0.24f, 0.28f, 0.32f, 0.36f }.Select(charge => (float)Math.Round(2.0833333f * 12f * (charge + 0.1f), 3)),
				Game.Lines("bullet").Select(b => Game.Number(b, "damage")));
		}

		[Fact]
		public void EachScatterShotRaisesTheStreakAndItsBuffStacks() {
			CharacterBody body = Game.Spawn(0, 2);
			Host.Press(body, 0, 0.5f);
			string[] bullets = Game.Lines("bullet");
			Assert.Equal(new[] { "FirePoint1", "FirePoint2", "FirePoint3" }, bullets.Select(b => b.Split(' ')[3]));
			Assert.All(bullets, b => Assert.Equal(18f, Game.Number(b, "damage")));
			Assert.Equal(3, body.GetComponent<JallatixDataScript>().BulletCount);
			Assert.Equal(3, body.GetBuffCount(Buffs.ScatterGunBuff));
			// The muzzle flash prefab is shared with the game, so it is shrunk once, not on every shot.
			Assert.Equal(Vector3.one * 0.05f, EntityStates.Commando.CommandoWeapon.FireShrapnel.effectPrefab.transform.localScale);
		}

		[Fact]
		public void TheScatterStreakStopsAtTenShortensTheShotsAndStartsAgainOnceItsBuffIsGone() {
			CharacterBody body = Game.Spawn(0, 2);
			Host.Press(body, 0, 4f);
			// Projectile damage counts the streak from 1 on the first shot up to 10, then stays at
			// 10 for every later shot.
			Assert.Equal(Enumerable.Range(1, 10).Select(n => (float)n), Game.Lines("projectile").Take(10).Select(p => Game.Number(p, "damage")));
			Assert.All(Game.Lines("projectile").Skip(10), p => Assert.Equal(10f, Game.Number(p, "damage")));
			Assert.Equal(10, body.GetBuffCount(Buffs.ScatterGunBuff));
			float[] entries = Game.Lines("state").Where(l => l.EndsWith("JallatixScattergun")).Select(l => Game.Number(l, "[")).ToArray();
			// Entry times into JallatixScattergun must have a first gap over 0.05 s longer than
			// the last, so the shots come faster as the streak grows.
			Assert.True(entries[1] - entries[0] > entries.Last() - entries[entries.Length - 2] + 0.05f);

			// After this 2.1 s wait the buff must be gone and BulletCount back to 0.
			Host.Press(body, 0, 0f, 2.1f);
			Assert.False(body.HasBuff(Buffs.ScatterGunBuff));
			Assert.Equal(0, body.GetComponent<JallatixDataScript>().BulletCount);
			// Clearing the trace makes index 0 the first shot of the new press, which must start
			// the streak again at damage 1.
			Trace.lines.Clear();
			Host.Press(body, 0, 0.1f);
			Assert.Equal(1f, Game.Number(Game.Lines("projectile")[0], "damage"));
		}
	}
}
