/*
 * Holds the game's world and routes between its screens. SetupWorld fills the character, location
 * and tournament tables, and every later lookup goes through them. LoadLocation and ActionTap move
 * the player between locations, picking the next opponent through EnterLocation. StartUpMatch
 * hands the chosen location's scene to the GameManager. MatchSummary records a finished match and
 * repaints the menu. currentLocation, currentCharacter and currentCharacterSays are shared by all
 * of these and always describe the menu the UI last showed or will show next.
 */
using UnityEngine;
using System.Collections.Generic;

public class RPG {
	public Location currentLocation;
	public NPC currentCharacter;
	private string currentCharacterSays;
	/// <summary>
	/// Keyed by each character's code; a later character with the same code would replace the
	/// earlier one here while still being added to npcs.
	/// </summary>
	private Dictionary<string, Character> characters = new Dictionary<string, Character>();
	private List<NPC> npcs = new List<NPC>();
	private Dictionary<string, Location> locations = new Dictionary<string, Location>();
	private List<Tournament> tournaments = new List<Tournament>();

	public void SetupWorld() {
		Character[] all = new Character[] {
			new Human(), new SuperHuman(), new Bull(), new Aki(), new Businessman(), new Clovis(), new Darcy(),
			new Diego(), new Einstein(), new Fashionista(), new George(), new Gladiator(), new Leiderhosen(),
			new MangaBoy(), new Michelle(), new MountainClimber(), new Nick(), new Ninja(), new Preppy(),
			new Skater(), new Skier(), new SoccerPlayer(), new Tommy(), new Viviane()
		};
		foreach (Character c in all) {
			this.characters[c.code] = c;
			if (c is NPC) {
				this.npcs.Add((NPC)c);
			}
		}
		// A second pass, so that every character is registered before any of them computes its
		// stats.
		foreach (Character c in all) {
			c.ComputeStats();
		}
		Location[] places = new Location[] { new Apartment(), new WorldMap(), new Urban(), new Park(), new Club(), new Rome(), new Tokyo(), new Alps() };
		foreach (Location loc in places) {
			this.locations[loc.code] = loc;
		}
		this.AddTournament(2, "urban");
		this.AddTournament(4, "park");
		this.AddTournament(6, "club");
		this.AddTournament(10, "rome");
		this.AddTournament(20, "tokyo");
		this.AddTournament(40, "alps");
		// Runs last, once the tournaments are stored in locations.
		TournamentTracker.SetupCurrentTournamentIfNeeded();
	}

	/// <summary>
	/// The boss is the highest-level character at the location. Ties keep the earlier code, because
	/// the comparison is strict. The location needs at least one character code, since codes[0] is
	/// read first.
	/// </summary>
	private void AddTournament(int minLevel, string locCode) {
		List<string> codes = new List<string>(this.locations[locCode].AllAvailableCharacterCodes());
		string boss = codes[0];
		foreach (string code in codes) {
			if (this.characters[code].Level() > this.characters[boss].Level()) {
				boss = code;
			}
		}
		// With more than three codes, the boss is taken out of the field. For example, 5 codes
		// leave 4 opponents plus the boss. With 3 or fewer codes, the boss stays in the list as
		// well.
		if (codes.Count > 3) {
			codes.Remove(boss);
		}
		Tournament t = new Tournament(minLevel, locCode, 1, boss, codes);
		this.tournaments.Add(t);
		// Stored as a location under its own code, so LookupLocation and ActionTap reach
		// tournaments the same way as places.
		this.locations[t.code] = t;
	}

	public Character LookupCharacter(string code) {
		Character c;
		return (code != null && this.characters.TryGetValue(code, out c)) ? c : null;
	}

