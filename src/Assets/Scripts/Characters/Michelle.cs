/*
 * NPC starting at level 6 that jumps to two above the human once the human leads by three. It
 * raises run speed by 20% and lobs readily when the human is at the net. Its intro line appears
 * only after a level-up.
 */
using UnityEngine;

class Michelle : NPC {
	
	public Michelle () : base (6) {
		code = "michelle";
		fullName = "Michelle Quinn";
		firstName = "Michelle";
		
		levelDistanceThreshold = -3;
		levelUpChange = 2;
	}
	
	public override void ComputeStats () {
		
		Stats s = GetStats ();
		s.maxRunSpeed *= 1.2f;
		s.netAggression = 0.1f;
		s.netRetraction = 0f;
		s.randomLobTendency = 0.1f;
		s.netOnNetAggression = 0.2f;
		s.willLobIfHumanAtNet = 0.85f;
		
		s.baselineSurge = 0.08f;
		s.surgeFactor = 1.2f;
	
		s.risk = 0.015f;
	
	}
	
	protected override string ChooseBubbleIntroText (Location location) {
		if (HasLeveledUpSinceLastSighting ()) {
			return "I'm now Level %i. I never stop training.";
		}
		return null;
	}
	
}
