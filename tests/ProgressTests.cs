using System.Collections.Generic;
using System.Reflection;
using UnityEngine;
using Xunit;

// The RPG's rules: level formulas, the human's XP and levels, boosts from owned items, opponents levelling up and
// being allowed to play, the actions of a location, tournaments, the win/loss record and what unlocks the worlds.
public class ProgressTests
{
	// The world as the game sets it up on its first frame.
	static RPG World(TestGame g)
	{
		g.Run("frames 1");
		return TennisLib.GameManager().rpg;
	}

	static void SetLevel(int level, int xp = 0)
	{
		Bridge.SetHumanLevelAndXP(level, xp);
	}

	[Fact]
	public void LevelFormulaTakesTableValuesAndInterpolatesBetweenAndBeyond()
	{
		// Points (1, 10), (5, 30), (20, 60): f(3) = 10 + 2 × 5 = 20 and f(10) = 30 + 5 × 2 = 40.
		// Outside the table the end segments go on: f(0) = 10 − 5 = 5 and f(25) = 60 + 5 × 2 = 70.
		FuncInt2Float f = Stats.MakeLevelFormula(new int[] { 1, 5, 20 }, new float[] { 10f, 30f, 60f });
		Assert.Equal(30f, f(5));
		Assert.Equal(20f, f(3), 3);
		Assert.Equal(40f, f(10), 3);
		Assert.Equal(5f, f(0), 3);
		Assert.Equal(70f, f(25), 3);

		// the computer's tables: hit speed 34 at level 5 and 38 at 20, endurance 70 at 6 and 210 at 20
		Stats s = new Stats(12);
		// Level 12 is 7 of the 15 levels from 5 to 20, so 34 + 4 × 7/15. Endurance rises 10 per
		// level from 70 at 6, giving 70 + 6 × 10 = 130.
		Assert.Equal(34f + 4f * 7f / 15f, s.maxHitSpeed, 3);
		Assert.Equal(130f, s.endurance, 3);
		Assert.Equal(3f, s.maxRunSpeed);
		// 20.4 at level 4 is far under 34 at level 5, so levels below 5 do not extend the 5..20
		// segment.
		Assert.Equal(20.4f, new Stats(4).maxHitSpeed, 3);
		Assert.Equal(2f, new Stats(4).maxRunSpeed);
		Assert.Equal(70f, new Stats(99).maxHitSpeed, 3);
	}

	[Fact]
	public void WinningXPDependsOnTheOpponentsLevelAgainstYours()
	{
		using (TestGame g = new TestGame()) {
			World(g);
			Human human = TennisLib.Human();
			// At level 1 a win against level 1 gives 5 × 1^1.5 = 5.
			Assert.Equal(5, human.XPForWinningMatchAgainst(1));
			SetLevel(5);
			// 5 x level^1.5, to the nearest 5
			Assert.Equal(55, human.XPForWinningMatchAgainst(5));
			Assert.Equal(75, human.XPForWinningMatchAgainst(6));
			// a weaker opponent gives 80%, a stronger one at most twice what your own level gives
			Assert.Equal(20, human.XPForWinningMatchAgainst(3));
			Assert.Equal(110, human.XPForWinningMatchAgainst(9));
		}
	}

	[Fact]
	public void EnoughXPLevelsTheHumanUpAndRecomputesHisStats()
	{
		using (TestGame g = new TestGame()) {
			World(g);
			Human human = TennisLib.Human();
			// The XP needed is a win at one's own level times a factor: 5 × 1 at level 1, 15 × 3
			// at level 2, 55 × 7 at level 5, 625 × 12 at level 25.
			Assert.Equal(5, human.TotalXPNeededToAdvance());
			SetLevel(5);
			Assert.Equal(55 * 7, human.TotalXPNeededToAdvance());
			SetLevel(25);
			Assert.Equal(625 * 12, human.TotalXPNeededToAdvance());

			SetLevel(2, 10);
			// SetLevel only stores level and XP, so the stats are recomputed here before
			// minHitStrength is read.
			human.ComputeStats();
			Assert.Equal(45, human.TotalXPNeededToAdvance());
			// 10 + 20 = 30 is short of 45, so the level stays 2.
			human.HandleAddedXP(20);
			Assert.Equal(2, human.Level());
			Assert.Equal(30, Bridge.HumanXP());
			Assert.Equal(0.6f, human.GetStats().minHitStrength, 3);
			// 30 + 15 reaches exactly 45: level 3 with 0 XP left, and the stats are recomputed
			// without a ComputeStats call.
			human.HandleAddedXP(15);
			Assert.Equal(3, human.Level());
			Assert.Equal(0, Bridge.HumanXP());
			Assert.Equal(0.55f, human.GetStats().minHitStrength, 3);
			Assert.DoesNotContain("Exception", g.Log);
		}
	}

