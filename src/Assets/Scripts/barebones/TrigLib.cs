using System;
using UnityEngine;

// linear regression is with f(x) = mx + b, where m is slope and b is intercept
// this is used when adding or subtracting an x component to a location that resembles the
// function of a line (like ball trajectory)
class TrigLib
{
    /// <summary>
    /// Mutable: AdjustNetHeight overwrites it on every FindVelocity call, and
    /// GravityForGoalVelocity reads the current value.
    /// </summary>
    public static float NetHeight = 1.13f;
    public static float BallRadius = 0.2f;

    // important settings
    public static float EarthGravity = 9.81f;

    static int HighestSpeed = 80;
    /// <summary>
    /// Indexed by speed 0 to 80. Zero marks a slot not yet computed.
    /// </summary>
    static float[] gravityForVMax = new float[HighestSpeed+1];

    static float thetaStorageForDebuggingOnly = 0;

    public static float GravityForVMax(int vMax){

        if (vMax > HighestSpeed)
            vMax = HighestSpeed;
        
        // memoize
        float gravity = gravityForVMax[vMax];
        // GravityForGoalVelocity never returns less than EarthGravity, so a stored value is never
        // zero.
        if (gravity == 0){
            gravity = GravityForGoalVelocity(vMax);
            gravityForVMax[vMax] = gravity;
        }
        return gravity;
    }

    public static void ResetGravity() {
        Physics.gravity = new Vector3(0.0f, -1 * EarthGravity, 0.0f);
    }

    /// <summary>
    /// Raises the net for speeds above 20. For example, maxSpeed 45 gives 1.13 + 0.15×25/50 =
    /// 1.205.
    /// </summary>
    public static void AdjustNetHeight(Hit hit)
    {
        float adj = 0;
        float highSpeed = hit.maxSpeed - 20;
        if (highSpeed > 0) {
            adj = 0.15f * (highSpeed / 50);
        }
        NetHeight = 1.13f + adj;
    }

    // when we hit things super hard, the ball ends up crashing earlier, which makes everything mess up
    // so we adjust it; this adjustment make us wrong easier to make and better
    // people say that anyone can hit short, as long as you get close to the net, so we are just making that more true
    public static Vector3 HitRangeAdjustment(float maxHitSpeed, Vector3 target) {
        // For example, maxHitSpeed 70 moves z by 0.12 toward the net. A z of exactly 0 moves to
        // +adj.
        float adj = 0;
        float highSpeed = maxHitSpeed - 20;
        if (highSpeed > 0) {
            adj = 0.12f * (highSpeed / 50);
        }
        if (target.z > 0)
            target.z -= adj;
        else{
            target.z += adj;
        }

        return target;
    }

    public static float FindAdjustedTargetYPos(Vector3 targetPos)
    {
        // With BallRadius 0.2 the target is raised by 0.16.
        return targetPos.y + 0.8f * BallRadius; // ball tends to hit on the back edge of the ball
    }

    // MAIN METHOD for calculating velocities
    public static Vector3 FindVelocity(Vector3 ballPos, Vector3 targetPos, Hit hit)
    {
        if (targetPos.y != 0)
        {
            Debug.Log("You set a target with a non-zero y coord. Intentional?");
        }

        // Must run before the solvers below because they read NetHeight.
        AdjustNetHeight(hit);

        targetPos.y = FindAdjustedTargetYPos(targetPos);

        float deltaY = targetPos.y - ballPos.y;

        Vector2 ballPos2d = new Vector2(ballPos.x, ballPos.z);
        Vector2 targetPos2d = new Vector2(targetPos.x, targetPos.z);
        float deltaX = Vector2.Distance(ballPos2d, targetPos2d);

        // 2d target is constructed by shifting x which is 2d x, with linear regression
        float xAtPointX = LinearRegressionFindXGivenY(ballPos2d, targetPos2d, 0);
        // distToNet is x at zero, which should be straight to the net
        Vector2 xPoint = new Vector2(xAtPointX, 0);
        // Horizontal distance from the ball to where the ball-to-target line crosses z=0; x,z are
        // used as 2D x,y. When that line runs parallel to the net, the crossing defaults to (0,0).
        float distToNet = Vector2.Distance(ballPos2d, xPoint); // 2d distance that is happening because we are in a 3d universe while using this method

        Vector2 velocity2d;
        // A negative extraNetClearance selects the net-ball solver.
        if (hit.IsLob())
        {
            velocity2d = FindVelocity2DLob(deltaX, deltaY, hit.gravity);
        }
        else if (hit.extraNetClearance >= 0)
            velocity2d = FindVelocity2D(deltaX, deltaY, distToNet, NetHeight + hit.extraNetClearance - ballPos.y, hit.maxSpeed, hit.gravity, hit.isMaxSpeedSoftLimit);
        else
            velocity2d = FindVelocity2DForNetBall(deltaX, deltaY, distToNet, NetHeight - ballPos.y, hit.maxSpeed, hit.gravity);

        Vector3 d = targetPos - ballPos;
        float mul = targetPos.z > ballPos.z ? -1 : 1;

        // The 2D velocity points along +x. Vector2.Angle is unsigned (0 to 180), so mul picks the
        // rotation side from whether the target is further in z.
        Quaternion rot = Quaternion.AngleAxis(mul * Vector2.Angle(new Vector2(velocity2d.x, 0), new Vector2(d.x ,d.z)), Vector3.up);
        return rot * new Vector3(velocity2d.x, velocity2d.y, 0); // 3d position
    }

