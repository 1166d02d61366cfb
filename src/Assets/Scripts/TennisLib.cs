/*
 * Static helpers for the tennis scene. Lookups find scene objects and components by name on first
 * use and cache them. Coordinate helpers mirror the Top player's view into the Bottom player's
 * frame by negating x and z. MakeRuling decides in or out for a landing point, and random helpers
 * pick by chance. The debug marker functions do nothing unless isDebugging is true.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

class TennisLib
{
	static bool isDebugging = false;
	
	static Ball ball;
	static GameObject ballObject;
	static GameObject playerTopObject;
	static GameObject playerBotObject;
	static List<GameObject> debugObjects;
	static GameObject debugObjectPrefab;
	
	static TouchSwingManager touchSwingMan;
	static GameManager gameManager;
	static HUDManager hudManager;
	static MultiplayerManager multiplayerManager;
	static AchievementsManager achievementsManager;
	
	static CameraScript cameraScript;
	static Camera gameCamera;
	static Camera menuCamera;
	static int gameCameraCullingMask;
	static int menuCameraCullingMask;
	
	static Human human;
	static SuperHuman superHuman;
	
	static MoneyManager moneyManager;
	
	static UIAdapter uiAdapter;
	
	static Material[] ballMaterials;
	
	public static float courtDepth = 12.1f;
	public static float halfCourtWidth = 4.25f;
	public static float serviceLineDepth = 6.4f;
	public static float furthestBackForHumanThatIsComfortable = -1f * 13.5f;
	public static float maxReachHeight = 3.7f;
	
	public static void SetUIAdapter (UIAdapter a) {
		uiAdapter = a;
	}
	
	public static UIAdapter UIAdapter () {
		return uiAdapter;
	}
	
	/// <summary>
	/// This is an exact type match, so a subclass of IOSAdapter returns false; SetUIAdapter must
	/// have been called first.
	/// </summary>
	public static bool IsIOSAdapter () {
		return uiAdapter.GetType () == typeof (IOSAdapter);
	}
	
	public static void SetDebugObjectPrefab (GameObject prefab){ 
		if (!isDebugging) {
			return;
		}
		debugObjectPrefab = prefab;
	}
	public static void UpdateDebugLocation (Vector3 pt){ 
		if (!isDebugging) {
			return;
		}
		List<Vector3> locations = new List<Vector3> ();
		locations.Add (pt);
		UpdateDebugLocations (locations);
	}
	
	/// <summary>
	/// Destroys the markers from the previous call, then creates one marker per point from the
	/// stored prefab.
	/// </summary>
	public static void UpdateDebugLocations (List<Vector3> pts){ 
		if (!isDebugging) {
			return;
		}
		if (debugObjects != null) {
			foreach (GameObject obj in debugObjects) {
				UnityEngine.Object.Destroy (obj);
			}
		}
		debugObjects = new List<GameObject> ();
		foreach (Vector3 pt in pts) {
			GameObject obj = (GameObject) (UnityEngine.Object.Instantiate (debugObjectPrefab, pt, Quaternion.identity));
			debugObjects.Add (obj);
		}
	}
	
	/// <summary>
	/// The ! test uses Unity's object truth check, so a destroyed component is looked up again as
	/// well as a never-set one.
	/// </summary>
	public static TouchSwingManager TouchSwingMan () {
		if (!touchSwingMan) {
			touchSwingMan = (TouchSwingManager) GameObject.Find ("TouchSwingManager").GetComponent ("TouchSwingManager");
		}
		return touchSwingMan;
	}

	public static Player PlayerObjectToPlayer (GameObject playerObj){
		return (Player) (playerObj.GetComponent ("Player"));
	}
	
	public static Ball Ball () {
		if (!ball) {
			ball = (Ball) (BallObject ().GetComponent ("Ball"));
		}
		return ball;
	}
	
	public static GameObject BallObject () {
		if (!ballObject) {
			ballObject = GameObject.Find ("Ball");
		}
		return ballObject;
	}
	
	public static float BounceFactor () { 
		return BallObject ().collider.material.bounciness;
	}
	
	public static GameObject PlayerTopObject () {
		if (!playerTopObject) {
			playerTopObject = GameObject.Find ("PlayerTop");
		}
		return playerTopObject;
	}

	public static GameObject PlayerBotObject () {
		if (playerBotObject == null) {
			playerBotObject = GameObject.Find ("PlayerBot");
		}
		return playerBotObject;
	}
	
	public static GameManager GameManager () {
		if (gameManager == null) {
			gameManager = (GameManager) (GameObject.Find ("GameManager").GetComponent ("GameManager"));
		}
		return gameManager;
	}
	
	public static AchievementsManager AchievementsManager () {
		if (achievementsManager == null) {
			achievementsManager = (AchievementsManager) (GameObject.Find ("GameManager").GetComponent ("AchievementsManager"));
		}
		return achievementsManager;
	}

	public static HUDManager HUDManager () {
		if (hudManager == null) {
			hudManager = (HUDManager) (Camera.mainCamera.GetComponent ("HUDManager"));
		}
		return hudManager;
	}
	
	public static MoneyManager MoneyManager () {
		if (moneyManager == null) {
			moneyManager = (MoneyManager) GameObject.Find ("GameManager/Money").GetComponent ("MoneyManager");
		}
		return moneyManager;
	}

	public static Human Human () {
		if (human == null) {
			human = (Human) GameManager ().rpg.LookupCharacter ("human");
		}
		return human;
	}

	public static SuperHuman SuperHuman () {
		if (superHuman == null) {
			superHuman = (SuperHuman) GameManager ().rpg.LookupCharacter ("superhuman");
		}
		return superHuman;
	}

	public static MultiplayerManager MultiplayerManager () {
		if (multiplayerManager == null) {
			multiplayerManager = (MultiplayerManager) (GameObject.Find ("MultiplayerManager").GetComponent ("MultiplayerManager"));
		}
		return multiplayerManager;
	}
	
	/// <summary>
	/// When no main camera exists, this returns null and does not cache, so a later call can still
	/// succeed.
	/// </summary>
	public static CameraScript CameraScript () {
		if (cameraScript == null && Camera.main != null) {
			cameraScript = (CameraScript) (Camera.main.gameObject.GetComponent ("CameraScript"));
		}
		return cameraScript;
	}
	
	/// <summary>
	/// The culling mask is stored on the first lookup; SwitchToGameCamera restores this stored mask
	/// later.
	/// </summary>
	public static Camera GameCamera () {
		if (gameCamera == null) {
			gameCamera = (Camera) (GameObject.Find ("Main Camera").GetComponent ("Camera"));
			gameCameraCullingMask = gameCamera.cullingMask;
		}
		return gameCamera; 
	}
	
	public static Camera MenuCamera () {
		if (menuCamera == null) {
			menuCamera = (Camera) (GameObject.Find ("Camera").GetComponent ("Camera"));
			menuCameraCullingMask = menuCamera.cullingMask;
		}
		return menuCamera; 
	}
	
	public static void SwitchToGameCamera () {
		GameCamera ().cullingMask = gameCameraCullingMask;
		GameCamera ().clearFlags = CameraClearFlags.Skybox;
		MenuCamera ().clearFlags = CameraClearFlags.Nothing;
		Ball ().gameObject.rigidbody.isKinematic = false;
	}
	
	/// <summary>
	/// GameCamera() runs before the mask is set to 0, so on a first call the original mask is saved
	/// before it is cleared. Making the ball kinematic stops its physics while the menu shows.
	/// </summary>
	public static void SwitchToMenuCamera () {
		GameCamera ().cullingMask = 0;
		GameCamera ().clearFlags = CameraClearFlags.Nothing;
		MenuCamera ().cullingMask = menuCameraCullingMask;
		MenuCamera ().clearFlags = CameraClearFlags.Depth;
		Ball ().gameObject.rigidbody.isKinematic = true;
	}
	/// <summary>
	/// Bottom's frame is the global frame; Top's view is a half-turn around the y axis, so x and z
	/// flip and y stays.
	/// </summary>
	public static Vector3 SwapRelativeGlobal (Vector3 pt, Who who) {
		if (who == Who.Bottom) {
			return pt;
		}
		return new Vector3 (-1 * pt.x, pt.y, -1 * pt.z);
	}
	
	public static Vector3 SwapRelativeGlobal (Vector3 pt, bool isTop) {
		if (isTop) {
			return new Vector3 (-1 * pt.x, pt.y, -1 * pt.z);
		}
		return pt;
	}
	
	public static Vector3 Relativize (Vector3 ptAbs, Who who) {
		if (who == Who.Bottom) {
			return ptAbs;
		} else {
			return SwapRelativeGlobal (ptAbs, who);
		}
	}

	public static Vector3 RelativeBallPos (Who whoAreYou) {
		return SwapRelativeGlobal (BallObject ().transform.position, whoAreYou);
	}
	
	public static Vector3 RelativeYouPos (Who whoAreYou) {
		GameObject you = whoAreYou == Who.Bottom ? PlayerBotObject () : PlayerTopObject ();
		return SwapRelativeGlobal (you.transform.position, whoAreYou);
	}
	
	public static Vector3 RelativeOpponentPos (Who whoAreYou) {
		GameObject opponent = whoAreYou == Who.Bottom ? PlayerTopObject () : PlayerBotObject ();
		return SwapRelativeGlobal (opponent.transform.position, whoAreYou);
	}
	
	public static Who WhoGivenIsTop (bool isTop) {
		return isTop ? Who.Top : Who.Bottom;
	}
	
	public static Who OtherWho (Who who) {
		if (who == Who.Top) {
			return Who.Bottom;
		} else {
			return Who.Top;
		}
	}

	/// <summary>
	/// Shots by Bottom get 0.05 of tolerance on every line; Top gets none.
	/// </summary>
	public static Ruling MakeRuling (Vector3 pos, Who whoHit, bool isServe, bool wasServedFromDeuceSide) {
		float widthPadForPlayerToAimAtLine = 0f;
		float depthPadForPlayerToAimAtLine = 0f;
		float centerPartingLinePadIn = 0f;
		float depthLinePadServeIn = 0f;
		if (whoHit == Who.Bottom) {
			widthPadForPlayerToAimAtLine = 0.05f;
			depthPadForPlayerToAimAtLine = 0.05f;
			centerPartingLinePadIn = 0.05f;
			depthLinePadServeIn = 0.05f;
		}

		
		// The landing point must be on the far side of the net (z = 0): Top's shots must land at
		// negative z and Bottom's at positive z, and z exactly 0 is out.
		if (whoHit == Who.Top) {
			if (pos.z >= 0f) {
				return (Ruling.Out);
			}
		} else {
			if (pos.z <= 0f) {
				return Ruling.Out;
			}
		}
		
		if (Mathf.Abs (pos.z) > TennisLib.courtDepth + depthPadForPlayerToAimAtLine) {
			return (Ruling.Out);
		}
		if (Mathf.Abs (pos.x) > TennisLib.halfCourtWidth + widthPadForPlayerToAimAtLine) {
			return (Ruling.Out);
		}
		
		// A serve must also land within the service depth and in the correct half. For example, a
		// Bottom serve from the deuce side landing at x 0.03, z 5 is in, while at x 0.1 it is out.
		if (isServe) {
			if (Mathf.Abs (pos.z) > TennisLib.serviceLineDepth + depthLinePadServeIn) {
				return (Ruling.Out);
			}
			if (whoHit == Who.Bottom) {
				if (wasServedFromDeuceSide) {
					if (pos.x > 0f + centerPartingLinePadIn) {
						return Ruling.Out;
					}
				} else {
					if (pos.x < 0f - centerPartingLinePadIn) {
						return Ruling.Out;
					}		
				}
			}
			else {
				if (wasServedFromDeuceSide) {
					if (pos.x < 0f) {
						return Ruling.Out;
					}
				} else {
					if (pos.x > 0f) {
						return Ruling.Out;
					}
				}
			}
		}
		
		return Ruling.In;
	}
	
	/// <summary>
	/// The bounds are exclusive: a point exactly on 11.5 or 19.5 counts as outside.
	/// </summary>
	public static bool IsInsideFence (Vector3 pos) {
		return pos.x < 11.5 && pos.x > -1 * 11.5 && pos.z < 19.5 && pos.z > -1 * 19.5;
	}
	
	public static bool IsInNoMansLand (float relZPos) {
		// With the current constants, backLimit is -(6.4 + 0.9 × 5.7) = -11.53 and frontLimit is
		// -1.92, so relZPos must fall strictly between them.
		float backLimit = -1* ((serviceLineDepth + (0.9f * (courtDepth - serviceLineDepth))));
		float frontLimit = -1 * ((0.3f * serviceLineDepth));
		return (relZPos > backLimit && relZPos < frontLimit);
	}
	
	/// <summary>
	/// A p of 0 always gives false; otherwise the chance is p compared with a uniform draw, so p of
	/// 1 or more always gives true.
	/// </summary>
	public static bool Flip (float p) {
		if (p == 0f) {
			return false;
		}
		float r = UnityEngine.Random.Range (0f, 1f);
		return p >= r;
	}
	
	/// <summary>
	/// Uses Unity's object equality, so a destroyed object compares equal to null.
	/// </summary>
	public static bool Contains (List<UnityEngine.Object> a, UnityEngine.Object elt) {
		foreach (UnityEngine.Object o in a) {
			if (elt == o) {
				return true;
			}
		}
		return false;
	}
	
	public static void VectorLog (Vector3 vec, string msg) {
		Debug.Log (msg + ": " + vec.ToString ("F5"));
	}
	
	/// <summary>
	/// A single object wins outright, and an empty weight list means a uniform pick. A count
	/// mismatch is only logged, and the loop still indexes weights for every object.
	/// </summary>
	public static ShotStrategy RandomObjectWithDistribution (List<ShotStrategy> objects, List<float> weights) {
		if (objects.Count == 1) {
			return objects[0];
		}
		
		if (weights.Count == 0) {
			return objects[UnityEngine.Random.Range (0, objects.Count)];
		}
		
		if (objects.Count != weights.Count) {
			Debug.Log ("Inappropriate number of weights given (" + weights.Count + ") for objects: " + objects);
		}
		float totalWeight = 0f;
		foreach (float weight in weights) {
			totalWeight += weight;
		}
		float randWeight = UnityEngine.Random.Range (0f, totalWeight);
		float cumulativeWeight = 0f;
		ShotStrategy selectedObject = null;
		// Picks along the running total: weights [1, 3] with a draw of 2.5 pass 1 and stop at 4,
		// choosing the second object. If no stop happens, the last object is returned.
		for (int i = 0; i < objects.Count; i++) {
			selectedObject = objects[i];
			float value = weights[i];
			if (value < 0f) {
				Debug.Log ("Found negative distribution value.");
			}
			cumulativeWeight += value;
			if (randWeight < cumulativeWeight) {
				break;
			}
		}
		return selectedObject;
		
	}
}
