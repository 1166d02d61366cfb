/*
 * Each shot strategy produces a Shot (side, depth and type) for the next AI hit. Most pick a fixed
 * or random target. DeepCornerShortAttack changes its target over a streak, and Serve picks its
 * box from the current serving side.
 */
using UnityEngine;

internal class DeepCornerShortAttack : ShotStrategy
{
	
	private CourtX corner;
	private int numInRow;
	
	public DeepCornerShortAttack()
	{
		corner = PickCorner();
	}
	
	public override Shot GenerateShot(Stats stats, PlayerController otherPC)
	{
		numInRow++;
		
		// The first three calls go deep to the chosen corner, and every later call goes short to
		// the other side until ResetAfterRally. With SuggestedNumInARow at 4, a streak ends on
		// that short ball.
		if (numInRow > 3)
		{
			return new Shot(corner == CourtX.Left ? CourtX.Right : CourtX.Left,  
						CourtDepth.Short, 
						ShotType.Regular);  
		}
		
		return new Shot(corner,
						CourtDepth.Deep, 
						ShotType.Regular);
	}
	
	public override void ResetAfterRally()
	{
		numInRow = 0;
		corner = PickCorner();
	}
	
	CourtX PickCorner()
	{
		return TennisLib.Flip(.5f) ? CourtX.Left : CourtX.Right;
	}
	
	public override int SuggestedNumInARow(){return 4;}
}

internal class LineDriveOut : ShotStrategy 
{
	public override Shot GenerateShot(Stats stats, PlayerController otherPC)
	{
		return new Shot(CourtX.Center, CourtDepth.Deep, ShotType.LineDrive);
	}
}

internal class HitANetBall : ShotStrategy 
{	
	public override Shot GenerateShot(Stats stats, PlayerController otherPC)
	{
		return new Shot(RandomCourtX(), CourtDepth.Deep, ShotType.NetBall);
	}
}

internal class Serve : ShotStrategy
{
	public override Shot GenerateShot(Stats stats, PlayerController otherPC)
	{
		// A serve from the deuce side aims at ServeLeft; otherwise it aims at ServeRight.
		bool fromDeuceSide = TennisLib.GameManager().GetGame().IsDeuceServingSide();
		return new Shot(fromDeuceSide ? CourtX.ServeLeft : CourtX.ServeRight, CourtDepth.Serve, ShotType.Regular);
	}
}
