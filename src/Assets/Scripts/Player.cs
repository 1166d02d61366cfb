using UnityEngine;
using System;
using System.Collections;
using Holoville.HOTween;
using Holoville.HOTween.Core;
using Holoville.HOTween.Plugins.Core;
using Holoville.HOTween.Plugins;

// main class for controlling character behavior
// on the tour, each character only talks to OWN Player
// Player gets police reports (tells) (on incoming shots and the opponents next move) from PlayerController
// and uses that info to move the Character around

public class Player : MonoBehaviour
{
	private enum SwingState {
		Wait,
		Back,
		Swing,
		Hit,
		Thru,
		ThruWait,
		ReturnWait
	};
	
	/// <summary>
	/// Swing angles are degrees for swingThroughAngle, which RotateRacket feeds to
	/// Transform.Rotate: BackA is the backswing, ThruA the follow-through and WaitA the rest pose.
	/// </summary>
	[HideInInspector]
	private float WaitA = 20f;
	[HideInInspector]
	private float BackA = -75f;
	[HideInInspector]
	private float HitA = 10f;
	[HideInInspector]
	private float ThruA = 75f;
	//times in seconds for backswing, swing and thru (thru is time ball must be within-- only for END of thru)
	[HideInInspector]
	private float BackT = .9f;
	[HideInInspector]
	private float SwingT = .15f;
	[HideInInspector]
	private float ThruT = .4f;
	private float HitT;
	
	public GameObject racket;
	public Transform racketTransform; // need to cache the transform reference for smooth update
    public GameObject feetTargetObj;
    public Transform feetTargetTransform; // need to cache the transform reference for smooth update
    public Vector3 racketTargetAbs;
    public Transform racketCenterTransform;
    private Vector3 feetTarget;
	private bool shouldSwing = true;
    public PlayerController playerController;
    public Who who;
    private float hitTime; // the time at which the most recent hit happened
    public float swingTime; // the time for a complete backswing-acceleration-swingthrough
    private float maxReach = 1.62f;
    private float shoulderElevationAngle; // positive = up. negative = down
    public float swingThroughAngle;
    public float swingThroughAngleTarget;
    /// <summary>
    /// Clamp limits for ShoulderElevationAngle, in radians (about ±125 degrees).
    /// </summary>
    private float maxShoulderElevationAngle = 2.1816616f;
    private float minShoulderElevationAngle = -2.1816616f;
    private float shoulderHeight;
    private SwingState swingState;
    private SwingState prevSwingState;
    private float swingFraction; // 0 = min angle, 1 = max angle
    public bool serveWhenAtTarget;
	
    private Tweener swingBackTween;
    private Sequence swingHitTween;
    private Rally rally;
    // since the ball is actually quite large (10cm radius?), we give ourselves a little
    // wiggle room when determining if the ball is exactly within the hit reach of the racket
    // for the purposes of determining if a hit will occur
    // same deal with matching forehand/backhand with the intercept you computed
	
	// when you're looking at determining if the ball is in the hit zone,
	// if you use spheres to do this, the volume you're checking grows geometricly
	// with the box check, growth is linear
    // in both cases, you should use something to make sure you're not constantly testing
    // the DistanceBallHit function, which is pretty slow
    private float hitZoneDistance;
    private float hitZoneEnterTime;
    private float hitZoneExitTime;
    
    private Tweener moveTween;
    private bool isForehand = true;
	
	private Ball ball;
	private Hit lastHit;
	
	private bool showedMarker;
	
	// Use this for initialization
	void Start ()
	{
		ball = TennisLib.Ball();
		racketTransform = racket.transform;
        // Heights passed to HeightAboveShoulderForBallHeight are measured from this starting
        // racket height.
        shoulderHeight = racketTransform.localPosition.y;
        // -π/2 is what ShoulderElevationAngle returns for a target exactly at shoulder height.
        shoulderElevationAngle = -1 * Mathf.PI / 2f;
        prevSwingState = swingState;
		swingFraction = 0.0f;
		
	}
	
