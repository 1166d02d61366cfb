/*
 * Drives the tennis ball between hits. PerformHit turns a Hit into a launch velocity and a global
 * gravity value, then registers the hit with the current Rally. OnCollisionEnter counts bounces
 * and reports outs and misses to that Rally. Update handles the serve hover, racket-string
 * detection, fireball explosions and balls falling through the floor. Physics.gravity is reset
 * through TrigLib.ResetGravity when a miss is registered or the rally is over.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.Collections;

public class Ball : MonoBehaviour {
	
	GameManager gameManager;
	/// <summary>
	/// The unrestricted raycast in RaycastBallCollision only sees colliders on layer 9.
	/// </summary>
	int layerMask = 1 << 9;
	Rally rally;
	
	// Ball trail
	public GameObject hitTargetPrefab;
	CameraScript cameraScript;
	public GameObject trailObject;
	public Transform trailTransform;
	public TrailRenderer trailRenderer;
	public float trailInitialTime;
	public ParticleSystem fireball;
	public ParticleSystem explosion;
	private bool isFireball = false;
	private int bounceCount = 0;
	
	private Collider lastRaycastCollider;
	private float lastRaycastCollisionDistance;
	private Vector3 positionLastFrame;
	private Vector3 positionLastLastFrame;
	
	Player topPlayer;
	Collider topPlayerStrings;
	
	float lastHitTime;
	int lastHitFrame;
	
	public bool canCollideWithRacket;
	
	void Awake() {
		// The path buffers hold up to 2000 samples, and pathLastIndex -1 marks them as empty.
		// ballMeshRendererB stays null unless a child named Ball_b exists, and both SetColors and
		// Explode use it.
		pathArraySize = 2000;
		pathLastIndex = -1;
		path = new Vector3[pathArraySize];
		pathTime = new float[pathArraySize];
		horizontalVelocity = Vector3.zero;

		ballMeshRendererA = this.GetComponent<MeshRenderer>();
		foreach(MeshRenderer meshRenderer in this.GetComponentsInChildren<MeshRenderer>(false) ) {
			if (meshRenderer.gameObject.name == "Ball_b") {
				ballMeshRendererB = meshRenderer;
			}
		}
	}
	
	// Use this for initialization
	void Start () 
	{
		gameManager = (GameManager)GameObject.Find("GameManager").GetComponent("GameManager");
		
		topPlayer = (Player)GameObject.Find("PlayerTop").GetComponent("Player");
		topPlayerStrings = (Collider)GameObject.Find("topPlayerStrings").GetComponent("MeshCollider");

		trailObject = GameObject.Find("BallTrail");
		trailTransform = (Transform)trailObject.GetComponent("Transform");
		trailRenderer = (TrailRenderer)trailObject.GetComponent("TrailRenderer");
		// The trail stays hidden until the first hit calls ResetTrail. Its configured time is kept
		// so UpdateTrail can restore it.
		trailRenderer.enabled = false;
		trailInitialTime = trailRenderer.time;
		
		cameraScript = (CameraScript)GameObject.Find("Main Camera").GetComponent("CameraScript");

		canCollideWithRacket = false;
		
		SetFireball(false);		
		SetColors(0,0);
	}
	
	// Update is called once per frame
	void Update () 
	{
		UpdateTrail();
		
        // skip if flying in and game hasn't started
        if (TennisLib.CameraScript() != null && TennisLib.CameraScript().flyInState != FlyInState.Done)
            return;

		horizontalVelocity.x = rigidbody.velocity.x;
		horizontalVelocity.z = rigidbody.velocity.z;
		horizontalSpeed = horizontalVelocity.magnitude;
		
		if (rally != null && rally.beginsWithServe && !rally.HasStarted() && !inServeHoverMode)
		{
			// During a serve toss, once the ball falls faster than 2.5 before the rally starts, it
			// freezes in place and hovers until PerformHit or TossForServer releases it.
			if (rigidbody.velocity.y < -2.5)
			{
				inServeHoverMode = true;
				rigidbody.isKinematic = true;
				hoverBasePos = transform.position;
			}
		}
		
		
		Vector3 pos = transform.position;
		if (inServeHoverMode)
		{
			// PingPong runs from 0 to .2, so the ball bobs up to .06 above the point where it
			// froze.
			pos.y = 0.3f * Mathf.PingPong(Time.time, .2f) + hoverBasePos.y; 
			
			float stepX = UnityEngine.Random.Range(0, 2) == 0 ? HoverXStep * -1 : HoverXStep;
			float startToHereX = transform.position.x - hoverBasePos.x;
			// Sideways jitter of .005 per frame in a random direction, pushed back once the ball
			// drifts more than .1 from the freeze point.
			if (startToHereX > HoverMaxXDist) 
			{
				stepX = -1 * Mathf.Abs(stepX);
			} 
			
			else if (startToHereX < -1 * HoverMaxXDist)
			{
				stepX = Mathf.Abs(stepX);
			}

			pos.x = transform.position.x + stepX; 
		}
		transform.position = pos;
	
		// For .1 s after a hit no string contact is checked, except while a serve is waiting to
		// start.
		if ((Time.time - lastHitTime > .1 || (rally != null && rally.beginsWithServe && !rally.HasStarted())) )
		{
			if (canCollideWithRacket)
			{
				RaycastBallCollision(null);
			}
			
		}
		
		// Explode clears isFireball before its first wait, so only one coroutine starts.
		if (bounceCount > 0 && isFireball) {
			StartCoroutine(Explode());
		}
		
		positionLastLastFrame = positionLastFrame;
		positionLastFrame = transform.position;
		
		
		
		// A ball below y -.3 has left the court and counts as a miss.
		if (rally != null && positionLastFrame.y < -.3)
		{
			rally.RegisterMiss();
			TrigLib.ResetGravity();
		}
	}
	
	static float HoverMaxXDist = .1f;
	static float HoverXStep = .005f;
	
	bool inServeHoverMode;
	Vector3 hoverBasePos;
	
	// update trail position 
	public void UpdateTrail() {
		
		if (bounceCount == 0) {
			trailRenderer.time = trailInitialTime;
			trailTransform.position = this.transform.position;
		}
	}
	
	public void ResetTrail() {
		trailRenderer.enabled = true;
		// Setting time to 0 drops the trail's existing points; before any bounce, UpdateTrail
		// restores the time on the next frame.
		trailRenderer.time = 0;
		
	}

	
	public bool IsFireball() {return isFireball;}
	
	public void SetFireball(bool onFire)
	{
		isFireball = onFire;
		if (isFireball) {
			fireball.Play();
			gameManager.PlayFireballSound();
		}
		else fireball.Stop();
		if (isFireball)
		{
			trailRenderer.enabled = false;
		}
		
	}

	public IEnumerator Explode()
	{
		explosion.Play();
		gameManager.PlayExplodeSound();
		ballMeshRendererA.enabled = false;
		ballMeshRendererB.enabled = false;
		this.gameObject.rigidbody.velocity = Vector3.zero;
		this.gameObject.rigidbody.angularVelocity = Vector3.zero;
		this.gameObject.rigidbody.isKinematic = true;
		SetFireball(false);

		yield return new WaitForSeconds(1);
		rally.RegisterMiss();
		TrigLib.ResetGravity();
	}

	public void MoveToPosition(Vector3 position_) 
	{
		this.gameObject.rigidbody.isKinematic  = false;
		this.rigidbody.velocity = Vector3.zero;
		this.transform.position = position_;
		// Both past positions jump to the new spot, so the next string raycast starts here instead
		// of spanning the move.
		positionLastFrame = position_;
		positionLastLastFrame = position_;
		cameraScript.HighBallCamera(false);
		ballMeshRendererA.enabled = true;
		ballMeshRendererB.enabled = true;
	}
	
	public void Hide()
	{
		this.rigidbody.isKinematic = true;
		this.renderer.active = false;
	}

	public void Unhide()
	{
		this.rigidbody.isKinematic = false;
		this.renderer.active = true;
	}

	private void RaycastBallCollision(Collider triggerCollider) 
	{
		// The ray points along world +z from last frame's position. Its length is the distance
		// covered over two frames, but at least .7: a ball that moved .3 gets a .7 ray. Only the
		// top player's strings lead to a call.
		Vector3 diff = this.transform.position - positionLastLastFrame;
		Vector3 rayDirection = Vector3.forward * Mathf.Max(diff.magnitude, .7f);
		    
		Ray ray = new Ray(positionLastFrame, rayDirection);
		RaycastHit hitInfo;

		bool foundCollision;
		if (triggerCollider != null) {
			foundCollision = triggerCollider.Raycast(ray, out hitInfo, rayDirection.magnitude);
		} else {
			foundCollision = Physics.Raycast(ray, out hitInfo, rayDirection.magnitude, layerMask);
		}

		if (!foundCollision) 
		{ 
			return;
		}
		
		if (hitInfo.collider == topPlayerStrings) {
			topPlayer.RacketStringsHit();
		}
	}
	
	public bool ShouldCameraFollow()
	{
		return true;
	}
	
	public Rally Rally() {return rally;}
	public void SetRally(Rally r) { rally = r;}
	
	public int BounceCount() {return bounceCount;}
	
	
	public Vector3 PerformHit(Hit h) 
	{
		ResetTrail();
		if (inServeHoverMode)
		{
			inServeHoverMode = false;
			rigidbody.isKinematic = false;	
		}
		
		
		bounceCount = 0;
		lastHitTime = UnityEngine.Time.time;
		// OnCollisionEnter uses lastHitFrame to ignore collisions in the frame of a hit.
		lastHitFrame = UnityEngine.Time.frameCount;
		
		
		// A ball at or below .2 is lifted to .21 before its trajectory is computed from the
		// current position.
		if (transform.position.y <= .2)
		{
			Vector3 bp = transform.position;
			bp.y = .21f;
			transform.position = bp;
		}
		
		Vector3 velocity = UpdateTrajectoryInHitAndGenVelocity(h, transform.position);
		// Gravity is global and set per hit, so every rigidbody falls with this value until
		// TrigLib.ResetGravity.
		Physics.gravity = new Vector3(0, -1f * h.gravity, 0);
		
		rigidbody.velocity = velocity;
		
		TennisLib.UpdateDebugLocations(h.Trajectory(.1f));


		gameManager.PlayHitSound();
		
		if (h.IsLob())
		{
			cameraScript.HighBallCamera(true);
		}
		else
		{
			cameraScript.HighBallCamera(false);		
		}


		// status stuff
		rally.RegisterHit(h);

		return velocity;
	}
	
	/// <summary>
	/// Besides returning the velocity, this stamps h.hitTime and stores the computed trajectory on
	/// h.
	/// </summary>
	public static Vector3 UpdateTrajectoryInHitAndGenVelocity(Hit h, Vector3 ballPos)
	{
		Vector3 target = h.TargetAbs();
		Vector3 velocity = TrigLib.FindVelocity(ballPos, target, h);
		h.hitTime = Time.time;
		h.ComputeTrajectoryData(ballPos, velocity);
		return velocity;
	}
	
	bool lastCollisionWasGround = true;
	
	public void OnCollisionEnter(Collision collision) 
	{ 	
		// skip, probably fine, just register this separately
		if (lastHitFrame == UnityEngine.Time.frameCount) 
		{
			Debug.Log ("COLLISION AND HIT IN SAME FRAME");
			return;
		}
		
		GameManager gm = TennisLib.GameManager();
		Hit h = gm.GetHit();
		
		
		string collisionName = collision.gameObject.name;
		lastCollisionWasGround = collisionName == "Ground";

		// Hits on the net, strings and Dollar neither count as bounces nor play a sound.
		bool isNonBoundary = Array.IndexOf(nonBoundaries, collisionName) >= 0;
		
		if (!isNonBoundary)
		{
			bounceCount++;
			
			// Bounce volume scales with speed: a speed of 10 gives .5.
			float bounceVolume =  rigidbody.velocity.magnitude / 20;
			
			TennisLib.GameManager().PlayBounceSound(bounceVolume); 
		
			if (rally != null && !rally.IsOver() && rally.HasStarted())
			{				
				if (bounceCount == 1)
				{
					Game g = gm.GetGame();
					// Against a level 1 bot, serves are judged like any other shot, without the
					// service box.
					bool judgeServiceBox = g.botPC.ai.character.Level() != 1;
					
					Ruling r = TennisLib.MakeRuling(transform.position, h.byWho, judgeServiceBox ? h.isServe : false,  g.IsDeuceServingSide());
					
					if (r == Ruling.Out)
					{
						rally.RegisterOut();
					}
				}
				else
				{
					rally.RegisterMiss();
				}
			}
			
			if (rally != null && rally.IsOver())
			{
				TrigLib.ResetGravity();
			}
		}
	}
	static string[] nonBoundaries = new string[]{"Dollar", "strings", "topPlayerStrings", "NetAll", "NetL", "NetPostL", "NetPostR", "NetR"};
	
	public bool IsMovingTowards(Transform other)
	{
		// Only z is compared; with no z velocity the ball is never moving towards anything.
		if (rigidbody.velocity.z > 0)
		{
			return this.transform.position.z < other.transform.position.z;
		}
		else if (rigidbody.velocity.z < 0)
		{
			return this.transform.position.z > other.transform.position.z;
		}
		else return false;
	}

	public bool IsInFrontOf(Transform other)
	{
		// The ball counts as in front when it is on the net side of the other object. For an
		// object at z 10, a ball at 4 or -5 qualifies, and one at 12 does not.
		if (other.position.z >= 0)
		{
			return other.position.z >= this.transform.position.z;
		}
		else
			return other.position.z <= this.transform.position.z;
	}
	
	public bool IsHittableApproach(Transform other)
	{
		return IsInFrontOf(other) && IsMovingTowards(other);
	}
	

			
	// estimates the time left to reach an absolute z value
	public float TimeWillReachZ(float z) 
	{
		// A zero z velocity gives infinity, or NaN when the ball is already at z.
		return Mathf.Abs((this.transform.position.z - z) / rigidbody.velocity.z);
	}  

	// time that the ball will reach near pos along one coordinate
	public float TimeWillReachNearPosition(Vector3 pos)
	{
		float zVelocity = Mathf.Abs(rigidbody.velocity.z);
		float xVelocity = Mathf.Abs(rigidbody.velocity.x);
		float yVelocity = Mathf.Abs(rigidbody.velocity.y);
		
		// Uses x only when x speed is the largest component; otherwise it uses z, even when
		// vertical speed dominates.
		if (xVelocity >= zVelocity && xVelocity >= yVelocity)
			return Mathf.Abs( (this.transform.position.x - pos.x) / xVelocity);
		
		
		return Mathf.Abs((this.transform.position.z - pos.z) / zVelocity);
	}  



	public void TossForServer()
	{
		inServeHoverMode = false;
		rigidbody.isKinematic = false;
		float desiredHeight = .6f;
		Vector3 pos = transform.position;
		// The net effect lowers the ball by .25, then launches it at sqrt(2gh) so it rises .6
		// under the current gravity before falling into the hover check.
		pos.y = transform.position.y - desiredHeight + 0.35f;
		transform.position = pos;
		float velY = Mathf.Sqrt(2 * Physics.gravity.magnitude * desiredHeight);
		
		TennisLib.BallObject().rigidbody.velocity = new Vector3(0, velY, 0);
	}
		
	public void SetColors(int c1, int c2) 
	{
		// Indices at or past the material count fall back to material 0.
		if (c1 >= ballMaterials.Length) c1 = 0;
		if (c2 >= ballMaterials.Length) c2 = 0;
		
		ballMeshRendererA.material = ballMaterials[c1];
		ballMeshRendererB.material = ballMaterials[c2];
	}
	public void RandomColors() 
	{
		SetColors(UnityEngine.Random.Range(0,7), UnityEngine.Random.Range(0,7));
	}

	public float[] pathTime;
	public Vector3 horizontalVelocity;
	public float horizontalSpeed;	
	private MeshRenderer ballMeshRendererA;
	private MeshRenderer ballMeshRendererB;
	public Material[] ballMaterials;
	
	public int pathArraySize;
	public int pathLastIndex;
	public Vector3[] path;
	
}
