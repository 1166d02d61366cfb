using UnityEngine;

/// <summary>
/// Turns the InputManager main swipe into ground aim points and a Hit. Screen lengths are divided
/// by Screen.height so they don't depend on resolution.
/// </summary>
public class TouchSwingManager : MonoBehaviour
{
    InputManager inMan;
    InputManager finger;
    Vector3 touchVelocity;
	bool touchMustEndBeforeNextKick = false;
    Camera cam;
    Transform ballTransform;
    HUDManager hudMan;

    Vector3 aimPoint;
    Vector3 nearAimPoint;
    Vector3 farAimPoint;
    float aimNetDistance;
    public Hit hit;

    Vector2 noTouchVector = new Vector2(300, 300);
    public Vector2 fingerBallScreenVec = new Vector2();
    public Vector2 fingerStartBallScreenVec = new Vector2();
    Vector3 ballScreenPoint;

    public float fingerToHitDist;
    public float lastFingerToHitDist;

    private float oneDividedByScreenHeight;
    // Use this for initialization

    void Awake()
    {
        Application.targetFrameRate = 60;
        Input.multiTouchEnabled = false;
        // This is computed only once, here. For example, 320 px on a 640 px high screen becomes
        // 0.5.
        oneDividedByScreenHeight = 1.0f / (0 + Screen.height);
        cam = Camera.mainCamera;
        hudMan = (HUDManager)cam.GetComponent("HUDManager");
    }
    void Start()
    {
        inMan = (InputManager)GameObject.Find("InputManager").GetComponent("InputManager");
        ballTransform = GameObject.Find("Ball").transform;
    }
    void Update()
    {
        UpdateFingerBallScreenVector();
        // This recomputes only when the finger moved and has at least two history updates. The
        // previous value stays in lastFingerToHitDist so the two can be compared.
        if (HasDirtyMovingFinger())
        {
            lastFingerToHitDist = fingerToHitDist;
            fingerToHitDist = SwipeDistanceToHit();
        }
        CheckButtons();
    }

    /// <summary>
    /// Shared by all instances and changed on every ScreenPointToGroundPoint call.
    /// </summary>
    private static Plane groundPlane = new Plane(Vector3.up, Vector3.zero);
    private static Vector3 groundPlanePoint = Vector3.zero;

