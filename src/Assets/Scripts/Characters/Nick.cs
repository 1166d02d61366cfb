/*
 * NPC starting at level 13, capped at 80, that jumps to two above the human once the human leads
 * by two. Stats start from the faster hit-speed formula. It is selectable after at least one
 * recorded win against the character coded "michelle".
 */
using UnityEngine;

class Nick : NPC {
	
	public Nick () : base (13) {
		code = "nick";
		fullName = "Nick Hudson";
		firstName = "Nick";
		
		levelDistanceThreshold = -2;
		levelUpChange = 2;
		maxLevel = 80;
	}
	
	public override void ComputeStats () {
		
		Stats s = GetStats ();
		s.SetFasterHitSpeedFormula (Level ());
		s.risk = 0.005f;
		s.surgeFactor = 1.25f;
		s.serveSurge = 0.3f;
		s.smashSurge = 0.3f;
		s.baselineSurge = 0.3f;
		s.netAggression = 0.1f;
		s.netRetraction = 0.3f;
		s.randomLobTendency = 0.03f;
		s.netOnNetAggression = 0.2f;
		s.willLobIfHumanAtNet = 0.3f;
	}
	
	public override bool AllowToBeChosen () {
		return Persist.NumVictoriesAgainst ("michelle") >= 1;
	}
	
	protected override string ChooseBubbleIntroText (Location location) {
		if (HasLeveledUpSinceLastSighting ()) {
			return "I'm so good it should be illegal.";
		}
		return null;
	}
		
}
