using System;
using System.IO;
using UnityEngine;
using Xunit;

// The match and its flow, played through the example's scene as the game joins it: the UI's messages, touches on
// the screen, frames of the stand-in engine.
public class MatchTests
{
	// At the first start, on City Court (after onCityCourt, if given), plays its opponent as the Play button does
	// and waits for the camera's fly-in to end.
	static void StartMatch(TestGame g, System.Action onCityCourt = null)
	{
		// A fixed seed, so that the point-by-point outcomes these tests assert come out the same
		// on every run.
		g.Run("seed 7", "frames 3");
		// This runs after the start's frames but before Play, so items or prefs it sets are
		// already there when the match begins.
		if (onCityCourt != null) {
			onCityCourt();
		}
		g.Run("send \"UI Root (2D)\" toDiego");
		WaitFor(() => TennisLib.CameraScript().flyInState == FlyInState.Done, 300);
	}

	/// <summary>
	/// Steps one frame at a time until the condition holds, checking it before each frame, for at
	/// most maxFrames frames. It then fails the test if the condition is still false, so a
	/// maxFrames of 0 only checks once.
	/// </summary>
	static void WaitFor(Func<bool> condition, int maxFrames)
	{
		for (int i = 0; i < maxFrames && !condition(); i++) {
			Host.Frames(1);
		}
		Assert.True(condition());
	}

	static Rally Rally()
	{
		return TennisLib.GameManager().GetRally();
	}

	static ScoredMatchWithHuman Match()
	{
		return (ScoredMatchWithHuman)TennisLib.GameManager().GetGame();
	}

	// The point's serve: the human's by a swipe up through the tossed ball, crosscourt; the AI's on its own.
	static void Serve()
	{
		Rally rally = Rally();
		if (rally.whoStarts == Who.Bottom) {
			// The swipe is aimed at where the ball is, so wait until the ball is kinematic, as the
			// toss leaves it.
			WaitFor(() => TennisLib.Ball().rigidbody.isKinematic, 300);
			Vector3 ball = Camera.main.WorldToScreenPoint(TennisLib.Ball().transform.position);
			// Crosscourt: from the deuce side the swipe ends 40 px left of the ball, from the
			// other side 50 px right.
			float across = Match().IsDeuceServingSide() ? -40 : 50;
			// From 5 px below the ball to 115 px above it: a 120 px swipe upward through the ball.
			Host.Swipe(ball.x, ball.y - 5, ball.x + across, ball.y + 115, 8);
		}
		// This also covers the AI's serve, which needs no swipe.
		WaitFor(() => rally.HasStarted(), 300);
	}

	static void WaitForNextRally()
	{
		Rally done = Rally();
		// Each point has its own Rally object, so a new reference means the next point has begun.
		WaitFor(() => Rally() != done, 200);
	}

	// One point, ended as the ball does after the serve: the server's by a miss of the receiver, the receiver's by
	// two serves out (a fault, then a double fault).
	static void Point(bool humanWins)
	{
		Serve();
		// The server wins exactly when "the human serves" equals "the human wins". Human serving
		// and winning, or AI serving and human losing, ends in the receiver's miss; otherwise the
		// server faults twice.
		if ((Rally().whoStarts == Who.Bottom) == humanWins) {
			Rally().RegisterMiss();
		} else {
			// The first out is a fault; the second serve comes in a new rally, which needs its own
			// Serve.
			Rally().RegisterOut();
			WaitForNextRally();
			Serve();
			Rally().RegisterOut();
		}
	}

	static string Label(string path)
	{
		return TestGame.Component<UILabel>(path).text;
	}

	static string Score()
	{
		string board = "UiPauseRoot/scoreboardPanel/";
		// For example "15 0 games 0-0": human's points, opponent's points, then games
		// human-opponent.
		return Label(board + "humanPoints") + " " + Label(board + "oppPoints") + " games " + Label(board + "humanGames") + "-" + Label(board + "oppGames");
	}

	static bool Active(string path)
	{
		return TennisScene.Find(path).activeSelf;
	}

	// Taps the current location's action (the native message of its buttons) and waits for a match it starts.
	static ScoredMatchWithHuman TapActionForMatch(TestGame g, int index)
	{
		Game old = TennisLib.GameManager().GetGame();
		g.Run("send GameManager RPGActionTap " + index);
		// Compared by reference with the game before the tap; the new match must appear within 5
		// frames.
		WaitFor(() => TennisLib.GameManager().GetGame() != old, 5);
		return Match();
	}