    // This method creates a high, steep arc that will fall down around the target
    // it may be more reasonable to use this with hit.maxSpeed, but right now I just thought
    // playtesting on the device without specifying a speed was more valuable for the sake of saving time
    public static Vector2 FindVelocity2DLob(float x, float y, float g)
    {
        // Fixed 40° launch. The square root needs 2x·tan(theta) > 2y. For example, x=10, y=0,
        // g=9.81 gives v ≈ 13.05 × 0.765 ≈ 9.98.
        float theta = (40 * Mathf.PI) / 180;

        float v = x / Mathf.Cos(theta) * Mathf.Sqrt(g / ((2 * x) * Mathf.Tan(theta) - 2 * y));

        return MakeVelocityRaw2D(theta, v);
    }

    /// <summary>
    /// Bisects speed between 0 and the capped maximum, using the lower angle at each speed. It
    /// stops when net clearance is above 0 and within the forgiveness. After 21 passes it falls
    /// back to 15° at 0.6×vMaxActual.
    /// </summary>
    public static Vector2 FindVelocity2D(float x, float y, float distToNet, float relativeToBallNetHeight, float vMaxActual, float g, bool isVMaxSoftLimit)
    {
        // we need angle, and velocity is not something I one can get on its own
        float defaultTheta = 45 * Mathf.PI / 180;
        float maxSpeed = 0.9f * FindVMaxForThetaFinder(x, y, g);
        if (maxSpeed > vMaxActual)
        maxSpeed = vMaxActual;
        float minSpeed = 0;
        float trialSpeed = 0;
        float theta = 0;

        // bisect way to find a height within about 0.1 meters for the first pass, then use that velocity; could be more exact
        float heightAtNet = 0;
        Boolean continueBisecting = true;
        int iterations = 0;
        float forgivenessHeightInMeters = 0.3f; // more of a velocity requirement, but this dampens landing positions that are not as far away
        while (continueBisecting)
        {
            trialSpeed = (maxSpeed + minSpeed) / 2;

            theta = FindTheta(trialSpeed, x, y, g, false); // to find theta here, after figuring out velocity, came out about right
            heightAtNet = FindHeightAt2DX(distToNet, trialSpeed, theta, g);
            // height may just be really high in some cases
            float diffHeightFromBallSpeedAndNetHeight = heightAtNet - relativeToBallNetHeight;
            // Zero theta means the target is out of reach at trialSpeed.
            if (theta == 0) // try a higher speed
            {
                if (FindTheta(maxSpeed, x, y, g, false) == 0)
                {
                    // A hard limit settles on 45° at maxSpeed. A soft limit raises the cap by 10%
                    // and keeps going.
                    if (!isVMaxSoftLimit) // apparently we are doing projectile motion again; oops
                    {
                        theta = defaultTheta;
                        trialSpeed = maxSpeed;     
                        continueBisecting = false;
                    }
                    else {
                        maxSpeed *= 1.1f;
                    }
                }
                else
                    minSpeed = trialSpeed;
            }
            else if (diffHeightFromBallSpeedAndNetHeight <= 0) // try a faster speed
            {
                maxSpeed = trialSpeed;
            }
            else if (diffHeightFromBallSpeedAndNetHeight > forgivenessHeightInMeters) // try a harder angle at greater speed
            {
                minSpeed = trialSpeed;

                // sometimes we need 2 exponents; this situation is where the velocity is an initial guess of a wide angle, but we need a straight shot
                float exp = maxSpeed / (maxSpeed - minSpeed);
                if(exp > 50)
                    forgivenessHeightInMeters += 0.5f;
            }
            else if (trialSpeed > vMaxActual)
            {
                // The speed exceeds the cap, so the lower bound restarts at 0 with a wider
                // forgiveness.
                forgivenessHeightInMeters += 0.5f;  // gradually allowing the ball to hit short when we need to make a high lob
                minSpeed = 0;
            }
            else
                continueBisecting = false; // got it
            if (iterations++ >= 20) {
				break;
			}

        }

        if(continueBisecting) {
            theta = 15 * Mathf.PI / 180;
            trialSpeed = vMaxActual * 0.6f;
        }
        return MakeVelocityRaw2D(theta, trialSpeed);
    }

