/*
 * Turns each frame's touches, or held mouse buttons when there are no touches, into updates on a
 * fixed pool of FingerTracker objects indexed by finger id. Trackers that were not reported this
 * frame but are still open get a synthetic Ended, so every touch closes. After the input pass, it
 * runs swipe detection on the same trackers and picks the main touch.
 */
using UnityEngine;

public class InputManager : MonoBehaviour {
	private Camera cam;
	public int maxTrackers = 10;
	private int touchIdCounter;
	public FingerTracker[] trackers;
	public bool ignoreStationaryPhase = true;
	
	UnityEngine.Vector2 lastMousePosition;
	float lastMouseTime;
	
	public FingerTracker mainTouch;
	public Swipe mainSwipe;
	
	public LineRenderer swipeLine;
	
	public InputManager () {
	}
	
	void Awake () {
		UnityEngine.Input.multiTouchEnabled = true;
		trackers = new FingerTracker[maxTrackers];
		for (int i = 0; i < maxTrackers; i++) {
			trackers[i] = new FingerTracker ();
			trackers[i].fingerId = i;
		}
		mainSwipe = new Swipe ();
		
		swipeLine = (LineRenderer) GetComponent ("LineRenderer");
	}
	
	void Start () {
		cam = UnityEngine.Camera.mainCamera;
	}
	
	/// <summary>
	/// The order matters: Swipe reads the histories written by ProcessInput, and MainTouch reads
	/// the lastUsedTracker that Swipe sets.
	/// </summary>
	void Update () {		
		ProcessInput ();
		mainSwipe.Update (this);
		mainTouch = MainTouch ();
	}
	
	private void ProcessInput () {
		foreach (FingerTracker tracker in trackers) {
			// isLive is cleared every frame so that only fingers reported again this frame count
			// as live.
			tracker.isDirty = false;
			tracker.isLive = false;
		}
		
		for (int touches = 0; touches < Input.touchCount; touches++) {
			UnityEngine.Touch touch = Input.GetTouch (touches);
			ProcessInput (touch.fingerId, touch.position, touch.phase, touch.tapCount, touch.deltaTime);
		}
		// The mouse stands in only when there are no touches and some key or button is held;
		// buttons 0 and 1 drive trackers 0 and 1.
		if (Input.touches.Length == 0) {
			if (Input.anyKey) {
				ProcessMouse (0);
				ProcessMouse (1);
			}
		}
		
		// A tracker that was not reported this frame but never ended gets an Ended at its last
		// position, for example a released mouse button.
		foreach (FingerTracker tracker in trackers) {
			if (tracker.isLive == false && tracker.isEnded == false) {
				UnityEngine.Vector2 p = new UnityEngine.Vector2 (tracker.position.x, tracker.position.y);
				ProcessInput (tracker.fingerId, p, UnityEngine.TouchPhase.Ended, tracker.tapCount, 0f);
			}
		}

	}
	
	/// <summary>
	/// lastMouseTime is shared by both simulated buttons, so a Moved dt measures time since either
	/// button was last sampled.
	/// </summary>
	void ProcessMouse (int simFinger) {//simFinger - which Unity mouse button we are interested in - also, fingerId
		FingerTracker tracker = trackers[simFinger];
		if (UnityEngine.Input.GetMouseButton (simFinger)) {
			float dt = UnityEngine.Time.time - lastMouseTime;
			if (tracker.isEnded) {
				ProcessInput (simFinger, Input.mousePosition, TouchPhase.Began, 0, 0f);
			} else if (Input.mousePosition.x != tracker.position.x || Input.mousePosition.y != tracker.position.y) {
				ProcessInput (simFinger, Input.mousePosition, TouchPhase.Moved, 0, dt);
			} else {
				ProcessInput (simFinger, Input.mousePosition, TouchPhase.Stationary, 0, 0f);
			}
			lastMouseTime = Time.time;
		}
	}

	void ProcessInput (int fingerId, UnityEngine.Vector2 position2D, UnityEngine.TouchPhase phase, int tapCount, float deltaTime_) {
		if (fingerId >= maxTrackers) {
			return;
		}
		FingerTracker tracker = trackers[fingerId];
		// isLive is set before the stationary filter, so ignored stationary touches still count as
		// live and are not force-ended by the sweep.
		tracker.isLive = true;
		
		if (phase == UnityEngine.TouchPhase.Stationary && ignoreStationaryPhase) {
			return;
		}
		
		// reset clears isLive, so it is set again right after.
		if (phase == UnityEngine.TouchPhase.Began) {
			tracker.reset ();
			tracker.isLive = true;
		}
		tracker.position.x = position2D.x;
		tracker.position.y = position2D.y;
		tracker.time = Time.time;
		tracker.deltaTime = deltaTime_;
		tracker.phase = phase;
		tracker.tapCount = tapCount;
		
		switch (phase) {
			case (UnityEngine.TouchPhase.Began):
				// Pre-increment gives each new touch a fresh id, starting at 1.
				tracker.inputBegan (touchIdCounter += 1);//this will set the new history entry too
				break;
				
			case (UnityEngine.TouchPhase.Moved):
				tracker.inputMoved (); //this will set the new history entry too
				break;
				
			case  (TouchPhase.Stationary):
				tracker.inputStationary ();//this will set the new history entry too
				break;
		
			case (UnityEngine.TouchPhase.Ended):
				tracker.inputEnded ();
				break;
			
			case (UnityEngine.TouchPhase.Canceled):
				tracker.inputEnded ();
				break;
		}
	}

	/// <summary>
	/// Prefers the finger that last swiped while it is still down; otherwise the first live tracker
	/// in array order, or null if none is live.
	/// </summary>
	FingerTracker MainTouch () {
		if (mainSwipe != null && mainSwipe.lastUsedTracker != null && mainSwipe.lastUsedTracker.isLive) {
			return mainSwipe.lastUsedTracker;
		}
		FingerTracker mainTouch = null;
		if (trackers == null) {
			return null;
		}
		foreach (FingerTracker tracker in trackers) {
			if (tracker.isLive) {
				mainTouch = tracker;
				break;
			}
		}
		return mainTouch;
	}
}
