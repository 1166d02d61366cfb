/*
 * NPC starting at level 7, capped at 40, that moves to one above the human only once the human
 * leads by four levels. It becomes selectable after at least one recorded victory against the
 * character coded "preppy". Its intro line appears only after a level-up.
 */
using UnityEngine;

class Clovis : NPC {
	
	public Clovis () : base (7) {
		code = "clovis";
		fullName = "Clovis Green";
		firstName = "Clovis";
		
		levelDistanceThreshold = -4;
		levelUpChange = 1;
		maxLevel = 40;
	}
	
	public override void ComputeStats () {
		
		Stats s = GetStats ();
		s.SetFasterHitSpeedFormula (Level ());
		s.laziness = 0.3f;
		s.risk = 0.07f;
		s.surgeFactor = 1.4f;
		s.serveSurge = 0.8f;
		s.netAggression = 0f;
		s.netRetraction = 1f;
		s.smashSurge = 0.1f;
		s.netOnNetAggression = 0.05f;
		s.willLobIfHumanAtNet = 0.1f;
	}
	
	public override bool AllowToBeChosen () {
		return Persist.NumVictoriesAgainst ("preppy") >= 1;
	}
	
	protected override string ChooseBubbleIntroText (Location location) {
		if (HasLeveledUpSinceLastSighting ()) {
			return "Almost done here. How 'bout a game?";
		}
		return null;
	}
		
}
