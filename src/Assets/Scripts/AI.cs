/*
 * Decides, for one player, where to meet an incoming ball, which shot to play and where to move
 * afterwards. CalcIntercepts must run before PickIntercept: it refills the intercepts array
 * through Intercept's static inputs, which each AI overwrites in turn, and the pick reads that
 * array. The pick is kept in lastChosenIntercept and is a slot of that same array, so the next
 * calculation changes it in place. BattleAgainstNonServer chains NextHit and ComputeNextIntercept
 * into an offline rally.
 */
using UnityEngine;


public class AI {

	public Character character;
	public Who who;
	public bool isHuman;
	/// <summary>
	/// Null after a hit that is not sensible.
	/// </summary>
	Intercept lastChosenIntercept;
	
	public Intercept[] intercepts;

	public AI(Character _char, bool isTop) {
		character = _char;
		who = TennisLib.WhoGivenIsTop(isTop);
		isHuman = _char is Human;
		intercepts = Intercept.MakeInterceptsArray();
	}
	
	public PlayerController PC() {
		Game game = TennisLib.GameManager().GetGame();
		return (who == Who.Top) ? game.topPC : game.botPC;
	}

	public PlayerController OtherPC() {
		Game game = TennisLib.GameManager().GetGame();
		return (who == Who.Top) ? game.botPC : game.topPC;
	}
	
	public override string ToString() {
		return "<AI: " + character + ">";
	}
	
	/// <summary>
	/// A null result means there is no intercept, and BattleAgainstNonServer ends the rally on it.
	/// </summary>
	public Intercept ComputeNextIntercept(Hit incomingHit, Vector3 receiverAbsPos) {
		if (incomingHit.IsSensible()) {
			CalcIntercepts(incomingHit, receiverAbsPos);
			PickIntercept(incomingHit);
			TennisLib.GameManager().LogAI("intercept", "Chose intercept " + lastChosenIntercept.type + " for " + character + ".");
		} else {
			lastChosenIntercept = null;
		}
		return lastChosenIntercept;
	}
	
	/// <summary>
	/// Each step may replace the one before. It takes Apex2 if that is near enough the net,
	/// otherwise a point near the player's current depth. It switches to ClosestLegal if reaching
	/// the ball needs over 95% of the time left. Any lob overrides all of that. A null or illegal
	/// choice falls back to ClosestLegal, and a ball that is too high is met later.
	/// </summary>
	public void PickIntercept(Hit incomingHit) {
		PlayerController incomingPC = PC();
		if (intercepts[(int)IT.Apex2].position.z >= TennisLib.furthestBackForHumanThatIsComfortable) {
			//  Very close to the net.  Use that.
			lastChosenIntercept = intercepts[(int)IT.Apex2];
		} else {
			lastChosenIntercept = Intercept.FindCloseToZIntercept(incomingHit, incomingPC.RelativePosition().z, intercepts);
		}
		if (lastChosenIntercept.timeFraction > 0.95) {
			lastChosenIntercept = intercepts[(int)IT.ClosestLegal];
		}
		if (incomingHit.IsLob()) {
			PC().netState = NetState.Normal;
			
			if (isHuman) {
				TennisLib.HUDManager().updateNetButton();
			}

			// A smashSurge above 0.4 meets the lob before the bounce, 0 or less meets it after the
			// bounce, and a value in between (say 0.2) flips a coin.
			bool preferToHitAfterBounce = true;
			if (character.GetStats().smashSurge > 0.4) {
				preferToHitAfterBounce = false;
			} else if (character.GetStats().smashSurge > 0) {
				preferToHitAfterBounce = TennisLib.Flip(0.5f);  //  50/50
			}
			lastChosenIntercept = Intercept.FindLobIntercept(incomingHit, preferToHitAfterBounce, intercepts);
		}
		
		// in case any of the above didn't give something satisfactory:
		if (lastChosenIntercept == null || ! lastChosenIntercept.isLegal) {
			lastChosenIntercept = intercepts[(int)IT.ClosestLegal];
		}

		// Moves the contact later in 0.1 steps, for at most 10 steps, until the ball is within
		// reach.
		if (lastChosenIntercept.position.y > TennisLib.maxReachHeight) {
			lastChosenIntercept = Intercept.FindAdjustedInterceptSoNotTooHigh(lastChosenIntercept, intercepts);			
		}
	}
	
