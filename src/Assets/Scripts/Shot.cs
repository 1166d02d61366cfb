using UnityEngine;

/// <summary>
/// A chosen aim, depth and type. isSurge multiplies hit speed by stats.surgeFactor.
/// </summary>
public class Shot {
	public CourtX x;
	public CourtDepth depth;
	public ShotType type;
	
	public bool isSurge;
	
	public Shot(CourtX _x, CourtDepth _depth, ShotType _type) {
		x = _x;
		depth = _depth;
		type = _type;
		
		isSurge = false;
	}
	
	/// <summary>
	/// z is the distance past the net into the receiver's half, and it is clamped to 0 or more.
	/// </summary>
	public Vector3 GenerateTarget(Character characterWhoWillHit) {
		Vector3 target;

		//  depth: where in deep range or short range
		float depthZ = TennisLib.courtDepth;
		if (depth == CourtDepth.Deep) {
			depthZ = TennisLib.courtDepth;
			if (type == ShotType.Lob) {
				//  pull lobs in a little so they don't land long
				depthZ *= 0.95f;
			}

		} else if (depth == CourtDepth.Serve) {
			depthZ = TennisLib.serviceLineDepth;

		} else if (depth == CourtDepth.Short) {
			depthZ = 0.8f * TennisLib.serviceLineDepth;
		} else {
			Debug.Log("Haven't implemented handling of " + depth);
			depthZ = 0;
		}
		
		//  center left right
		float positionX;
		if (x == CourtX.Left) {
			positionX = - TennisLib.halfCourtWidth;
		} else if (x == CourtX.Center) {
			positionX = 0;
		} else if (x == CourtX.Right) {
			positionX = TennisLib.halfCourtWidth;
		} else if (x == CourtX.ServeRight || x == CourtX.ServeLeft) {
			if (x == CourtX.ServeRight) {
				positionX = 0.5f * TennisLib.halfCourtWidth;
			} else {
				positionX = - 0.5f * TennisLib.halfCourtWidth;
			}
		} else {
			Debug.Log("Haven't implemented handling of " + x);
			positionX = 0;
		}
		
		target = new Vector3(positionX, 0, depthZ);
		
		//  randomify
		
		Stats stats = characterWhoWillHit.GetStats();
		
		//  allowed wildness
		float wildness = 1 - stats.accuracy;

		// Serves halve the wildness, and Center aims halve the x range.
		if (depth == CourtDepth.Serve) {
			wildness *= 0.5f;
		}
		float randomRangeX = stats.maxShotRangeX * wildness;
		if (x == CourtX.Center) {
			randomRangeX *= 0.5f;
		}
		float randomRangeZ = stats.maxShotRangeZ * wildness;
		
		//  risk aversion
		float riskTolerance = 1 - stats.risk;
		
		// The random window has width randomRangeX and its start moves by riskTolerance. Aiming
		// Left with risk 0 and range 2 gives x between -halfCourtWidth+2 and -halfCourtWidth+4.
		int xDirection = (x == CourtX.Left) ? 1 : -1;
		if (x == CourtX.Center) { xDirection *= (Random.Range(0, 2) == 0 ? -1 : 1); }
		float xLowerBound = target.x + (xDirection * riskTolerance * randomRangeX);
		target.x = Random.Range(xLowerBound, xLowerBound + randomRangeX);
		
		// With risk 0 the z window lies fully short of the aimed depth. With risk 1 it lies fully
		// beyond it.
		float zLowerBound = target.z - (riskTolerance * randomRangeZ);
		target.z = Random.Range(zLowerBound, zLowerBound + randomRangeZ);
		
		//  expect not to go past my own net.
		if (target.z < 0) {
			target.z = 0;
		}
		
		if (type == ShotType.LineDrive) {
			// Line drives ignore the computed depth and always target z 20.
			target.z = 20;
		}

		//  Avoid super netball smashes.
		if (type == ShotType.Smash && target.z > TennisLib.courtDepth * 0.75) {
			target.z -= 3;
		}
		
		return target;
	}
	
	public float MaxHitSpeed(Stats stats) {
		return stats.maxHitSpeed * (isSurge ? stats.surgeFactor : 1);
	}
	
	//  -1 indicates treat it specially and come as close to the top of the
	//  net as it can.
	public float ExtraNetClearance(Stats stats) {
		if (type == ShotType.NetBall) {
			return -1;
		}
		return stats.extraNetClearance;
	}
	
	public override string ToString() {
		return "<" + depth + ", " + x + ", " + type + ">";
	}
}