	[Fact]
	public void OwnedBoostItemsMakeTheHumanHitHarderAndRunFaster()
	{
		using (TestGame g = new TestGame()) {
			World(g);
			Human human = TennisLib.Human();
			SetLevel(2);
			human.ComputeStats();
			// hit speed 28 at level 1 to 60 at 99
			Assert.Equal(28f + 32f / 98f, human.GetStats().maxHitSpeed, 3);
			Assert.Equal(0.15f, human.GetStats().humanCloseToLineHandicap, 3);
			Assert.Equal(2.2f, human.GetStats().CurrentSpeedOverDistance(5f, false), 3);

			// topspin: hits as at level 30; super hit: 6 more and wins over topspin
			Persist.AndroidSetHasItem("topspinBoost");
			// An owned boost takes effect only after ComputeStats. The run boosts below are read
			// at once.
			Assert.Equal(1, Bridge.HumanHitBoostLevel());
			human.ComputeStats();
			Assert.Equal(28f + 32f * 29f / 98f, human.GetStats().maxHitSpeed, 3);
			Assert.Equal(0.08f, human.GetStats().humanCloseToLineHandicap, 3);
			Assert.Equal(0.6f, human.GetStats().minHitStrength, 3);
			Persist.AndroidSetHasItem("superHitBoost");
			Assert.Equal(2, Bridge.HumanHitBoostLevel());
			human.ComputeStats();
			Assert.Equal(28f + 32f * 29f / 98f + 6f, human.GetStats().maxHitSpeed, 3);
			Assert.Equal(0.01f, human.GetStats().humanCloseToLineHandicap, 3);

			Persist.AndroidSetHasItem("runBoost");
			Assert.Equal(2.2f * 1.3f, human.GetStats().CurrentSpeedOverDistance(5f, false), 3);
			Persist.AndroidSetHasItem("runBoost2");
			// runBoost2 gives 1.6 in place of runBoost's 1.3; the two are not multiplied.
			Assert.Equal(2.2f * 1.6f, human.GetStats().CurrentSpeedOverDistance(5f, false), 3);

			// against a boosted human the computer runs 20% faster, and twice as fast to stop an ace
			Stats diego = TennisLib.GameManager().rpg.LookupCharacter("diego").GetStats();
			Assert.Equal(2.5f * 1.2f, diego.CurrentSpeedOverDistance(5f, false), 3);
			// A chance of 1 makes the decision certain, so the ace-prevention speed applies on
			// this point.
			diego.preventAceChance = 1f;
			diego.DecidePreventAceThisPoint();
			// Doubling takes the place of the 1.2 factor; the two are not multiplied.
			Assert.Equal(2.5f * 2f, diego.CurrentSpeedOverDistance(5f, true), 3);
			diego.energy = 0.1f;
			// At low energy the base speed drops to 1 m/s and still gets the 1.2 factor.
			Assert.Equal(1f * 1.2f, diego.CurrentSpeedOverDistance(5f, false), 3);
		}
	}

	[Fact]
	public void OpponentsLevelUpWhenTheHumanPullsAheadUpToTheirCap()
	{
		using (TestGame g = new TestGame()) {
			RPG rpg = World(g);
			NPC diego = (NPC)rpg.LookupCharacter("diego");   // level 2, moves up at 3 behind to one above, at most 12
			NPC skater = (NPC)rpg.LookupCharacter("skater"); // level 1, moves up at 3 behind to the human's, at most 5
			SetLevel(4);
			// Level(true) applies the catch-up rule. Diego is 2 behind and stays; the skater is 3
			// behind and jumps to 4.
			Assert.Equal(2, diego.Level(true));
			Assert.Equal(4, skater.Level(true));
			SetLevel(5);
			// Level() without the flag keeps the stored level.
			Assert.Equal(2, diego.Level());
			Assert.Equal(6, diego.Level(true));
			SetLevel(30);
			Assert.Equal(12, diego.Level(true));
			Assert.Equal(5, skater.Level(true));
			SetLevel(1);
			// A raised level does not fall when the human's level drops.
			Assert.Equal(12, diego.Level(true));
		}
	}

