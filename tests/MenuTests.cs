using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using Xunit;

// The menus and what the game keeps between matches: the court's opponent, the shop, the world map's locks, the
// tutorial finger, PlayerPrefs between games, achievements, the native messages, the language popup and the
// NGUI buttons. Menu buttons are NGUI buttons: they send their method to "UI Root (2D)", as `send` does.
public class MenuTests
{
	static UniversalUIScript UI()
	{
		// A level load brings a new UI, so callers fetch it again after one.
		return TestGame.Component<UniversalUIScript>("UI Root (2D)");
	}

	static RPG Rpg()
	{
		return TennisLib.GameManager().rpg;
	}

	// The player's tennis bucks set to n (before the first frames: the UI reads them when its level loads).
	static void SetBucks(int n)
	{
		// Adds the difference, which is negative when lowering: from 25, SetBucks(10) adds -15.
		Bridge.AddGrindCurrency(n - Bridge.CurrencyCount());
	}

	// A returning player: one who has started a game before (as Persist keeps it; set before the first frames).
	static void StartedBefore()
	{
		PlayerPrefs.SetInt("StartedGameKey", 1);
	}

	// A returning player visits City Court from the apartment and the UI's next-opponent button goes round the
	// court's players; another court shows one of its own, and Play plays the one shown.
	[Fact]
	public void CourtsShowTheirOpponentAndChangePlayerBringsTheNextOne()
	{
		using (TestGame g = new TestGame()) {
			StartedBefore();
			g.Run("frames 3");
			UniversalUIScript ui = UI();
			Assert.True(ui.apartmentPanel.activeSelf);
			Assert.False(ui.courtPanel.activeSelf);
			// A new level loads, so the UI is fetched again.
			g.Run("send GameManager RPGLocationPanelTap urban", "frames 2");
			ui = UI();
			Assert.True(ui.courtPanel.activeSelf && ui.urban.activeSelf);
			Assert.Equal("City Court", ui.uiLocation.text);
			Assert.Equal("Play Diego", ui.playEnemy.text);
			Assert.Equal("Diego Cruz", ui.nameEnemy.text);
			Assert.True(ui.Diego.activeSelf);
			g.Run("send \"UI Root (2D)\" changePlayer");
			Assert.Equal("Play Tommy", ui.playEnemy.text);
			Assert.True(ui.Tommy.activeSelf);
			Assert.False(ui.Diego.activeSelf);
			// the club (from the world map's buttons): its own opponent; Play: the match is against the one shown
			g.Run("send \"UI Root (2D)\" toClub");
			Assert.Equal("Stoneridge Club", ui.uiLocation.text);
			Assert.Equal("Play Jordan", ui.playEnemy.text);
			Assert.True(ui.Preppy.activeSelf);
			// Plays the opponent shown, here the club's, whatever the message's name says.
			g.Run("send \"UI Root (2D)\" toDiego", "frames 2");
			Assert.Equal("preppy", Rpg().currentCharacter.code);
			Assert.Equal("club", Rpg().currentLocation.code);
			Assert.Equal("LocationClub", Application.loadedLevelName);
			Assert.DoesNotContain("Exception", g.Log);
		}
	}