    /// <summary>
    /// Tries up to 10 target distances from x toward the net and 9 speeds from vMaxActual up in 5%
    /// steps (1.05^8 ≈ 1.48 &lt; 1.5). It takes the first whose height at the net is below net
    /// height minus two radii. Otherwise it returns -5° at vMaxActual.
    /// </summary>
    private static Vector2 FindVelocity2DForNetBall(float x, float y, float distToNet, float relativeToBallNetHeight, float vMaxActual, float g)
    {
        float vMax = vMaxActual;
        float theta = (-5 * Mathf.PI) / 180;

        // maybe there is a better way to structure this; minor differences might just be extremely hard to notice
        Boolean success = false;
        for (float testDistToNet = x; testDistToNet > distToNet; testDistToNet -= (x - distToNet) / 10f) // get thetaMax and distance to ball because angle always relates to theta max, not angle diff
        {
            for (float v = vMaxActual; v < 1.5f * vMaxActual; v *= 1.05f) // best
            {
                float tryTheta = FindTheta(v, testDistToNet, y, g, false);
                float newHeight = FindHeightAt2DX(distToNet, v, tryTheta, g);
                if (newHeight < relativeToBallNetHeight - 2 * BallRadius) // surely ball would be clipped at 2 radii
                {
                    vMax = v;
                    theta = tryTheta;
                    success = true;
                    break;
                }
            }
            if (success)
                break;
        }

        return MakeVelocityRaw2D(theta, vMax);
    }

    /// <summary>
    /// Raises gravity by 1 per step from EarthGravity, up to 70. It stops once a shot at vGoal over
    /// courtDepth×2.25 passes above NetHeight at courtDepth.
    /// </summary>
    private static float GravityForGoalVelocity(float vGoal)
    {
        // solving the problem backwards; set velocity and trace a max angle shot to find gravity at the net for a target
        // find MIGHT increase gravity in some cases, and thus it may go over 20 meters in the air
        // at least for the first pass, this should be around right for closest match at all realistic velocities; probably needs to be set lower for outrageous ballspeeds
        float gravity = TrigLib.EarthGravity;
        float maxGravityApplicable = 70;

        for(; gravity < maxGravityApplicable; gravity++) {
            float theta = FindTheta(vGoal, TennisLib.courtDepth * 2.25f, 0, gravity, false); // shooting from 22.5 meters away
            // Unreachable at this speed, so fall back to earth gravity.
            if (theta == 0){ // ball shot too fast to even get vel
                gravity = TrigLib.EarthGravity;
                break;
            }
            // test if gravity has been raised enough
            if (FindHeightAt2DX(TennisLib.courtDepth, vGoal, theta, gravity) > NetHeight) {
                break;
            }
        }
        if (gravity > maxGravityApplicable) { // or untested
            gravity = maxGravityApplicable;
        }

        return gravity;

    }

    /// <summary>
    /// Angle in radians, length vMag. For example, 45° and 10 give about (7.07, 7.07). x is always
    /// positive.
    /// </summary>
    static Vector2 MakeVelocityRaw2D(float rads, float vMag)
    {
        thetaStorageForDebuggingOnly = rads;
        float tangent = Mathf.Tan(rads);
        Vector2 velF = new Vector2(1, tangent);
        float mag = velF.magnitude;
        velF = velF * (vMag / mag);
        return velF;
    }

    public static void ValidateThetaMatches(float otherTheta)
    {
        if((Bridge.IsInDevMode() && Mathf.Abs(thetaStorageForDebuggingOnly - otherTheta) > 0.0001)) {
        }
    }

    public static float FindHeightAt2DX(float x, float v, float theta, float g)
    {
        // Height at horizontal distance x for a launch from the origin.
        return (x * Mathf.Tan(theta) - g * x * x / (2 * Mathf.Pow(v * Mathf.Cos(theta), 2)));
    }

