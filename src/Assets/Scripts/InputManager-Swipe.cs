/*
 * Each frame, scans every finger tracker for the largest recent movement that beats a distance
 * threshold scaled by how many samples it spans, and treats that as the current swipe. It then
 * reconciles the result with the swipe it held the frame before: it starts, refreshes, switches or
 * clears the swipe and sets isDirty when anything changed. When a swipe is active it counts how
 * many fingers take part. Strength turns swipe speed into a 0.2 to 1 value, using a per-screen
 * factor fixed when the object is built.
 */
using UnityEngine;

public class Swipe {
	public bool isDirty;
	public bool isSwipe; //if swipe length is sufficiently small, not actually a swipe
	public bool isSwipeStarted;
	public Vector2 start;
	public float startTime;
	public Vector2 end;
	public float endTime;
	public float totalDeltaTime;
	
	public Vector2 previous;
	public float previousTime;
	
	public FingerTracker lastUsedTracker;
	public int updateCount;
	public int updatesUsed;
	
	public FingerTracker tracker;
	
	/// <summary>
	/// Set once in the constructor, from the screen height and a value from Bridge, then multiplied
	/// into every Strength result.
	/// </summary>
	public float screenStrengthFactor;
	
	public int numFingers;
	
	private int forceNumFingersForNextShot;
	
	/// <summary>
	/// 320 divided by the screen height, for example 0.5 at a height of 640; heights of exactly 768
	/// or 1536 get an extra factor of 1.3.
	/// </summary>
	public Swipe () {
		isSwipe = false;
		isDirty = false;
		//this is a rough hack - never know exactly how swipe speed translates into force between screens
		screenStrengthFactor = 320f / Screen.height; 
		if (Screen.height == 768) {
			screenStrengthFactor = screenStrengthFactor * 1.3f;
		} else if (Screen.height == 1536) {
			screenStrengthFactor = screenStrengthFactor * 1.3f;
		}
		
		// A returned 0 is replaced by 1 so it cannot cancel all swipe strength.
		float shotSpeedFactorPerFormula = Bridge.FloatValueForAB ("ss", 1f);
		if (shotSpeedFactorPerFormula == 0f) {
			shotSpeedFactorPerFormula = 1f;
		}
		screenStrengthFactor = screenStrengthFactor * shotSpeedFactorPerFormula;
	}
	