	// The native side's messages to GameManager: action buttons, a location panel, the skip button.
	[Fact]
	public void NativeMessagesMoveThroughTheWorldSkipTheOpponentAndStartTheMatch()
	{
		using (TestGame g = new TestGame()) {
			StartedBefore();
			// An action's index is relative to the current location: 0 at the apartment leads to
			// the world map, 0 there to City Court.
			g.Run("frames 3", "send GameManager RPGActionTap 0");
			Assert.Equal("world", Rpg().currentLocation.code);
			g.Run("send GameManager RPGActionTap 0", "frames 2");
			Assert.Equal("urban", Rpg().currentLocation.code);
			NPC first = Rpg().currentCharacter;
			Assert.Contains(first.code, Rpg().currentLocation.AllAvailableCharacterCodes());
			Assert.Equal("City Court", UI().uiLocation.text);
			g.Run("send GameManager RPGSkipCharacter");
			Assert.Equal("urban", Rpg().currentLocation.code);
			Assert.NotEqual(first.code, Rpg().currentCharacter.code);
			Assert.Contains(Rpg().currentCharacter.code, Rpg().currentLocation.AllAvailableCharacterCodes());
			g.Run("send GameManager RPGLocationPanelTap park");
			Assert.Equal("park", Rpg().currentLocation.code);
			Assert.Contains(Rpg().currentCharacter.code, Rpg().currentLocation.AllAvailableCharacterCodes());
			g.Run("send GameManager RPGLocationPanelTap urban", "send GameManager RPGActionTap 0", "frames 2");
			Assert.Equal("LocationUrbanOptimized", Application.loadedLevelName);
			Assert.IsType<ScoredMatchWithHuman>(TennisLib.GameManager().GetGame());
			Assert.DoesNotContain("Exception", g.Log);
		}
	}

	// Each boost costs its price (exactly enough will do), is owned after, and the shop shows it installed; Run Fast
	// and Super Hit stay locked until Run and Topspin are owned. Fireballs come ten for 10 bucks, from the bucks the
	// player has now.
	[Fact]
	public void ShopBoostsCostTheirPriceAndShowAsInstalled()
	{
		using (TestGame g = new TestGame()) {
			g.Run("frames 3");
			UniversalUIScript ui = UI();
			Assert.True(ui.runFastLocked.activeSelf && !ui.runFastButton.activeSelf);
			Assert.True(ui.superHitLocked.activeSelf && !ui.superHitButton.activeSelf);
			var boosts = new[] {
				("buyLob", "lobShot", 30, ui.lobButton, ui.lobInstalled),
				("buyRun", "runBoost", 30, ui.runButton, ui.runInstalled),
				("buyRunFast", "runBoost2", 50, ui.runFastButton, ui.runFastInstalled),
				("buyRunToNet", "netBoost", 10, ui.runToNetButton, ui.runToNetInstalled),
				("buySuperHit", "superHitBoost", 50, ui.superHitButton, ui.superHitInstalled),
				("buyTopSpin", "topspinBoost", 30, ui.topSpinBoostButton, ui.topSpinBoostInstalled)
			};
			foreach (var (buy, item, price, button, installed) in boosts) {
				// Exactly the price, so each buy must leave 0.
				SetBucks(price);
				g.Run("send \"UI Root (2D)\" " + buy);
				Assert.True(Bridge.HasItem(item), item);
				Assert.Equal(0, Bridge.CurrencyCount());
				Assert.Equal("You have 0", ui.bucksLabel.text);
				Assert.False(button.activeSelf, buy);
				Assert.True(installed.activeSelf, buy);
			}
			Assert.False(ui.notEnoughBucksPanel.activeSelf);
			// a court bought on the same screen leaves too few for fireballs
			SetBucks(10);
			// The park costs 5 of the 10, leaving 5, below the fireballs' 10.
			g.Run("send \"UI Root (2D)\" buyPark", "send \"UI Root (2D)\" buyFireball");
			Assert.True(ui.notEnoughBucksPanel.activeSelf);
			Assert.Equal(0, Bridge.NumberOfOwnedOfItem("fireball"));
			Assert.Equal(5, Bridge.CurrencyCount());
			SetBucks(20);
			// Two buys at 10 bucks each: 20 fireballs and nothing left.
			g.Run("send \"UI Root (2D)\" buyFireball", "send \"UI Root (2D)\" buyFireball");
			Assert.Equal(20, Bridge.NumberOfOwnedOfItem("fireball"));
			Assert.Equal("You have 20", ui.fireballLabel.text);
			Assert.Equal("You have 0", ui.bucksLabel.text);
			// the shop as the next level brings it: every boost installed, none locked
			g.Run("send GameManager RPGLocationPanelTap apartment", "frames 2");
			// The level was loaded again, so the UI is fetched again.
			ui = UI();
			Assert.True(ui.runFastInstalled.activeSelf && !ui.runFastLocked.activeSelf);
			Assert.True(ui.superHitInstalled.activeSelf && !ui.superHitLocked.activeSelf);
		}
	}

