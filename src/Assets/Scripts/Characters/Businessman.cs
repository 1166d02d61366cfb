/*
 * NPC starting at level 5 that jumps to two above the human once the human leads by two or more.
 * ComputeStats replaces the default winning strategies and trades run speed for hit speed (hit
 * ×1.3, run ×0.7). It lobs often when the human is at the net.
 */
using UnityEngine;

class Businessman : NPC {
	
	public Businessman () : base (5) {
		code = "businessman";
		fullName = "Yamato Tanaka";
		firstName = "Yamato";
		
		levelDistanceThreshold = -2;
		levelUpChange = 2;
	}
	
	public override void ComputeStats () {
		
		Stats s = GetStats ();
		
		s.winningShotStrategies.Clear ();
		s.winningShotStrategies.Add (new LeftRightCenterVariedShots (1f, 0.25f, 0f));
		s.maxHitSpeed *= 1.3f;
		s.maxRunSpeed *= 0.7f;
		s.netAggression = 0.1f;
		s.netRetraction = 0f;
		s.randomLobTendency = 0.1f;
		s.netOnNetAggression = 0.2f;
		s.willLobIfHumanAtNet = 0.85f;
		s.surgeFactor = 1f;
		s.risk = 0.015f;
	
	}
	
	public override bool AllowToBeChosen () {
		return true;
	}
	
	protected override string ChooseBubbleIntroText (Location location) {
		return null;
	}
		
}