	// Two runs of the game, the second starting with the PlayerPrefs that the first saved (as it quit).
	static void TwoRuns(System.Action<TestGame> first, System.Action<TestGame> second)
	{
		string prefs = Path.GetTempFileName();
		// GetTempFileName creates the file; deleting it lets the first run start with no prefs at
		// all, as a new player.
		File.Delete(prefs);
		try {
			foreach (System.Action<TestGame> run in new[] { first, second }) {
				using (TestGame g = new TestGame()) {
					// Both runs point at the one file: the first run's quit writes it and the
					// second run reads it.
					StandIn.PlayerPrefsFile = prefs;
					run(g);
				}
			}
		} finally {
			File.Delete(prefs);
		}
	}

	// Taps a HUD button's place: the buttons sit in a row at the top of the 480 x 320 screen.
	static void TapHud(float x)
	{
		// Screen y runs up from the bottom, so 292 is 28 px below the top edge.
		Host.Tap(x, 292);
	}

	[Fact]
	public void StartPaintsCityCourtFirstAndTheApartmentOnceAGameWasPlayed()
	{
		TwoRuns(g => {
			g.Run("frames 3");
			Assert.Equal("City Court", Label("UI Root (2D)/uiLocation"));
			Assert.Equal("Play Jessie", Label("UI Root (2D)/playEnemy"));
			Assert.True(Active("UI Root (2D)/courtPanel"));
			Assert.False(Active("UI Root (2D)/apartmentPanel"));
			// Playing once marks a game as started, and the quit saves it for the second run.
			g.Run("send \"UI Root (2D)\" toDiego", "frames 2", "quit");
		}, g => {
			g.Run("frames 3");
			Assert.True(Active("UI Root (2D)/apartmentPanel"));
			Assert.False(Active("UI Root (2D)/courtPanel"));
			Assert.DoesNotContain("Exception", g.Log);
		});
	}

	[Fact]
	public void PlayingTheCourtsOpponentLoadsTheCourtAndStartsAScoredMatch()
	{
		using (TestGame g = new TestGame()) {
			g.Run("seed 7", "frames 3", "send \"UI Root (2D)\" toDiego", "frames 2");
			RPG rpg = TennisLib.GameManager().rpg;
			Assert.Equal("LocationUrbanOptimized", Application.loadedLevelName);
			Assert.Equal("urban", rpg.currentLocation.code);
			Assert.Same(rpg.currentCharacter, Match().topCharacter);
			Assert.Equal("skater", Match().topPC.ai.character.code);
			Assert.True(Match().state.IsStartOfGame());
			// The human, at the bottom, serves the first point.
			Assert.Equal(Who.Bottom, Rally().whoStarts);
			// each side sees the other across the net, in front of it
			Assert.Equal(12.2f, TennisLib.RelativeOpponentPos(Who.Bottom).z, 1);
			Assert.Equal(12.2f, TennisLib.RelativeOpponentPos(Who.Top).z, 1);
			Assert.DoesNotContain("Exception", g.Log);
		}
	}

	[Fact]
	public void ServedAndReturnedPointIsScoredForTheLastHitter()
	{
		using (TestGame g = new TestGame()) {
			StartMatch(g);
			Rally rally = Rally();
			Serve();
			Assert.True(rally.LastHit().isServe);
			WaitFor(() => rally.IsOver(), 400);
			// The serve and one return.
			Assert.Equal(2, rally.History().Count);
			Assert.Equal(Who.Top, rally.LastHit().byWho);
			Assert.Equal(Who.Top, rally.winner);
			// The AI hit last, so the point is the opponent's.
			Assert.Equal("0 15 games 0-0", Score());
			Assert.True(TestGame.Component<AudioSource>("GameManager/notOutSound").isPlaying);
			// the return went past the human: out of his reach since, no longer in his hit zone
			Assert.False(Match().botPC.player.BallIsInHitZone());
			// a return into the net drops on the computer's side: out, and no fault, the point is the human's
			Match().topCharacter.GetStats().firstShotStrategy = new HitANetBall();
			// the next point begins with the computer's energy recharged
			Match().topCharacter.GetStats().energy = 0.5f;
			WaitForNextRally();
			Assert.Equal(1f, Match().topCharacter.GetStats().energy);
			rally = Rally();
			Serve();
			WaitFor(() => rally.IsOver(), 400);
			Assert.Equal(ShotType.NetBall, rally.LastHit().shotType);
			Assert.Equal(Who.Bottom, rally.winner);
			// The top side is z > 0; the human's baseline is at -courtDepth.
			Assert.True(TennisLib.Ball().transform.position.z > 0f);
			Assert.False(Match().state.FirstServiceWasFault());
			Assert.Equal("15 15 games 0-0", Score());
			Assert.DoesNotContain("Exception", g.Log);
		}
	}