	public Intercept LastChosenIntercept() { return lastChosenIntercept; }
	
	/// <summary>
	/// Hit 0 uses the first serve strategy, hits 1 and 2 use firstShotStrategy when it is set, and
	/// later hits ask the motivation. The surge check comes before the speed is read, because
	/// MaxHitSpeed applies surgeFactor only when isSurge is set.
	/// </summary>
	public Hit NextHit(int totalNumHitsInRallyUpToNow, bool wasPrevALob, Intercept expectedIntercept, Intercept[] allIntercepts) {
		Stats stats = character.GetStats();
		
		ShotStrategy strategy;
		if (totalNumHitsInRallyUpToNow == 0) {
			strategy = stats.serveShotStrategies[0];
		} else if (stats.firstShotStrategy != null && (totalNumHitsInRallyUpToNow == 1 || totalNumHitsInRallyUpToNow == 2)) {
			strategy = stats.firstShotStrategy;
		} else {
			strategy = stats.motivation.ChooseShotStrategy(stats);
		}
		
		Shot shot = strategy.GenerateShot(stats, OtherPC());		
		AdjustShotForSurgeMaybe(shot, totalNumHitsInRallyUpToNow, wasPrevALob, expectedIntercept, allIntercepts);
		
		Vector3 target = shot.GenerateTarget(character);
		target = TrigLib.HitRangeAdjustment(shot.MaxHitSpeed(stats), target);
		TennisLib.GameManager().LogAI("shot", character + " chose shot strategy " + strategy + " => " + shot + "--" + target);

		Hit hit = new Hit(target,
		                  who,
		                  totalNumHitsInRallyUpToNow == 0,
		                  shot.MaxHitSpeed(stats),
		                  stats.maxAngle,
		                  shot.ExtraNetClearance(stats),
		                  shot.type,
		                  false);
		if (shot.type == ShotType.LineDrive) {
			hit.isMaxSpeedSoftLimit = true;
		}
		
		return hit;
	}
	
	/// <summary>
	/// A serve rolls only serveSurge. Otherwise a null expected intercept leaves the shot
	/// unchanged. A baseline surge needs a deep shot met behind three quarters of the court depth,
	/// below 1.5 high and not loblike. A smash surge needs a loblike ball above 2 and also turns
	/// the shot into a Smash.
	/// </summary>
	public void AdjustShotForSurgeMaybe(Shot shot, int totalNumHitsInRallyUpToNow, bool isIncomingALob, Intercept expectedIntercept, Intercept[] allIntercepts) {
		Stats stats = character.GetStats();
		
		if (totalNumHitsInRallyUpToNow == 0) {
			// serve
			if (TennisLib.Flip(stats.serveSurge)) {
				shot.isSurge = true;
			}
		} else  {
			if (expectedIntercept == null) {
				return;
			}
			
			// Loblike means the planned contact comes before the first bounce.
			bool wasLoblike = expectedIntercept.ballTime < allIntercepts[(int)IT.Bounce1].ballTime;
			
			if (shot.depth == CourtDepth.Deep
				&& expectedIntercept.position.z < - TennisLib.courtDepth * 0.75
				&& expectedIntercept.position.y < 1.5f
				&& ! wasLoblike
				&& TennisLib.Flip(stats.baselineSurge)) {
				shot.isSurge = true;
			}
			if (wasLoblike && expectedIntercept.position.y > 2.0f && TennisLib.Flip(stats.smashSurge)) {
				shot.isSurge = true;
				shot.type = ShotType.Smash;
			}
		}
	}
	
