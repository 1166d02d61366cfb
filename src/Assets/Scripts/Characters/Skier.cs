/*
 * NPC starting at level 3 that jumps to two above the human once the human leads by two.
 * ComputeStats sets fixed run speeds and accuracy and replaces the winning strategies with a new
 * single-entry list. It is always selectable and has no intro line.
 */
using UnityEngine;

class Skier : NPC {
	
	public Skier () : base (3) {
		code = "skier";
		fullName = "Chelsea Breeze";
		firstName = "Chelsea";
		
		levelDistanceThreshold = -2;
		levelUpChange = 2;
	}
	
	public override void ComputeStats () {
		
		Stats s = GetStats ();
		s.risk = 0.07f;
		s.accuracy = 0.6f;
		s.maxShotRangeX = 1.5f;
		s.maxRunSpeed = 2.7f;
		s.minRunSpeed = 1.4f;
		s.winningShotStrategies = new System.Collections.Generic.List<ShotStrategy> ();
		s.winningShotStrategies.Add (new LeftRightCenterVariedShots (0.35f, 0.1f, 0.31f));
		
		s.smashSurge = 0.1f;
		s.netOnNetAggression = 0.2f;
		s.willLobIfHumanAtNet = 0.25f;
		s.randomLobTendency = 0.08f;
	}
	
	public override bool AllowToBeChosen () {
		return true;
	}
		
	protected override string ChooseBubbleIntroText (Location location) {
		return null;
	}
	
}
