/*
 * Runs both utility variants through Boost, which records the motor velocity at each step of one
 * utility press. The recorded velocities are compared with the Bezier curve or the decaying dash.
 * The Bezier variant follows the aim. The directional variant follows the move input, or the
 * facing when there is none.
 */
using System.Collections.Generic;
using System.Linq;
using RoR2;
using UnityEngine;
using Xunit;

namespace BelnoTra.Tests {
	public class UtilityTests {
		// Taps the utility button, then steps while the Slide machine is busy, keeping each step's velocity.
		private static List<Vector3> Boost(CharacterBody body, List<bool> ignoresFallDamage = null) {
			InputBankTest input = body.GetComponent<InputBankTest>();
			EntityStateMachine slide = EntityStateMachine.FindByCustomName(body.gameObject, "Slide");
			var velocities = new List<Vector3>();
			do {
				input.skill3.PushState(velocities.Count == 0);
				PlayerLoop.Step();
				velocities.Add(body.GetComponent<CharacterMotor>().velocity);
				ignoresFallDamage?.Add((body.bodyFlags & CharacterBody.BodyFlags.IgnoreFallDamage) != 0);
			} while (slide.nextState != null || slide.state.GetType() != slide.mainStateType.stateType);
			return velocities;
		}

		private static void AssertClose(Vector3 expected, Vector3 actual) => Assert.True((expected - actual).magnitude < 0.01f, $"{expected} != {actual}");

		[Fact]
		public void BezierBoostCurvesAlongTheAimAtAHundredAndLeavesAtFiftyUpAndForward() {
			CharacterBody body = Game.Spawn(2, 0);
			var ignoresFallDamage = new List<bool>();
			List<Vector3> velocities = Boost(body, ignoresFallDamage);
			Assert.Equal(new[] { "JallatixBoostCharge", "JallatixBoostAction", "Idle" }, Game.Lines("state").Where(l => l.Contains("Slide:")).Skip(1).Select(l => l.Split(' ').Last()));
			// At the step after fixed age f, the curve vector is (0, c, 1 - c) with c = 2f - 0.5, at
			// full speed from 0.025 s to 0.475 s, after a ramp in.
			List<Vector3> action = velocities.SkipWhile(v => v == Vector3.zero).ToList();
			Assert.True(action[0].magnitude < action[1].magnitude);
			for (int k = 1; k <= 22; k++) {
				// For k = 1, c = 0.08 - 0.5 = -0.42, giving (0, -42, 142); for k = 22, c = 0.42,
				// giving (0, 42, 58).
				float c = 2f * 0.02f * (k + 1) - 0.5f;
				AssertClose(100f * new Vector3(0f, c, 1f - c), action[k]);
			}
			AssertClose(new Vector3(0f, 25f, 25f), action.Last());
			// The fall damage flag must be set on every action step but the last, and cleared on
			// the last.
			Assert.All(ignoresFallDamage.Skip(velocities.Count - action.Count).Take(action.Count - 1), Assert.True);
			Assert.False(ignoresFallDamage.Last());
			Assert.Equal(Vector3.zero, Game.Child(body, "CAMORef").localPosition);
			Assert.True(body.transform.position.z > 40f);
		}

		// The curve is laid out in the aim's frame, so an aim to the right turns its forward part right.
		[Fact]
		public void TheBezierCurveEndsAlongTheAim() {
			CharacterBody body = Game.Spawn(2, 0);
			body.GetComponent<InputBankTest>().aimDirection = Vector3.right;
			AssertClose(new Vector3(25f, 25f, 0f), Boost(body).Last());
			Assert.Equal(Vector3.right, body.GetComponent<CharacterDirection>().forward);
		}

		[Fact]
		public void DirectionalBoostDashesAlongTheMoveInputFromSeventyDownToSeven() {
			CharacterBody body = Game.Spawn(2, 1);
			List<Vector3> velocities = Boost(body);
			Assert.All(velocities, v => Assert.Equal(Vector3.forward, v.normalized));
			float[] speeds = velocities.Select(v => v.magnitude).ToArray();
			// The first step's speed is 7 x (10 - 0.4) = 67.2; later speeds never rise and end at
			// 7.
			Assert.Equal(7f * (10f - 10f * 0.04f), speeds[0], 3);
			Assert.True(speeds.Zip(speeds.Skip(1), (a, b) => a >= b).All(falls => falls));
			Assert.Equal(7f, speeds.Last(), 3);
			// The distance travelled must equal the sum of every speed but the last, times the
			// fixed step.
			Assert.Equal(speeds.Take(speeds.Length - 1).Sum() * Time.fixedDeltaTime, body.transform.position.z, 2);
		}

		[Fact]
		public void DirectionalBoostWithoutMoveInputWhileStandingDashesAlongTheFacing() {
			CharacterBody body = Game.Spawn(2, 1);
			body.GetComponent<InputBankTest>().moveVector = Vector3.zero;
			body.GetComponent<CharacterDirection>().forward = Vector3.right;
			Assert.All(Boost(body), v => Assert.Equal(Vector3.right, v.normalized));
			// With no move input the body must travel more than 5 along x, its facing.
			Assert.True(body.transform.position.x > 5f);
		}
	}
}