	[Fact]
	public void ScoreboardFollowsDeuceAdvantageBackToDeuceAndGame()
	{
		using (TestGame g = new TestGame()) {
			StartMatch(g);
			// The two tables go in step, one entry per point, and must stay the same length. The
			// human serves this whole game, so each lost point is a double fault.
			bool[] humanWins = { true, true, true, false, false, false, true, false, true, true };
			string[] scores = { "15 0", "30 0", "40 0", "40 15", "40 30", "40 40", "Ad 40", "40 40", "Ad 40", "Win 40" };
			for (int i = 0; i < humanWins.Length; i++) {
				if (i > 0) {
					WaitForNextRally();
				}
				Point(humanWins[i]);
				// Only the tenth point, "Win 40", takes the games to 1-0.
				Assert.Equal(scores[i] + " games " + (i < 9 ? "0-0" : "1-0"), Score());
			}
			Assert.True(TestGame.Component<Animation>("UiPauseRoot/scoreboardPanel/humanGames").isPlaying);
			Assert.False(TestGame.Component<Animation>("UiPauseRoot/scoreboardPanel/oppGames").isPlaying);
			WaitForNextRally();
			Assert.Equal("Jessie", Label("UiPauseRoot/scoreboardPanel/oppName"));
			// After a game the serve passes to the top.
			Assert.Equal(Who.Top, Rally().whoStarts);
			Assert.DoesNotContain("Exception", g.Log);
		}
	}

	[Fact]
	public void WinningTheMatchGivesXpBucksVictoryUnlocksTheParkAndPaintsTheSummary()
	{
		using (TestGame g = new TestGame()) {
			// as if a game was played before, so that Diego may play: change to him
			StartMatch(g, () => {
				Persist.SetHasStartedAGame();
				g.Run("send \"UI Root (2D)\" changePlayer");
			});
			Assert.Equal("diego", Match().topCharacter.code);
			// one point from the end: a game up, 40-0
			Match().state.botGameScore = 1;
			Match().state.botPointScore = Points.Score40;
			Point(true);
			Assert.Equal("Win 0 games 2-0", Score());
			Assert.True(Match().isOver);
			// The park unlocks only with the summary, after the frames that follow.
			Assert.False(Bridge.IsLocationUnlocked("park"));
			g.Run("frames 181");
			Assert.False(Active("UiPauseRoot/scoreboardPanel"));
			Assert.Equal(2, TennisLib.Human().Level());
			// This is the win's 10 bucks; the same 10 shows as XP and as the level-up's money.
			Assert.Equal(10, Bridge.CurrencyCount());
			Assert.Equal("You have 10", Label("UI Root (2D)/bucksLabel"));
			Assert.Equal(1, Persist.NumVictoriesAgainst("diego"));
			// The world map's park lock reads "Beat Diego to unlock".
			Assert.True(Bridge.IsLocationUnlocked("park"));
			Assert.False(Persist.ThereIsAMatchGoingOn());
			Assert.True(Active("UI Root (2D)/finalResultPanel"));
			Assert.Equal("You beat Diego", Label("UI Root (2D)/result"));
			Assert.Equal("+10 XP", Label("UI Root (2D)/exp"));
			// The summary's buttons show only later, within the wait that follows.
			Assert.False(Active("UI Root (2D)/playButton"));
			WaitFor(() => Active("UI Root (2D)/playButton") && Active("UI Root (2D)/apartmentButton"), 1200);
			// the summary still names Diego, Play the next opponent; the apartment has the new level
			Assert.Equal("You beat Diego", Label("UI Root (2D)/result"));
			Assert.Equal("Play Tommy", Label("UI Root (2D)/playEnemy"));
			Assert.Equal("Your Level: 2", Label("UI Root (2D)/yourLevelApartment"));
			Assert.True(Active("UI Root (2D)/levelUpUI"));
			Assert.Equal("Level 2", Label("UI Root (2D)/levelUpUIText"));
			Assert.Equal("+10", Label("UI Root (2D)/levelUpMoneyText"));
			Assert.Contains("ChartBoost: interstitial ad shown", g.Log);
			Assert.DoesNotContain("Exception", g.Log);
		}
	}