	/// <summary>
	/// Returns null for a null or unknown code. The one exception is a special-event code when the
	/// iOS plugins are in use: a Tournament is then built and cached, so later lookups return that
	/// same object.
	/// </summary>
	public Location LookupLocation(string code) {
		if (code == null) {
			return null;
		}
		Location loc;
		if (!this.locations.TryGetValue(code, out loc) && Bridge.UseIOSPlugins() && Tournament.IsSpecialEventCode(code)) {
			loc = new Tournament(code);
			this.locations[code] = loc;
		}
		return loc;
	}

	public void LogCSVForCharacterStats() {
		Debug.Log("code,level,maxHitSpeed,maxRunSpeed,minRunSpeed,endurance,accuracy,risk");
		foreach (NPC npc in this.npcs) {
			Stats s = npc.GetStats();
			Debug.Log(npc.code + "," + npc.Level() + "," + s.maxHitSpeed + "," + s.maxRunSpeed + "," + s.minRunSpeed + "," + s.endurance + "," + s.accuracy + "," + s.risk);
		}
	}

	/// <summary>
	/// A location opens after one victory over a given character, or once the human reaches level
	/// 10, 20 or 40. UnlockIf skips locations that are already unlocked.
	/// </summary>
	public void UnlockOtherWorldsAsNeeded() {
		int level = TennisLib.Human().Level();
		this.UnlockIf("park", Persist.NumVictoriesAgainst("diego") > 0);
		this.UnlockIf("club", Persist.NumVictoriesAgainst("george") > 0);
		this.UnlockIf("rome", level >= 10);
		this.UnlockIf("tokyo", level >= 20);
		this.UnlockIf("alps", level >= 40);
	}

	private void UnlockIf(string locCode, bool condition) {
		if (condition && !Bridge.IsLocationUnlocked(locCode)) {
			Bridge.UnlockLocation(locCode);
		}
	}

	/// <summary>
	/// Resumes a stored match only when its location can still be found; otherwise the game starts
	/// at the apartment.
	/// </summary>
	public void StartRPG() {
		if (Persist.ThereIsAMatchGoingOn()) {
			Location loc = this.LookupLocation(Persist.LastMatchLocation());
			if (loc != null) {
				this.LoadLocation(loc, true);
				return;
			}
		}
		this.LoadLocation(this.LookupLocation("apartment"), false);
	}

	public void LoadLocationFromCode(string locCode) {
		this.LoadLocation(this.LookupLocation(locCode), false);
	}

	public void LoadLocation(Location loc, bool isResuming) {
		this.LoadLocation(loc, isResuming, false);
	}

	public void LoadLocation(Location loc, bool isResuming, bool skipCharacter) {
		this.EnterLocation(loc, isResuming, skipCharacter);
		// A resumed match goes straight to the court, so no menu is painted.
		if (isResuming) {
			this.StartUpMatch();
			return;
		}
		TennisLib.SwitchToMenuCamera();
		if (TennisLib.IsIOSAdapter()) {
			RenderedCharacter request = this.HasCharacters(loc) ? this.NextCharacterRequest() : null;
			int fingerIndex = -1;
			// fingerIndex ends at the last action leading to "play" or "park"; -1 means the
			// tutorial finger is not shown.
			if (this.ShowTutorialFingerToPark()) {
				List<Action> actions = loc.Actions();
				for (int i = 0; i < actions.Count; i++) {
					if (actions[i].location == "play" || actions[i].location == "park") {
						fingerIndex = i;
					}
				}
			}
			Human human = TennisLib.Human();
			((IOSAdapter)TennisLib.UIAdapter()).PaintUI(loc, human.Level(), Bridge.HumanXP(), 0, human.TotalXPNeededToAdvance(), false, null, request, 0, loc.stackLevel, fingerIndex, false, false, null, null);
		} else if (loc.code == "apartment") {
			TennisLib.UIAdapter().PaintMenuAtApartment();
		} else if (loc.code == "urban") {
			TennisLib.UIAdapter().PaintMenuAtCityCourt();
		}
	}

