/*
 * NPC that starts at level 2 and, once the human is two or more levels ahead, jumps to one level
 * above the human. ComputeStats adjusts the GetStats values: it adds 4 to max hit speed, replaces
 * the winning strategies with one entry and appends a losing strategy.
 */
using UnityEngine;

class Aki : NPC {
	
	public Aki () : base (2) {
		code = "aki";
		firstName = "Aki";
		fullName = "Aki Toyama";
		
		levelDistanceThreshold = -2;
		levelUpChange = 1;
	}
	
	public override void ComputeStats () {
		
		Stats s = GetStats ();
		s.maxHitSpeed += 4f;
		s.motivation = new MaybeLoseAfterNRally (8);
		
		s.winningShotStrategies.Clear ();
		s.winningShotStrategies.Add (new LeftRightCenterVariedShots (0.75f, 0.1f, 0.6f));
		s.losingShotStrategies.Add (new LineDriveOut());
		
		s.smashSurge = 0.1f;
		s.netOnNetAggression = 0.05f;
		s.willLobIfHumanAtNet = 0.1f;
		s.randomLobTendency = 0.15f;
		s.netAggression = 0.1f;
		s.netRetraction = 0.3f;
	}
	
	protected override string ChooseBubbleIntroText (Location location) {
		if (HasLeveledUpSinceLastSighting ()) {
			return "I've been spending a lot of time at the park. I'm Level %i now!";
		}
		return null;
	}
			
}