	[Fact]
	public void PauseButtonFreezesThePlayThenResumeAndQuitToTheApartment()
	{
		using (TestGame g = new TestGame()) {
			StartMatch(g);
			Serve();
			TapHud(28);
			// Pausing stops game time, so the ball cannot move until the resume.
			Assert.Equal(0f, Time.timeScale);
			Assert.True(Active("UiPauseRoot/pausePanel"));
			// the pause button is still there under the panel: a second tap changes nothing
			TapHud(28);
			Vector3 ball = TennisLib.Ball().transform.position;
			g.Run("frames 30");
			Assert.Equal(ball, TennisLib.Ball().transform.position);
			g.Run("send UiPauseRoot resumeGame", "frames 2");
			Assert.Equal(1f, Time.timeScale);
			Assert.False(Active("UiPauseRoot/pausePanel"));
			Assert.NotEqual(ball, TennisLib.Ball().transform.position);
			// Paused again, so the quit also has to put the time scale back to 1.
			TapHud(28);
			Rally rally = Rally();
			g.Run("send UiPauseRoot quitGame", "frames 2");
			Assert.Equal(1f, Time.timeScale);
			Assert.False(Active("UiPauseRoot/pausePanel"));
			Assert.True(rally.IsOver());
			Assert.Equal("apartment", TennisLib.GameManager().rpg.currentLocation.code);
			Assert.True(Active("UI Root (2D)/apartmentPanel"));
			// At the apartment the game camera draws nothing, as it does during the fly-in.
			Assert.Equal(0, TennisLib.GameCamera().cullingMask);
			Assert.DoesNotContain("Exception", g.Log);
		}
	}

	[Fact]
	public void NetButtonsMoveTheHumanToTheNetAndBack()
	{
		using (TestGame g = new TestGame()) {
			// The net button shows only to an owner of the net boost.
			StartMatch(g, () => Persist.AndroidSetHasItem("netBoost"));
			Assert.True(Active("buttonNetTo"));
			Serve();
			// Rightmost HUD slot: 28 px from the right edge of 480.
			TapHud(452);
			PlayerController human = Match().botPC;
			Assert.Equal(NetState.Approaching, human.netState);
			// The approach target is on the human's side, short of the net by the service line
			// depth divided by 1.6.
			Assert.Equal(-TennisLib.serviceLineDepth / 1.6f, human.feetTargetTransform.position.z, 3);
			Assert.False(Active("buttonNetTo"));
			Assert.True(Active("buttonNetFrom"));
			g.Run("frames 40");
			Assert.True(human.playerTransform.position.z > -11.9f);
			TapHud(452);
			Assert.Equal(NetState.Normal, human.netState);
			// Back to the baseline.
			Assert.Equal(-TennisLib.courtDepth, human.feetTargetTransform.position.z, 3);
			Assert.True(Active("buttonNetTo"));
			Assert.False(Active("buttonNetFrom"));
			Assert.DoesNotContain("Exception", g.Log);
		}
	}

