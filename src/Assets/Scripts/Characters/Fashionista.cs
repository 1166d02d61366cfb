/*
 * NPC starting at level 4 that jumps to two above the human once the human leads by two.
 * ComputeStats adds 3.5 to max hit speed and replaces the winning strategies with a single entry.
 * It appends a losing strategy to whatever GetStats already holds.
 */
using UnityEngine;

class Fashionista : NPC {
	
	public Fashionista () : base (4) {
		code = "fashionWoman";
		fullName = "Giatta Corvo";
		firstName = "Giatta";
		
		levelDistanceThreshold = -2;
		levelUpChange = 2;
	}
	
	public override void ComputeStats () {
		
		Stats s = GetStats ();
		s.maxHitSpeed += 3.5f;
		s.motivation = new MaybeLoseAfterNRally (9);
		
		s.winningShotStrategies.Clear ();
		s.winningShotStrategies.Add (new LeftRightCenterVariedShots (0.75f, 0.1f, 0.6f));
		s.losingShotStrategies.Add (new LineDriveOut());
		
		s.smashSurge = 0.1f;
		s.netOnNetAggression = 0.07f;
		s.willLobIfHumanAtNet = 0.1f;
		s.randomLobTendency = 0.19f;
		s.netAggression = 0.15f;
		s.netRetraction = 0.25f;
	}
	
		
	protected override string ChooseBubbleIntroText (Location location) {
		if (HasLeveledUpSinceLastSighting ()) {
			return "I like to look good while I'm winning.";
		}
		return null;
	}
			
}
