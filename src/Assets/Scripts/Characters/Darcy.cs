/*
 * NPC starting at level 5, capped at 45, that moves to two above the human once the human leads by
 * four. Its stats start from the faster hit-speed formula and then drop hit and run speed by 4
 * each. It is always selectable and has no intro line.
 */
using UnityEngine;

class Darcy : NPC {
	
	public Darcy () : base (5) {
		code = "darcy";
		fullName = "Mrs. Darcy";
		firstName = "Darcy";
		
		levelDistanceThreshold = -4;
		levelUpChange = 2;
		maxLevel = 45;
	}
	
	public override void ComputeStats () {
		
		Stats s = GetStats ();
		s.SetFasterHitSpeedFormula (Level ());
		s.maxHitSpeed -= 4f;
		s.maxRunSpeed -= 4f;
		s.laziness = 0.3f;
		s.risk = 0.02f;
		s.surgeFactor = 1.6f;
		s.smashSurge = 1f;
		s.netAggression = 0.4f;
		s.netRetraction = 0.1f;
		s.netOnNetAggression = 1f;
		s.willLobIfHumanAtNet = 0f;
		
		s.winningShotStrategies.Clear ();
		s.winningShotStrategies.Add (new LeftRightCenterVariedShots (0.5f, 0.6f, 0.6f));
	}
	
	public override bool AllowToBeChosen () {
		return true;
	}
	
	protected override string ChooseBubbleIntroText (Location location) {
		return null;
	}
		
}