	// One buck short: the shop says so and nothing is bought or spent.
	[Fact]
	public void ShopWithoutEnoughBucksShowsThePanelAndSellsNothing()
	{
		using (TestGame g = new TestGame()) {
			g.Run("frames 3");
			UniversalUIScript ui = UI();
			var boosts = new[] { ("buyLob", "lobShot", 30), ("buyRun", "runBoost", 30), ("buyRunFast", "runBoost2", 50),
				("buyRunToNet", "netBoost", 10), ("buySuperHit", "superHitBoost", 50), ("buyTopSpin", "topspinBoost", 30) };
			foreach (var (buy, item, price) in boosts) {
				SetBucks(price - 1);
				// Hidden before each buy, so the panel shown is that buy's own.
				ui.notEnoughBucksPanel.SetActive(false);
				g.Run("send \"UI Root (2D)\" " + buy);
				Assert.True(ui.notEnoughBucksPanel.activeSelf, buy);
				Assert.False(Bridge.HasItem(item), item);
				Assert.Equal(price - 1, Bridge.CurrencyCount());
			}
			Assert.True(ui.lobButton.activeSelf);
			Assert.False(ui.lobInstalled.activeSelf);
		}
	}

	// The world map: every court but City Court locked for a new player, with what unlocks it; buying one.
	[Fact]
	public void WorldMapShowsLocksAndBuyingACourtUnlocksIt()
	{
		using (TestGame g = new TestGame()) {
			SetBucks(5);
			// Fills in the map's labels and buttons from the current locks and bucks.
			g.Run("frames 3", "send \"UI Root (2D)\" checkLocationLock");
			UniversalUIScript ui = UI();
			Assert.Equal("You have 5", ui.moneyWorld.text);
			Assert.Equal("Beat Diego to unlock or Buy Now", ui.parkLabel.text);
			Assert.Equal("Beat George to unlock or Buy Now", ui.clubLabel.text);
			Assert.Equal("Unlocks at Level 10 or Buy Now", ui.romeLabel.text);
			Assert.Equal("Unlocks at Level 20 or Buy Now", ui.tokyoLabel.text);
			Assert.Equal("Unlocks at Level 40 or Buy Now", ui.alpsLabel.text);
			Assert.True(ui.parkBuy.activeSelf && !ui.parkPlay.activeSelf && ui.romeBuy.activeSelf && !ui.romePlay.activeSelf);
			// Rome costs 10
			g.Run("send \"UI Root (2D)\" buyRome");
			Assert.True(ui.notEnoughBucksPanelLocation.activeSelf);
			Assert.False(Bridge.IsLocationUnlocked("rome"));
			Assert.Equal(5, Bridge.CurrencyCount());
			// the park costs 5
			g.Run("send \"UI Root (2D)\" buyPark");
			Assert.True(Bridge.IsLocationUnlocked("park"));
			Assert.Equal(0, Bridge.CurrencyCount());
			Assert.Equal("You have 0", ui.moneyWorld.text);
			Assert.Equal("", ui.parkLabel.text);
			Assert.True(!ui.parkBuy.activeSelf && ui.parkPlay.activeSelf);
			Assert.True(ui.clubBuy.activeSelf && ui.romeBuy.activeSelf);
		}
	}

	// How many times the object comes into view over the given frames.
	static int TimesShown(GameObject obj, int frames)
	{
		// Counts each change from hidden to shown, not frames in view, so an object already
		// showing at the start counts only if it shows again later.
		int shown = 0;
		for (int i = 0; i < frames; i++) {
			bool was = obj.activeSelf;
			Host.Frames(1);
			shown += obj.activeSelf && !was ? 1 : 0;
		}
		return shown;
	}

