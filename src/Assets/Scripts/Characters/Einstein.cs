/*
 * NPC starting at level 2 that jumps to two above the human once the human leads by two. Its
 * single winning strategy replaces the defaults, and it speaks only after leveling up since the
 * human last saw it.
 */
using UnityEngine;

class Einstein : NPC {
	
	public Einstein () : base (2) {
		code = "einstein";
		fullName = "Prof. Jorgen";
		firstName = "Prof";
		
		levelDistanceThreshold = -2;
		levelUpChange = 2;
	}
	
	public override void ComputeStats () {
		
		Stats s = GetStats ();

		s.motivation = new MaybeLoseAfterNRally (8);
		
		s.winningShotStrategies.Clear ();
		s.winningShotStrategies.Add (new LeftRightCenterVariedShots (0.1f, 0.1f, 0f));

		
		s.smashSurge = 0f;
		s.netOnNetAggression = 0.05f;
		s.willLobIfHumanAtNet = 0.1f;
		s.randomLobTendency = 0.15f;
		s.netAggression = 0.1f;
		s.netRetraction = 0.6f;
	}
	

	protected override string ChooseBubbleIntroText (Location location) {
		if (HasLeveledUpSinceLastSighting ()) {
			return "Relative to you, I have a higher level!";
		}
		return null;
	}
		
}
