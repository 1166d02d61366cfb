using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// One shot. In XZ the ball moves along a straight line from the start to the target. Its height
/// follows a parabola up to the first bounce, then a second arc up to the second bounce.
/// </summary>
public class Hit {
  private Vector3 targetRelHitter;
  public Who byWho;
  public Who toWho;
  public bool isServe;
  public bool isFireball;
  public float hitTime;
  public float maxSpeed;
  public bool isMaxSpeedSoftLimit; // in net games, there's a boost after the first add side bounce, thereafter hits are only limited by the game speed
  public float maxAngle;
  public float extraNetClearance;
  public float gravity;
  public ShotType shotType;
  
  // derived data from initial trajectory
  // cached for current trajectory accuracy, because it constructs lots of vectors;
  public float bounce1Time;
  public float bounce2Time;
  public float apex1Time;
  public float apex2Time;
  private float v0x;
  private float v0y;
  private float v1x;
  private float v1y;
  
  // derived from how smooth we wanna render the tragectory
  private static float TimeSliceSizeForTrajectoryProjection = 0.1f;
  
  private Vector2 ballStartXZ;
  private float ballStartHeight;
  private Vector2 targetXZ;
  private Vector2 unitDir;  
  
  public Hit(Vector3 targetRelHitter, Who byWho,  bool isServe, float maxSpeed_, float maxAngle_, float extraNetClearance_, ShotType _shotType, bool _isFireball) {
    this.targetRelHitter = targetRelHitter;
    this.byWho = byWho;
    toWho = TennisLib.OtherWho(byWho);
    this.isServe = isServe;
    maxSpeed = maxSpeed_;
    maxAngle = maxAngle_;
    extraNetClearance = extraNetClearance_;
    isMaxSpeedSoftLimit = false;
    shotType = _shotType;
    isFireball = _isFireball;
    
    gravity = TrigLib.EarthGravity;    
    if (shotType == ShotType.Lob) {
      gravity = TrigLib.EarthGravity; // having gravity for a variable achieving apex is complicated.
    } else if (shotType == ShotType.Smash) {
      // A smash moves only halfway toward the speed-based gravity, and only when that gravity is
      // stronger. For example, if it is twice Earth gravity, the smash uses 1.5 times Earth
      // gravity.
      float gravityForVMax = TrigLib.GravityForVMax((int)Mathf.Round(maxSpeed));      
      if (gravityForVMax > TrigLib.EarthGravity) {
        gravity = Mathf.Lerp(TrigLib.EarthGravity, gravityForVMax, 0.5f);
      }
    } else if ( this.byWho == Who.Top || Bridge.HumanHitBoostLevel() >= 1) {
      gravity = TrigLib.GravityForVMax((int)Mathf.Round(maxSpeed));
    } else {
      gravity = TrigLib.EarthGravity;      
    }
  } // end constructor
  
  public bool IsLob() {
    return shotType == ShotType.Lob;
  }
  
  public Vector3 TargetAbs() {
    return TennisLib.SwapRelativeGlobal(targetRelHitter, byWho);
  }
  
  public override string ToString() {
    return "<Hit: aiming for rel pt " + targetRelHitter +  ">";
  }  
  
  /// <summary>
  /// Relies on targetXZ set by ComputeTrajectoryData. Requires the target z on the side allowed for
  /// the hitter, with |z| &lt;= 14 and |x| &lt;= 7.
  /// </summary>
  public bool IsSensible () {
    // enforce same side
    if (byWho == Who.Top) {
      if (targetXZ.y > 0) {  // returns if (hit by top) targetZ <= 0;
        return false;
      }
    } else if (targetXZ.y < 0) { // returns if (hit by bot) targetZ >= 0 ;            
      return false;
    }
    // enforce behind net
    if (byWho == Who.Top) {
      if (targetXZ.y < -14f) {
        return false;
      }
    } else if (targetXZ.y > 14f) {
      return false;
    }    
    // enforce not too narrow
    if (targetXZ.x > 7f) {
      return false;      
    }    
    if (targetXZ.x < -7f) {
      return false;      
    }        
    return true;
  }
  
  /// <summary>
  /// Must run before any position or time query, since it fills the start, target, velocity and
  /// bounce fields.
  /// </summary>
  public void ComputeTrajectoryData (Vector3 ballPos,Vector3 hitVec) {
    Vector3 targetAbs = TargetAbs();
    ballStartXZ   = new Vector2(ballPos.x, ballPos.z);
    ballStartHeight = ballPos.y;
    targetXZ  = new Vector2(targetAbs.x,targetAbs.z);
    unitDir       = (targetXZ-ballStartXZ).normalized;
    
    float speed = hitVec.magnitude;    
    Vector3 groundDirection = new Vector3(targetAbs.x, 0, targetAbs.z) - new Vector3(ballPos.x, 0, ballPos.z);
    float degTheta = Vector3.Angle(hitVec,groundDirection);
    float theta    = degTheta * Mathf.PI/180.0f;
    
    // Vector3.Angle is unsigned (0 to 180 degrees), so a downward hit gets its sign back here.
    if (hitVec.y < 0) {
      theta = -1.0f*theta;
    }
    
    TrigLib.ValidateThetaMatches(theta);
    
    v0y = speed*Mathf.Sin(theta);
    v0x = speed*Mathf.Cos(theta);
    apex1Time = v0y/gravity;
    // This is the time for the ball centre to fall from the start height to one ball radius above
    // the ground.
    bounce1Time = TimeToYChange( v0x,v0y,-1*(ballPos.y-TrigLib.BallRadius));
    
    // Horizontal speed carries through the bounce. Only the vertical part is reversed and scaled.
    v1x = v0x;  // initial y velocity does not decay with gravity
    float bounceFactor = TennisLib.BounceFactor();
    // The vertical speed at impact is v0y - g*t. For example, v0y 2, g 10 and t 0.8 give -6, and a
    // bounce factor of 0.7 then gives v1y 4.2.
    v1y = bounceFactor*-1.0f*(v0y - gravity*bounce1Time);
    bounce2Time = bounce1Time + TimeToYChange(v1x,v1y,0);
    // The second arc starts and ends at the same height, so its apex is at the midpoint in time.
    apex2Time = bounce1Time + 0.5f*(bounce2Time-bounce1Time);
  }//end ComputeTrajectoryData

