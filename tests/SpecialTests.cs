using System.Linq;
using RoR2;
using UnityEngine;
using Xunit;

namespace BelnoTra.Tests {
	public class SpecialTests {
		// Pressed, let go while the charge fills to 2 in 2 s, pressed again within 0.5 s of full.
		[Fact]
		public void ASweetSpotPressFiresABeamOfBlastsWhoseFirstIsFiveTimesStronger() {
			CharacterBody body = Game.Spawn(3, 0);
			Host.Press(body, 3, 0.1f, 2.0f, 0.1f);
			Assert.Equal(3, Game.Lines("sound").Count(l => l.Contains("Paint.enterSoundString")));
			Assert.Single(Game.Lines("sound"), l => l.Contains("sound stop #"));

			string[] blasts = Game.Lines("blast");
			Assert.Equal(54f, Game.Number(blasts[0], "damage"), 3);
			Assert.All(blasts.Skip(1), b => Assert.Equal(10.8f, Game.Number(b, "damage"), 3));
			Assert.All(blasts, b => Assert.Equal((4f, 24f), (Game.Number(b, "radius"), Game.Number(b, "force"))));
			Assert.Equal(1.55f, Game.Number(blasts.Last(), "[") - Game.Number(blasts[0], "["), 1);
			for (int i = 0; i < blasts.Length; i++) {
				Assert.Contains("blast at " + (Game.Child(body, "FirePoint" + (i % 4 + 1)).position + Vector3.forward * 500f), blasts[i]);
			}
			Assert.Equal(blasts.Length, Game.Lines("effect").Count(l => l.Contains("OverchargeShot2")));
			Assert.Equal(blasts.Length, Game.Lines("effect").Count(l => l.Contains("FireLaser.hitEffectPrefab")));

			Assert.Equal(0f, Game.Child(body, "CAMORef").localScale.y);
			Assert.All(new[] { "OverChargeParticle1", "OverChargeParticle2", "OverchargeParticle3", "OverChargeParticle4" }, p => Assert.False(Game.Child(body, p).gameObject.activeSelf));
		}

		// Later than 0.5 s after full the charge stays 2; before full it is what was charged, and
		// the beam waits until 0.5 s have passed.
		[Fact]
		public void TheSecondPressFiresWithTheChargeReachedAndNotBeforeHalfASecond() {
			CharacterBody body = Game.Spawn(3, 0);
			Host.Press(body, 3, 0.1f, 2.6f, 0.1f);
			Assert.All(Game.Lines("blast"), b => Assert.Equal(10.8f, Game.Number(b, "damage"), 3));
			Assert.Equal(1.05f, Game.Number(Game.Lines("blast").Last(), "[") - Game.Number(Game.Lines("blast")[0], "["), 1);

			body = Game.Spawn(3, 0);
			float start = Time.time;
			Host.Press(body, 3, 0.04f, 0.04f, 0.1f);
			string[] blasts = Game.Lines("blast");
			Assert.Equal(0.52f, Game.Number(blasts[0], "[") - start, 2);
			Assert.All(blasts, b => Assert.Equal(270f * 0.5f * 0.02f, Game.Number(b, "damage"), 3));
		}

		// At attack speed 1.5 the full charge is 3: a late press fires with 3 and no x5, a sweet
		// spot press with 4.5, brought back to 3 after its one x5.
		[Fact]
		public void AtHigherAttackSpeedOnlyTheSweetSpotPressGivesTheFiveTimesBlast() {
			CharacterBody body = Game.Spawn(3, 0);
			body.baseAttackSpeed = 1.5f;
			Host.Press(body, 3, 0.1f, 2.6f, 0.1f);
			Assert.All(Game.Lines("blast"), b => Assert.Equal(16.2f, Game.Number(b, "damage"), 3));

			body = Game.Spawn(3, 0);
			body.baseAttackSpeed = 1.5f;
			Host.Press(body, 3, 0.1f, 2.0f, 0.1f);
			string[] blasts = Game.Lines("blast");
			Assert.Equal(81f, Game.Number(blasts[0], "damage"), 3);
			Assert.All(blasts.Skip(1), b => Assert.Equal(16.2f, Game.Number(b, "damage"), 3));
		}

		[Fact]
		public void WithoutASecondPressTheChargeNeverFires() {
			CharacterBody body = Game.Spawn(3, 0);
			Host.Press(body, 3, 3f);
			Assert.Empty(Game.Lines("blast"));
			Assert.Equal("JallatixOvercharge", EntityStateMachine.FindByCustomName(body.gameObject, "Weapon").state.GetType().Name);
		}
	}
}