	// the next opponent and what he says, for the iOS UI
	private RenderedCharacter NextCharacterRequest() {
		if (this.currentCharacter == null) {
			return null;
		}
		RenderedCharacter request = new RenderedCharacter();
		request.character = this.currentCharacter;
		request.says = this.currentCharacterSays;
		return request;
	}

	private bool HasCharacters(Location loc) {
		return loc.IsATournament() || loc.AllAvailableCharacterCodes().Count > 0;
	}

	// sets the location and, where there are characters, who plays there next
	private void EnterLocation(Location loc, bool isResuming, bool skipCharacter) {
		// A reference comparison: only a different Location object counts as new.
		bool isNewLocation = loc != this.currentLocation;
		this.currentLocation = loc;
		if (!this.HasCharacters(loc)) {
			return;
		}
		// A new opponent is chosen when any of these hold. Otherwise the current character and its
		// bubble text are kept, for example when returning to the same place it still offers.
		if (isNewLocation || isResuming || skipCharacter || loc.IsATournament() || this.currentCharacter == null || loc.IndexOfCharacterCode(this.currentCharacter.code) < 0) {
			NPC npc = loc.ChooseCharacter(this, isResuming);
			this.currentCharacterSays = null;
			if (npc != null) {
				this.currentCharacterSays = npc.ChooseBubbleIntroTextPublic(loc);
				Persist.Meet(npc, loc);
			}
			this.currentCharacter = npc;
		}
	}

	public void ActionTap(int buttonIndex) {
		// buttonIndex must be a valid index into the current location's Actions list.
		Action action = this.currentLocation.Actions()[buttonIndex];
		if (action.isMatch) {
			this.StartUpMatch();
		} else if (action.location == "quitTourney") {
			// Only valid while the current location is a Tournament; its home location is loaded
			// after the tracker is cleared.
			Location home = ((Tournament)this.currentLocation).location;
			TournamentTracker.ClearOutCurrentTournament();
			this.LoadLocation(home, false);
		} else if (action.location == "play") {
			this.LoadLocation(this.LookupLocation("world"), false);
		} else if (action.location == "howtoplay") {
			// Enters urban without painting any menu and starts a match there straight away.
			this.EnterLocation(this.LookupLocation("urban"), false, false);
			this.StartUpMatch();
		} else {
			// a tournament code or a location code
			this.LoadLocation(this.LookupLocation(action.location), false);
		}
	}

	/// <summary>
	/// Needs currentCharacter and currentLocation set, as EnterLocation or the UI leave them.
	/// </summary>
	public void StartUpMatch() {
		// the opponent may come from the UI's own pick: a stored match resumes against it
		Persist.Meet(this.currentCharacter, this.currentLocation);
		Persist.SetHasStartedAGame();
		Persist.PlayedAMatch();
		Bridge.ShowGetReadyPopup();
		TennisLib.GameManager().SetLocation(this.currentLocation.sceneName, true);
	}

