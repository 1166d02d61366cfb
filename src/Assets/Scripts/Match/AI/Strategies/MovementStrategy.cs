/*
 * Decides where a player moves after hitting, as a position relative to their side, and whether
 * they start or stop playing at the net. The derived strategy keeps the hitting depth unless the
 * net state or the court zone calls for another depth. It may also shift sideways toward where the
 * opponent's coming reply will land.
 */
using UnityEngine;

public class MovementStrategy {

	public virtual Vector3 GenerateRelPostShotPos(Stats stats, Vector3 yourRelPosWhenHitting, Hit opponentFutureResponseHit, int opponentLevelDifference, NetState netState){return new Vector3(0, 0, -8f);}
	
	public virtual NetState NetStateAfterYouHit(Stats stats, NetState currentNetState, Vector3 relPos,  PlayerController otherPC){return currentNetState;}
}

internal class MoveBackTowardCenterButKeepZWithCheatingMaybe : MovementStrategy 
{
	float towardCenterFactor;
	
	string positionCheatVariation;
	
	public MoveBackTowardCenterButKeepZWithCheatingMaybe(float towardCenterFactor_)
	{
		towardCenterFactor = towardCenterFactor_;
		
	}

	public override Vector3 GenerateRelPostShotPos(Stats stats, Vector3 yourRelPosWhenHitting, Hit opponentFutureResponseHit, int opponentLevelDifference, NetState netState)
	{
		float z = yourRelPosWhenHitting.z;

		if ( netState == NetState.Approaching)
		{
			z = -1f * TennisLib.serviceLineDepth/1.6f;
			
		}
		else if (stats.isHuman && TennisLib.IsInNoMansLand(z))
		{
			// In front of the service line, z is halved, which moves the player toward the net.
			// Behind it, the player moves halfway toward one unit past the baseline,
			// -(courtDepth+1).
			if (z > -1f * TennisLib.serviceLineDepth )
			{
				z = z/2;
			}
			else
			{
				float excess = (TennisLib.courtDepth + 1) - -1 * z;
				z -= excess / 2;
			}
		}
		// going back not to service line but to base line
		else if (!stats.isHuman && (netState == NetState.Retracted) &&  z > -1f * TennisLib.courtDepth*.7f)
		{
			z = TennisLib.courtDepth * -1f;
		}
		
		
		
		
		
		
		// The chance of anticipating the reply rises as the opponent's level difference drops.
		// Variant a gives .25, .5 and .75 for positive, zero and negative differences; other
		// variants give .4, .6 and .85. The variant is fetched once and cached.
		if (opponentFutureResponseHit != null)
		{
			// hardcoding for now, in the perfect world I would allow the settings to config this
			if (positionCheatVariation == null)
			{
				positionCheatVariation = Bridge.VariantForAB("hh", "a");
				if (positionCheatVariation == null)
					positionCheatVariation = "a";
			}
			
			float chanceOfCheating = (positionCheatVariation == "a") ? .25f :  .4f;
			if (opponentLevelDifference == 0)
				chanceOfCheating = (positionCheatVariation == "a") ? .5f : .6f;
			else if (opponentLevelDifference < 0)
				chanceOfCheating = (positionCheatVariation == "a") ? .75f :  .85f;

			
			if (TennisLib.Flip(chanceOfCheating))
			{
				// Uses half the x of the reply's target, converted into this player's relative
				// frame.
				return new Vector3(TennisLib.SwapRelativeGlobal(opponentFutureResponseHit.TargetAbs(), opponentFutureResponseHit.toWho).x/2, 0, z);
			}

		}
		
		return new Vector3(yourRelPosWhenHitting.x * towardCenterFactor, 0, z);
	}
	
	public override NetState NetStateAfterYouHit(Stats stats, NetState currentNetState, Vector3 relPos,  PlayerController otherPC)
	{
		if (currentNetState == NetState.Retracted)
		{
			if (otherPC.IsAtNet())
				return TennisLib.Flip(stats.netOnNetAggression) ? NetState.Approaching : NetState.Retracted;
			else 
				return TennisLib.Flip(stats.netAggression)  ? NetState.Approaching : NetState.Retracted;
		}
		else if (relPos.z > -1f * (TennisLib.serviceLineDepth/2) && TennisLib.Flip(stats.netRetraction))
		{
			return NetState.Normal;
		}
		else return currentNetState;
		
	}
}