	[Fact]
	public void FireballButtonArmsAFireballThatExplodesAndWinsThePoint()
	{
		using (TestGame g = new TestGame()) {
			// Two are bought, so one is left after the serve.
			StartMatch(g, () => Persist.AndroidSetBoughtSomeOf("fireball", 2));
			Assert.True(Active("buttonFireball"));
			// Without the net boost, the fireball button takes the rightmost place.
			TapHud(452);
			Assert.True(Match().botPC.NextHitIsFireball());
			Assert.True(Active("buttonFireballOn"));
			Assert.False(Active("buttonFireball"));
			Rally rally = Rally();
			Serve();
			Assert.True(rally.LastHit().isFireball);
			Assert.True(TennisLib.Ball().IsFireball());
			Assert.True(TestGame.Component<ParticleSystem>("Ball/fireball").isPlaying);
			Assert.Equal(1, Bridge.NumberOfOwnedOfItem("fireball"));
			// With one fireball left, the button returns to arm the next.
			Assert.True(Active("buttonFireball"));
			WaitFor(() => TestGame.Component<ParticleSystem>("Ball/explosion").isPlaying, 200);
			Assert.False(TennisLib.Ball().IsFireball());
			Assert.True(TestGame.Component<AudioSource>("GameManager/explodeSound").isPlaying);
			WaitFor(() => rally.IsOver(), 70);
			// Only the serve: the explosion ends the point with no return.
			Assert.Single(rally.History());
			Assert.Equal(Who.Bottom, rally.winner);
			Assert.Equal("15 0 games 0-0", Score());
			Assert.DoesNotContain("Exception", g.Log);
		}
	}

	[Fact]
	public void TournamentRoundWonLeadsToTheNextRoundAndALostOneEndsIt()
	{
		using (TestGame g = new TestGame()) {
			g.Run("seed 1", "frames 3");
			// The tournament's entry is read from the urban location's second action.
			Bridge.SetHumanLevelAndXP(2, 0);
			g.Run("send GameManager RPGLocationPanelTap urban", "frames 2");
			RPG rpg = TennisLib.GameManager().rpg;
			Assert.Equal("tourney_urban_2", rpg.currentLocation.Actions()[1].location);
			g.Run("send GameManager RPGActionTap 1");
			Tournament tourney = (Tournament)rpg.currentLocation;
			Assert.Equal("Round 1", RPG.MakeButtonLabels(tourney.Actions(), rpg.currentCharacter, tourney)[0]);
			NPC first = rpg.currentCharacter;
			Assert.Same(first, TapActionForMatch(g, 0).topCharacter);
			// The round's result is given directly, as the scored match would give it at its end.
			rpg.MatchSummary(true);
			g.Run("frames 2");
			Assert.Same(tourney, rpg.currentLocation);
			Assert.Equal(1, new TournamentTracker(tourney).Round());
			// The next round brings a new opponent.
			Assert.NotSame(first, rpg.currentCharacter);
			Assert.True(Active("UI Root (2D)/finalResultPanel"));
			Assert.Equal("City Court", Label("UI Root (2D)/uiLocation"));
			Assert.Equal("33%", Label("UI Root (2D)/percentageApartment"));
			NPC second = rpg.currentCharacter;
			Assert.Same(second, TapActionForMatch(g, 0).topCharacter);
			rpg.MatchSummary(false);
			g.Run("frames 2");
			Assert.Equal("urban", rpg.currentLocation.code);
			// A lost round ends the tournament and clears its code.
			Assert.Null(TournamentTracker.CurrentTourneyCode());
			// the summary names the round's opponent
			WaitFor(() => Active("UI Root (2D)/playButton"), 60);
			Assert.Equal(second.firstName + " defeated you\t.", Label("UI Root (2D)/result"));
			Assert.DoesNotContain("Exception", g.Log);
		}
	}

	[Fact]
	public void StoredMatchResumesAtStart()
	{
		TwoRuns(g => {
			StartMatch(g);
			// The quit comes mid-match, after one point, so the match is kept for the next run.
			Point(true);
			g.Run("quit");
		}, g => {
			g.Run("frames 3");
			Assert.Equal("LocationUrbanOptimized", Application.loadedLevelName);
			// The second run loads straight into the court level with the kept score, then flies
			// in again before play.
			Assert.Equal(Points.Score15, Match().state.botPointScore);
			Assert.Same(TennisLib.GameManager().rpg.currentCharacter, Match().topCharacter);
			Assert.Equal("skater", Match().topCharacter.code);
			Assert.True(Active("UiPauseRoot/scoreboardPanel"));
			Assert.Equal("15 0 games 0-0", Score());
			WaitFor(() => TennisLib.CameraScript().flyInState == FlyInState.Done, 300);
			Point(true);
			Assert.Equal("30 0 games 0-0", Score());
			Assert.DoesNotContain("Exception", g.Log);
		});
	}

