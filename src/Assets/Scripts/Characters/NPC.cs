/*
 * Base class for computer opponents, each keeping its own last set level. Level(true) may raise
 * that level toward the human's level, capped by maxLevel, and calls ComputeStats whenever it
 * rises. The public dialogue wrappers return null at tournaments before consulting the overridable
 * choosers. AdjustComputerStatsByHumanWinLossRecordAndTournamentRound resets stats for the
 * possibly raised level, then scales them by win/loss score and tournament round.
 */
using UnityEngine;

public class Upsell {
	
	public string quote;
	public string itemCode;
	
	public Upsell () {
	}
}

public class NPC : Character {
	
	/// <summary>
	/// Only Level(bool) changes this after construction, and only upward.
	/// </summary>
	int lastSetLevel;
	public int levelDistanceThreshold;
	public int levelUpChange;
	protected int maxLevel;
	
	public NPC (int _initialLevel) {
		lastSetLevel = _initialLevel;
		levelDistanceThreshold = -3;
		levelUpChange = 1;
		maxLevel = 99;
	}
	
	public override int Level () {
		return Level (false);
	}
	
	// Optionally allow this character to level up dynamically
	// depending on their relation in level with the human
	// (when this is called every tournament prep screen)
	
	public int Level (bool allowLevelUp) {
		
		if (allowLevelUp && lastSetLevel < maxLevel) {
			int humanLevel = TennisLib.Human().Level ();
			
			int delta = lastSetLevel - humanLevel;
			// Example: level 2 with threshold -2 and change 1 against a level-4 human: delta -2
			// qualifies and newLevel is 5. The check below stops a capped value from lowering the
			// level.
			if (delta <= levelDistanceThreshold) {
				int newLevel = humanLevel + levelUpChange;
				if (newLevel > maxLevel) {
					newLevel = maxLevel;
				}
				if (lastSetLevel < newLevel) {
					lastSetLevel = newLevel;
					// recompute stats
					ComputeStats ();
				}
			}	
		}
		
		return lastSetLevel;
	}
	
	public virtual bool AllowToBeChosen () {
		return true;
	}
	
	/// <summary>
	/// A stored level of 0 or below means never seen, so a first meeting never counts as a
	/// level-up.
	/// </summary>
	public virtual bool HasLeveledUpSinceLastSighting () {
		int levelLastSeenAt = Persist.WhichLevelWasThisCharacterSeenAtLast (code);
		return (levelLastSeenAt > 0 && Level () > levelLastSeenAt);
	}
	
	public virtual bool HasHumanEverSeen () {
		return Persist.WhichLevelWasThisCharacterSeenAtLast (code) > 0;
	}
		
	protected virtual string ChooseBubbleIntroText (Location location) {
		return null;
	}
	
	protected virtual string ChooseThankYouText (bool didYouWin, Location location) {
		return null;
	}
	
	public string ChooseBubbleIntroTextPublic (Location location) {
		// Ignore location-specific stuff if this is a tournament
		if (location.IsATournament ()) {
			return null;
		}
		return ChooseBubbleIntroText (location);
	}
	
	public string ChooseThankYouTextPublic (bool didYouWin, Location location) {
		// Ignore location-specific stuff if this is a tournament
		if (location.IsATournament ()) {
			return null;
		}
		return ChooseThankYouText (didYouWin, location);
	}	

	public Upsell GetUpsell (bool didHumanWin) {
		return null;
	}
	
	public void AdjustComputerStatsByHumanWinLossRecordAndTournamentRound (bool isTournament, int tournamentRound) {
		
		// Level(true) runs first, so the reset and ComputeStats use any newly raised level.
		Stats s = GetStatsResetForLevel (Level (true));
		ComputeStats ();
		
		float winLoss = Persist.WinLossScore ();
		// Returning here also skips the tournament boost.
		if (winLoss <= 0f) {
			// Only worry about scores that are above 0 - computer should appear weaker
			return;
		}
		
		float originalMaxHit = s.maxHitSpeed;
		float originalMaxRun = s.maxRunSpeed;
		float originalMinRun = s.minRunSpeed;
		
		s.maxHitSpeed = s.maxHitSpeed + s.maxHitSpeed * winLoss * 0.1f;
		s.maxRunSpeed = s.maxRunSpeed + s.maxRunSpeed * winLoss * 0.15f;
		s.minRunSpeed = s.minRunSpeed + s.minRunSpeed * winLoss * 0.05f;
		
		float tournamentScore = 0f;
		if (isTournament) {
			// Stacks on the win/loss boost. Example: winLoss 2, round 1 gives score 0.5. Max hit
			// becomes ×1.2 then ×1.05, max run ×1.3 then ×1.075, and min run ×1.1 then ×1.025.
			tournamentScore = (1 + tournamentRound) / 4f;
			s.maxHitSpeed = s.maxHitSpeed + s.maxHitSpeed * tournamentScore * 0.1f;
			s.maxRunSpeed = s.maxRunSpeed + s.maxRunSpeed * tournamentScore * 0.15f;
			s.minRunSpeed = s.minRunSpeed + s.minRunSpeed * tournamentScore * 0.05f;
		}
		if (Bridge.IsInDevMode ()) {
			Debug.Log ("Win/Loss=" + winLoss + " tournament " + tournamentScore + " stats adjust: maxHit " + originalMaxHit + "-" + s.maxHitSpeed + " maxRun " + originalMaxRun + "-" + s.maxRunSpeed + " minRun " + originalMinRun + "-" + s.minRunSpeed);
		}
	}
}
