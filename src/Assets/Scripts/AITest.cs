/*
 * Runs one offline rally between two characters looked up by name, with the bottom-side player
 * (isTop false) hitting first.
 */
using UnityEngine;

class AITest {
	
	public AITest() {

	}
	
	public static void Go(RPG rpg) {
		Debug.Log("Running an AI test.");

		//  Skater serves, Aki returns.
		Character skater = rpg.LookupCharacter("skater");
		Character aki = rpg.LookupCharacter("aki");
		
		Debug.Log("Match: " + skater + " is serving against " + aki);
		AI ai_skater = new AI(skater, false);
		AI ai_aki = new AI(aki, true);
		ai_skater.BattleAgainstNonServer(ai_aki);
		
	}
}
