/*
 * NPC starting at level 5, capped at 60, that waits until the human leads by five. With
 * levelUpChange 0 it then matches the human's level exactly; for example, at 5 against a level-10
 * human it becomes 10. It appends a deep-corner attack and sets strategy weights of 3 and 1.
 */
using UnityEngine;

class Preppy : NPC {
	
	public Preppy () : base (5) {
		code = "preppy";
		fullName = "Jordan Bass";
		firstName = "Jordan";
		
		levelDistanceThreshold = -5;
		levelUpChange = 0;
		maxLevel = 60;
	}
	
	public override void ComputeStats () {
		
		Stats s = GetStats ();
		s.winningShotStrategies.Add (new DeepCornerShortAttack ());
		s.winningShotStrategyWeights = new System.Collections.Generic.List<float> ();
		s.winningShotStrategyWeights.Add (3f);
		s.winningShotStrategyWeights.Add (1f);
		
		s.surgeFactor = 1.15f;
		
		s.smashSurge = 0.1f;
		s.serveSurge = 0.2f;
		s.netOnNetAggression = 0.6f;
		s.willLobIfHumanAtNet = 0.1f;
		s.netAggression = 0f;
		s.netRetraction = 0.8f;
		
		s.tennisBucksGreed = 0.46f;
	}
	
	protected override string ChooseBubbleIntroText (Location location) {
		if (HasLeveledUpSinceLastSighting ()) {
			return "Guess not everyone can level up as fast as me.";
		}
		return null;
	}

}
