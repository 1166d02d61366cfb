/*
 * NPC starting at level 2 and capped at 12, using the base threshold of three levels and a gain of
 * one. It is selectable only once any game has been started, and its lines depend on location and
 * on earlier meetings.
 */
using UnityEngine;

class Diego : NPC {
	
	public Diego () : base (2) {
		code = "diego";
		fullName = "Diego Cruz";
		firstName = "Diego";
		
		maxLevel = 12;
	}
	
	public override void ComputeStats () {
		
		Stats s = GetStats ();
		s.risk = -0.05f;
		s.laziness = 0.5f;
		s.maxRunSpeed = 2.5f;
		s.minRunSpeed = 1f;
		
		s.smashSurge = 0.1f;
		s.netOnNetAggression = 0.2f;
		s.willLobIfHumanAtNet = 0.01f;
		
		s.motivation = new MaybeLoseAfterNRally (5);
		s.losingShotStrategies.Add (new LineDriveOut());
	}
	
	public override bool AllowToBeChosen () {
		return Persist.HasStartedAGameEver ();
	}
	
	protected override string ChooseThankYouText (bool didYouWin, Location location) {
		// Needs the recorded victory count to be exactly one, so later urban wins fall through to
		// null.
		if (didYouWin && location.code == "urban" && Persist.NumVictoriesAgainst (code) == 1) {
			return "Thanks for the match. Next time let's play at the park.";
		}
		return null;
	}

	protected override string ChooseBubbleIntroText (Location location) {
		// The first-park-sighting check runs first, so that meeting never shows the level-up line.
		if (location.code == "park" && !Persist.HasSeenCharacterAtLocation (code,"park")) {
			return "Glad you found me here!";
		} else if (HasLeveledUpSinceLastSighting ()) {
			return "You've certainly improved. I've moved up to Level %i.";
		}
		return null;
	}
	
}