	// Update is called once per frame
	void Update ()
	{
        // Recorded before the rally check, so it stays current even on frames with no rally.
        prevSwingState = swingState;
        if (rally == null) {
            return;
        }
        
        // Hit-zone timestamps are only updated here for the bottom player.
        if (who == Who.Bottom) {
            CheckHitZoneBox();
        }
        
        PlayerControllerUpdate();
        
        Move();
		UpdateSwing();
        RotateRacket();
        
        // CoroutineServe sets this flag again when the player is not at the target yet, so a new
        // attempt starts every frame until the serve goes. It clears the flag before its first
        // yield, so only one serving copy runs.
        if (serveWhenAtTarget) {
            StartCoroutine(CoroutineServe());
        }
		
	}
    
    // findsout if its your time to hit the ball
    private void PlayerControllerUpdate() {
        
        if (rally.IsMyTurnToHit(playerController)){
            lastHit = playerController.MaybeHitBall();
            if (lastHit != null) {
                hitTime = Time.time;
				showedMarker = false;
            }
        }
        
    }

    // moves the feet of the player
    public void Move()
    {
        // This only re-pins the target marker; the body is moved by moveTween in
        // ChangeFeetTargetAbs.
        feetTargetTransform.position = feetTarget;
    }
    
    // changes the rotation of the racket for it's given shoulder elevation angle
    public void RotateRacket() {
        // Reset each frame so rotations don't pile up; elevation about z comes first, then the
        // swing about x, then an optional half turn about the up axis.
        racketTransform.rotation = Quaternion.identity;
        racketTransform.Rotate(0, 0, Mathf.Rad2Deg * shoulderElevationAngle);
        
        // Top forehand and bottom backhand get the half turn, which mirrors the racket to the
        // other side of the body.
        if (playerController.isTop) {
            if (isForehand) {
                racketTransform.Rotate(swingThroughAngle, 0, 0);
                racketTransform.RotateAround(Vector3.up, Mathf.PI * 1);
            }
            else {
                racketTransform.Rotate(-1 * swingThroughAngle, 0, 0);
            }
        }
        else {
            if (isForehand) {
                racketTransform.Rotate(swingThroughAngle, 0, 0);
            }
            else {
                racketTransform.Rotate(-1 * swingThroughAngle, 0, 0);
                racketTransform.RotateAround(Vector3.up, Mathf.PI * 1);
            }
        }
    }
    
    // uses the timing mechanism that holds swing frames and checks
    // the players state and the state of the environment to
    // trigger swing animations
    // currently uses time settings for controlling swing frame
    public void UpdateSwing()
    {
		// The bottom player's racket angle is never animated by this timing logic.
		if (who == Who.Bottom) {
			return;
		}
    	// False after the opponent hits a fireball (see OpponentDidHit), so the racket stays still
    	// for that shot.
    	if (!shouldSwing) {
			return;
		}
    	
    	float timeToRacket = ball.TimeWillReachNearPosition(racketTargetAbs); //time for ball to reach racket area
		if (swingState == SwingState.Wait) {
    		// Backswing starts only when the ball is coming this way, is within BackT (0.9s) and
    		// has bounced fewer than twice. It takes 65% of the remaining time, e.g. 0.8s away
    		// gives a 0.52s backswing.
    		if (ball.IsMovingTowards(this.transform) && timeToRacket <= BackT && ball.BounceCount()<2) {
				swingState = SwingState.Back;
				swingBackTween = HOTween.To(this, timeToRacket*.65f, new TweenParms().Prop("swingThroughAngle", BackA).Ease(EaseType.EaseInOutQuad));
			}
		}
		else if (swingState == SwingState.Back) {
    		
            // racket is in back swing position. wait until the ball is within range
            // make sure that the ball is actually travelling in this direction
            // if it is, swing when its within swing range
    		if (ball.IsMovingTowards(this.transform) && timeToRacket <= SwingT) {
    			// swing!
    			swingState = SwingState.Swing;
    			
    			// Both tweens are killed first so no older tween keeps driving swingThroughAngle
    			// against the new one.
    			if (swingBackTween != null) {
    				swingBackTween.Kill();
    			}
    			if (swingHitTween != null) {
    				swingHitTween.Kill();
    			} 
    			
    			// The forward swing takes twice the remaining time, so contact comes halfway
    			// through it. From BackA (-75) to ThruA (75), EaseInOutQuad is at 0 degrees at
    			// that point. It then holds 0.2s and returns to WaitA over 0.7s.
    			Tweener forwardTween = HOTween.To(this, timeToRacket*2 , new TweenParms().Prop("swingThroughAngle", ThruA).Ease(EaseType.EaseInOutQuad));
				Tweener backTween = HOTween.To(this, 0.7f, new TweenParms().Prop("swingThroughAngle", WaitA).Ease(EaseType.EaseInOutQuad));
		      	swingHitTween = new Sequence(new SequenceParms());
		      	swingHitTween.Append(forwardTween);
		      	swingHitTween.AppendInterval(0.2f);
		      	swingHitTween.Append(backTween);
		      	swingHitTween.Play();
    		}
    	}
    	else if (swingState == SwingState.Swing) {
            
            // racket is in swing position. wait until it finishes the swing
            // if the human player continues past the swing frame
            // switch the animation to backswing so they have to repeat the
            // swing gesture in order to liven up the animation
            if (!playerController.HasAIControls() && ! TennisLib.TouchSwingMan().HasMovingFinger()) {
                swingState = SwingState.Back;
            }
            
        }
        else if (swingState == SwingState.Thru) {
    		// The follow-through ends only once the ball is more than ThruT (0.4s) from the
    		// racket.
    		if (timeToRacket > ThruT) {
    			//follow through was successful. go back to wait for next stroke
    			swingState = SwingState.Wait;
    		}
    	}
    	else if (swingState == SwingState.ThruWait) {
    		
    	}
    	
    }
    
