/*
 * Keeps one finger's touch state plus a fixed-size ring buffer of recent samples (position, clock
 * time, frame delta), so callers can measure movement and elapsed time over the last few updates.
 * The caller writes position, time and deltaTime first, then calls one of the input* methods; each
 * of those marks the tracker dirty and appends a history entry. The lookup helpers turn "N updates
 * ago" into a buffer slot, clamping to the oldest entry while the buffer has not yet wrapped.
 * Swipe detection and extrapolation are built on these slot lookups.
 */
using UnityEngine;

public class FingerTracker {
	public int touchId;
	public int fingerId;
	public UnityEngine.Vector2 start = new UnityEngine.Vector2 (0f, 0f);
	public UnityEngine.Vector2 end = new UnityEngine.Vector2 (0f, 0f);
	public UnityEngine.Vector2 position = new UnityEngine.Vector2 (0f, 0f);
	public bool isDirty;
	public bool isEnded;
	public bool isLive;
	public float startTime;
	public float endTime;
	public float time;
	public float deltaTime;
	public UnityEngine.TouchPhase phase;
	public int tapCount;
	
	/// <summary>
	/// Parallel arrays of length maxHistories, indexed by the same slot; maxHistories must stay
	/// fixed after construction because the arrays are sized from it.
	/// </summary>
	public UnityEngine.Vector2[] history;
	public float[] historyTimes;
	public float[] historyDeltaTimes;
	public int historyUpdates;
	public int maxHistories = 20;
	/// <summary>
	/// -1 means no entry has been written yet; otherwise it is the slot of the newest sample.
	/// </summary>
	public int lastHistoryIndex = -1;
	
	
	public FingerTracker () {
		history = new UnityEngine.Vector2[maxHistories];
		historyTimes = new float[maxHistories];
		historyDeltaTimes = new float[maxHistories];
		reset ();
	}

	/// <summary>
	/// isEnded is set to true so a fresh or cleared tracker reads as "not touching", which is what
	/// makes the next press be treated as a Began.
	/// </summary>
	public void reset () {
		touchId = 0;
		lastHistoryIndex = -1;
		historyUpdates = 0;
		position = UnityEngine.Vector2.zero;
		start = UnityEngine.Vector2.zero;
		end = UnityEngine.Vector2.zero;
		time = 0f;
		deltaTime = 0f;
		startTime = 0f;
		endTime = 0f;
		tapCount = 0;
		isDirty = false;
		isLive = false;
		isEnded = true;
	}
	
	/// <summary>
	/// start and startTime are copied from position and time, so the caller must set those before
	/// calling this.
	/// </summary>
	public void inputBegan (int id_) {
		touchId = id_;
		start = position;
		startTime = time;
		isEnded = false;
		isDirty = true;
		updateHistory ();
	}
	
	public void inputMoved () {
		isDirty = true;
		updateHistory ();
	}
	
	public void inputStationary () {
		isDirty = true;
		updateHistory ();
	}
	
	public void inputEnded () {
		end = position;
		isEnded = true;
		isDirty = true;
		updateHistory ();
	}
	
	/// <summary>
	/// Advances to the next slot, wrapping at maxHistories: with 20 slots, the 21st update lands in
	/// slot 0 and overwrites the oldest entry.
	/// </summary>
	public void updateHistory () {
		historyUpdates++;
		lastHistoryIndex++;
		if (lastHistoryIndex >= maxHistories) {
			lastHistoryIndex = 0;
		}
		history[lastHistoryIndex] = position;
		historyTimes[lastHistoryIndex] = time;
		historyDeltaTimes[lastHistoryIndex] = deltaTime;
	}
	
	public int totalUpdates () {
		return historyUpdates;
	}
	
	/// <summary>
	/// Measured against this tracker's own time field, not the engine clock, so it reflects time
	/// between samples rather than time since the last sample.
	/// </summary>
	public float totalClockTimeOverUpdates (int numUpdates) {
		if (historyUpdates == 0) {
			return 0f;
		}
		
		int historyIndex = historyIndexForPastUpdate (numUpdates);
		return time - historyTimes[historyIndex];
	}
	
	public UnityEngine.Vector2 totalMoveOverUpdates (int numUpdates) {
		if (historyUpdates == 0) {
			return UnityEngine.Vector2.zero;
		}
		
		int historyIndex = historyIndexForPastUpdate (numUpdates);
		return position - history[historyIndex];
	}
	
	public UnityEngine.Vector2 totalMoveSinceIndex (int index) {
		return position - history[index];
	}
	
	/// <summary>
	/// Sums the frame deltas of the entries after index, up to the newest; index's own deltaTime is
	/// left out, because it covers the time before that sample.
	/// </summary>
	public float totalDeltaTimeSinceIndex (int index) {
		int numUpdates = numUpdatesSinceIndexInclusive (index);
		float deltaTimeSum = 0f;
		for (int k = 1; k < numUpdates; k++) {
			int usedIndex = index + k;
			if (usedIndex >= maxHistories) {
				usedIndex -= maxHistories;
			}
			deltaTimeSum += historyDeltaTimes[usedIndex];
		}
		return deltaTimeSum;
	}
	
