/*
 * Drives the main camera: an eased spline fly-in first, then each frame it follows the bottom
 * player and tilts up for high balls. Update moves through flyInState: NotStarted starts FlyIn,
 * and Flying tracks the tween. Every other state follows the player, and Done also applies the
 * tweened up and pan angles relative to the starting rotation. FlyIn's tween finishes in
 * FlyInDone, which shows the ball again and tells the rally the fly-in is over. Field references
 * to the ball, the bottom player and GameManager are collected in Start.
 */
using UnityEngine;
using Holoville.HOTween;
using Holoville.HOTween.Core;

public class CameraScript : MonoBehaviour 
{
	private Transform ballTransform;
	private Rigidbody ballRigidbody;
	private GameManager gameManager;
	/// <summary>
	/// FollowBall compares this by reference with GameManager's current hit, and a different object
	/// means a new shot.
	/// </summary>
	private Hit hit = null; // remember on first frame
	
	private float initialCameraZ;
	/// <summary>
	/// When the bottom player's feet are below this z at a new hit, FollowBall backs the camera up
	/// to 8 behind them.
	/// </summary>
	private float cameraBackUpThreshold = -12;
	private float cameraForwardThreshold = -8;
	private float targetZ;
	private Camera cam;
	
	public Player player;
	public Transform playerTransform;
	public PlayerController playerController;
	public float panAngle;
	public float upAngle;
	private float panTarget;
	private Quaternion initialRotation;
	private Tweener panTween;
	private Sequence panSequence;
	private Tweener upAngleTween;
	public FlyInState flyInState;
	public Spline flyPosSpline;
	public Spline flyLookSpline;
	public float flyFraction;
	private Tweener flyTween;
	
	// Use this for initialization
	void Awake() 
	{

		cam = Camera.mainCamera;

		initialCameraZ = transform.position.z;
		initialRotation = transform.rotation;
		targetZ = initialCameraZ;
		hit = null;
		
		flyInState = FlyInState.Starting;
		
		TennisLib.SwitchToMenuCamera();
	}

	// Use this for initialization
	void Start() 
	{
		panAngle = 0;
		ballTransform = TennisLib.BallObject().transform;
		ballRigidbody = TennisLib.BallObject().rigidbody;
		gameManager = TennisLib.GameManager();
		player = (Player)TennisLib.PlayerBotObject().GetComponent("Player");
		playerTransform = (Transform)TennisLib.PlayerBotObject().GetComponent("Transform");
		playerController = player.playerController;
	}
	
	public void FlyIn() 
	{
		flyInState = FlyInState.Starting;
		GameObject posSpline = GameObject.Find("FlyPosSpline");
		GameObject lookSpline = GameObject.Find("FlyLookSpline");
		if (posSpline && lookSpline) {
			float flyTime = 2;
			if (Application.loadedLevelName == "LocationUrban") {
				flyTime = 2.0f;
			} else if (Application.loadedLevelName == "LocationPark") {
				flyTime = 2.5f;
			} else if (Application.loadedLevelName == "LocationClub") {
				flyTime = 3.5f;
			} else if (Application.loadedLevelName == "LocationRome") {
				flyTime = 2.5f;
			} else if (Application.loadedLevelName == "LocationTokyo") {
				flyTime = 3.5f;
			} // else use Urban defaults
			flyPosSpline = posSpline.GetComponent("Spline") as Spline;
			flyLookSpline = lookSpline.GetComponent("Spline") as Spline;
			flyFraction = 0;
			// The tween drives flyFraction from 0 to 1 by field name. OnStepComplete calls
			// FlyInDone when the tween ends.
			flyTween = HOTween.To(this, flyTime, new TweenParms()
				.Prop("flyFraction", 1)
				.Ease(EaseType.EaseInOutCubic)
				.OnStepComplete(FlyInDone));
			
			flyInState = FlyInState.Flying;
			
			TennisLib.Ball().Hide(); // cam would look funny while going to server position
			// Positions the camera at once, so the first frame does not show it at its old place.
			FlyInUpdate();
		} else { // fail safe - skip flyin
			// Without both splines no tween is made, so FlyInDone is not called from here.
			flyInState = FlyInState.Done;
		}
	}
	
	public void KillFlyIn() 
	{
		if (flyTween!=null) flyTween.Kill ();
	}
	
	private void FlyInDone() 
	{
		flyInState = FlyInState.Done;
		TennisLib.Ball().Unhide(); // bring back the tennis ball at first serve
		TennisLib.GameManager().GetRally().FlyInFinished(); // tell rally we're ready
	}
	