	static List<string> Choose(RPG rpg, string locCode, int count)
	{
		List<string> codes = new List<string>();
		for (int i = 0; i < count; i++) {
			// Each call moves the court's rotation on, so repeated calls show the order.
			codes.Add(rpg.LookupLocation(locCode).ChooseCharacter(rpg, false).code);
		}
		return codes;
	}

	[Fact]
	public void CourtsRotateTheirOpponentsSkippingThoseNotAllowedYet()
	{
		using (TestGame g = new TestGame()) {
			RPG rpg = World(g);
			// a new player meets only the skater: Diego and Tommy wait for a first game, Nick for a win over Michelle
			Assert.Equal(new[] { "skater", "skater", "skater" }, Choose(rpg, "urban", 3));
			Persist.SetHasStartedAGame();
			Assert.Equal(new[] { "diego", "tommy", "skater", "diego" }, Choose(rpg, "urban", 4));
			Persist.AddVictoryAgainst((NPC)rpg.LookupCharacter("michelle"));
			Assert.Equal(new[] { "tommy", "nick", "skater" }, Choose(rpg, "urban", 3));
			// at level 3 the park introduces George first
			SetLevel(3);
			Assert.Equal(new[] { "george" }, Choose(rpg, "park", 1));
		}
	}

	static string Show(List<Action> actions)
	{
		List<string> s = new List<string>();
		foreach (Action a in actions) {
			// A match shows "*" because its location is not what the test checks.
			s.Add(a.label + "=" + (a.isMatch ? "*" : a.location));
		}
		return string.Join(", ", s);
	}

	[Fact]
	public void LocationActionsOfferTournamentsHowToPlayAndHideLockedMatches()
	{
		using (TestGame g = new TestGame()) {
			RPG rpg = World(g);
			// a new player: How to Play instead of the apartment; locked courts offer no match
			Assert.Equal("Play %firstName%=*, How to Play=howtoplay", Show(rpg.LookupLocation("urban").Actions()));
			Assert.Equal("How to Play=howtoplay", Show(rpg.LookupLocation("club").Actions()));
			Persist.SetHasStartedAGame();
			Assert.Equal("Play %firstName%=*, Apartment=apartment", Show(rpg.LookupLocation("urban").Actions()));
			// a locked court offers no match, until it is opened
			Assert.Equal("Apartment=apartment", Show(rpg.LookupLocation("club").Actions()));
			Bridge.UnlockLocation("club");
			Assert.Equal("Play %firstName%=*, Apartment=apartment", Show(rpg.LookupLocation("club").Actions()));
			// level 2 opens City Court's tournament, before the apartment button
			SetLevel(2);
			List<Action> urban = rpg.LookupLocation("urban").Actions();
			Assert.Equal("Play %firstName%=*, Play Tournament=tourney_urban_2, Apartment=apartment", Show(urban));
			// MakeButtonLabels fills %firstName% with the opponent's name.
			Assert.Equal(new[] { "Play Diego", "Play Tournament", "Apartment" }, RPG.MakeButtonLabels(urban, rpg.LookupCharacter("diego"), rpg.LookupLocation("urban")));
			// a locked park still offers its tournament at level 4, but no match
			SetLevel(4);
			Assert.Equal("Play Tournament=tourney_park_4, Apartment=apartment", Show(rpg.LookupLocation("park").Actions()));
			// once the park is open and nobody met there, the finger points to it: City Court shows no tournament
			Bridge.UnlockLocation("park");
			Assert.Equal("Play %firstName%=*, Apartment=apartment", Show(rpg.LookupLocation("urban").Actions()));
			Persist.Meet((NPC)rpg.LookupCharacter("aki"), rpg.LookupLocation("park"));
			Assert.Equal("Play %firstName%=*, Play Tournament=tourney_park_4, Apartment=apartment", Show(rpg.LookupLocation("park").Actions()));
			// a tournament: its round and Quit
			Location tourney = rpg.LookupLocation("tourney_urban_2");
			Assert.Equal(new[] { "Round 1", "Quit Tournament" }, RPG.MakeButtonLabels(tourney.Actions(), rpg.LookupCharacter("skater"), tourney));
		}
	}

