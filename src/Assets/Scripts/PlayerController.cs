/*
 * Connects one side of the court to its Player MonoBehaviour: the constructor stores itself in the
 * Player's playerController field, so each frame the Player can call MaybeHitBall. That call goes
 * down a computer path, which fires a hit planned in advance once the racket strings touch the
 * ball, or a human path that builds the hit from a swipe. Hit callbacks clear the contact times,
 * set new movement targets and then tell the Player. The start and end of a rally move both
 * players to their serve or receive spots.
 */
using UnityEngine;

// This class represents the human or AI agent in the game
public class PlayerController
{
    private GameManager gm;
    public GameObject playerObj;
    public Player player;
    public Transform playerTransform;
    public Transform feetTargetTransform;
    public GameObject opponentObj;
    public float bounceTimeHack;
    public bool isTop;
    public NetState netState;
    /// <summary>
    /// Zero means no strings contact since the last hit. It is set only on this side's turn and
    /// cleared in OpponentDidHit and YouDidHit.
    /// </summary>
    private float racketStringsHitTime;
    private float racketFrameHitTime;
    public AI ai;
    private bool nextHitIsFireball;
    /// <summary>
    /// Filled by PrecomputeComputerHit, used once by MaybeHitBallComputer and dropped at
    /// RallyEnded.
    /// </summary>
    private Hit computerHitPrecompute;

    /// <summary>
    /// The Player must be looked up before its feet target can be read. The back-reference set on
    /// the Player is what its Update uses to ask for hits.
    /// </summary>
    public PlayerController(bool isTop, AI _ai) {
        this.gm = GameManager.FindGameManager();
        this.ai = _ai;
        this.playerObj = isTop ? TennisLib.PlayerTopObject() : TennisLib.PlayerBotObject();
        this.player = TennisLib.PlayerObjectToPlayer(playerObj);
        
        this.playerTransform = playerObj.transform;
        this.feetTargetTransform = player.feetTargetObj.transform;
        this.opponentObj = isTop ? TennisLib.PlayerBotObject() : TennisLib.PlayerTopObject();
        this.player.playerController = this;
        this.isTop = isTop;
        this.netState = NetState.Normal;
        
    }
	
	/// <summary>
	/// The base class answers true; HumanPC answers false, which sends MaybeHitBall down the swipe
	/// path.
	/// </summary>
	public virtual bool HasAIControls() {
		return true;
	}

    public Vector3 RelativePosition() {
        return TennisLib.SwapRelativeGlobal(playerTransform.position, isTop);
    }

    // called on PlayerController each update, only works when rally has started
    // and opponents HIT has been issued.
    public Hit MaybeHitBall() {
        if (player.Rally() != null && player.Rally().IsOver()) {
            return null;
        }
        // A server still walking to the serve spot cannot hit.
        if(player.serveWhenAtTarget) {
            return null;
        }
        if(HasAIControls()) {
			return MaybeHitBallComputer();
        }
        else {
            if (player.Rally().HasStarted()) {
                return MaybeHitBallHuman();
            }
            else {
                return MaybeServeBallHuman();
            }
        }
    }


    public Hit MaybeHitBallHuman() {
        // During the camera fly-in no hit is taken, except when running in the editor.
        if (TennisLib.CameraScript().flyInState != FlyInState.Done && !Application.isEditor) {
            return null;
        }
        if (player.BallIsInHitZone()) {
            return MaybeHitBallHumanIfSwipe();
        }
        return null;
    }

    public Hit MaybeServeBallHuman() {
        if (TennisLib.CameraScript().flyInState != FlyInState.Done && !Application.isEditor) {
            return null;
        }
        if (player.IsNotYetReadyToServe()) {
            return null;
        }
        // A serve needs the finger within 0.4 of the ball and a swing that is not downward, with
        // fingerToHitDist above -0.15.
        if (TennisLib.TouchSwingMan().FingerBallDistance() >= 0.4f) {
            return null;
        }
        if (TennisLib.TouchSwingMan().fingerToHitDist <= -0.15f) {
            return null;
        }
        return MaybeHitBallHumanIfSwipe();
    }

