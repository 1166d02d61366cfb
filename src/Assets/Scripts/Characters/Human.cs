/*
 * Player character whose level and XP are stored through Bridge; levelOverride can mask the stored
 * level. HandleAddedXP adds match XP and, on reaching TotalXPNeededToAdvance, levels up and
 * recomputes stats. That threshold is itself built from XPForWinningMatchAgainst at the current
 * level. ComputeStats turns the level and Bridge's hit-boost level into hit speed, minimum hit
 * strength and the line handicap.
 */
using UnityEngine;

class Human : Character {

	/// <summary>
	/// Zero or below means no override, so Level falls back to Bridge.
	/// </summary>
	int levelOverride = 0;
	int debugHitBoostLevel = 0;
	int debugRunBoostLevel = 0;
	
	public Human () {
		code = "human";
		firstName = "Human";
		fullName = "Human";
	}
	
	public void OverrideLevel (int lev) {
		levelOverride = lev;
	}
	
	public override int Level () {
		if (levelOverride > 0) {
			return levelOverride;
		}
		return Bridge.HumanLevel ();
	}
	
	
	// =========== XP and Leveling Up ===========
	
	public void HandleAddedXP (int addedXP) {
		
		int curXP = Bridge.HumanXP ();
		int newXP = curXP + addedXP;
		
		// LEVEL UP
		if (newXP >= TotalXPNeededToAdvance ()) {
			Bridge.IncreaseHumanLevelAndResetXP ();
			// Recomputed after the level change so stats follow the new level; the achievement
			// also reads the new level.
			ComputeStats ();
			
			// Achievement
			TennisLib.AchievementsManager ().HumanLevelUp (Level ());

		}
		else {
			// Just update XP
			Bridge.SetHumanLevelAndXP (Bridge.HumanLevel(), newXP);
		}
		
	}
	
	public float BaseXPAward (int opponentLevel) {
		return 5f * Mathf.Pow (opponentLevel, 1.5f);
	}
	
	/// <summary>
	/// Example: level 4 beating level 4 gives 5*4^1.5 = 40; beating level 1 gives 5*0.8 = 4,
	/// rounded to 5. At level 1, beating level 9 caps 135 at twice our own base, 10.
	/// </summary>
	public int XPForWinningMatchAgainst (int opponentLevel) {
		float xpAward = BaseXPAward (opponentLevel);
		
		int ourLevel = Level ();
		if (opponentLevel < ourLevel) {
			// Easier to earn on lower levels
			xpAward *= 0.8f;
		} else if (opponentLevel > ourLevel) {
			float xpIfOpponentWasAtOurLevel = BaseXPAward (ourLevel);
			xpAward = Mathf.Min (xpAward, xpIfOpponentWasAtOurLevel * 2f);
		}
		
		return Mathf.RoundToInt(xpAward / 5f) * 5;
	}
	
	/// <summary>
	/// Example: level 4 needs 40 * 7 = 280 XP; level 20 and up use multiplier 12.
	/// </summary>
	public int TotalXPNeededToAdvance () {
		
		int curLevel = Level ();
		
		int levelPts = XPForWinningMatchAgainst (curLevel);
		
		int levelMultiplier;
		switch (curLevel) {
		case 1:
			levelMultiplier = 1;
			break;
		case 2:
			levelMultiplier = 3;
			break;
		case 3:
			levelMultiplier = 5;
			break;
		case 4:
			levelMultiplier = 7;
			break;
		case 5:
			levelMultiplier = 7;
			break;
		case 6:
			levelMultiplier = 8;
			break;
		case 7:
			levelMultiplier = 8;
			break;
		case 8:
			levelMultiplier = 8;
			break;
		case 9:
			levelMultiplier = 9;
			break;
		case 10:
			levelMultiplier = 9;
			break;
		case 11:
			levelMultiplier = 9;
			break;
		case 12:
			levelMultiplier = 9;
			break;
		case 13:
			levelMultiplier = 10;
			break;
		case 14:
			levelMultiplier = 10;
			break;
		case 15:
			levelMultiplier = 10;
			break;
		case 16:
			levelMultiplier = 11;
			break;
		case 17:
			levelMultiplier = 11;
			break;
		case 18:
			levelMultiplier = 11;
			break;	
		case 19:
			levelMultiplier = 11;
			break;					
		default:
			levelMultiplier = 12;
			break;
		}
		
		return levelPts * levelMultiplier;
	}
	
	
	public override void ComputeStats () {
		
		Stats s = GetStats (true);
		s.isHuman = true;
		
		int hitBoostLevel = Bridge.HumanHitBoostLevel ();
		int effectiveLevel = Level ();
		// Any hit boost lifts the level used for max hit speed to at least 30; min hit strength
		// below still uses the unboosted level.
		if (hitBoostLevel >= 1) {
			int boostedMinLevel = 30;
			if (effectiveLevel < boostedMinLevel) {
				effectiveLevel = boostedMinLevel;
			}
		}
		
		int[] xs = {1,99};
		float[] ys = {28f,60f};
		s.maxHitSpeed = Stats.MakeLevelFormula (xs, ys)(effectiveLevel);
		if (hitBoostLevel == 2) {
			// Real Life
			s.maxHitSpeed = s.maxHitSpeed + 6f;
		}

		int[] xsMin = {1,3,4,99};
		float[] ysMin = {0.65f,0.55f,0.45f,0.45f};
		s.minHitStrength = Stats.MakeLevelFormula (xsMin, ysMin)(Level());
				
		// Since human moves first, might as well keep the forgiving handycap high
		s.humanCloseToLineHandicap = 0.15f;

		s.maxRunSpeed = 2.2f;
		s.endurance = Mathf.Infinity;

		// Boost levels 1 and 2 override the 0.15 handicap set above; other values keep it.
		switch (hitBoostLevel) {
		case 1:
			s.humanCloseToLineHandicap = 0.08f;
			break;
		case 2:
			s.humanCloseToLineHandicap = 0.01f;
			break;
		}

	}
	
	/// <summary>
	/// Cycles both debug fields 0, 1, 2 and back to 0, then recomputes stats.
	/// </summary>
	public void DebugBoostToggle () {
		if (debugHitBoostLevel == 0) {
			debugHitBoostLevel = 1;
			debugRunBoostLevel = 1;
		} else if (debugHitBoostLevel == 1) {
			debugHitBoostLevel = 2;
			debugRunBoostLevel = 2;
		} else {
			debugHitBoostLevel = 0;
			debugRunBoostLevel = 0;
		}
		ComputeStats ();
	}
}
