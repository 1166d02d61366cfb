/*
 * NPC starting at level 6 that jumps to two above the human once the human leads by two. Stats
 * start from the faster hit-speed formula with run speed ×1.1 and a strong lob tendency against a
 * human at the net. It has no intro line.
 */
using UnityEngine;

class Viviane : NPC {
	
	public Viviane () : base (6) {
		code = "viviane";
		fullName = "Viviane Martin";
		firstName = "Viviane";
		
		levelDistanceThreshold = -2;
		levelUpChange = 2;
	}
	
	public override void ComputeStats () {
		
		Stats s = GetStats ();
		s.SetFasterHitSpeedFormula (Level ());
		s.maxRunSpeed *= 1.1f;
		s.netAggression = 0.1f;
		s.netRetraction = 0.1f;
		s.randomLobTendency = 0.1f;
		s.netOnNetAggression = 0.3f;
		s.willLobIfHumanAtNet = 0.8f;
		s.baselineSurge = 0.16f;
		s.smashSurge = 0.1f;
		s.surgeFactor = 1.2f;
		s.risk = 0.01f;
	
	}
	
	public override bool AllowToBeChosen () {
		return true;
	}
	
	protected override string ChooseBubbleIntroText (Location location) {
		return null;
	}
		
}