    /// <summary>
    /// Linear interpolation clamped at both ends, e.g. 0 to 90 between times 1 and 3 gives 45 at
    /// time 2. When time1 equals time2 one of the early returns always applies, so there is no
    /// division by zero.
    /// </summary>
    public float SwingAngleInRange(float angle1, float angle2, float time1, float time2, float time) {
        if (time <= time1) {
            return angle1;
        }
        if (time >= time2) {
            return angle2;
        }
        float dt = (time - time1) / (time2 - time1);
        return angle1 + (angle2 - angle1) * dt;
    }

    public void ChangeFeetTargetAbs(Vector3 targetAbs, float howMuchTimeYouHave, Stats stats, bool isAtEndOfPoint, bool isServe) {
        feetTarget=targetAbs;
        feetTargetTransform.position = targetAbs;

        // Run duration is distance over speed, e.g. 6 units at speed 5 is 1.2s. At the end of a
        // point top speed is used and 2.0s is assumed to be available.
        float dist = Vector3.Distance(transform.position, targetAbs);
        float time;
        if (isAtEndOfPoint) {
            time = dist / stats.MaxSpeed();
            howMuchTimeYouHave = 2.0f;
        }
        else {
            time = dist / stats.CurrentSpeedOverDistance(dist, isServe);
        }

        float t = time;
        bool tight = false;
        bool mustHurry = false;

        float tightFactor = 1f;
        float spareTimeFactor = 0.8f;
        if (stats.isHuman && Bridge.HumanRunBoostLevel() > 0) {
            tightFactor = 0.9f;
        }

        // Slack is only spread out when an intercept was chosen; otherwise the raw run time is
        // used. With 2.0s available, 2.0*0.8 = 1.6 > 1.2, so the run is stretched to 1.6s (1.44s
        // with the human run boost).
        if (playerController.ai.LastChosenIntercept() != null) {
            if (howMuchTimeYouHave * spareTimeFactor > time) {
                t = tightFactor * howMuchTimeYouHave * spareTimeFactor;
            }
            else if (howMuchTimeYouHave > time) {
                tight = true;
            }
            else {
                mustHurry = true;
            }
            // Only the bottom player drives the camera hurry flag; PlayerController.YouDidHit
            // clears it.
            if (mustHurry && who == Who.Bottom) {
                TennisLib.CameraScript().playerIsInBigHurry = true;
                TennisLib.CameraScript().panRight = transform.position.x < targetAbs.x;
            }
        }
        
        // The old tween is killed so two tweens never drive the position at once.
        if (moveTween != null) {
            moveTween.Kill();
            moveTween = null;
        }
        if (mustHurry) {
            // EaseOutQuad starts at full speed, as a hurried run needs.
            moveTween = HOTween.To(transform, t, new TweenParms().Prop("position", targetAbs).Ease(EaseType.EaseOutQuad));
        }
        else if (tight) {
            moveTween = HOTween.To(transform, t, new TweenParms().Prop("position", targetAbs).Ease(EaseType.EaseInOutQuad));
        }
        else {
            moveTween = HOTween.To(transform, t, new TweenParms().Prop("position", targetAbs).Ease(EaseType.EaseInOutQuad));
        }

        // Energy drain uses the average speed of the run actually tweened, dist / t.
        stats.DepleteEnergyAfterRun(dist, dist / t);
    }
    
