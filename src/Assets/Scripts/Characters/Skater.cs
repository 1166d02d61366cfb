/*
 * NPC starting at level 1, capped at 5, that matches the human's level once the human leads by
 * three; for example, 1 becomes 4 against a level-4 human. The first-meeting greeting is checked
 * before the level-up line.
 */
using UnityEngine;

class Skater : NPC {
	
	public Skater () : base (1) {
		code = "skater";
		firstName = "Jessie";
		fullName = "Jessie Taylor";
		
		levelDistanceThreshold = -3;
		levelUpChange = 0;
		maxLevel = 5;
	}
		
	public override void ComputeStats () {
		
		Stats s = GetStats ();
		s.risk = -1f;
		s.laziness = 0.8f;
		s.firstShotStrategy = new HitDownTheMiddle ();
		s.motivation = new MaybeLoseAfterNRally (4);
	}
	
	protected override string ChooseBubbleIntroText (Location location) {
		if (!HasHumanEverSeen ()) {
			return "Hey there! I'm Jessie. Looking for a pickup game?";
		} else if (HasLeveledUpSinceLastSighting ()) {
			return "Check me out! I'm Level %i.";
		}
		
		return null;
	}
	
}