    static float FindTheta(float v, float x, float y, float g, bool chooseHigherAngleKick)
    {
        // Discriminant of the launch-angle equation. Negative means the target is out of reach,
        // signalled by 0, which callers can't tell apart from a true 0° solution.
        float discriminant = Mathf.Pow(v, 4) - g * (g * Mathf.Pow(x, 2) + 2 * y * Mathf.Pow(v, 2));
        if (discriminant < 0)
        {
            return 0;
        }
        float tryFirstPlus = Mathf.Atan((Mathf.Pow(v, 2) + 1 * Mathf.Sqrt(discriminant)) / (g * x)); // pos
        float trySecondMinus = Mathf.Atan((Mathf.Pow(v, 2) + -1 * Mathf.Sqrt(discriminant)) / (g * x)); // neg

        if (tryFirstPlus == 0)
        {
            return trySecondMinus;
        }
        if (trySecondMinus == 0)
        {
            return tryFirstPlus;
        }
        else if (chooseHigherAngleKick)
        {
            return Mathf.Max(tryFirstPlus, trySecondMinus);
        }
        // generally, you want to chose the lower
        return Mathf.Min(tryFirstPlus, trySecondMinus);
    }




    // this is not the same as MaxHeightVMax; it has to do with angle of trajectory, not angle of a balls force
    public static float FindVMaxForThetaFinder(float x, float y, float g)
    {
        return (Mathf.Pow(g, 2) + Mathf.Sqrt(Mathf.Pow(g, 4) - 8 * Mathf.Pow(g, 2))) / 2;
    }

    /// <summary>
    /// Returns x on the line a→b at height y, or 0 when the line is horizontal. For example,
    /// a=(2,-10), b=(4,10), y=0 gives 3.
    /// </summary>
    public static float LinearRegressionFindXGivenY(Vector2 a, Vector2 b, float y)
    {
        // f(x) = y - y1 = m(x - x1); f(x) - y = -mx; x = (y - f(x))/m
        // imagine b = x1, y1 and a = x, y2
        Vector2 m = new Vector2(b.x - a.x, b.y - a.y);
        float bDiff = y - a.y; // y will be below a.y (b above) so this will be negative; sep from m for clarity
        if (m.y == 0)
        {  // infinite answers
            Debug.Log("Huh, we are doing linear regression and there are an infinite number of solutions; a " + a + " b " + b + " y " + y);
            return 0.0f;
        }
        return a.x + (bDiff * m.x) / m.y;
    }

    public static Vector2 ClosestPointOnLine(Vector2 start, Vector2 end, float pointx, float pointy)
    {
        float x; // precalculate
        float y;
        // Lines within 1 px of vertical or horizontal are treated as exactly so, which keeps slope
        // from blowing up.
        if (Mathf.Abs(end.x - start.x) <= 1)
        {
            x = start.x;
            y = pointy;
        }
        else if (Mathf.Abs(end.y - start.y) <= 1)
        {
            y = start.y;
            x = pointx;
        }
        else
        { // see http://mathworld.wolfram.com/Point-LineDistance2-Dimensional.html
            float slope = (end.y - start.y) / (end.x - start.x);
            float yInt = start.y - slope * start.x;
            y = (slope*slope*pointy + (slope * pointx + yInt)) / (1 + slope * slope);
            x = (y - yInt) / slope; // vertical line that intersects line from finger to ball
        }
        return new Vector2(x, y);
    }

    /// <summary>
    /// Returns the distance from end to the foot of the perpendicular from the point. For example,
    /// start (0,0), end (10,10), point (10,0) gives foot (5,5) and distance 7.07.
    /// </summary>
    public static float DistanceToClosestPointOnLine(Vector2 start, Vector2 end, float pointx, float pointy)
    {
        float x; // precalculate
        float y;
        if (Mathf.Abs(end.x - start.x) <= 1) // line that is vertical
        {
            x = start.x;
            y = pointy;
        }
        else if (Mathf.Abs(end.y - start.y) <= 1) // line that is horizontal
        {
            y = start.y;
            x = pointx;
        }
        else
        { // see http://mathworld.wolfram.com/Point-LineDistance2-Dimensional.html
            float slope = (end.y - start.y) / (end.x - start.x);
            float yInt = start.y - slope * start.x;
            y = (slope * slope * pointy + (slope * pointx + yInt)) / (1 + slope * slope);
            x = (y - yInt) / slope; // vertical line that intersects line from finger to ball
        }
        float xD = x - end.x;
        float yD = y - end.y;
        float dist = Mathf.Sqrt(xD * xD + yD * yD);
        // Negative when the foot lies above end in screen y.
        if (end.y < y)
        {
            dist *= -1;
        }
        if (float.IsNaN(dist)) { // never hit?
            Debug.Log("DistanceToClosestPointOnLine NaN " + start + " " + end + " " + pointx + " " + pointy + " " + xD + " " + yD);
        }
        return dist;
    }
}