	// called from Update while flying in
	private void FlyInUpdate() 
	{
		cam.transform.position = flyPosSpline.GetPositionOnSpline(flyFraction);
		cam.transform.LookAt(flyLookSpline.GetPositionOnSpline(flyFraction));
	}
	
	public float cameraObliqueness;
	public  bool playerIsInBigHurry = false;
	public 	bool panRight = false;
	
	private bool isHighBall = false;
	
	// Update is called once per frame
	void Update()
	{ 
		// Awake sets Starting, which is neither NotStarted nor Flying, so it falls through to
		// FollowPlayer.
		if (flyInState == FlyInState.NotStarted) 
		{
			FlyIn();		
		} else if (flyInState == FlyInState.Flying) 
		{
			FlyInUpdate();
		} else {
		
		FollowPlayer();
				
		if (flyInState == FlyInState.Done) 
		{
			if (TennisLib.Ball().ShouldCameraFollow()) 
			{
				transform.rotation = initialRotation;
				// Rotation is rebuilt each frame from the starting rotation, so the angles stay
				// absolute and never add up over frames.
				transform.Rotate(upAngle, panAngle, 0, Space.World);
			}
		}
		
		if (gameManager.GetGame() == null) 
		{
			return;
		}
		
		}
	}
	
	public void RotateCamera() 
	{
			float dx = (transform.position.x - ballTransform.position.x);
			float dz = (transform.position.z - ballTransform.position.z);
			float theta = 0;
			if (dz != 0) {
				// Theta is the horizontal angle from the camera to the ball. Outside a ±30° dead
				// zone only the excess is panned. For example, 40° pans 10° and -45° pans -15°.
				theta = Mathf.Rad2Deg * Mathf.Atan(dx/dz);
			}
			if (theta > 30) {
				panAngle = theta-30;
			} else if (theta < -30) {
				panAngle = theta+30;
			} else {
				panAngle = 0;
			}
	}
	
	public void FollowPlayer() 
	{
			Vector3 newPosition = transform.position;
			newPosition.x = playerTransform.position.x;
			// The camera stays 5 behind the player in z, but never below -19. For example, a
			// player at -10 puts it at -15, and a player at -16 gives -21, which is clamped to
			// -19.
			newPosition.z = Mathf.Max(playerTransform.position.z - 5, -19f);
			
			transform.position = newPosition;
					
			// High-ball mode ends only once the ball is falling, moving toward negative z and
			// below height 4.
			if (isHighBall) {
				if (ballRigidbody.velocity.y < 0) {
					if (ballRigidbody.velocity.z < 0) {
						if (ballTransform.position.y < 4) {
							HighBallCamera(false);
						}
					}
				}	
			}
			if (ballTransform.position.y > 4) {
				HighBallCamera(true);
			}
	}
	
	public void HighBallCamera(bool on) 
	{		
		if (!isHighBall && on) {
			isHighBall = true;
			// The running tween is killed before a new one starts, so two tweens never fight over
			// upAngle.
			if (upAngleTween!=null) upAngleTween.Kill();
			upAngleTween = HOTween.To(this, 0.5f, new TweenParms().Prop("upAngle", -6.5f)
				.Ease(EaseType.EaseInOutQuad));
		} else if (isHighBall && !on) {
			isHighBall = false;
			if (upAngleTween!=null) upAngleTween.Kill();
			upAngleTween = HOTween.To(this, 0.7f, new TweenParms().Prop("upAngle", 0f)
				.Ease(EaseType.EaseInOutQuad));
		}
	}
	
	public void FollowBall() 
	{
			Vector3 newPosition = transform.position;
			newPosition.x = ballTransform.position.x;
			
			if (hit != gameManager.GetHit()) { // Yay! compare pointers!
				hit = gameManager.GetHit();
				if (hit == null) {
					targetZ = initialCameraZ;
				} else {
					float botPlayerZ = gameManager.GetRally().botPC.player.feetTargetTransform.position.z;
					if (botPlayerZ < cameraBackUpThreshold) {
						targetZ = botPlayerZ - 8;
					} else {
						targetZ = initialCameraZ;
					}
				}
			}
			if (transform.position.z != targetZ) {
				float dz = transform.position.z - targetZ;
				// The camera moves toward targetZ at 6 units per second and snaps to it when the
				// remaining gap is smaller than one step. For example, at 0.02 s per frame the
				// step is 0.12, so a 0.1 gap snaps.
				float adz = 6 * Time.deltaTime;
				if (Mathf.Abs(adz) > Mathf.Abs(dz)) {
					newPosition.z = targetZ;
				} else if (dz > 0) {
					newPosition.z = transform.position.z - adz;
				} else {
					newPosition.z = transform.position.z + adz;
				}
			}
			
			transform.position = newPosition;
	}
	
}
