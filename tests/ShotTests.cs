using UnityEngine;
using Xunit;

// Shots: TrigLib's launch velocity, a Hit's predicted path, the computer's choice of where to meet the ball
// (AI.PickIntercept), and swipes (InputManager-Swipe: when a finger's move is a swipe, how strong, how many fingers).
public class ShotTests
{
	[Fact]
	public void HitPredictsItsBouncesWhereAimedAndANetClearingPath()
	{
		using (TestGame g = new TestGame()) {
			g.Run("frames 1");
			// the human from his baseline and crosscourt from his wide corner, the computer from its own (a hard ball,
			// more gravity: it still dips in; a lob): targets relative to the hitter
			Hit[] hits = {
				new Hit(new Vector3(1f, 0f, 9f), Who.Bottom, false, 25f, 60f, 0.3f, ShotType.Regular, false),
				new Hit(new Vector3(-4f, 0f, 9f), Who.Bottom, false, 25f, 60f, 0.3f, ShotType.Regular, false),
				new Hit(new Vector3(-2f, 0f, 5f), Who.Top, false, 45f, 60f, 0.3f, ShotType.Regular, false),
				new Hit(new Vector3(2f, 0f, 9f), Who.Top, false, 20f, 60f, 0.3f, ShotType.Lob, false)
			};
			Vector3[] starts = { new Vector3(0.5f, 1f, -11f), new Vector3(4f, 1f, -11f), new Vector3(-1f, 1.2f, 12f), new Vector3(1f, 1f, 11f) };
			for (int i = 0; i < hits.Length; i++) {
				Hit h = hits[i];
				// This computes the launch velocity and fills in the hit's bounce and net times,
				// which the checks below read.
				Vector3 v = Ball.UpdateTrajectoryInHitAndGenVelocity(h, starts[i]);
				Vector3 target = h.TargetAbs();
				Vector3 bounce = h.PosAbsAtTime(h.bounce1Time);
				// At the bounce the ball's centre is one radius above the ground.
				Assert.True(Vector3.Distance(bounce, new Vector3(target.x, TrigLib.BallRadius, target.z)) < 0.1f, "bounces at " + bounce);
				Vector3 atNet = h.PosAbsAtTime(h.WhenCrossesNet());
				Assert.Equal(0f, atNet.z, 1);
				Assert.True(atNet.y > TrigLib.NetHeight, "clears the net at " + atNet);
				// a drive passes no higher than its clearance and the 0.3 m that its search allows
				Assert.True(h.shotType == ShotType.Lob || atNet.y <= TrigLib.NetHeight + h.extraNetClearance + 0.3f, "low over the net at " + atNet);
				Assert.True(h.shotType == ShotType.Lob ? atNet.y > 3f : v.magnitude <= h.maxSpeed + 0.01f, "a lob goes high, a drive within the hitter's limit");
				Assert.True(h.IsSensible());
				// the receiver sees the bounce on his side (negative relative z), the second one further back
				Vector3 rel = h.PosRelReceiverAtTime(h.bounce1Time);
				// Receiver-relative positions put his half at negative z.
				Assert.Equal(-Mathf.Abs(target.z), rel.z, 1);
				Assert.InRange(h.TimeTillBallAtRelativeZ(rel.z), h.bounce1Time - 0.02f, h.bounce1Time + 0.02f);
				Assert.True(h.bounce2Time > h.bounce1Time);
				Assert.True(h.PosRelReceiverAtTime(h.bounce2Time).z < rel.z - 3f);
				Assert.Equal(TrigLib.BallRadius, h.PosAbsAtTime(h.bounce2Time).y, 1);
			}
		}
	}

	// The computer (Top, Einstein: level 2, runs at 2 m/s) standing at abs (x, 0, z) receives the human's hit.
	static Intercept Receive(BasicGameWithHuman game, float x, float z, Vector3 target, float speed, ShotType type)
	{
		// The computer is moved before the intercept is computed, because the intercept starts
		// from its current position.
		game.topPC.playerTransform.position = new Vector3(x, 0f, z);
		Hit h = new Hit(target, Who.Bottom, false, speed, 60f, 0.3f, type, false);
		Ball.UpdateTrajectoryInHitAndGenVelocity(h, new Vector3(0.5f, 1f, -11f));
		Intercept it = game.topPC.ai.ComputeNextIntercept(h, game.topPC.playerTransform.position);
		// Null means there is no ball to meet. Any intercept returned must be legal and within
		// reach height.
		Assert.True(it == null || (it.isLegal && it.position.y <= TennisLib.maxReachHeight), "legal and in reach: " + it);
		return it;
	}