    public Vector3 GetFeetTargetAbs() {
        return this.feetTarget;
    }
    
    // properly adjusts for whether your shot is forehand or backhand
    // this is because your racket is always on the right side, unless you're lefty for top player
    // whcih will be dynamically enabled eventually
    // to do this we implement the target the AI said against the current X position
    // the furthest we can get from it gives us forehand or backhand, then we change your target long
    // enough to hit the ball and not get your racket there
    public void ChangedRacketTarget(Vector3 racketTargetRel, Stats stats, bool overrideForehand, bool overrideBackhand, bool isAtEndOfPoint, bool isServiceReceive) {
		// Racket target in court-relative space, where y is the real height above the ground.
		racketTargetAbs = TennisLib.SwapRelativeGlobal(racketTargetRel, who);
		
        Vector3 feetTargetRel;
        float targetShoulderElevationAngle = ShoulderElevationAngle(racketTargetAbs.y);
        // At the end of a point the arm pose is kept while the player walks to the serve or
        // receive spot.
        if (!isAtEndOfPoint) {
            this.shoulderElevationAngle = targetShoulderElevationAngle;
        }
        feetTargetRel = racketTargetRel;
        feetTargetRel.y = 0;
        // -MaxReach * sin(angle): at shoulder height (angle -π/2) this is the full reach, e.g.
        // 1.62 for the top player, and it shrinks above or below the shoulder.
        float feetRacketDistance = FeetRacketDistanceForShoulderElevationAngle(targetShoulderElevationAngle);
        if (overrideForehand) {
            isForehand = true;
        }
        else if (overrideBackhand) {
            isForehand = false;
        }
        else {
            // If the target is within reach sideways, pick the side whose feet spot is nearer the
            // current x. Otherwise it is a forehand when the target lies in +x of the player.
            Vector3 currentRelPos =  TennisLib.SwapRelativeGlobal(this.transform.position, playerController.isTop);
            if (Mathf.Abs(racketTargetRel.x - currentRelPos.x) < feetRacketDistance) {
                isForehand = Mathf.Abs(feetTargetRel.x - feetRacketDistance - currentRelPos.x) < Mathf.Abs(feetTargetRel.x + feetRacketDistance - currentRelPos.x); 
            }
            else {
                isForehand = currentRelPos.x < feetTargetRel.x;
            }
        }
        // Forehand puts the feet on the -x side of the racket target, backhand on the +x side.
        if (isForehand) { 
            feetTargetRel.x = feetTargetRel.x - feetRacketDistance;
        }
        else {
            feetTargetRel.x = feetTargetRel.x + feetRacketDistance;
        }
        feetTarget.y = 0;
        float howMuchTimeYouHave = 0.0f;
        if (playerController.ai.LastChosenIntercept() != null) {
            howMuchTimeYouHave = playerController.ai.LastChosenIntercept().ballTime;
        }
        ChangeFeetTargetAbs(TennisLib.SwapRelativeGlobal(feetTargetRel, playerController.isTop), howMuchTimeYouHave, stats, isAtEndOfPoint, isServiceReceive);
    }
    
    // targetRel = x and z are in court space, but y is the actual height off the ground of the target
    public void ChangedRacketTarget(Vector3 racketTargetRel, Stats stats, bool overrideForehand, bool overrideBackhand, bool isServiceReceive) {
        ChangedRacketTarget(racketTargetRel, stats, overrideForehand, overrideBackhand, false, isServiceReceive);
    }
    
    // used at the end of a point to walk over to the next serve/receive position after a short random delay
    public IEnumerator ChangedRacketTargetAtEndOfPoint(Vector3 racketTargetRel, Stats stats, bool overrideForehand, bool overrideBackhand) {
        // The walk to the next position starts after a random 0.6–0.7s pause.
        yield return new WaitForSeconds(UnityEngine.Random.Range(0.6f, 0.7f));
        ChangedRacketTarget(racketTargetRel, stats, overrideForehand, overrideBackhand, true, false);
    }
    