	// Level 1: when the human serves, the finger shows the swipe to its target, over and over, until the player
	// swipes. A player past the tutorial levels sees none.
	[Fact]
	public void TutorialFingerShowsTheServeSwipeInALoopUntilTheFirstSwipe()
	{
		using (TestGame g = new TestGame()) {
			g.Run("frames 3", "send \"UI Root (2D)\" toDiego");
			GameObject finger = TennisScene.Find("Main Camera/finger");
			Assert.False(finger.activeSelf);
			// Once in the first 150 frames, then at least three more times in the next 270.
			Assert.Equal(1, TimesShown(finger, 150));
			Assert.True(TimesShown(finger, 270) >= 3);
			// each time it goes out of view, it has moved up and across to the serve's target
			for (int i = 0; i < 90 && !finger.activeSelf; i++) {
				Host.Frames(1);
			}
			for (int i = 0; i < 90 && finger.activeSelf; i++) {
				Host.Frames(1);
			}
			Assert.True(Vector3.Distance(new Vector3(0f, 0.9f, 5.5f), finger.transform.localPosition) < 0.01f);
			g.Run("swipe 291 111 251 231 8");
			Assert.False(finger.activeSelf);
			Assert.Equal(0, TimesShown(finger, 180));
			Assert.DoesNotContain("Exception", g.Log);
		}
		using (TestGame g = new TestGame()) {
			Bridge.SetHumanLevelAndXP(3, 0);
			g.Run("frames 3", "send GameManager RPGLocationPanelTap urban", "frames 2", "send \"UI Root (2D)\" toDiego");
			Assert.Equal(0, TimesShown(TennisScene.Find("Main Camera/finger"), 300));
			// A rally is going on, so the missing finger is not for want of a match.
			Assert.NotNull(TennisLib.GameManager().GetRally());
			Assert.DoesNotContain("Exception", g.Log);
		}
	}

	// A second game on the same PlayerPrefs file goes on from what the first kept: a returning player at the
	// apartment, with the boost and the bucks left.
	[Fact]
	public void SecondGameOnTheSamePrefsSeesTheFirstGamesProgress()
	{
		// A fresh name, not created, so the first game starts with no prefs file.
		string file = Path.Combine(Path.GetTempPath(), "menu-tests-" + Guid.NewGuid() + ".prefs");
		try {
			using (TestGame g = new TestGame()) {
				StandIn.PlayerPrefsFile = file;
				SetBucks(40);
				// The lob costs 30 of the 40, leaving the 10 the second game shows.
				g.Run("frames 3", "send \"UI Root (2D)\" buyLob", "send \"UI Root (2D)\" toDiego", "frames 2",
					"send GameManager QuitMatchAndGoToApartment", "frames 2", "quit");
				Assert.DoesNotContain("Exception", g.Log);
			}
			using (TestGame g = new TestGame()) {
				StandIn.PlayerPrefsFile = file;
				g.Run("frames 3");
				UniversalUIScript ui = UI();
				Assert.True(ui.apartmentPanel.activeSelf);
				Assert.False(ui.courtPanel.activeSelf);
				Assert.Equal(1, Persist.NumMatchesPlayed());
				Assert.True(ui.lobInstalled.activeSelf);
				Assert.False(ui.lobButton.activeSelf);
				Assert.Equal("You have 10", ui.bucksLabel.text);
				// Quitting to the apartment drops the match, unlike a quit mid-match, which keeps
				// it.
				Assert.False(Persist.ThereIsAMatchGoingOn());
				Assert.DoesNotContain("Exception", g.Log);
			}
		} finally {
			File.Delete(file);
		}
	}

