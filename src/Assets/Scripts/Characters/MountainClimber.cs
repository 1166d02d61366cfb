/*
 * NPC starting at level 6 that jumps to two above the human once the human leads by two. The 90%
 * hit-speed scaling follows SetFasterHitSpeedFormula, so it applies to whatever speed that call
 * leaves. Its intro line appears only after a level-up.
 */
using UnityEngine;

class MountainClimber : NPC {
	
	public MountainClimber () : base (6) {
		code = "mountainClimber";
		fullName = "Cal Anders";
		firstName = "Cal";
		
		levelDistanceThreshold = -2;
		levelUpChange = 2;
	}
	
	public override void ComputeStats () {
		
		Stats s = GetStats ();
		s.SetFasterHitSpeedFormula (Level ());
		s.maxHitSpeed *= 0.9f;
		s.risk = 0.005f;
		s.surgeFactor = 1.25f;
		s.serveSurge = 0.3f;
		s.smashSurge = 0.3f;
		s.baselineSurge = 0.3f;
		s.netAggression = 0.18f;
		s.netRetraction = 0.2f;
		s.randomLobTendency = 0.03f;
		s.netOnNetAggression = 0.2f;
		s.willLobIfHumanAtNet = 0.3f;
	}
	
	protected override string ChooseBubbleIntroText (Location location) {
		if (HasLeveledUpSinceLastSighting ()) {
			return "I climbed the Matterhorn to train for this match.";
		}
		return null;
	}
		
}
