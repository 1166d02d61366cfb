using UnityEngine;

/// <summary>
/// A candidate point where the receiver could meet the ball, with its timing, the distance to run
/// and whether it is legal.
/// </summary>
public class Intercept {
	//  position is relative to the court center.
	// if the hit is Top->Bottom, for example, the position x and z are flipped
	// according to the receiver's location.
	public Vector3 position;

	//  ballTime is the time since the ball was hit.
	//  clockTime is the point in time in the game: the hit time plus ballTime.
	public float clockTime;
	public float ballTime;

	public IT type;
	public bool isLegal;
	public float playerDistance;  //  distance till contact
	public float timeFraction;  //  fraction of the available time needed to reach the ball.
	
	/// <summary>
	/// Static inputs set by ChangeInterceptInputs and read by every calculation, so only one
	/// computation can be in progress at a time.
	/// </summary>
	private static Hit hit;
	private static Vector2 playerRelPositionXZ;
	private static Vector2 ballRelPositionXZ;
	private static PlayerController playerController;
	
	public Intercept() {}
	
	//  call this first.
	//  you should pass a ball that is moving meaningfully thereafter.
	public static void ChangeInterceptInputs(Hit hit_, Vector3 playerAbsPosition, PlayerController playerController_) {
		hit = hit_;
		playerController = playerController_;
		
		//  "rel" in the name means the x,z system (probably x, depth) relative to the center.
		playerRelPositionXZ.x = playerAbsPosition.x;
		ballRelPositionXZ.x = hit_.BallStartAbsXZ().x;
		// For the top player z is negated so both sides use the same receiver-relative sign.
		if (playerController.isTop) {
			playerRelPositionXZ.y = - playerAbsPosition.z;
			ballRelPositionXZ.y = - hit_.BallStartAbsXZ().y;
		} else {
			playerRelPositionXZ.y = playerAbsPosition.z;
			ballRelPositionXZ.y = hit_.BallStartAbsXZ().y;
		}
	}
	
	public static Intercept[] MakeInterceptsArray() {
		// Indexing by (int)IT assumes the IT values run 0 to 10.
		Intercept[] intercepts = new Intercept[11];
		
		int i;
		for (i = 0; i < 11; i++) {
			intercepts[i] = new Intercept();
			intercepts[i].type = (IT)i;
		}
		return intercepts;
	}
	
	//  call this second.
	public static void CalcInterceptsArray(Intercept[] intercepts) {
		// Order matters. The 30% and 70% slots read NetCross and BaseLine, and ClosestLegal reads
		// Closest and Bounce2.
		intercepts[(int)IT.NetCross].ballTime = hit.WhenCrossesNet();
		intercepts[(int)IT.NetCross].CalcStateFromTime(intercepts);
		
		intercepts[(int)IT.Bounce1].ballTime = hit.bounce1Time;
		intercepts[(int)IT.Bounce1].CalcStateFromTime(intercepts);
		
		intercepts[(int)IT.Bounce2].ballTime = hit.bounce2Time;
		intercepts[(int)IT.Bounce2].CalcStateFromTime(intercepts);
		
		intercepts[(int)IT.Apex1].ballTime = hit.apex1Time;
		intercepts[(int)IT.Apex1].CalcStateFromTime(intercepts);
		
		intercepts[(int)IT.Apex2].ballTime = hit.apex2Time;
		intercepts[(int)IT.Apex2].CalcStateFromTime(intercepts);
		
		intercepts[(int)IT.BaseLine].ballTime = hit.TimeTillBallAtRelativeZ(-14);
		intercepts[(int)IT.BaseLine].CalcStateFromTime(intercepts);
		
		intercepts[(int)IT.Fraction30PercentIn].ballTime = TimeAtFractionalPositionFromNetToBaseline(0.3f, intercepts);
		intercepts[(int)IT.Fraction30PercentIn].CalcStateFromTime(intercepts);
		
		intercepts[(int)IT.Fraction70PercentIn].ballTime = TimeAtFractionalPositionFromNetToBaseline(0.7f, intercepts);
		intercepts[(int)IT.Fraction70PercentIn].CalcStateFromTime(intercepts);
		
		intercepts[(int)IT.Closest].ballTime = TimeBallIsClosestToPlayerLocation(hit);
		intercepts[(int)IT.Closest].CalcStateFromTime(intercepts);

		// If Closest is illegal only because it is too near the second bounce, move it to 0.21s
		// before Bounce2, just inside the 0.2s margin. Otherwise keep the illegal time.
		if (intercepts[(int)IT.Closest].isLegal) {
			intercepts[(int)IT.ClosestLegal].ballTime = intercepts[(int)IT.Closest].ballTime;
		} else if (intercepts[(int)IT.Closest].ballTime > intercepts[(int)IT.Bounce2].ballTime - 0.2f) {
			intercepts[(int)IT.ClosestLegal].ballTime = intercepts[(int)IT.Bounce2].ballTime - 0.21f;
		} else {
			Debug.Log("CalcInterceptsArray trying to find ClosestLegal, baffled what to do");
			intercepts[(int)IT.ClosestLegal].ballTime = intercepts[(int)IT.Closest].ballTime;
		}
				
		intercepts[(int)IT.ClosestLegal].CalcStateFromTime(intercepts);
	}
		
