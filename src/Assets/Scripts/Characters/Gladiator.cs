/*
 * NPC starting at level 5 that jumps to two above the human once the human leads by two. Unlike
 * characters that clear the defaults, it appends a deep-corner attack to the existing winning
 * strategies. It then rebuilds the weight list with the entries 3 and 1.
 */
using UnityEngine;

class Gladiator : NPC {
	
	public Gladiator () : base (5) {
		code = "gladiator";
		fullName = "Brutus Maximus";
		firstName = "Brutus";
		
		levelDistanceThreshold = -2;
		levelUpChange = 2;
	}
	
	public override void ComputeStats () {
		
		Stats s = GetStats ();
		s.winningShotStrategies.Add (new DeepCornerShortAttack ());
		s.winningShotStrategyWeights = new System.Collections.Generic.List<float> ();
		s.winningShotStrategyWeights.Add (3f);
		s.winningShotStrategyWeights.Add (1f);
		
		s.maxHitSpeed += 4f;
		s.maxRunSpeed -= 2.5f;
		s.endurance *= 1.2f;
		
		s.surgeFactor = 1.15f;
		
		s.smashSurge = 0.1f;
		s.serveSurge = 0.2f;
		s.netOnNetAggression = 0.4f;
		s.willLobIfHumanAtNet = 0.2f;
		s.netAggression = 0f;
		s.netRetraction = 0.8f;
				
	}

	protected override string ChooseBubbleIntroText (Location location) {
		if (HasLeveledUpSinceLastSighting ()) {
			return "You dare challenge me again?";
		}
		return null;
	}
			
}