    // this actually calls make hit from swipe, meaning the shot will be land inbounds
    public Hit MaybeHitBallHumanIfSwipe() {

        // Only a swipe made after the rally's earliest time for the next hit counts, so an older
        // gesture cannot trigger this shot.
        if ( ! TennisLib.TouchSwingMan().HasSwipeSinceTime(player.Rally().EarliestPossibleTimeForNextHit())) { 
            return null;
        }
        
        // The swipe is reported before the downward check, so a rejected downward swipe is still
        // reported.
        TennisLib.GameManager().HumanDidSwipe();
        //if swing was downwards, return
        if (TennisLib.TouchSwingMan().fingerToHitDist <= -0.15) {
            return null;
        }
        
        // The negated HasStarted flag is true before the rally starts, so the hit is built as a
        // serve.
        Hit hit = TennisLib.TouchSwingMan().MakeHitFromSwipe(player.Rally(), ai.character.GetStats(), ! player.Rally().HasStarted(), TennisLib.Ball().transform.position, nextHitIsFireball);
        // A fireball charge is spent only when a hit was actually made.
        if (hit != null && nextHitIsFireball) {
            Bridge.UseUp("fireball", 1);
            nextHitIsFireball = false;
            TennisLib.Ball().SetFireball(true);
            nextHitIsFireball = false;
            TennisLib.HUDManager().updateFireballButton();
        }
        return hit;
    }

    public void SetNextHitIsFireball(bool on) {
        nextHitIsFireball = on;
    }
    public bool NextHitIsFireball() {
        return nextHitIsFireball;
    }


    // happens right after the OPPONENT hits the ball, rather than on
    // the first call to update on the computing of the next hit
    public Hit PrecomputeComputerHit(int numHitsInRallyCountingHumanHitThatIsHappeningNow, bool wasPrevALob, Intercept expectedIntercept, Intercept[] allIntercepts) {
        // This only logs; the hit is still computed.
        if (this is HumanPC) {
            Debug.Log("You shouldn't be precomputing on the human!");
        }
        this.computerHitPrecompute = ai.NextHit(numHitsInRallyCountingHumanHitThatIsHappeningNow, wasPrevALob, expectedIntercept, allIntercepts);
        return this.computerHitPrecompute;
    }

    public Hit MaybeHitBallComputer() {
        // The computer strikes only once the strings trigger has recorded a contact on its turn.
        if (racketStringsHitTime != 0.0f) {
            if (this.computerHitPrecompute == null) {
                int numHits = gm.GetRally().History().Count;
                // When the history holds zero or one hits, nothing was planned yet, so a default
                // hit is computed here. In later cases the log fires and the hit stays null.
                if (numHits == 0 || numHits == 1) {
                    PrecomputeComputerHit(0, false, null, null);
                }
                else {
                    Debug.Log("The next hit for the computer should have already been precomputed!");
                }
            }
            Hit hit = this.computerHitPrecompute;
            // Cleared so the same planned hit cannot be played twice.
            this.computerHitPrecompute = null;  // dont use it again

            MoneyManager moneyMan = TennisLib.MoneyManager();
            // A money shot replaces the planned hit but keeps its serve flag, which is false when
            // the planned hit was null.
            if (moneyMan.ComputerShouldGetMoney(ai.character.GetStats())) {
                hit = ComputerMoneyShot(moneyMan, hit != null && hit.isServe);
            }
            if (hit != null) {
                // Energy is drained only for a hit the ball really performs.
                TennisLib.Ball().PerformHit(hit);
                ai.character.GetStats().DepleteEnergyAfterHit(hit);
            }
            return hit;
            
        }
        return null;
    }

    

    // used if you ask for moneyShot and AI is allowed to do it
    public Hit ComputerMoneyShot(MoneyManager moneyMan, bool isServe) {
        // return an intercept for the special money shot that goes in the corner from where the ball is now
        Stats stats = ai.character.GetStats();
        Vector3 ballPos = TennisLib.Ball().transform.position;
        // The bounce point lies past the money location, on the side away from the ball, by a
        // third of their offset. With the ball at (0,1,9) and the money location at (3,0,-9), the
        // offset is (-3,1,18) and the bounce is (4,-0.33,-15), which becomes (4,0,-15) once y is
        // zeroed.
        Vector3 directionVector = ballPos - moneyMan.MoneyLocation();
        Vector3 bounce1rel = moneyMan.MoneyLocation() - directionVector / 3f;
        bounce1rel.y = 0f;
        bounce1rel = TennisLib.SwapRelativeGlobal(bounce1rel, Who.Top);
        // The shot uses the character's top hit speed and top angle as a line drive.
        return new Hit(bounce1rel, Who.Top, isServe, stats.maxHitSpeed, stats.maxAngle, 0f, ShotType.LineDrive, false);
    }
    