	/// <summary>
	/// ballTime must already be set. Every other field is derived from it.
	/// </summary>
	private void CalcStateFromTime(Intercept[] intercepts) {
		clockTime = hit.hitTime + ballTime;

		position = hit.PosRelReceiverAtTime(ballTime);
		
		playerDistance = PlayerDistance(ballTime);
		timeFraction = FractionOfAvailableTimeThatIsNeeded(playerDistance, hit.isServe);
		
		//  ball has to be caught a few tenths of a second before the second bounce,
		//  after it crosses the net, and inside the fence.
		isLegal = ballTime < hit.bounce2Time - 0.2;
		isLegal = isLegal && ballTime >= hit.WhenCrossesNet();
		isLegal = isLegal && TennisLib.IsInsideFence(position);
	}
	
	/// <summary>
	/// Scans z in 0.2 steps toward -serviceLineDepth. After the bounce it starts at -(courtDepth+3)
	/// and moves forward, before the bounce it starts at -(serviceLineDepth/2) and moves back.
	/// Returns the shared AfterLobReceived slot.
	/// </summary>
	public static Intercept FindLobIntercept(Hit incomingHit, bool preferToHitAfterBounce, Intercept[] intercepts) {
		float furthestBackAfterBounce = -1 * (TennisLib.courtDepth + 3);   // probably a little out.  but maybe since it's a lob.
		float furthestBackBeforeBounce = -1 * (TennisLib.serviceLineDepth / 2);
		
		float startZ = preferToHitAfterBounce ? furthestBackAfterBounce : furthestBackBeforeBounce;
		float endZ = -1 * TennisLib.serviceLineDepth;
		
		Intercept chosenIntercept = intercepts[(int)IT.AfterLobReceived];
		float testTime = 0;
		float playerDist;
		float fractionOfAvailableTimeThatIsNeeded;
		bool canReach = false;

		// If the start is already past the end, no step runs and the fallback depth is used.
		while (preferToHitAfterBounce ? (startZ < endZ) : (startZ > endZ)) {
			testTime = incomingHit.TimeTillBallAtRelativeZ(startZ);
			chosenIntercept.ballTime = testTime;
			playerDist = chosenIntercept.PlayerDistance(testTime);
			fractionOfAvailableTimeThatIsNeeded = chosenIntercept.FractionOfAvailableTimeThatIsNeeded(playerDist, incomingHit.isServe);
			// Below 1 means the player arrives before the ball does.
			if (fractionOfAvailableTimeThatIsNeeded < 1) {  //  player has time to get there.
				canReach = true;
				break;
			}
			if (preferToHitAfterBounce) {
				startZ += 0.2f;
			} else {
				startZ -= 0.2f;
			}
		}
		if (canReach) {
			chosenIntercept.ballTime = testTime;
			
		} else if (preferToHitAfterBounce) {
			chosenIntercept.ballTime = incomingHit.TimeTillBallAtRelativeZ(TennisLib.courtDepth * -1);
		} else {
			chosenIntercept.ballTime = incomingHit.TimeTillBallAtRelativeZ(TennisLib.serviceLineDepth * -1);
		}
		
		chosenIntercept.CalcStateFromTime(intercepts);
		
		return chosenIntercept;
	}
	
