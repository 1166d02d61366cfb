/*
 * NPC starting at level 3 that jumps to one above the human once the human leads by two, with
 * fixed run speeds and MaybeLoseAfterNRally(7) motivation. It speaks only when the human has never
 * seen it.
 */
using UnityEngine;

class SoccerPlayer : NPC {
	
	public SoccerPlayer () : base (3) {
		code = "soccerGirl";
		fullName = "Nicci Romano";
		firstName = "Nicci";

		levelDistanceThreshold = -2;
		levelUpChange = 1;
	}
	
	public override void ComputeStats () {
		
		Stats s = GetStats ();
		s.risk = -0.05f;
		s.laziness = 0.5f;
		s.maxRunSpeed = 2.7f;
		s.minRunSpeed = 1.1f;
		
		s.smashSurge = 0.1f;
		s.netOnNetAggression = 0.2f;
		s.willLobIfHumanAtNet = 0.02f;
		
		s.motivation = new MaybeLoseAfterNRally (7);
	}
	
	protected override string ChooseBubbleIntroText (Location location) {
		if (!HasHumanEverSeen ()) {
			return "There's a secret court inside the Colosseum.";
		}
		return null;
	}
	
}