	/// <summary>
	/// Counts index through lastHistoryIndex, wrapping if needed: with 20 slots, index 18 and last
	/// 2 gives 20 - 18 + 2 + 1 = 5 entries (18, 19, 0, 1, 2).
	/// </summary>
	public int numUpdatesSinceIndexInclusive (int index) {
		if (index <= lastHistoryIndex) {
			return lastHistoryIndex - index + 1;
		} else {
			return maxHistories - index + lastHistoryIndex + 1;
		}
	}
	
	public UnityEngine.Vector2 totalMoveOverUpdates (int numUpdates, float maxAge) {
		if (historyUpdates == 0) {
			return UnityEngine.Vector2.zero;
		}
		
		// The age limit uses the engine clock, so an entry counts as too old once maxAge seconds
		// have passed since it was sampled, even if the finger is now still.
		int historyIndex = historyIndexForPastUpdateWithRecencyLimit (numUpdates, UnityEngine.Time.time - maxAge);
		if (historyIndex == -1) {
			return UnityEngine.Vector2.zero;
		}
		return position - history[historyIndex];
	}
	
	public UnityEngine.Vector2 historyPositionForPastUpdate (int updatesBack) {
		return history[historyIndexForPastUpdate (updatesBack)];
	}
	
	/// <summary>
	/// With last 3 and updatesBack 5: after only 4 updates it clamps to slot 0, the oldest entry;
	/// after 25 updates it wraps to -2 + 20 = 18.
	/// </summary>
	public int historyIndexForPastUpdate (int updatesBack) {		
		int index = lastHistoryIndex - updatesBack;
		if (index < 0) {
			if (historyUpdates <= maxHistories) {
				index = 0;
			} else {
				index += maxHistories;
			}
		}
		return index;
	}
	
	/// <summary>
	/// Scans from the furthest-back entry toward k = 0, the newest one, so it returns the oldest
	/// entry that is still newer than timeLimit, or -1 if even the newest is too old.
	/// </summary>
	public int historyIndexForPastUpdateWithRecencyLimit (int updatesBack, float timeLimit) {
		for (int k = updatesBack; k >= 0; k--) {
			int index = historyIndexForPastUpdate (k);
			if (historyTimes[index] > timeLimit) {
				return index;
			} 
		}
		return -1;
	}
	
	/// <summary>
	/// Adds a second condition: the entry must also be no more than firstLastTimeDifferenceLimit
	/// older than the newest sample's time.
	/// </summary>
	public int historyIndexForPastUpdateWithRecencyLimitDifferenceLimit (int updatesBack, float timeLimit, float firstLastTimeDifferenceLimit) {
		for (int k = updatesBack; k >= 0; k--) {
			int index = historyIndexForPastUpdate (k);
			if ((historyTimes[index] > timeLimit) && ((time - historyTimes[index]) <= firstLastTimeDifferenceLimit)) {
				return index;
			} 
		}
		return -1;
	}
	
	/// <summary>
	/// Once the buffer has wrapped, the oldest entry is the slot just after the newest; before that
	/// it is always slot 0.
	/// </summary>
	public int oldestHistoryIndex () {
		if (historyUpdates >= maxHistories) {
			return (lastHistoryIndex + 1) % maxHistories;
		} else {
			return 0;
		}
	}
	
	public int numHistoryPositions () {
		if (historyUpdates >= maxHistories) {
			return maxHistories;
		} else {
			return historyUpdates;
		}
	}
	
	public int maxHistoryUpdatesAgoToStillSeeMovementVector () {
		return numHistoryPositions () - 1;
	}
	
	/// <summary>
	/// With only one entry recorded, the clamp in historyIndexForPastUpdate makes this return the
	/// current sample.
	/// </summary>
	public UnityEngine.Vector2 previousPosition () {
		return history[historyIndexForPastUpdate (1)];
	}
	
	public float previousTime ()	{
		return historyTimes[historyIndexForPastUpdate (1)];
	}
	
	public UnityEngine.Vector2 positionNumUpdatesAgo (int numUpdatesAgo) {
		return history[historyIndexForPastUpdate (numUpdatesAgo)];
	}
	
	public void logHistory () {
		string prints = string.Empty;
		for (int i = 0; i < 4; i++) {
			prints += history[i].y; 
			prints += ",";
		}
		UnityEngine.Debug.Log (prints);
	}
	
	/// <summary>
	/// Uses the oldest sample within 4 updates and 0.3 s. For example, position (100,0), sample
	/// (60,0) at 0.9, endTime 1.0 gives velocity (400,0); at clock time 1.05 the projection is 0.1
	/// s ahead, giving (140,0). Vector2.zero means no usable sample.
	/// </summary>
	public UnityEngine.Vector2 extrapolatedPosition () {
		int index = historyIndexForPastUpdateWithRecencyLimit (4, UnityEngine.Time.time - 0.3f);
		if (index == -1 || index == lastHistoryIndex) {
			return UnityEngine.Vector2.zero;
		}
		UnityEngine.Vector2 velocity = (position - history[index]) / (endTime - historyTimes[index]);
		return position + velocity * (UnityEngine.Time.time - endTime + 0.05f);
	}

}