	[Fact]
	public void ActionTapPlaysHowToPlayAtCityCourtAndQuitsATournamentToItsCourt()
	{
		using (TestGame g = new TestGame()) {
			RPG rpg = World(g);
			rpg.LoadLocationFromCode("urban");
			// For a new player, action 1 at City Court is How to Play. It keeps the player on the
			// court and counts as the first game and match.
			rpg.ActionTap(1);
			Assert.Equal("urban", rpg.currentLocation.code);
			Assert.True(Persist.HasStartedAGameEver());
			Assert.Equal(1, Persist.NumMatchesPlayed());

			SetLevel(2);
			rpg.LoadLocationFromCode("tourney_urban_2");
			Assert.Equal("tourney_urban_2", TournamentTracker.CurrentTourneyCode());
			// In a tournament, action 1 is Quit. It returns to the tournament's court and clears
			// the current tournament.
			rpg.ActionTap(1);
			Assert.Equal("urban", rpg.currentLocation.code);
			Assert.Null(TournamentTracker.CurrentTourneyCode());
			Assert.DoesNotContain("Exception", g.Log);
		}
	}

	[Fact]
	public void TournamentsHaveTheirBossAndNewOpponentsEachRound()
	{
		using (TestGame g = new TestGame()) {
			RPG rpg = World(g);
			// the boss is the highest-level player of the court, the first one on a tie
			string[][] bosses = {
				new[] { "tourney_urban_2", "nick" }, new[] { "tourney_park_4", "clovis" }, new[] { "tourney_club_6", "michelle" },
				new[] { "tourney_rome_10", "gladiator" }, new[] { "tourney_tokyo_20", "businessman" }, new[] { "tourney_alps_40", "mountainClimber" }
			};
			foreach (string[] b in bosses) {
				Assert.Equal(b[1], ((Tournament)rpg.LookupLocation(b[0])).boss);
			}
			// the others are the regular opponents, where at least three remain
			Assert.Equal(new List<string> { "skater", "diego", "tommy" }, ((Tournament)rpg.LookupLocation("tourney_urban_2")).regularOpponents);
			Assert.Equal(new List<string> { "soccerGirl", "fashionWoman", "gladiator" }, ((Tournament)rpg.LookupLocation("tourney_rome_10")).regularOpponents);

			SetLevel(4);
			Tournament park = (Tournament)rpg.LookupLocation("tourney_park_4");
			Assert.True(park.IsUnlocked());
			Assert.False(((Tournament)rpg.LookupLocation("tourney_club_6")).IsUnlocked());
			TournamentTracker tracker = new TournamentTracker(park);
			List<string> met = new List<string>();
			foreach (string label in new[] { "Round 1", "Round 2", "Semi-Finals" }) {
				Assert.Equal(label, tracker.RoundLabel());
				// Within a round the choice is stable: a second call gives the same opponent,
				// never one met in an earlier round.
				string opponent = park.ChooseCharacter(rpg, false).code;
				Assert.DoesNotContain(opponent, met);
				Assert.Contains(opponent, park.regularOpponents);
				Assert.Equal(opponent, park.ChooseCharacter(rpg, false).code);
				met.Add(opponent);
				tracker.SetDidWinRound();
			}
			Assert.Equal("Final", tracker.RoundLabel());
			// The Final is always against the boss.
			Assert.Equal("clovis", park.ChooseCharacter(rpg, false).code);

			// a new run of the game resumes the round from the opponents kept in PlayerPrefs
			typeof(TournamentTracker).GetField("round", BindingFlags.Static | BindingFlags.NonPublic).SetValue(null, 0);
			TournamentTracker.SetupCurrentTournamentIfNeeded();
			Assert.Equal("Final", new TournamentTracker(park).RoundLabel());
			tracker.SetDidWinRound();
			Assert.True(tracker.IsOver());
			Assert.Equal("Over", tracker.RoundLabel());

			// another tournament starts over
			Tournament urban = (Tournament)rpg.LookupLocation("tourney_urban_2");
			// Opening a different tournament makes it current and resets it to Round 1 with every
			// regular opponent available.
			Assert.Equal("Round 1", new TournamentTracker(urban).RoundLabel());
			Assert.Equal("tourney_urban_2", TournamentTracker.CurrentTourneyCode());
			Assert.Equal(urban.regularOpponents, new TournamentTracker(urban).AvailableCharacterCodesForThisRound());
		}
	}