	[Fact]
	public void CameraFliesInWithTheBallHiddenThenSwitchesToTheGameCamera()
	{
		using (TestGame g = new TestGame()) {
			// Stopping 30 frames in catches the camera still in flight.
			g.Run("seed 7", "frames 3", "send \"UI Root (2D)\" toDiego", "frames 30");
			CameraScript cam = TennisLib.CameraScript();
			Assert.Equal(FlyInState.Flying, cam.flyInState);
			Assert.False(Active("Ball"));
			Assert.Equal(0, TennisLib.GameCamera().cullingMask);
			Vector3 flying = cam.transform.position;
			g.Run("frames 10");
			Assert.NotEqual(flying, cam.transform.position);
			WaitFor(() => cam.flyInState == FlyInState.Done, 90);
			Assert.True(Active("Ball"));
			Assert.NotEqual(0, TennisLib.GameCamera().cullingMask);
			Assert.Equal(CameraClearFlags.Skybox, TennisLib.GameCamera().clearFlags);
			// The fly-in ends at the game camera's place behind the human.
			Assert.Equal(-17.2f, cam.transform.position.z, 1);
			Assert.DoesNotContain("Exception", g.Log);
		}
	}

	[Fact]
	public void HudTapActsOnlyOnAButton()
	{
		using (TestGame g = new TestGame()) {
			StartMatch(g, () => {
				Persist.AndroidSetHasItem("netBoost");
				Persist.AndroidSetBoughtSomeOf("fireball", 1);
			});
			// The middle of the top row has no button.
			TapHud(240);
			// Below the pause button, level with its x: no pause.
			Host.Tap(28, 250);
			Assert.Equal(1f, Time.timeScale);
			Assert.False(Match().botPC.NextHitIsFireball());
			// the net button is rightmost, the fireball's next to it
			TapHud(396);
			Assert.True(Match().botPC.NextHitIsFireball());
			Assert.Equal(NetState.Normal, Match().botPC.netState);
			Assert.Equal(1f, Time.timeScale);
			// on a smaller screen the buttons shrink with it: the pause button in its corner still pauses
			StandIn.SetScreen(320, 213);
			TennisLib.HUDManager().ResetHUD();
			// Scaled by 320/480: 28 becomes about 18.7 and 292 about 194.4.
			Host.Tap(18, 195);
			Assert.Equal(0f, Time.timeScale);
			Assert.DoesNotContain("Exception", g.Log);
		}
	}

	[Fact]
	public void ShadowFollowsTheBallOnTheGround()
	{
		using (TestGame g = new TestGame()) {
			StartMatch(g);
			Serve();
			Transform ball = TennisLib.Ball().transform;
			Transform shadow = TennisScene.Find("Shadow").transform;
			g.Run("frames 30");
			// (where the ball was as the frame's scripts ran, before physics moved it on)
			Assert.Equal(ball.position.x, shadow.position.x, 0.5f);
			Assert.Equal(ball.position.z, shadow.position.z, 0.5f);
			// Just above the ground.
			Assert.Equal(0.01f, shadow.position.y, 3);
			float high = shadow.localScale.x;
			WaitFor(() => ball.position.y < 0.5f, 60);
			// The shadow takes the ball's place a frame late, as the note above says.
			g.Run("frames 1");
			Assert.Equal(ball.position.z, shadow.position.z, 0.5f);
			// Lower ball, larger shadow.
			Assert.True(shadow.localScale.x > high);
		}
	}

	[Fact]
	public void AITestPlaysAnAIRallyIntoTheLog()
	{
		using (TestGame g = new TestGame()) {
			// the AIs aim at the players of a game going on; with seed 3 one aims out on purpose: a shot with no
			// intercept ends the rally
			g.Run("frames 3", "send \"UI Root (2D)\" toDiego", "frames 2", "seed 3");
			AITest.Go(TennisLib.GameManager().rpg);
			Assert.Contains("Match: Skater is serving against Aki", g.Log);
			// One "Hit by " per shot: 20 shots before the aimed-out one ends the rally.
			Assert.Equal(20, g.Log.Split("Hit by ").Length - 1);
			Assert.Contains("No intercept: the rally is over. Stopping.", g.Log);
			Assert.DoesNotContain("Took more than 20 shots", g.Log);
		}
	}
}