    void CheckButtons()
    {
        foreach (FingerTracker f in inMan.trackers)
        {
            // Only trackers that are both live and ended count as taps. The tap position is where
            // the finger started.
            if (!f.isLive || !f.isEnded)
                continue;
            hudMan.checkButtonTap((int) f.start.x, (int) f.start.y);
        }
    }
    /// <summary>
    /// Start and end must both lie inside the rectangle scaled by sf, so dragging out of it is a
    /// miss. For example, x1=10, x2=50, sf=2 accepts x from 20 to 100.
    /// </summary>
    bool TapInRange(float x1, float x2, float y1, float y2, FingerTracker f, float sf)
    {
        return (f.start.x >= x1 * sf && f.start.x <= x2 * sf
            && f.start.y >= y1 * sf && f.start.y <= y2 * sf
            && f.end.x >= x1 * sf && f.end.x <= x2 * sf
            && f.end.y >= y1 * sf && f.end.y <= y2 * sf
            );
    }
    float SwipeDistanceToHit()
    {
        if (!HasDirtyMovingFinger())
            return -1;
        // The swipe line runs from the position four updates ago to the current one.
        Vector2 fingerPoint = inMan.mainTouch.positionNumUpdatesAgo(4);
        Vector2 secondFingerPoint = inMan.mainTouch.position;
        // The result is signed and in pixels, then converted to screen-height units.
        float distToClosestPointOnFingerSwipeLineFromBallInPixels =  TrigLib.DistanceToClosestPointOnLine(fingerPoint, secondFingerPoint, ballScreenPoint.x, ballScreenPoint.y);
        float distToClosestPointOnFingerSwipeLineFromBallInUnits = distToClosestPointOnFingerSwipeLineFromBallInPixels * oneDividedByScreenHeight;
        return distToClosestPointOnFingerSwipeLineFromBallInUnits;
    }
    public void UpdateFingerBallScreenVector()
    {
        ballScreenPoint = cam.WorldToScreenPoint(ballTransform.position);
        // With no main touch, both vectors keep their last values.
        if (inMan.mainTouch != null)
        { 
            fingerBallScreenVec.x = ballScreenPoint.x - inMan.mainTouch.position.x;
            fingerBallScreenVec.y = ballScreenPoint.y - inMan.mainTouch.position.y;
            // Points from the finger to the ball.
            fingerBallScreenVec = fingerBallScreenVec * oneDividedByScreenHeight;

            fingerStartBallScreenVec.x = ballScreenPoint.x - inMan.mainSwipe.start.x;
            fingerStartBallScreenVec.y = ballScreenPoint.y - inMan.mainSwipe.start.y;
            fingerStartBallScreenVec = fingerStartBallScreenVec * oneDividedByScreenHeight;
        }
    }
    public float FingerBallDistance()
    {
        // Uses whichever is nearer: the current finger position or the swipe start.
        return Mathf.Min(fingerBallScreenVec.magnitude, fingerStartBallScreenVec.magnitude);
    }
    public bool HasSwipeSinceTime(float time)
    {
        Swipe swipe = inMan.mainSwipe;
        if (swipe == null || !swipe.isSwipe)
        {
            return false;
        }
        // The swipe must end after time, and its tracker's previous update must not be earlier
        // than time.
        if (swipe.endTime <= time)
        {
            return false;
        }
        if (swipe.tracker.previousTime() < time)
            return false;
        return true;
    }
    public bool HasSwipe()
    {
        Swipe swipe = inMan.mainSwipe;
        return (swipe != null && swipe.isSwipe);
    }
    public bool HasDirtySwipe()
    {
        Swipe swipe = inMan.mainSwipe;
        return (swipe != null && swipe.isSwipe && swipe.isDirty);
    }
    public bool HasDirtyFingerSwipe()
    {
        // finger and swipe is live
        Swipe swipe = inMan.mainSwipe;
        return (swipe != null && swipe.isSwipe && swipe.isDirty && swipe.tracker.isLive && swipe.tracker.isDirty);
    }
    public bool HasDirtyMovingFinger()
    {
        return (inMan.mainTouch != null && inMan.mainTouch.isDirty && inMan.mainTouch.historyUpdates >= 2);
    }
    public bool HasMovingFinger()
    {
        // is track still alive?
        return (inMan.mainTouch != null && inMan.mainTouch.historyUpdates >= 2);
    }
    /// <summary>
    /// Returns Vector3.one when there is no intersection. MakeAimPointsFromSwipe compares against
    /// it, so a real hit at exactly (1,1,1) also reads as a miss.
    /// </summary>
    public Vector3 ScreenPointToGroundPoint(Vector3 screenPoint, float groundHeight)
    {
        // set point on ground
        groundPlanePoint.y = groundHeight;
        // set ground plane at height
        groundPlane.SetNormalAndPosition(Vector3.up, groundPlanePoint);

        // x and y are as in screen point, but z does not include height of ground
        Vector3 adjustedScreenPoint = new Vector3(screenPoint.x, screenPoint.y, 1);
        // for coordinates offscreen, eg, above the screen, y = 900, need to convert to viewing port point, 
        // then can convert to a ray and intersect with the ground plane.
        Vector3 viewportPoint = cam.ScreenToViewportPoint(adjustedScreenPoint);
        Ray groundRay = cam.ViewportPointToRay(viewportPoint);

        float distance;
        // False when the ray is parallel to the plane or points away from it.
        bool intersects = groundPlane.Raycast(groundRay, out distance);
        if (intersects)
        {
            return groundRay.GetPoint(distance);
        }
        else
        {
            return Vector3.one;
        }
    }

