/*
 * Starts at level 99, which equals the base maxLevel, so Level(true) never raises it. Equal
 * minimum and maximum run speeds pin its running pace.
 */
using UnityEngine;

class Bull : NPC {
	
	public Bull () : base (99) {
		code = "bull";
		fullName = "Bull McGee";
		firstName = "Bull";
	}
	
	public override void ComputeStats () {
		
		Stats s = GetStats ();
		s.risk = -0.05f;
		s.motivation = new MaybeLoseAfterNRally (10);
		
		s.maxRunSpeed = 100f;
		s.minRunSpeed = 100f;
	}
	
}