  // returns relative to receiver
  public Vector3 PosRelReceiverAtTime(float t) {    
    // Past the second bounce this returns Vector3.zero rather than a position.
    if (t > bounce2Time) {
      return Vector3.zero;
    } 
      
    float  vx, vy;
    Vector2 origin;
    float originHeight;
    if (t < bounce1Time) {
      vx = v0x;
      vy = v0y;
      origin = ballStartXZ;
      originHeight = ballStartHeight;
    } else { // t > bounce1Time
      t -= bounce1Time;
      vx = v1x;
      vy = v1y;
      origin = targetXZ;
      originHeight = TrigLib.BallRadius;
    }
    
    float dist = vx*t;

    float y    = vy*t + originHeight - 0.5f*gravity*t*t;
    
    Vector3 v = TranslateTo3D(unitDir,dist,y,origin);    
    return TennisLib.Relativize(v, toWho);
  }//end PosRelReceiverAtTime

  public float TimeTillBallAtRelativeZ(float z) {
    bool beforeFirstBounce;
    Vector3 bounce1 = PosRelReceiverAtTime(bounce1Time); // cheaper to compute than absolutize ball pos
    if (bounce1.z <= z) {
      beforeFirstBounce = true;
    } else {
      beforeFirstBounce = false;
    }
    
    float start = ballStartXZ.y;
    float end   = bounce1.z;
    
    // Horizontal speed is constant, so the time is linear in z. This is the receiver-relative z
    // velocity.
    float signedVelocity = -1.0f * unitDir.y * v0x;
    if (toWho == Who.Top) {
      start = -1.0f*start;
      signedVelocity = -1.0f*signedVelocity;
    }
    
    if (beforeFirstBounce) {
      return (start-z)/signedVelocity;      
    } 
    return bounce1Time + (end-z)/signedVelocity;                
  }//end TimeTillBallAtRelativeZ

  public float WhenCrossesNet () {
    return TimeTillBallAtRelativeZ(0);
  }

  public float WhenCrossesBaseline() {
    return TimeTillBallAtRelativeZ(-1.0f*TennisLib.courtDepth);
  }

  public Vector2 BallStartAbsXZ () {
    return ballStartXZ;
  }
  
  public Vector3 PosAbsAtTime(float t) {
    Vector3 posRelReceiver = PosRelReceiverAtTime(t);
    return TennisLib.SwapRelativeGlobal(posRelReceiver,toWho);
  }//end PosAbsAtTime
  
  public float TimeWhenBallPassesClosestToXZAbs ( float px, float pz) {
    // first, project the point onto the ball's straightline
    Vector2 near = TrigLib.ClosestPointOnLine(ballStartXZ,targetXZ,px,pz);

    // now, if ball hit receiver bound, correct y.
    if (toWho == Who.Top) {
      near.y = -1.0f*near.y;
    }
    return TimeTillBallAtRelativeZ(near.y);
  }//end TimeWhenBallPassesClosestToXZAbs
  
  public List<Vector3> Trajectory(float stepSize) {
    List<Vector3> toReturn = new List<Vector3>();
    // stepSize must be positive or the loop never ends.
    for (float t = 0; t <= bounce2Time; t += stepSize) {
      toReturn.Add(PosAbsAtTime(t));
    }
    return toReturn;
  }//end Trajectory
  
  /// <summary>
  /// Solves v0y*t - g*t*t/2 = yChange for the later root. If the discriminant is not positive, it
  /// falls back to the apex time. For example, v0y 0, g 10 and yChange -0.8 give 0.4 s.
  /// </summary>
  public float TimeToYChange(float v0x, float v0y, float yChange) {
    float discriminant = v0y*v0y/(gravity*gravity) - 2.0f*yChange/gravity;

    float root = 0.0f;
    if (discriminant > 0) { // this happens if we hit the ball [almost straight] vertically or with backspin
      root = Mathf.Sqrt(discriminant);
    } // otherwise, we hit the ball straight up or ticker tape didn't catch it
    
    return v0y/gravity + root;
  }//end TimeToYChange

  public Vector3 TranslateTo3D (Vector2 unitDir, float dist, float y, Vector2 startingPointXZ) {
    Vector2 pointXZ = (unitDir*dist) + startingPointXZ;
    return new Vector3(pointXZ.x,y,pointXZ.y);
  }//end TranslateTo3D
}//end Hit
