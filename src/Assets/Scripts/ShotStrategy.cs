/*
 * Shot strategies turn stats and the opponent's controller into a Shot. The base class and
 * HitDownTheMiddle always aim deep center. LeftRightCenterVariedShots keeps the last side and
 * depth between calls, and ResetAfterRally returns them to Center and Deep.
 */
using UnityEngine;

public class ShotStrategy {
	
	public ShotStrategy() {
	}
	
	public virtual Shot GenerateShot(Stats stats, PlayerController otherPC) {
		return new Shot(CourtX.Center, CourtDepth.Deep, ShotType.Regular);
	}
	
	public CourtX RandomCourtX() {
		// The int overload excludes the upper bound, so it yields 0, 1 or 2.
		int randomInt = Random.Range(0, 3);
		switch(randomInt) {
		case 0:
			return CourtX.Left;
		case 1:
			return CourtX.Center;
		case 2:
			return CourtX.Right;
		default:
			return CourtX.Center;
		}
	}
	
	public virtual void ResetAfterRally() {}
	
	public virtual int SuggestedNumInARow() { return 1; }
}


internal class LeftRightCenterVariedShots : ShotStrategy {
	float keepItOneAwayProb;
	CourtX lastXPos;
	CourtDepth lastDepth;
	float shortProbability;
	float stayShortProbability;
	
	public LeftRightCenterVariedShots(float _keepItOneAwayProb, float _shortProbability, float _stayShortProbability) {
		keepItOneAwayProb = _keepItOneAwayProb;
		shortProbability = _shortProbability;
		stayShortProbability = _stayShortProbability;
		ResetAfterRally();
	}
	
	public override void ResetAfterRally() {
		lastXPos = CourtX.Center;
		lastDepth = CourtDepth.Deep;
	}
	
	/// <summary>
	/// A draw is redone only when Flip(keepItOneAwayProb) succeeds, the last side was Left or
	/// Right, and the new draw is the opposite side. A jump straight across is therefore refused
	/// only on a successful flip.
	/// </summary>
	CourtX GeneratePosition() {
		CourtX newPosition;
		while (true) {
			newPosition = RandomCourtX();
			if (! TennisLib.Flip(keepItOneAwayProb) || lastXPos == CourtX.Center || newPosition == lastXPos || newPosition == CourtX.Center) {
				break;
			}
		}
		lastXPos = newPosition;
		return newPosition;
	}
	
	/// <summary>
	/// After Deep, the odds of Short come from shortProbability. After Short, they come from
	/// stayShortProbability. Level 5 and higher stats pass 0.15 and 0 for these.
	/// </summary>
	CourtDepth GenerateDepth() {

		CourtDepth ret;
		if (lastDepth == CourtDepth.Deep) {
			ret = TennisLib.Flip(shortProbability) ? CourtDepth.Short : CourtDepth.Deep;
		} else {
			ret = TennisLib.Flip(stayShortProbability) ? CourtDepth.Short :  CourtDepth.Deep;
		}
		lastDepth = ret;
		return ret;
	}
	
	public override Shot GenerateShot(Stats stats, PlayerController otherPC) {
		CourtX position = GeneratePosition();
		// Lobs are always Deep and skip GenerateDepth, so lastDepth stays unchanged. lastXPos
		// still advances.
		if (TennisLib.Flip(stats.randomLobTendency) || (otherPC.IsAtNet() && TennisLib.Flip(stats.willLobIfHumanAtNet))) {
			return new Shot(position, CourtDepth.Deep, ShotType.Lob);
		}

		CourtDepth depthRegular = GenerateDepth();
		return new Shot(position, depthRegular, ShotType.Regular);
	}
	
}

internal class HitDownTheMiddle : ShotStrategy {
	public HitDownTheMiddle() {
	}
		
	public override Shot GenerateShot(Stats stats, PlayerController otherPC) {
		return new Shot(CourtX.Center, CourtDepth.Deep, ShotType.Regular);
	}
}