    public void OpponentDidHit(Hit hit) {
        // Clearing the contact times makes sure only a contact after this point starts the next
        // computer hit.
        this.racketStringsHitTime = 0f;
        this.racketFrameHitTime = 0f;
        
        // With no intercept chosen, the racket target stays as it was.
        Intercept chosenIntercept = ai.ComputeNextIntercept(hit, playerTransform.position);
        if (chosenIntercept != null) {
            player.ChangedRacketTarget(chosenIntercept.position, ai.character.GetStats(), false, false, hit.isServe);
        }
        // For a fireball the player is moved again to x = ±14, on the same side as the shot's
        // target x, at the player's current height. This overrides the intercept target, and
        // Player.OpponentDidHit then turns swinging off.
        if (hit.isFireball) {
            Vector3 fireballRel = Vector3.zero;
            if (hit.TargetAbs().x > 0f) {
                fireballRel.x = 14f;
            }
            else {
                fireballRel.x = -14f;
            }
            fireballRel.y = player.transform.position.y;
            player.ChangedRacketTarget(fireballRel, ai.character.GetStats(), false, false, false);
        }
        // Called last, so the Player resets its swing and hit-zone state after its new targets are
        // set.
        player.OpponentDidHit(hit);
    }

    public void YouDidHit(Hit hit) {
        this.racketStringsHitTime = 0f;
        this.racketFrameHitTime = 0f;
        Hit precomputedComputerNextHit = null;
        // When the human hits, the top computer's reply is planned at once from the other side's
        // intercepts. NextPosRel can then take that reply into account for the human's recovery
        // spot.
        if (! HasAIControls()) {
            int numHits = gm.GetRally().History().Count;
            precomputedComputerNextHit = gm.GetGame().topPC.PrecomputeComputerHit(numHits, hit.IsLob(), this.ai.OtherPC().ai.LastChosenIntercept(), this.ai.OtherPC().ai.intercepts);
        }
        Vector3 feetPositionRel = this.ai.NextPosRel(this.RelativePosition(), hit, precomputedComputerNextHit);
        // The time until the shot's first bounce is the time the player has to get into place.
        player.ChangeFeetTargetAbs(TennisLib.SwapRelativeGlobal(feetPositionRel, this.isTop), hit.bounce1Time, this.ai.character.GetStats(), false, false);
        player.YouDidHit(hit);

        // Clears the hurry flag that ChangeFeetTargetAbs may have set for the camera.
        TennisLib.CameraScript().playerIsInBigHurry = false;
    }

    public void AdjustNetPosition(bool toNet) {
        Vector3 rel;
        if (toNet) {
            this.netState = NetState.Approaching;
            // Goes to a point short of the service line: if serviceLineDepth were 6.4, z would be
            // -4. IsAtNet counts anything at or beyond -serviceLineDepth as at the net.
            rel = new Vector3(player.GetFeetTargetAbs().x, 0, TennisLib.serviceLineDepth / -1.6f);
        }
        else {
            this.netState = NetState.Normal;
            rel = new Vector3(player.GetFeetTargetAbs().x, 0, TennisLib.courtDepth * -1);
        }
        // Two seconds is passed as the time the player has for this move.
        player.ChangeFeetTargetAbs(TennisLib.SwapRelativeGlobal(rel, isTop), 2.0f, ai.character.GetStats(), false, false);
    }

    public bool IsAtNet() {
        return RelativePosition().z >= TennisLib.serviceLineDepth * -1;
    }