    public bool IsAtTarget() {
        // Within 5cm on x and z; height is ignored.
        return Mathf.Abs(transform.position.x - feetTargetTransform.position.x) < 0.05
            && Mathf.Abs(transform.position.z - feetTargetTransform.position.z) < 0.05;
    }
    
    public void OpponentDidHit(Hit hit) {
        this.swingState = SwingState.Wait;
        // Zero means "not set", so BallIsInHitZone is false until the new shot enters the zone.
        hitZoneEnterTime = 0.0f;
        hitZoneExitTime = 0.0f;
        
        // if its fireball then dont hit it
        shouldSwing = ! hit.isFireball;
    }
    
    public void YouDidHit(Hit hit) {
        this.swingState = SwingState.Thru;
    }
	
	public void RallyStarted() {
        BasicGameWithHuman game = (BasicGameWithHuman)TennisLib.GameManager().GetGame();
        // With no game state the players stay on court but the rally setup here is skipped.
        if (game == null || game.state == null) {
            return; // this is used for tutorial games when we want the players on the court but they shouldnt hit stuff =[
        }

        if (game.state.IsStartOfGame()) {
            playerController.ai.character.GetStats().RechargeEnergyAfterGame();
        }
        else {
            playerController.ai.character.GetStats().RechargeEnergyAfterPoint();
        }
        
        // The side whose turn it is (the server) starts in backswing; the receiver waits.
        if (Rally().IsMyTurnToHit(playerController)) {
            this.swingState = SwingState.Back;
        }
        else {
            this.swingState = SwingState.Wait;
            playerController.ai.character.GetStats().DecidePreventAceThisPoint();
        }
    }
    
    public IEnumerator CoroutineServe() {
        // The racket is pulled back and can't touch the ball until after the toss, so it can't hit
        // the ball while it is being placed.
        swingThroughAngle = BackA;
        ball.canCollideWithRacket = false;
        
		if (this.IsAtTarget() && TennisLib.CameraScript().flyInState == FlyInState.Done) {
			serveWhenAtTarget = false;
            // The top server pauses 0.5s plus 0.1s before tossing.
            if (playerController.isTop) {
    		    yield return new WaitForSeconds(0.5f);
            }
			
			if (playerController.isTop) {
				if (swingHitTween != null) {
					swingHitTween.Kill();
				}
				swingThroughAngle = BackA;
				yield return new WaitForSeconds(0.1f);
				
			}
			
            ball.TossForServer();
            ball.canCollideWithRacket = true;
            if (playerController.isTop) {
				swingThroughAngle = BackA;
				if (swingHitTween != null) {
					swingHitTween.Kill();
				} 
				// Serve swing: 0.3s forward, 0.2s hold, 0.7s back to WaitA, 1.2s in all.
				Tweener forwardTween = HOTween.To(this, 0.3f, new TweenParms().Prop("swingThroughAngle", ThruA).Ease(EaseType.EaseInOutQuad));
				Tweener backTween = HOTween.To(this, 0.7f, new TweenParms().Prop("swingThroughAngle", WaitA).Ease(EaseType.EaseInOutQuad));
				swingHitTween = new Sequence(new SequenceParms());
				swingHitTween.Append(forwardTween);
				swingHitTween.AppendInterval(0.2f);
				swingHitTween.Append(backTween);
				swingHitTween.Play();
            }
			
			// For the bottom server the hit itself comes from the human swipe.
			if (playerController.isTop == false) {
				TennisLib.GameManager().TutorialServeStart(playerController.ai.character);
			}
		}
        else {
            serveWhenAtTarget = true;
        }
        
    }
    
    public bool IsNotYetReadyToServe() {
        return this.serveWhenAtTarget;
    }
    
    public Rally Rally() {
        return rally;
    }
    
    public void SetRally(Rally r) {
        this.rally = r;
    }

    // simple check used currently
    // this is the one currently answering the question "BallIsInHitZone?"
    public bool BallIsInHitZone() {
        // True from entering the zone until 0.4s after leaving it. Each time is recorded only once
        // until OpponentDidHit resets both to zero.
        return hitZoneEnterTime != 0.0f
            && (hitZoneExitTime == 0.0f || Time.time - hitZoneExitTime < 0.4);
    }
    
