/*
 * NPC starting at level 4 that jumps to two above the human once the human leads by two. Stats
 * begin from the faster hit-speed formula. It is always selectable and never shows an intro line.
 */
using UnityEngine;

class Leiderhosen : NPC {
	
	public Leiderhosen () : base (4) {
		code = "leiderhosen";
		fullName = "Lukas Felber";
		firstName = "Lukas";
		
		levelDistanceThreshold = -2;
		levelUpChange = 2;
	}
	
	public override void ComputeStats () {
		
		Stats s = GetStats ();
		s.SetFasterHitSpeedFormula (Level ());
		s.laziness = 0.3f;
		s.risk = 0.07f;
		s.surgeFactor = 1.25f;
		s.serveSurge = 0.8f;
		s.netAggression = 0f;
		s.netRetraction = 0.1f;
		s.smashSurge = 0.2f;
		s.netOnNetAggression = 0.3f;
		s.willLobIfHumanAtNet = 0.5f;
	}
	
	public override bool AllowToBeChosen () {
		return true;
	}
	
	protected override string ChooseBubbleIntroText (Location location) {
		return null;
	}
		
}