	/// <summary>
	/// Defaults to 1.2 times the first bounce time. If the ball reaches the player's z between
	/// bounces, use that time when the bounce is at least 1.75 away. Otherwise step back to keep a
	/// 1.75 gap: relZ -10 with a bounce at -9 gives -10.75, but never behind
	/// furthestBackForHumanThatIsComfortable.
	/// </summary>
	public static Intercept FindCloseToZIntercept(Hit incomingHit, float relZ, Intercept[] intercepts) {
		
		float firstBounceTime = intercepts[(int)IT.Bounce1].ballTime;
		float secondBounceTime = intercepts[(int)IT.Bounce2].ballTime;
		float timeWhenAtPlayerZ = incomingHit.TimeTillBallAtRelativeZ(relZ);
		float chosenTime;
		
		float firstBounceZ = incomingHit.PosRelReceiverAtTime(firstBounceTime).z;
		float comfortableRunningDistance = 1.75f;
		float bounceToPlayerDistance = Mathf.Abs(firstBounceZ - relZ);
		
		Intercept defaultIntercept = intercepts[(int)IT.Bounce1];
		
		chosenTime = defaultIntercept.ballTime * 1.2f;
		if (timeWhenAtPlayerZ > firstBounceTime && timeWhenAtPlayerZ < secondBounceTime) {
			if (bounceToPlayerDistance >= comfortableRunningDistance) {
				chosenTime = timeWhenAtPlayerZ;
			} else {
				float newTargetZ = Mathf.Max(relZ - (comfortableRunningDistance - bounceToPlayerDistance), TennisLib.furthestBackForHumanThatIsComfortable);
				chosenTime = incomingHit.TimeTillBallAtRelativeZ(newTargetZ);
			}
		}

		// This slot is also used by FindLobIntercept and FindAdjustedInterceptSoNotTooHigh.
		Intercept retIntercept = intercepts[(int)IT.AfterLobReceived];  //  an awkward name for a shortcut.
		retIntercept.ballTime = chosenTime;

		retIntercept.CalcStateFromTime(intercepts);
		
		return retIntercept;
	}
	
	public static Intercept FindAdjustedInterceptSoNotTooHigh(Intercept tooHighIntercept, Intercept[] intercepts) {
		Intercept newIntercept = intercepts[(int)IT.AfterLobReceived];

		newIntercept.ballTime = tooHighIntercept.ballTime;
		float yPos = hit.PosRelReceiverAtTime(newIntercept.ballTime).y;
		int count = 0;
		// At most 10 steps of 0.1s, so up to 1s later. The ball may still be too high afterwards.
		while (yPos > TennisLib.maxReachHeight) {
			++count;
			if (count > 10) { break; }
			newIntercept.ballTime += 0.1f;  //  too high?  try a little later
			yPos = hit.PosRelReceiverAtTime(newIntercept.ballTime).y;
		}
		newIntercept.CalcStateFromTime(intercepts);
		return newIntercept;
	}	
	
	//  distance the player has to cover so the racket meets the ball
	//  at the given time.

	private float PlayerDistance(float time_) {
		Vector3 pos = hit.PosRelReceiverAtTime(time_);
		Vector2 posXZ;
		posXZ.y = pos.z;
		
		//  Because the ball can travel through the user, finding the center of the user
		//  isn't great.  Change so finding a point on the user's racket is where
		//  the ball is.  Racket is 1 meter high, a foot or so above the current
		//  player position - but the ball information here comes in sometimes
		//  below the ground even, because it comes in after the bounce.
		
		//  Really finding a good interception point would be terrible - you'd have to
		//  try all points.  So just assume the ball is in between the max and min, and
		//  find a good point for racket location.
		
		float racketPlayerDist = playerController.player.FeetRacketDistanceForBallHeight(pos.y);
		
		// Offsets x by the racket reach so the racket, not the feet, meets the ball.
		if (playerRelPositionXZ.x < pos.x) {
			posXZ.x = pos.x - racketPlayerDist;
		} else {
			posXZ.x = pos.x + racketPlayerDist;
		}
		return Vector2.Distance(posXZ, playerRelPositionXZ);
	}

	// returns fraction of the time that is left that is needed to get to the ball
	
	private float FractionOfAvailableTimeThatIsNeeded(float distance, bool isServe) {
		float speed =  playerController.ai.character.GetStats().CurrentSpeedOverDistance(distance, isServe);
		float timeToRun = distance / speed;
		// A ballTime of 0 gives infinity, or NaN when the distance is also 0.
		return timeToRun / ballTime;
	}
	
	/// <summary>
	/// Interpolates in time, not distance. With net 0.5s, baseline 1.5s and fraction 0.3, the
	/// result is 0.8s.
	/// </summary>
	private static float TimeAtFractionalPositionFromNetToBaseline(float fraction, Intercept[] intercepts) {
		float startTime = intercepts[(int)IT.NetCross].ballTime; //  beginning at net
		return startTime + (fraction * (intercepts[(int)IT.BaseLine].ballTime - startTime));
	}
	
	private static float TimeBallIsClosestToPlayerLocation(Hit hit) {
		Vector2 playerRelPosition = playerRelPositionXZ;

		if (hit.toWho == Who.Top) {
			//  position y negative so absolute, not rel.
			playerRelPosition.y = - 1 * playerRelPosition.y;
		}
		
		return hit.TimeWhenBallPassesClosestToXZAbs(playerRelPosition.x, playerRelPosition.y);
	}

	public override string ToString() {
		return "IT:" + type + " legal " + isLegal + " time " + ballTime + " " + position + " d " + playerDistance + " tf " + timeFraction;
	}

}
