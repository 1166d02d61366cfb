/*
 * Models a place the player can visit: its identity and scene fields, an ordered roster of
 * character codes, and the menu actions offered there. ChooseCharacter rotates through the roster
 * using an index kept by Persist, skipping characters whose AllowToBeChosen is false. Actions
 * copies the base action list and reshapes it: it inserts a "Play Tournament" entry when a live
 * event or an unlocked unfinished tournament exists, swaps the apartment entry for "How to Play"
 * before any game has started, and drops the match entry at locked places. Subclass constructors
 * fill in the fields and rosters, and Tournament replaces rotation with a random pick per round.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class Location {
  public string code;
  public string name;
  public string filename;
  public int loggingCode;
  List<String> fixedCharacters;
  protected List<Action> actions;
  public string sceneName;
  public int stackLevel = 10;

  /// <summary>
  /// Both lists are created here because the base constructor runs before a subclass body, which
  /// immediately calls AddFixedCharacter and actions.Add.
  /// </summary>
  public Location() {
    this.fixedCharacters = new List<String>();
    this.actions = new List<Action>();
    this.filename = null;
  }

  /// <summary>
  /// This is an exact runtime-type comparison, so an instance of a class derived from Tournament
  /// would return false.
  /// </summary>
  public bool IsATournament() {
    return this.GetType() == typeof(Tournament);
  }

  public string ScoreboardStandardMessage() {
    return null;
  }

  protected void AddFixedCharacter(string charCode) {
    fixedCharacters.Add(charCode);
  }

  /// <summary>
  /// Returns the roster field itself, so changes made by a caller alter the rotation used by
  /// ChooseCharacter.
  /// </summary>
  public List<String> AllAvailableCharacterCodes() {
    return fixedCharacters;
  }

  /// <summary>
  /// Returns null when the roster is empty. When resuming, it re-queues the last saved character.
  /// Otherwise, in the park at player level 3, it queues "george" once if he has not been seen
  /// there yet.
  /// </summary>
  public virtual NPC ChooseCharacter(RPG rpg, bool isResuming) {
    int count = fixedCharacters.Count;
    if (count == 0) {
      return null;
    }

    NPC foundNPC;
    int failCount = 0;
    if (isResuming) {
      string savedCharCode = Persist.LastCharacterCode();
      if (savedCharCode != null) {
        Persist.SetNextCharacterToSeeAtLocation(savedCharCode, this);
      }
    } else {
      if (this.code == "park" && TennisLib.Human().Level() == 3 && !Persist.HasSeenCharacterAtLocation("george", "park")) {
        Persist.SetNextCharacterToSeeAtLocation("george", this);
      }
    }
    
    while (true) {
      // Each pass reads the persisted index and advances it, so a rejected character is skipped on
      // later visits too.
      int index = Persist.ReadCharacterIndexAtLocationAndUpdate(this, fixedCharacters.Count);

      // The modulo keeps the index inside the roster even after the stored value grows past it; in
      // Park, index 6 with 4 codes gives 6 % 4 = 2, which is "george".
      string charCode = fixedCharacters[index % count];
      foundNPC = (NPC)rpg.LookupCharacter(charCode);

      if (foundNPC.AllowToBeChosen()) {
        break;
      }
      // failCount is checked after each lookup, so with 4 codes up to 5 characters are tried. If
      // none is allowed, the last one looked up is returned anyway.
      if (failCount >= count || TennisLib.GameManager().ShowAllCharactersAndLocations()) {
        break;
      }
      failCount++;
    }
    foundNPC.Level(true);
    return foundNPC;
  }

  /// <summary>
  /// Linear scan that returns the position of the first matching code, or -1 if the code is not in
  /// the roster.
  /// </summary>
  public int IndexOfCharacterCode(string code) {
    int i = 0;
    foreach (string c in fixedCharacters) {
      if (code == c) {
        return i;
      }
      i++;
    }
    return -1;
  }

  
  public List<Action> Actions() {
    // Works on a copy so the per-location actions list is never changed by these adjustments.
    List<Action> retval = new List<Action>(this.actions);
    List<Action> buffer = new List<Action>();

    Tournament tournament = TennisLib.GameManager().rpg.NextUnfinishedTournamentAt(this.code);
    // A tournament that is found but locked, because the player's level is below its
    // minLevelRequired, is treated as absent.
    if (tournament != null && !tournament.IsUnlocked()) {
      tournament = null;
    }

    bool liveEvent = Bridge.HasLiveSpecialEvent(this.code);

    // The rebuilt order keeps the other actions in place, except that actions with a null location
    // are dropped while this place is locked. "Play Tournament" follows them and the apartment
    // action comes last. A live event's code takes priority over the tournament's code.
    if (liveEvent || tournament != null) {
      if (!TennisLib.GameManager().rpg.ShowTutorialFingerToPark()) {
        List<Action> newRetval = new List<Action>(retval.Count + 1);
        Action apartmentAction = null;
        foreach (Action action in retval) {
          if (action.location == "apartment") {
            apartmentAction = action;
          } else {
            if (action.location == null && !Bridge.IsLocationUnlocked(this.code)) {
              continue;
            }
            newRetval.Add(action);
          }
        }
        
        newRetval.Add(new Action("Play Tournament", liveEvent ? Bridge.LiveEventTournamentCode() : tournament.code));
        
        if (apartmentAction != null) {
          newRetval.Add(apartmentAction);
        }
        
        retval = newRetval;
      }
    }
    
    bool tournamentFound = false;
    foreach (Action action in retval) {
      if (action.IsTournament()) {
        tournamentFound = true;
        break;
      }
    }
    
    // A player who has never started a game and has no tournament entry sees "How to Play" where
    // the apartment action would be.
    if (!Persist.HasStartedAGameEver() && !tournamentFound) {
      foreach (Action action in retval) {
        if (action.location == "apartment") {
          buffer.Add(new Action("How to Play", "howtoplay"));
        } else {
          buffer.Add(action);
        }
      }
      retval = buffer;
    }

    if (!this.IsATournament() && !Bridge.IsLocationUnlocked(this.code)) {
      // Remove "Play %firstName%"
      foreach (Action action in retval) {
        // The break is required: removing from a List during foreach would make the next iteration
        // throw InvalidOperationException. Only the first match action is removed.
        if (action.isMatch) {
          retval.Remove(action);
          break;
        }
      }
    }

    return retval;
  }
}


/// <summary>
/// Apartment and WorldMap use stackLevel 1 instead of the default 10. The trophy room is offered
/// only when Bridge.UseIOSPlugins() is true.
/// </summary>
class Apartment : Location {
  public Apartment() : base() {
    this.code = "apartment";
    this.name = "Your Apartment";
    this.stackLevel = 1;

    this.actions.Add(new Action("Play", "play"));
    
    if (Bridge.UseIOSPlugins()) {
      this.actions.Add(new Action("Trophy Room", "trophy"));
    }
  }
}

class WorldMap : Location {
  public WorldMap() : base() {
    this.code = "world";
    this.name = "World Map";
    this.stackLevel = 1;

    // These action locations are the codes set by Urban, Park and Club.
    this.actions.Add(new Action("City Court", "urban"));
    this.actions.Add(new Action("Elmwood Park", "park"));
    this.actions.Add(new Action("Stoneridge Club", "club"));
  }
}


class Urban : Location {
  public Urban() : base() {
    this.code = "urban";
    this.name = "City Court";
    this.loggingCode = 1;
    this.sceneName = "LocationUrbanOptimized";
    
    // The order of AddFixedCharacter calls sets the rotation order used by ChooseCharacter.
    this.AddFixedCharacter("skater");
    this.AddFixedCharacter("diego");
    this.AddFixedCharacter("tommy");
    this.AddFixedCharacter("nick");
    
    this.actions.Add(new Action("Play %firstName%", "*"));
    this.actions.Add(new Action("Apartment", "apartment"));
  }
}

class Park : Location {
  public Park() : base() {
    this.code = "park";
    this.name = "Elmwood Park";
    this.loggingCode = 2;
    this.sceneName = "LocationPark";
    
    this.AddFixedCharacter("aki");
    this.AddFixedCharacter("diego");
    this.AddFixedCharacter("george");
    this.AddFixedCharacter("clovis");

    this.actions.Add(new Action("Play %firstName%", "*"));
    this.actions.Add(new Action("Apartment", "apartment"));
  }
}

class Club : Location {
  public Club() : base() {
    this.code = "club";
    this.name = "Stoneridge Club";
    this.loggingCode = 3;
    this.sceneName = "LocationClub";
    
    this.AddFixedCharacter("george");
    this.AddFixedCharacter("preppy");
    this.AddFixedCharacter("michelle");
    this.AddFixedCharacter("darcy");
    this.AddFixedCharacter("viviane");

    this.actions.Add(new Action("Play %firstName%", "*"));
    this.actions.Add(new Action("Apartment", "apartment"));
  }
}

class Rome : Location {
  public Rome() : base() {
    this.code = "rome";
    this.name = "Rome";
    this.loggingCode = 4;
    this.sceneName = "LocationRome";
    
    this.AddFixedCharacter("soccerGirl");
    this.AddFixedCharacter("fashionWoman");
    this.AddFixedCharacter("gladiator");

    this.actions.Add(new Action("Play %firstName%", "*"));
    this.actions.Add(new Action("Apartment", "apartment"));
  }
}

class Tokyo : Location {
  public Tokyo() : base() {
    this.code = "tokyo";
    this.name = "Tokyo";
    this.loggingCode = 5;
    this.sceneName = "LocationTokyo";
    
    this.AddFixedCharacter("mangaBoy");
    this.AddFixedCharacter("businessman");
    this.AddFixedCharacter("ninja");

    this.actions.Add(new Action("Play %firstName%", "*"));
    this.actions.Add(new Action("Apartment", "apartment"));
  }
}

class Alps : Location {
  public Alps() : base() {
    this.code = "alps";
    this.name = "The Alps";
    this.loggingCode = 6;
    this.sceneName = "LocationAlps";
    
    this.AddFixedCharacter("einstein");
    this.AddFixedCharacter("skier");
    this.AddFixedCharacter("leiderhosen");
    this.AddFixedCharacter("mountainClimber");

    this.actions.Add(new Action("Play %firstName%", "*"));
    this.actions.Add(new Action("Apartment", "apartment"));

  }
}

public class Tournament : Location {
  public Location location;
  int trophy;
  public string boss;
  public List<String> regularOpponents;
  public int minLevelRequired;
  
  /// <summary>
  /// The code is derived from the level and place, e.g. MakeTournamentCode(3, "park") gives
  /// "tourney_park_3". LookupLocation must return a location, because its sceneName is read
  /// immediately. Fewer than three regular opponents throws only after all the fields have been
  /// assigned.
  /// </summary>
  public Tournament(int _minLevelRequired, string nativeLocationCode, int _trophy, string _boss, List<String> otherCharacters) : base() {
    this.code = MakeTournamentCode(_minLevelRequired, nativeLocationCode);
    this.location = TennisLib.GameManager().rpg.LookupLocation(nativeLocationCode);
    this.trophy = _trophy;
    this.sceneName = location.sceneName;
    
    this.minLevelRequired = _minLevelRequired;
    this.boss = _boss;
    this.regularOpponents = otherCharacters;
    if (otherCharacters.Count < 3) {
      throw new Exception("Need more players in this tournament");
    }

    this.actions.Add(new Action("%round%", "*"));
    this.actions.Add(new Action("Quit Tournament", "quitTourney"));
  }

  /// <summary>
  /// Special events leave minLevelRequired and trophy at 0, so IsUnlocked holds for any level of at
  /// least 0. Setting name here is what IsSpecialEvent relies on, since the other constructor never
  /// sets it.
  /// </summary>
  public Tournament(string specialEventCode) {
    this.code = specialEventCode;
    this.location = Bridge.SpecialEventLocation(specialEventCode);
    this.name = Bridge.SpecialEventName(specialEventCode);
    this.regularOpponents = Bridge.SpecialEventRegularOpponentCodes(specialEventCode);
    this.boss = Bridge.BossCodeForSpecialEvent(specialEventCode);
    this.sceneName = location.sceneName;
    
    this.actions.Add(new Action("%round%", "*"));
    this.actions.Add(new Action("Quit Tournament", "quitTourney"));
  }

  public static string MakeTournamentCode(int minLevelRequired, string nativeLocationCode) {
    return "tourney_" + nativeLocationCode + "_" + minLevelRequired;
  }

  /// <summary>
  /// Regular codes such as "tourney_park_3" split into three parts, so only codes with exactly one
  /// underscore count as special events.
  /// </summary>
  public static bool IsSpecialEventCode(string tournamentCode) {
    return tournamentCode.Split(new string[] { "_" }, StringSplitOptions.None).Length == 2;
  }

  public bool IsUnlocked() {
    return TennisLib.Human().Level() >= this.minLevelRequired;
  }

  /// <summary>
  /// isResuming is ignored here. Random.Range with int arguments excludes the upper bound, so any
  /// available code can be picked. The pick is recorded as seen through the tracker before the NPC
  /// is looked up, and null is returned when no opponent remains this round.
  /// </summary>
  public override NPC ChooseCharacter(RPG rpg, bool isResuming) {
    TournamentTracker tracker = new TournamentTracker(this);
    List<String> availableCharCodes = tracker.AvailableCharacterCodesForThisRound();
    string charCode = null;
    if (availableCharCodes.Count > 0) {
      charCode = availableCharCodes[UnityEngine.Random.Range(0, availableCharCodes.Count)];
      tracker.SetSawOpponent(charCode);
    }

    if (charCode != null) {
      NPC foundNPC = (NPC)rpg.LookupCharacter(charCode);
      foundNPC.Level(true);
      return foundNPC;
    } else {
      return null;
    }
  }

  /// <summary>
  /// Won when the best trophy value recorded for the native location is at least this tournament's
  /// trophy value.
  /// </summary>
  public bool HasWon() {
    int highestTrophyEarnedHere = Bridge.HighestTrophyEarnedAtLocationCode(this.location.code);
    return highestTrophyEarnedHere >= this.trophy;
  }

  public bool IsSpecialEvent() {
    return this.name != null;
  }

  public override string ToString() {
    return "<Tournament: " + this.location.code + ">";
  }

  public int GetTrophy() {
    return this.trophy;
  }
}