	public void Update (InputManager inputMan) {
		isDirty = false;
		isSwipe = false;
		isSwipeStarted = false;
		// A candidate history entry must be sampled within the last 0.8 s of engine time and
		// within 0.3 s of the tracker's newest sample, looking at most 10 updates back.
		float timeLimit = Time.time - 0.8f;
		float distanceToBeSwipe = 20f;
		FingerTracker newSwipeFinger = null;
		float biggestSwipeMoveSoFar = 0f;
		int indexOfBestFingerTrackerSwipe = -1;
		
		// Inside this loop, tracker is the loop variable; after the loop, tracker refers to the
		// field holding last frame's swiped finger.
		foreach (FingerTracker tracker in inputMan.trackers)
		{
			bool foundSwipeThresholdBeat = false;
			if (tracker.historyUpdates < 2)
			{
				continue;
			}
			
			int index = tracker.historyIndexForPastUpdateWithRecencyLimitDifferenceLimit (10, timeLimit, 0.3f);
			if (index == -1) 
			{
				continue;
			}
			
			// If the chosen entry is the newest one, there is no span to measure movement over.
			if (index == tracker.lastHistoryIndex) 
			{
				continue;
			}
			
			float distToCheck = tracker.totalMoveSinceIndex (index).magnitude;
			if (distToCheck < distanceToBeSwipe) 
			{
				continue;
			}
			
			if (distToCheck <= biggestSwipeMoveSoFar)
			{
				continue;
			}
			
			// The required distance falls as more samples are spanned: 2 samples need more than
			// 150, 3 need more than 80, 4 to 8 need more than 30. For more than 8, the 20 floor
			// checked above still applies, so 15 never decides the outcome.
			updateCount = tracker.numUpdatesSinceIndexInclusive (index);
			if (updateCount >= 2) {
				isSwipeStarted = true;
			}
			
			if (updateCount == 2) {
				if (distToCheck > 150f) {
					foundSwipeThresholdBeat = true;
				}
			}
			else if (updateCount == 3)
			{
				if (distToCheck > 80f) {
					foundSwipeThresholdBeat = true;
				}
			}
			else if (updateCount <= 8)
			{
				if (distToCheck > 30f) {
					foundSwipeThresholdBeat = true;
				}
			}
			else
			{
				if (distToCheck > 15f) {
					foundSwipeThresholdBeat = true;
				}
			}
			
			if (!foundSwipeThresholdBeat)
			{
				continue;
			}
			
			if (newSwipeFinger == null) {
				newSwipeFinger = tracker;
				biggestSwipeMoveSoFar = distToCheck;
				indexOfBestFingerTrackerSwipe = index;
			} else {
				newSwipeFinger = tracker;
				biggestSwipeMoveSoFar = distToCheck;
				indexOfBestFingerTrackerSwipe = index;
			}
		}
		// lastUsedTracker keeps the last finger that swiped even after the swipe ends;
		// InputManager uses it to choose the main touch.
		if (newSwipeFinger != null) {
			lastUsedTracker = newSwipeFinger;
		}
		
		// Four transitions: no swipe before or now; a swipe just ended, where isDirty signals the
		// change; a new swipe on a new finger; or the same finger continuing. The start, end, time
		// and delta fields are rebuilt whenever the swipe begins or switches finger.
		if (newSwipeFinger == null && tracker == null) {
			isSwipe = false;
			tracker = null;
		} else if (newSwipeFinger == null && tracker != null) {
			tracker = null;
			isDirty = true;
			isSwipe = false;
		} else if (newSwipeFinger != null && tracker == null) {
			tracker = newSwipeFinger;
			isDirty = true;
			isSwipe = true;
			start = newSwipeFinger.history[indexOfBestFingerTrackerSwipe];
			previous = start;
			end = newSwipeFinger.position;
			startTime = newSwipeFinger.historyTimes[indexOfBestFingerTrackerSwipe];
			previousTime = startTime;
			endTime = newSwipeFinger.time;
			updatesUsed = newSwipeFinger.numUpdatesSinceIndexInclusive (indexOfBestFingerTrackerSwipe);
			

			totalDeltaTime = newSwipeFinger.totalDeltaTimeSinceIndex (indexOfBestFingerTrackerSwipe);
		} else if (newSwipeFinger != null && tracker == newSwipeFinger) {
			// For the same finger, the fields are refreshed only if the finger was sampled live
			// and dirty this frame, or the end times differ; previous then holds last frame's end.
			isDirty = tracker.isLive && tracker.isDirty || endTime != newSwipeFinger.endTime;
			isSwipe = true;
			if (isDirty) {
				start = newSwipeFinger.history[indexOfBestFingerTrackerSwipe];
				previous = end;
				end = newSwipeFinger.position;
				startTime = newSwipeFinger.historyTimes[indexOfBestFingerTrackerSwipe];
				previousTime = endTime;
				endTime = newSwipeFinger.time;
				updatesUsed = newSwipeFinger.numUpdatesSinceIndexInclusive (indexOfBestFingerTrackerSwipe);

				totalDeltaTime = newSwipeFinger.totalDeltaTimeSinceIndex (indexOfBestFingerTrackerSwipe);
			}
		} else if (newSwipeFinger != null && tracker != newSwipeFinger) {
			tracker = newSwipeFinger;
			isDirty = true;
			isSwipe = true;
			start = newSwipeFinger.history[indexOfBestFingerTrackerSwipe];
			previous = start;
			end = newSwipeFinger.position;
			startTime = newSwipeFinger.historyTimes[indexOfBestFingerTrackerSwipe];
			previousTime = startTime;
			endTime = newSwipeFinger.time;
			updatesUsed = newSwipeFinger.numUpdatesSinceIndexInclusive (indexOfBestFingerTrackerSwipe);
			

			totalDeltaTime = newSwipeFinger.totalDeltaTimeSinceIndex (indexOfBestFingerTrackerSwipe);
		}
		
		if (isSwipe) {
			countFingersInSwipe (inputMan);
		}
		
		if (Application.isEditor) {
			if (Input.GetKeyDown ("2")) {
				forceNumFingersForNextShot = 2;
			}
		}
	}
	
	/// <summary>
	/// A count forced from the editor key is used once and then cleared. Otherwise the count is 1
	/// for the swiping finger plus every other tracker that is live this frame.
	/// </summary>
	public void countFingersInSwipe (InputManager inputMan) {
		if (forceNumFingersForNextShot > 0) {
			numFingers = forceNumFingersForNextShot;
			forceNumFingersForNextShot = 0;
			return;
		}
		numFingers = 1;

		foreach (FingerTracker otherFinger in inputMan.trackers) {
			if (otherFinger == lastUsedTracker) {
				continue;
			}
			if (!otherFinger.isLive) {
				continue;
			}
			numFingers++;
		}
	}
	
	/// <summary>
	/// Speed is swiped distance divided by summed frame deltas, times screenStrengthFactor. At 200
	/// or below it gives 0.2; at 850 it gives 0.2 + 0.6 × sqrt(650/2600) = 0.5; at 3000 both curves
	/// meet at 0.8; it reaches the cap of 1 at 3800.
	/// </summary>
	public float Strength () {
		Vector2 movement = this.end - this.start;
		float distSwiped = movement.magnitude;

		float strength = distSwiped / totalDeltaTime * screenStrengthFactor;
		
		float dRemap;
		
		if (strength <= 200f) {
			dRemap = 0.2f;
		} else if (200f < strength && strength < 3000f) {
			dRemap = 0.2f + 0.6f * Mathf.Sqrt ((strength - 200f) / 2600f);
		} else {
			dRemap = 0.8f + (strength - 3000f) / 4000f;
			if (dRemap > 1f) {
				dRemap = 1f;
			}
		}
		return dRemap;

	}
}
