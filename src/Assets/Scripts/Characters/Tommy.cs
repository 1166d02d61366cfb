/*
 * NPC starting at level 4, capped at 25, that moves to one above the human once the human leads by
 * four. It is selectable only after any game has been started.
 */
using UnityEngine;

class Tommy : NPC {
	
	public Tommy () : base (4) {
		code = "tommy";
		fullName = "Tommy Twist";
		firstName = "Tommy";
		
		levelDistanceThreshold = -4;
		levelUpChange = 1;
		maxLevel = 25;
	}
	
	public override void ComputeStats () {
		
		Stats s = GetStats ();
		s.SetFasterHitSpeedFormula (Level ());
		s.risk = 0.008f;
	
		s.maxShotRangeX = 1.5f;
		s.maxShotRangeZ = 4f;
		
		// A flat bonus is applied before the 10% multiplier below, so a default max run X ends as
		// (X + 1) * 1.1.
		s.minRunSpeed += 0.5f;
		s.maxRunSpeed += 1f;
		
		// More speed
		s.minRunSpeed = s.minRunSpeed * 1.1f;
		s.maxRunSpeed = s.maxRunSpeed * 1.1f;
		
		s.netAggression = 0.3f;
		s.netRetraction = 0.5f;
		s.randomLobTendency = 0.05f;
		s.netOnNetAggression = 0.15f;
		s.willLobIfHumanAtNet = 0.2f;
		s.tennisBucksGreed = 0.5f;
		
		s.winningShotStrategies = new System.Collections.Generic.List<ShotStrategy> ();
		// Reads the current level, so the strategy switches at 12 only when stats are recomputed
		// after a level change.
		if (Level () >= 12) {
			s.winningShotStrategies.Add (new LeftRightCenterVariedShots (0.5f, 0.7f, 0.2f));
		} else {
			s.winningShotStrategies.Add (new LeftRightCenterVariedShots (0.9f, 0.8f, 0.2f));
		}
	}
	
	public override bool AllowToBeChosen () {
		return Persist.HasStartedAGameEver ();
	}

	protected override string ChooseBubbleIntroText (Location location) {
		if (HasLeveledUpSinceLastSighting ()) {
			return "I've been practicing, laddy!";
		} else if (HasHumanEverSeen () && TennisLib.Flip (0.3f)) {
			return "Please sir, may I have a game?";
		}
		return null;
	}
	
}