    public Vector2 WorldPointToScreenPoint(Vector3 worldPoint)
    {
        Vector3 screenPoint = cam.WorldToScreenPoint(worldPoint);
        return new Vector2(screenPoint.x, screenPoint.y);
    }

    
    public bool IsFingerBelowBall()
    {
        return fingerBallScreenVec.y > 0;
    }
	

    
    public Hit MakeHitFromSwipe(Rally rally, Stats stats, bool isServe, Vector3 ballPos, bool nextHitIsFireball)
    {
        // Cleared so aim points from an earlier hit can't leak into this one.
        nearAimPoint = Vector3.zero;
        farAimPoint = Vector3.zero;
        aimPoint = Vector3.zero;

        Vector3 cameraPosition = cam.transform.position;
		bool aimPointsSuccess = MakeAimPointsFromSwipe(rally, isServe, ballPos);
        // the above method is sensitive to camera's x; it may change it,
        // so here let's change cam's x back to what is was, so that camera doesn't move
        cam.transform.position = cameraPosition;
        // Null means the swipe could not be mapped onto the ground. Callers must handle it.
        if (!aimPointsSuccess)
            return null;
        return MakeHitFromAimPoints(rally, isServe, stats, nextHitIsFireball);
    }

    /// <summary>
    /// Expects a non-null mainSwipe. Moves the camera x to the ball x so the projection is relative
    /// to the ball; MakeHitFromSwipe restores it.
    /// </summary>
    public bool MakeAimPointsFromSwipe(Rally rally, bool isServe, Vector3 ballPos)
    {
        Swipe swipe = inMan.mainSwipe;

        Vector3 pos = cam.transform.position;
        pos.x = ballPos.x;
        cam.transform.position = pos;
        Vector2 start = swipe.start;
        Vector2 end = swipe.end;
        
        // glue point at ground level
        Vector3 startPoint = ScreenPointToGroundPoint(start, 0);
        Vector3 endPoint = ScreenPointToGroundPoint(end, 0);

        bool intersectsStart = (startPoint != Vector3.one);
        bool intersectsEnd = (endPoint != Vector3.one);
        // if the finger swipe does not intersect with the ground
        if (!intersectsStart || !intersectsEnd)
        {
            // we want the swipe direction up the field
            Vector2 backShift = end - start;
            if (backShift.y < 0)
            {
                // swipe is below field, flip direction
                backShift = start - end;
            }

            // this is pretty erratic; shouldn't move forward at full rate; time is how to do this; need prev. position;
            while(backShift.magnitude > 25)
                    backShift *= 0.5f;
            // backShift has been halved to at most 25 px, for example 80 → 40 → 20. Each pass
            // slides both ends back by that amount. It stops after 99 passes or once any
            // coordinate reaches 0 or below.
            int sweeper = 100;
            while (--sweeper > 0 && (!intersectsStart || !intersectsEnd) && start.x > 0 && start.y > 0 && end.x > 0 && end.y > 0)
            {    // we already know end doesn't intersect, and it should at end of second loop
                start -= backShift;
                end -= backShift;
                if (start.x <= 0 || start.y <= 0 || end.x <= 0 || end.y <= 0) {
                    break;
                }
                // recheck startPoint and intersectsStart
                startPoint = ScreenPointToGroundPoint(start, 0);
                endPoint = ScreenPointToGroundPoint(end, 0);
                intersectsStart = (startPoint != Vector3.one);
                intersectsEnd = (endPoint != Vector3.one);
            }
        }
        // Still off the ground after sliding, so no hit is made.
        if (!intersectsStart || !intersectsEnd)
        {
            return false;

        }

        Vector3 delta = endPoint - startPoint;
        // Flattened so the aim ray stays on the ground plane.
        delta.y = 0;
        // A swipe toward the player is accepted only when the ball is in the top 40% of the
        // screen, and it is then mirrored forward.
        if (delta.z < 0)
        {
            if (ballScreenPoint.y > Screen.height * 0.6f)
            {
                delta.z *= -1;
            }
            else
            {
                return false;
            }
        }
        Vector3 ballGrounded = new Vector3(ballTransform.position.x, 0, ballTransform.position.z);
        int iterations = 0;
        bool errorCorrect;
        Ray ray;
        float hitDistance;
        Vector3 hitPoint;
        // For serves, each pass nudges endPoint x by 0.1 toward the ball's side. After at most 20
        // passes the total shift is 2.0.
        do
        {
            iterations++;
            ray = new Ray(ballGrounded, delta);
            // Service line depth for serves, court depth otherwise. hitPoint and hitDistance come
            // from this plane.
            Plane hitTestPlane = new Plane(Vector3.back, new Vector3(0, 0, isServe ? TennisLib.serviceLineDepth : TennisLib.courtDepth));
            bool hitsTestPlane = hitTestPlane.Raycast(ray, out hitDistance);
            hitPoint = ray.GetPoint(hitDistance);
            errorCorrect = false;
            if (isServe && hitsTestPlane) // x direction may be off on a serve
            {
                    // ball is to the right, but raycast shows the point is on the left, and the swipe was > 2 inches to the left...
                if (ballPos.x > 0 && hitPoint.x > -0.02f && end.x - start.x < -2)
                {
                    errorCorrect = true;
                    endPoint.x -= 0.1f; // shift to the right by 10 cm (< 4")
                    delta = endPoint - startPoint;
                }
                if (ballPos.x < 0 && hitPoint.x < 0.02f && (end.x - start.x > 2))
                {
                    errorCorrect = true;
                    endPoint.x += 0.1f; // shift to the left by 10 cm (< 4")
                    delta = endPoint - startPoint;
                }
            }
            Debug.DrawLine(startPoint, endPoint, Color.white, 4);
        }
        while (errorCorrect && iterations < 20);

        // aimNetDistance is kept in a field because MakeHitFromAimPoints uses it to add speed.
        Plane netPlane = new Plane(Vector3.back, new Vector3(0, 0, 0));
        bool werePastNet = netPlane.Raycast(ray, out aimNetDistance);
        Vector3 netPoint = ray.GetPoint(aimNetDistance);

        // an a bit crude, but if the finger is moving up / down without moving much right to left, estimate aim point
        if (!werePastNet)
        {
            // The ray never reaches the net, so aim along delta at 2 and 5 units from the ball.
            nearAimPoint = ballTransform.position + delta.normalized * 2; // a point very close to the ball
            farAimPoint = ballTransform.position + delta.normalized * 5; // a point quite a bit beyond the close point
            return true;
        }

        Plane shift;
        bool shiftNecessary = false;
        // The swipe direction in x picks which sideline plane is tested.
        if (delta.x > 0)
        {
            shift = new Plane(Vector3.left, new Vector3(TennisLib.halfCourtWidth, 0, 0));
            if (ballTransform.position.x < -1 * TennisLib.halfCourtWidth)
                shiftNecessary = true; // shifting to near side, because there is not enough space to keep all on court (based on x, not on distance from ball)
        }
        else
        {  // maybe should use orth. component to enable hitting a fireball from the middle of the full court
            shift = new Plane(Vector3.right, new Vector3(-1 * TennisLib.halfCourtWidth, 0, 0));
            if (ballTransform.position.x > TennisLib.halfCourtWidth)
                shiftNecessary = true; // shifting to near side, because there is not enough space to keep all on court (based on x, not on distance from ball)
        }
        float rayDist;
        bool shiftIntersects = shift.Raycast(ray, out rayDist);
        Vector3 shiftPoint = ray.GetPoint(rayDist);
        float leftCourtDist = 0;
        Vector3 leftCourtPoint = Vector3.zero;
        if (shiftNecessary)
        {
            leftCourtPoint = ray.GetPoint(leftCourtDist);
        }
        if (shiftIntersects)
        {
            // If the sideline comes before the depth plane: past the net, aim at the sideline;
            // otherwise aim halfway between the sideline point and the depth point.
            if (rayDist < hitDistance) // not if shiftIntersects... (because honestly 1000 feet from the court should be fine)
            {
                if (shiftPoint.z > 0)
                {
                    farAimPoint = shiftPoint;
                }
                else
                {
                    farAimPoint = shiftPoint + 0.5f * (hitPoint - shiftPoint);
                }
            }
            else
            {
                farAimPoint = hitPoint;
            }
        }
        else
        {
            farAimPoint = hitPoint;
        }

        if (shiftNecessary && leftCourtDist > aimNetDistance)
        {
            nearAimPoint = leftCourtPoint;
        }
        else
        {
            nearAimPoint = netPoint;
        }

        return true;
    }