	// At a match's end (RPG.MatchSummary, as the scored match calls it): a win is recorded, each court played
	// counts towards the world traveller, a level up towards the level achievements, a won tournament its own.
	[Fact]
	public void AchievementsRecordWinsCourtsLevelsAndTournaments()
	{
		using (TestGame g = new TestGame()) {
			g.Run("frames 3");
			RPG rpg = Rpg();
			// Set directly, as a Play would leave them.
			rpg.currentCharacter = (NPC)rpg.LookupCharacter("skater");
			rpg.currentLocation = rpg.LookupLocation("urban");
			// A loss counts the court for the world traveller but records no win.
			rpg.MatchSummary(false);
			g.Run("frames 2");
			Assert.False(PlayerPrefs.HasKey("aid_player"));
			Assert.Equal(1, PlayerPrefs.GetInt("aid_worldTraveller"));
			Assert.Equal(",urban", PlayerPrefs.GetString("playedLocations"));
			// The court is already recorded, so the list keeps one "urban".
			rpg.MatchSummary(true);
			g.Run("frames 2");
			Assert.Equal(1, PlayerPrefs.GetInt("aid_player"));
			Assert.Equal(",urban", PlayerPrefs.GetString("playedLocations"));
			Assert.Equal(2, TennisLib.Human().Level());
			// Level 2 is one step towards the level 5 achievement.
			Assert.Equal(1, PlayerPrefs.GetInt("aid_level5"));
			Assert.False(PlayerPrefs.HasKey("aid_level10"));
			Assert.False(PlayerPrefs.HasKey("aid_tournament"));
			// the final of the park's tournament, won
			Tournament tourney = (Tournament)rpg.LookupLocation("tourney_park_4");
			TournamentTracker tracker = new TournamentTracker(tourney);
			for (int round = 0; round < 3; round++) {
				tracker.SetDidWinRound();
			}
			rpg.currentLocation = tourney;
			rpg.MatchSummary(true);
			g.Run("frames 2");
			Assert.Equal(1, PlayerPrefs.GetInt("aid_tournament"));
			Assert.False(PlayerPrefs.HasKey("aid_bigCup"));
			// The tournament counts as a game at the park.
			Assert.Equal(",urban,park", PlayerPrefs.GetString("playedLocations"));
			Assert.Contains("won tourney trophy 1", g.Log);
			Assert.DoesNotContain("Exception", g.Log);
		}
	}

	// The language popup lists Localization's languages with the current one selected; a choice changes it.
	[Fact]
	public void LanguagePopupListsTheLanguagesAndAChoiceChangesTheLanguage()
	{
		using (TestGame g = new TestGame()) {
			g.Run("frames 1");
			UIPopupList popup = TestGame.Component<UIPopupList>("LanguageSelection");
			Assert.Equal(new List<string> { "English", "French", "Italian" }, popup.items);
			Assert.Equal("English", popup.selection);
			Assert.Equal("English", Localization.instance.currentLanguage);
			g.Run("set LanguageSelection UIPopupList selection Italian");
			Assert.Equal("Italian", Localization.instance.currentLanguage);
		}
	}

	static void AssertColour(Color expected, Color actual)
	{
		// Sums the red, green and blue differences; alpha is not compared.
		Assert.True(Mathf.Abs(expected.r - actual.r) + Mathf.Abs(expected.g - actual.g) + Mathf.Abs(expected.b - actual.b) < 0.01f, expected + " != " + actual);
	}

	// A disabled UIButton turns to its disabled colour and ignores hovering; enabled again, it has its own colour
	// and lights up. A UIButtonActivate click shows its target.
	[Fact]
	public void DisabledButtonTakesItsDisabledColourAndButtonActivateShowsItsTarget()
	{
		using (TestGame g = new TestGame()) {
			g.Run("frames 1");
			UIButton button = TestGame.Component<UIButton>("Button");
			// The colour is tweened, so the check waits a few frames for it to settle.
			g.Run("set Button UIButton isEnabled false", "frames 12");
			TweenColor colour = TennisScene.Find("Button/Background").GetComponent<TweenColor>();
			Assert.False(button.isEnabled);
			AssertColour(button.disabledColor, colour.color);
			// Disabled, the button keeps its disabled colour through a hover.
			g.Run("send Button OnHover true", "frames 15");
			AssertColour(button.disabledColor, colour.color);
			g.Run("set Button UIButton isEnabled true", "frames 12");
			AssertColour(button.defaultColor, colour.color);
			g.Run("send Button OnHover true", "frames 15");
			AssertColour(button.hover, colour.color);

			GameObject target = TennisScene.Find("ButtonActivate/target");
			Assert.False(target.activeSelf);
			g.Run("send ButtonActivate OnClick");
			Assert.True(target.activeSelf);
		}
	}
}
