/*
 * NPC starting at level 2 that jumps to one above the human once the human leads by two. It adds
 * 1.5 to max hit speed, multiplies run speed by 1.25 and replaces the winning strategies with one
 * varied-shot strategy. It has no intro line.
 */
using UnityEngine;

class MangaBoy : NPC {
	
	public MangaBoy () : base (2) {
		code = "mangaBoy";
		fullName = "Billy Kato";
		firstName = "Billy";
		
		levelDistanceThreshold = -2;
		levelUpChange = 1;
	}
	
	public override void ComputeStats () {
		
		Stats s = GetStats ();
		s.maxHitSpeed += 1.5f;
		s.maxRunSpeed *= 1.25f;
		s.motivation = new MaybeLoseAfterNRally (8);
		
		s.winningShotStrategies.Clear ();
		s.winningShotStrategies.Add (new LeftRightCenterVariedShots (0.75f, 0.1f, 0.6f));
		
		s.smashSurge = 0.05f;
		s.netOnNetAggression = 0.09f;
		s.willLobIfHumanAtNet = 0.05f;
		s.randomLobTendency = 0.15f;
		s.netAggression = 0.15f;
		s.netRetraction = 0.1f;
	}
	
	public override bool AllowToBeChosen () {
		return true;
	}
	
	protected override string ChooseBubbleIntroText (Location location) {
		return null;
	}
		
}