	/// <summary>
	/// The net state is set first because GenerateRelPostShotPos reads it. The result blends toward
	/// the generated point by 1 - laziness, so a laziness of 0.25 moves 75% of the way there.
	/// </summary>
	public Vector3 NextPosRel(Vector3 yourRelPos, Hit yourHit, Hit opponentFutureResponseHit) {
		Stats stats = character.GetStats();
		
		MovementStrategy movementStrategy = stats.ChooseMovementStrategy();
		
		Game game = TennisLib.GameManager().GetGame();
		Character other = TennisLib.OtherWho(who) == Who.Top ? game.topPC.ai.character : game.botPC.ai.character;
		
		if (! isHuman) {
			PC().netState = movementStrategy.NetStateAfterYouHit(stats, PC().netState, yourRelPos, OtherPC());
		}
		
		Vector3 generatedPos = movementStrategy.GenerateRelPostShotPos(stats, yourRelPos, opponentFutureResponseHit, other.Level() - character.Level(), PC().netState);
		return Vector3.Lerp(yourRelPos, generatedPos, 1 - stats.laziness);
	}
	
	/// <summary>
	/// hits.Count doubles as the rally count, so hit 0 is a serve. The loop stops when there is no
	/// intercept or after 21 hits, and it returns an empty FullScore.
	/// </summary>
	public FullScore BattleAgainstNonServer(AI opponent) {
		Vector3 oldTargetRelAbs = new Vector3(2, 3, -9);
		
		Vector3 expectedReceiverPosRelativeAbs = new Vector3(0, 0, 11);

		AI hitter = this;
		AI receiver = opponent;

		Who hittingWho = who;
		
		int count = 0;
		System.Collections.Generic.List<Hit> hits = new System.Collections.Generic.List<Hit>();
		while (true) {
			Hit hit = hitter.NextHit(hits.Count, false, null, null);
			hits.Add(hit);
			Debug.Log("Hit by " + hitter + " is " + hit);
			
			Ball.UpdateTrajectoryInHitAndGenVelocity(hit, oldTargetRelAbs);
			Intercept intercept = receiver.ComputeNextIntercept(hit, expectedReceiverPosRelativeAbs);
			if (intercept == null) {
				Debug.Log("No intercept: the rally is over. Stopping.");
				break;
			}
			Debug.Log("time fraction is " + intercept.timeFraction);
			
			Who receivingWho = TennisLib.OtherWho(hittingWho);
			
			// The contact point, made absolute, becomes the start of the next hit's trajectory.
			oldTargetRelAbs = TennisLib.SwapRelativeGlobal(intercept.position, receivingWho);
			
			Vector3 opponentFutureResponseHitRelAbs = TennisLib.SwapRelativeGlobal(receiver.NextPosRel(intercept.position, hit, null), receivingWho);
			Debug.Log("Ball is intercepted at " + oldTargetRelAbs + " (intercept=" + intercept + ")");
		
			//  Swap objects
			hitter = (hitter == this) ? opponent : this;
			receiver = (receiver == this) ? opponent : this;
			
			hittingWho = receivingWho;
			expectedReceiverPosRelativeAbs = opponentFutureResponseHitRelAbs;
			++count;
			if (count > 20) {
				Debug.Log("Took more than 20 shots. Stopping.");
				break;
			}
		}
		return new FullScore();
	}
	
	/// <summary>
	/// ChangeInterceptInputs must run first, because CalcInterceptsArray reads the statics it sets.
	/// </summary>
	public void CalcIntercepts(Hit hit, Vector3 receiverAbsPos) {
		Intercept.ChangeInterceptInputs(hit, receiverAbsPos, PC());
		Intercept.CalcInterceptsArray(intercepts);
	}
	
}