	[Fact]
	public void ComputerMeetsTheBallWhereItsStrategySays()
	{
		using (TestGame g = new TestGame()) {
			g.Run("frames 1");
			Character einstein = TennisLib.GameManager().rpg.LookupCharacter("einstein");
			BasicGameWithHuman game = new BasicGameWithHuman(false, einstein, false);
			game.Start();
			Vector3 shortBall = new Vector3(0f, 0f, 3f);
			// a short ball: at its second apex when that is in front of the back fence and can be reached in time
			Assert.Equal(IT.Apex2, Receive(game, 0f, 10f, shortBall, 25f, ShotType.Regular).type);
			// from the baseline it cannot be reached in time: the closest legal meeting point
			Assert.Equal(IT.ClosestLegal, Receive(game, 0f, 12.2f, shortBall, 25f, ShotType.Regular).type);
			// a deep ball bouncing 2.2 m in front: met at the player's own depth, after the bounce
			Intercept deep = Receive(game, 0f, 12.2f, new Vector3(1f, 0f, 10f), 25f, ShotType.Regular);
			// A receiver on his baseline at abs z 12.2 reads −12.2 in relative z.
			Assert.Equal(-12.2f, deep.position.z, 1);
			// bouncing only 1.2 m in front: he backs up to keep 1.75 m from the bounce
			Assert.Equal(-12.75f, Receive(game, 0f, 12.2f, new Vector3(-2f, 0f, 11f), 30f, ShotType.Regular).position.z, 1);
			// a lob: taken after the bounce, unless the player likes to smash (then in the air, near the net)
			Vector3 lob = new Vector3(0f, 0f, 10f);
			Hit lobHit = new Hit(lob, Who.Bottom, false, 20f, 60f, 0.3f, ShotType.Lob, false);
			Ball.UpdateTrajectoryInHitAndGenVelocity(lobHit, new Vector3(0.5f, 1f, -11f));
			Assert.True(Receive(game, 0f, 12.2f, lob, 20f, ShotType.Lob).ballTime > lobHit.bounce1Time);
			// from inside the court too, where he can get to in time
			Assert.True(Receive(game, 0f, 8f, lob, 20f, ShotType.Lob).timeFraction < 1f);
			einstein.GetStats().smashSurge = 1f;
			Intercept smash = Receive(game, 0f, 12.2f, lob, 20f, ShotType.Lob);
			Assert.True(smash.ballTime < lobHit.bounce1Time);
			// The smash is met no deeper than the service line, with 0.1 m allowed.
			Assert.True(smash.position.z >= -TennisLib.serviceLineDepth - 0.1f);
			// a ball aimed at the hitter's own side is no ball to meet
			Assert.Null(Receive(game, 0f, 12.2f, new Vector3(0f, 0f, -3f), 20f, ShotType.Regular));
			Assert.DoesNotContain("Exception", g.Log);
		}
	}

	// One finger: Began at the first point, Moved through the rest, a frame each, then Ended; a second finger held
	// still when asked. Returns for each frame whether the InputManager saw a swipe ('S') or not ('-'), and the
	// swipe's strength and number of fingers on the first frame it was seen.
	static string Finger(InputManager input, bool secondFinger, out float strength, out int fingers, params Vector2[] points)
	{
		string seen = "";
		strength = 0f;
		fingers = 0;
		for (int i = 0; i < points.Length; i++) {
			// Each point is one frame: Began for the first, Moved for the rest.
			StandIn.QueueTouch(0, i == 0 ? TouchPhase.Began : TouchPhase.Moved, points[i]);
			if (secondFinger) {
				StandIn.QueueTouch(1, i == 0 ? TouchPhase.Began : TouchPhase.Stationary, new Vector2(400f, 50f));
			}
			Host.Frames(1);
			// Strength and finger count are taken only on the first frame the swipe is seen.
			if (input.mainSwipe.isSwipe && !seen.Contains("S")) {
				strength = input.mainSwipe.Strength();
				fingers = input.mainSwipe.numFingers;
			}
			seen += input.mainSwipe.isSwipe ? "S" : "-";
		}
		StandIn.QueueTouch(0, TouchPhase.Ended, points[points.Length - 1]);
		// The two frames after Ended let the tracker finish, so the next call starts fresh.
		Host.Frames(2);
		return seen;
	}