    // checks if a hit is inbounds by seeing if the balls distance to the racket is within
    // the 3 ranges x z and y
    public void CheckHitZoneBox() {
        
        float diffX = Mathf.Abs (racketTransform.position.x - ball.transform.position.x) ;
        float diffY = Mathf.Abs (racketTransform.position.y - ball.transform.position.y);
        // Signed on purpose; the accepted range is -2 to 2 along z.
        float diffZ = (ball.transform.position.z - racketTransform.position.z); // no abs(), there's a range specified
        if (diffX <= 2.5f && diffY <= 2.0f && diffZ >= -2.0f && diffZ <= 2.0f) {
            if (hitZoneEnterTime == 0.0f) {
                hitZoneEnterTime = Time.time;
            }
        }
        else {
            if (hitZoneEnterTime != 0.0f && hitZoneExitTime == 0.0f) {
                hitZoneExitTime = Time.time;
            }
        }
    }

    // cheaper way to check.. use this if you want a crazy range like from the net..
    public void CheckHitZoneSphere() {
        hitZoneDistance = Vector3.Distance(racketTransform.position, ball.transform.position);
        // Sphere radius 2.25 around the racket.
        if (hitZoneDistance <= 2.25f) {
            if (hitZoneEnterTime == 0.0f) {
                hitZoneEnterTime = Time.time;
            }
        }
        else {
            if (hitZoneEnterTime != 0.0f && hitZoneExitTime == 0.0f) {
                hitZoneExitTime = Time.time;
            }
        }
		
    }
    
    public void RacketStringsHit() {
        // Contacts are dropped while canCollideWithRacket is false (during serve setup).
        if (ball.canCollideWithRacket) {
            this.playerController.RacketStringsHit(); 
        }
    }
    
    public void RacketFrameHit() {
        if (ball.canCollideWithRacket) {
            this.playerController.RacketFrameHit();
        }
    }
    
    public float RacketBallDistance() {
        return Vector3.Distance(racketCenterTransform.position, ball.transform.position);
    }
    
    public float MaxReach() {
        // Reach is fixed at 1 for the bottom player and maxReach (1.62) otherwise.
        if (who == Who.Bottom) { return 1f; }
        return maxReach;
    }

    public float ShoulderElevationAngle(float racketTargetAbsY) {
        float shoulderElevationAngle;
        float ballShoulderHeight = HeightAboveShoulderForBallHeight(racketTargetAbsY);
        // Clamped to ±MaxReach so the Asin argument stays within [-1, 1]. E.g. top player, 0.81
        // above the shoulder: asin(0.5) = π/6, result -π/3.
        ballShoulderHeight = Mathf.Max(MaxReach() * -1, ballShoulderHeight);
        ballShoulderHeight = Mathf.Min(MaxReach(), ballShoulderHeight);
        // ballShoulderHeight should now be within allowable range
        if (Mathf.Abs(ballShoulderHeight) <= MaxReach()) {
            shoulderElevationAngle = -Mathf.PI / 2 + Mathf.Asin(ballShoulderHeight / MaxReach());
            if (shoulderElevationAngle < minShoulderElevationAngle) {
                shoulderElevationAngle = minShoulderElevationAngle;
            }
            else if (shoulderElevationAngle > maxShoulderElevationAngle) {
                shoulderElevationAngle = maxShoulderElevationAngle;
            }
        }
        else {
            Debug.Log("racket up in air problem. ballShoulderHeight=" + ballShoulderHeight + " bally=" + racketTargetAbsY);
            shoulderElevationAngle = 100;
        }
        return shoulderElevationAngle;
    }
    
    // get the x distance of the player target from the racket target to produce an elevation angle of 0
    // this is the inverse of FeetRacketDistanceForShoulderElevationAngle
    public float FeetRacketDistanceForBallHeight(float height) {
        float ballShoulderHeight = HeightAboveShoulderForBallHeight(height);
        float maxReach = MaxReach();
        if (ballShoulderHeight >= maxReach || ballShoulderHeight <= -1 * maxReach) {
            return 0;
        }
        else {
            float result = Mathf.Pow(MaxReach(), 2);
            result -= Mathf.Pow(ballShoulderHeight, 2);
            if (result <= 0) {
                return 0;
            }
            return Mathf.Sqrt(result);
        }
    }
    
    public float FeetRacketDistanceForShoulderElevationAngle(float angle) {
        float result = MaxReach() * Mathf.Sin(angle);
        result *= -1;
        return result;
    }
    
    public float HeightAboveShoulderForBallHeight(float height) {
        return height - shoulderHeight;
    }
}