	[Fact]
	public void WinLossRecordKeepsTheLastSixMatchesAndStrengthensTheComputer()
	{
		using (TestGame g = new TestGame()) {
			RPG rpg = World(g);
			NPC diego = (NPC)rpg.LookupCharacter("diego");
			Assert.Equal(0f, Persist.WinLossScore());
			for (int i = 0; i < 6; i++) {
				Persist.RecordWinLossIsWin(true);
			}
			// The score is (wins − losses) over the last six: 6/6 = 1.
			Assert.Equal(1f, Persist.WinLossScore(), 3);
			// a loss replaces the oldest win
			Persist.RecordWinLossIsWin(false);
			// 5 wins and 1 loss give (5 − 1)/6 = 4/6.
			Assert.Equal(4f / 6f, Persist.WinLossScore(), 3);
			for (int i = 0; i < 5; i++) {
				Persist.RecordWinLossIsWin(false);
			}
			Assert.Equal(-1f, Persist.WinLossScore(), 3);
			// a losing human meets the computer's plain stats
			diego.AdjustComputerStatsByHumanWinLossRecordAndTournamentRound(false, -1);
			float hit = diego.GetStats().maxHitSpeed;
			float run = diego.GetStats().maxRunSpeed;
			Assert.Equal(new Stats(2).maxHitSpeed, hit, 3);
			Persist.RecordWinLossIsWin(true);
			Persist.RecordWinLossIsWin(true);
			Persist.RecordWinLossIsWin(true);
			Persist.RecordWinLossIsWin(true);
			// Four wins push out four losses: (4 − 2)/6 = 1/3.
			Assert.Equal(2f / 6f, Persist.WinLossScore(), 3);
			// a winning one: 10% harder hits and 15% faster running per unit of the record, more again in later rounds
			diego.AdjustComputerStatsByHumanWinLossRecordAndTournamentRound(false, -1);
			// With a record of 1/3: hit × (1 + 0.1/3) and run × (1 + 0.15/3).
			Assert.Equal(hit * (1f + 0.1f / 3f), diego.GetStats().maxHitSpeed, 3);
			Assert.Equal(run * (1f + 0.15f / 3f), diego.GetStats().maxRunSpeed, 3);
			diego.AdjustComputerStatsByHumanWinLossRecordAndTournamentRound(true, 1);
			// Tournament round 1 adds a further 5% on the hit speed.
			Assert.Equal(hit * (1f + 0.1f / 3f) * 1.05f, diego.GetStats().maxHitSpeed, 3);
		}
	}

	[Fact]
	public void WorldsUnlockByVictoriesAndLevels()
	{
		using (TestGame g = new TestGame()) {
			RPG rpg = World(g);
			string[] worlds = { "urban", "park", "club", "rome", "tokyo", "alps" };
			System.Func<string> open = delegate {
				rpg.UnlockOtherWorldsAsNeeded();
				List<string> s = new List<string>();
				foreach (string w in worlds) {
					if (Bridge.IsLocationUnlocked(w)) {
						s.Add(w);
					}
				}
				return string.Join(" ", s);
			};
			Assert.Equal("urban", open());
			Persist.AddVictoryAgainst((NPC)rpg.LookupCharacter("diego"));
			// Beating Diego opens the park.
			Assert.Equal("urban park", open());
			SetLevel(10);
			// Level 10 opens Rome.
			Assert.Equal("urban park rome", open());
			Persist.AddVictoryAgainst((NPC)rpg.LookupCharacter("george"));
			SetLevel(20);
			// With George beaten and level 20, the club and Tokyo open together.
			Assert.Equal("urban park club rome tokyo", open());
			SetLevel(40);
			Assert.Equal("urban park club rome tokyo alps", open());
		}
	}
}
