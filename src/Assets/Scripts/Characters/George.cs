/*
 * NPC starting at level 4, capped at 40, that jumps to three above the human once the human leads
 * by two. It is selectable once the human reaches level 3. Its lines depend on first meetings,
 * location and victories.
 */
using UnityEngine;

class George : NPC {
	
	public George () : base (4) {
		code = "george";
		fullName = "George Sims";
		firstName = "George";
		
		levelDistanceThreshold = -2;
		levelUpChange = 3;
		maxLevel = 40;
	}
	
	public override void ComputeStats () {
		
		Stats s = GetStats ();
		s.risk = 0.09f;
		s.accuracy = 0.55f;
		s.maxShotRangeX = 1.5f;
		s.maxRunSpeed = 2.5f;
		s.minRunSpeed = 1f;
		// Assigning a new list drops the default winning strategies, leaving only the entry added
		// next.
		s.winningShotStrategies = new System.Collections.Generic.List<ShotStrategy> ();
		s.winningShotStrategies.Add (new LeftRightCenterVariedShots (0.35f, 0.1f, 0.6f));
		
		s.smashSurge = 0.1f;
		s.netOnNetAggression = 0.2f;
		s.willLobIfHumanAtNet = 0.25f;
		s.randomLobTendency = 0.08f;
	}
	
	public override bool AllowToBeChosen () {
		return TennisLib.Human().Level () >= 3;
	}
	
	protected override string ChooseBubbleIntroText (Location location) {
		// Checks run in order, so a first-ever meeting shows this line instead of the club or
		// level-up lines.
		if (!HasHumanEverSeen ()) {
			return "It's been awhile since I've played the riff-raff.";
		} else if (location.code == "club" && !Persist.HasSeenCharacterAtLocation (code, "club")) {
			return "Remember, kid. This club has some serious talent. Let's warm up!";
		} else if (HasLeveledUpSinceLastSighting ()) {
			return "Even at my age, kid, I'm still improving in level.";
		}
		return null;
	}

	protected override string ChooseThankYouText (bool didYouWin, Location location) {
		// Needs the recorded victory count to be exactly one, so only the first park win triggers
		// it.
		if (didYouWin && location.code == "park" && Persist.NumVictoriesAgainst (code) == 1) {
			return "I take it back-you're good! I can get you into the Stoneridge Club.";
		}
		return null;
	}
	
}