	public void MatchSummary(bool didHumanWin) {
		Human human = TennisLib.Human();
		NPC opponent = this.currentCharacter;
		Location loc = this.currentLocation;
		// The values from before the match are captured first, so the UI can show progress from
		// the old level and XP.
		int levelBefore = human.Level();
		int xpBefore = Bridge.HumanXP();
		int xpToLevelUp = human.TotalXPNeededToAdvance();
		int addedXP = 0;
		int bucksAwarded = 0;
		if (didHumanWin) {
			addedXP = human.XPForWinningMatchAgainst(opponent.Level());
			human.HandleAddedXP(addedXP);
			// Bucks are paid only for the level reached. For example, going from level 3 to 4 pays
			// 5 * 4 = 20, and a jump of several levels still pays once.
			if (human.Level() > levelBefore) {
				bucksAwarded = this.TennisBucksToAwardWhenEarnedLevel(human.Level());
				Bridge.AddGrindCurrency(bucksAwarded);
			}
			Persist.AddVictoryAgainst(opponent);
		}
		Persist.RecordWinLossIsWin(didHumanWin);
		this.UnlockOtherWorldsAsNeeded();
		TennisLib.AchievementsManager().MatchEnded(didHumanWin, loc);
		RenderedCharacter summary = new RenderedCharacter();
		summary.character = opponent;
		summary.says = opponent.ChooseThankYouTextPublic(didHumanWin, loc);

		Tournament finalTournament = null;
		if (loc.IsATournament()) {
			Tournament tourney = (Tournament)loc;
			TournamentTracker tracker = new TournamentTracker(tourney);
			if (didHumanWin) {
				tracker.SetDidWinRound();
			} else {
				tracker.SetEndOfTournament();
			}
			// A finished tournament sends the menu back to its home location and passes the
			// tournament to the UI as finalTournament. A tournament still running is re-entered,
			// and because it is a tournament, EnterLocation always picks the next opponent.
			if (tracker.IsOver()) {
				if (didHumanWin) {
					TennisLib.AchievementsManager().WonTournament(tourney.IsSpecialEvent(), tourney.GetTrophy());
					if (tourney.IsSpecialEvent()) {
						Bridge.SetSpecialEventVictory(tourney.code);
					}
				}
				TournamentTracker.ClearOutCurrentTournament();
				finalTournament = tourney;
				this.EnterLocation(tourney.location, false, false);
			} else {
				this.EnterLocation(tourney, false, false);
			}
		}

		TennisLib.SwitchToMenuCamera();
		if (TennisLib.IsIOSAdapter()) {
			((IOSAdapter)TennisLib.UIAdapter()).PaintUI(this.currentLocation, levelBefore, xpBefore, addedXP, xpToLevelUp, didHumanWin, summary, this.NextCharacterRequest(), bucksAwarded, this.currentLocation.stackLevel, -1, false, false, finalTournament, null);
		} else {
			// The non-iOS summary is always painted for a place, never a tournament.
			Location home = this.currentLocation.IsATournament() ? ((Tournament)this.currentLocation).location : this.currentLocation;
			TennisLib.UIAdapter().PaintCourtLocationSummary(home, didHumanWin, summary, levelBefore, xpBefore, addedXP, xpToLevelUp);
		}
	}

	public int TennisBucksToAwardWhenEarnedLevel(int level) {
		return 5 * level;
	}

	/// <summary>
	/// Searches in the order the tournaments were added in SetupWorld.
	/// </summary>
	public Tournament NextUnfinishedTournamentAt(string locCode) {
		foreach (Tournament t in this.tournaments) {
			if (t.location.code == locCode && !t.HasWon()) {
				return t;
			}
		}
		return null;
	}

	/// <summary>
	/// True only when the park is unlocked and none of its characters has been met there yet.
	/// </summary>
	public bool ShowTutorialFingerToPark() {
		if (!Bridge.IsLocationUnlocked("park")) {
			return false;
		}
		foreach (string code in this.LookupLocation("park").AllAvailableCharacterCodes()) {
			if (Persist.HasSeenCharacterAtLocation(code, "park")) {
				return false;
			}
		}
		return true;
	}

	public static string[] MakeButtonLabels(List<Action> actions, Character character, Location loc) {
		string[] labels = new string[actions.Count];
		for (int i = 0; i < actions.Count; i++) {
			labels[i] = actions[i].ResolveActionLabel(character, loc as Tournament);
		}
		return labels;
	}

	/// <summary>
	/// "*" marks a match action in place of a location code.
	/// </summary>
	public static string[] MakeButtonLocations(List<Action> actions) {
		string[] locs = new string[actions.Count];
		for (int i = 0; i < actions.Count; i++) {
			locs[i] = actions[i].isMatch ? "*" : actions[i].location;
		}
		return locs;
	}
}
