/*
 * NPC starting at level 5 that jumps to two above the human once the human leads by two. Max hit
 * speed is cut to 60% of the GetStats value while surgeFactor is 2. Its intro line appears only
 * after a level-up.
 */
using UnityEngine;

class Ninja : NPC {
	
	public Ninja () : base (5) {
		code = "ninja";
		fullName = "Ninja";
		firstName = "Ninja";
		
		levelDistanceThreshold = -2;
		levelUpChange = 2;
	}
	
	public override void ComputeStats () {
		
		Stats s = GetStats ();
		s.maxHitSpeed *= 0.6f;
		s.risk = 0.005f;
		s.surgeFactor = 2f;
		s.serveSurge = 0.1f;
		s.smashSurge = 0.1f;
		s.baselineSurge = 0.3f;
		s.netAggression = 0.1f;
		s.netRetraction = 0.3f;
		s.randomLobTendency = 0.03f;
		s.netOnNetAggression = 0.4f;
		s.willLobIfHumanAtNet = 0.3f;
	}
	
	protected override string ChooseBubbleIntroText (Location location) {
		if (HasLeveledUpSinceLastSighting ()) {
			return "I wait for the right moment, then strike.";
		}
		return null;
	}
		
}