    /// <summary>
    /// Reads the aim point fields set by MakeAimPointsFromSwipe and performs the hit on the ball.
    /// </summary>
    public Hit MakeHitFromAimPoints(Rally rally, bool isServe, Stats stats, bool nextHitIsFireball)
    {
        Swipe swipe = inMan.mainSwipe;
        // messy?
        aimPoint.y = 0;
        nearAimPoint.y = 0;
        farAimPoint.y = 0;
        // Floored at minHitStrength and scaled so 0.8 maps to 1. For example, 0.4 becomes 0.5, and
        // anything above 0.8 becomes 1.
        float strength = Mathf.Max(swipe.Strength(), stats.minHitStrength); // pyramid shape (linear)
		if (strength <= 0.8f)
			strength = strength / 0.8f; // linear from 0 to 1 strength
		else
			strength = 1f;
        // A handicap h keeps strength within [h, 1-h]. For example, 0.1 gives 0.1 to 0.9.
        if (stats.humanCloseToLineHandicap > 0)
        {
			if (strength > 1 - stats.humanCloseToLineHandicap)
				strength = 1 - stats.humanCloseToLineHandicap; // ensures it lands not too close to line, so human can see if it is good or bad
			else if (strength < stats.humanCloseToLineHandicap)
				strength = stats.humanCloseToLineHandicap; // ensures it lands not too close to line, so human can see if it becomes good

        }		
        // Serve strength is remapped into 0.3 to 1.0. For example, 0.5 becomes 0.65.
        if (isServe)
        {
            if (strength < 0.8f) // fireball on serve, as per request; challenge for servers; prevents 80 mph service fault, improves UX & insures variation in velocity
            {
                strength = 0.3f + strength * 0.7f;
            }else {
                strength = 0.3f + strength * 0.7f;                
            }
        }
        // 0 lands on the near point, 1 on the far point.
        aimPoint = nearAimPoint + strength * (farAimPoint - nearAimPoint);

        // some aim points are too far away which causes ball's flight path to be far too high
        Vector2 ballToAim = new Vector2(aimPoint.x - ballTransform.position.x, aimPoint.z - ballTransform.position.z);
        float aimDistance = ballToAim.magnitude;
        // Caps horizontal distance at 30 units, keeping direction. y is untouched.
        if (aimDistance > 30)
        {
            ballToAim.Normalize();
            ballToAim *= 30;
            aimPoint.x = ballTransform.position.x + ballToAim.x;
            aimPoint.z = ballTransform.position.z + ballToAim.y;
        }
        Vector3 startPoint = new Vector3(ballTransform.position.x, 0.0f, ballTransform.position.z);
        Debug.DrawLine(startPoint, aimPoint, Color.yellow, 1.5f, false);
        Debug.DrawLine(aimPoint, new Vector3(aimPoint.x, 0.8f, aimPoint.z), Color.yellow, 1.5f, false);

        float strengthVel = swipe.Strength();
        float strengthAngle = 0;
        // tested between 4x -- 6x speed with 9x strength lowest
        if (aimNetDistance > 3 && strengthVel < 0.8)
        {
            // Uses raw swipe strength. The boost grows from 3 to 10 units of net distance and
            // never lifts strength past 0.8. For example, distance 6.5 with strength 0.4 gives
            // angle 0.2 and adds 0.2×0.4=0.08.
            strengthAngle = 0.4f * Mathf.Min((aimNetDistance - 3) / 7.0f, 1.0f);
            float maxPossibleStrengthAdjustment = 0.8f - strengthVel;
            strengthVel += strengthAngle * maxPossibleStrengthAdjustment;
        }
        strengthVel = Mathf.Max(stats.minHitStrength, strengthVel);
        float kickSpeed = stats.maxHitSpeed * strengthVel;
        int numFingersForShotType = 1;
        // A lob needs the feature enabled and exactly two fingers. Any other count plays a regular
        // shot.
        if (Bridge.HasLobShot())
        {
            numFingersForShotType = swipe.numFingers;
        }

        // Pulls the target toward the net for fast hitters.
        aimPoint = TrigLib.HitRangeAdjustment(stats.maxHitSpeed, aimPoint);
        Hit hit = new Hit(aimPoint, Who.Bottom, isServe, kickSpeed, stats.maxAngle, stats.extraNetClearance, numFingersForShotType == 2 ? ShotType.Lob : ShotType.Regular, nextHitIsFireball);
        TennisLib.Ball().PerformHit(hit);

        return hit;
    }
}