    public void RallyStarted() {
        bool isDeuceSide = gm.GetGame().IsDeuceServingSide();
        // SIDE EFFECTS: ball.canCollideWithRacket = false;
        MovePlayerToProperSideForServeOrReceive(IsMyServe(), isDeuceSide, false);
        if (IsMyServe()) {
            
            // ChangedRacketTarget has just set racketTargetAbs, so the server's ball is placed at
            // the new racket position.
            TennisLib.Ball().MoveToPosition(player.racketTargetAbs);
        }
        // The fireball choice never carries over into a new rally.
        this.nextHitIsFireball = false;
        TennisLib.HUDManager().updateFireballButton();
        player.RallyStarted();
    }
    
    public void RallyEnded() {
        computerHitPrecompute = null;
        bool isDeuceSide = gm.GetGame().IsDeuceServingSide();
        // The opposite of the current deuce side is passed, so players line up on the other side
        // for the next point.
        MovePlayerToProperSideForServeOrReceive(player.Rally().whoStarts == player.who, !isDeuceSide, true);
        this.netState = NetState.Normal;
        TennisLib.HUDManager().updateNetButton();
    }

    public void MovePlayerToProperSideForServeOrReceive(bool isServing, bool isGameInDeuceState, bool isEndOfPoint) {
        Vector3 target;
        // Top server 2.0, bottom server 0.6, any receiver 2.0, and each is negated on the
        // advantage side. For example, a bottom server on the advantage side gets -0.6.
        float xOffset = isTop ? 2.0f : 0.6f;
		
		if (!isServing) {
			xOffset = 2.0f;
		}

        // if were at advantage side we've got to mirror some stuff
        if (!isGameInDeuceState) {
            xOffset *= -1;
        }

        // y is the racket height: 2.7 for the top server, 1.6 for the bottom server and 1 for a
        // receiver. z is the same for every case.
        float translationY = isServing ? (isTop ? 2.7f : 1.6f) : 1f;
        float translationZ = -12.2f;

        target = new Vector3(xOffset, translationY, translationZ);
        
        bool forehand = true;
        // Both branches reduce to not being in the deuce state, so the advantage side always gets
        // a backhand, whether serving or not.
        if ((isServing && !isGameInDeuceState) || (!isServing && !isGameInDeuceState)) {
            forehand = false;
        }
        
        // Collisions stay off while repositioning; CoroutineServe turns them back on after the
        // toss.
        TennisLib.Ball().canCollideWithRacket = false;
        if (isEndOfPoint) {
            // At the end of a point the move runs as a coroutine, so it starts after the Player's
            // short random delay.
            TennisLib.GameManager().CoroutineStarter(player.ChangedRacketTargetAtEndOfPoint(target, ai.character.GetStats(), forehand, !forehand));
        }
        else {
            player.ChangedRacketTarget(target, ai.character.GetStats(), forehand, !forehand, false);
        }
        this.netState = NetState.Normal;
        TennisLib.HUDManager().updateNetButton();
        
    }

    public void Serve() {
        // PlayerController is not a MonoBehaviour, so the GameManager starts the coroutine on its
        // behalf.
        TennisLib.GameManager().CoroutineStarter(player.CoroutineServe());
    }

    
    ////
    // COLLIDE EVENTS //
    ////
    
    // the racket triggers on each player object report hits of the ball
    // on the strings and on the frame
    public void RacketStringsHit() {
        // A touch outside this side's turn is ignored, so brushing the opponent's shot cannot
        // trigger a hit.
        if (player.Rally().IsMyTurnToHit(this)) {
            this.racketStringsHitTime = Time.time;
        }
    }
    
    public void RacketFrameHit() {
        if (player.Rally().IsMyTurnToHit(this)) {
            this.racketFrameHitTime = Time.time;
        }
    }
	
    private bool IDidHitThisFrame() {
        return gm.GetRally().IDidHitThisFrame(this);
    }

    private bool IsMyTurnToHit() {
        return gm.GetRally().IsMyTurnToHit(this);
    }
    private bool IsMyServe() {
        // True only before the rally starts and when this side is the one starting it.
        return ! player.Rally().HasStarted() && player.Rally().whoStarts == player.who;
    }
}

// represents the human player
internal class HumanPC : PlayerController{
    public HumanPC(bool isTop, AI _ai) : base(isTop, _ai) { }
    public override bool HasAIControls() { return false; }
}