	static Vector2[] Line(float y0, float step, int count)
	{
		Vector2[] points = new Vector2[count];
		for (int i = 0; i < count; i++) {
			points[i] = new Vector2(240f, y0 + step * i);
		}
		return points;
	}

	[Fact]
	public void SwipeNeedsEnoughMoveQuicklyAndGetsStrongerWithSpeed()
	{
		using (TestGame g = new TestGame()) {
			g.Run("frames 1");
			InputManager input = TestGame.Component<InputManager>("InputManager");
			float strength;
			int fingers;
			// a flick of 160 px in one frame is a swipe at once; 140 px needs one more sample
			Assert.Equal("-S", Finger(input, false, out strength, out fingers, Line(40f, 160f, 2)));
			Assert.Equal(1f, strength);
			Assert.Equal(1, fingers);
			Assert.Equal("--S", Finger(input, false, out strength, out fingers, new Vector2(240f, 40f), new Vector2(240f, 180f), new Vector2(240f, 190f)));
			// 10 px a frame: a swipe once past 30 px; 600 px/s is a medium stroke
			Assert.Equal("----S", Finger(input, false, out strength, out fingers, Line(40f, 10f, 5)));
			// Strength = 0.2 + 0.6 × √((speed − 200)/2600): 600 px/s gives about 0.43.
			Assert.Equal(0.2f + 0.6f * Mathf.Sqrt(400f / 2600f), strength, 3);
			// creeping: the last ten samples never add up to 20 px
			Assert.DoesNotContain("S", Finger(input, false, out strength, out fingers, Line(40f, 0.8f, 40)));
			// a second finger on the screen makes it a two-finger swipe (a lob)
			Assert.Equal("--S", Finger(input, true, out strength, out fingers, Line(40f, 50f, 3)));
			Assert.Equal(2, fingers);
			// no sample within the last 0.3 s: nothing to extrapolate the ended finger from
			Host.Frames(30);
			Assert.Equal(Vector2.zero, input.trackers[0].extrapolatedPosition());

			// strength: at least 0.2, rising with the square root of the speed, at most 1
			Swipe swipe = new Swipe();
			swipe.start = new Vector2(100f, 50f);
			swipe.end = new Vector2(100f, 250f);
			// 200 px in 2 s is 100 px/s, under 200, so 0.2. In 0.125 s it is 1600 px/s. In 0.05 s
			// it is 4000 px/s, past 2800, so capped at 1.
			float[][] cases = { new float[] { 2f, 0.2f }, new float[] { 0.125f, 0.2f + 0.6f * Mathf.Sqrt(1400f / 2600f) }, new float[] { 0.05f, 1f } };
			foreach (float[] c in cases) {
				swipe.totalDeltaTime = c[0];
				Assert.Equal(c[1], swipe.Strength(), 3);
			}

			// in a match: a swipe a little over strength 0.8 aims at least as deep as one a little under it
			g.Run("send \"UI Root (2D)\" toDiego", "frames 200");
			TouchSwingManager swing = TestGame.Component<TouchSwingManager>("TouchSwingManager");
			Stats human = TennisLib.Human().GetStats();
			input.mainSwipe.start = new Vector2(240f, 40f);
			input.mainSwipe.end = new Vector2(240f, 240f);
			float deepest = 0f;
			foreach (float pixelsPerSecond in new float[] { 2714f, 2900f }) {
				// 200 px at 2714 px/s gives about 0.79, and at 2900 px/s about 0.81.
				input.mainSwipe.totalDeltaTime = 200f / pixelsPerSecond;
				Hit hit = swing.MakeHitFromSwipe(TennisLib.GameManager().GetRally(), human, false, new Vector3(0f, 1f, -11f), false);
				Assert.True(hit.TargetAbs().z >= deepest, "aims at " + hit.TargetAbs());
				deepest = hit.TargetAbs().z;
			}
		}
	}
}
