/*
 * A MonoBehaviour that boots the game and acts as a shared service point for the other classes.
 * Start picks a UI adapter and finds the tutorial and HUD scene objects. It then builds the RPG
 * world and either starts a debug rally against a fixed opponent or hands control to the RPG, and
 * finally initialises the interstitial ad library. During play it holds the current Game, from
 * which rally and hit lookups come. It also provides coroutine-based delays and sound playback,
 * runs the swipe tutorial with HOTween and a flashing service box, and handles net and fireball
 * taps. Match scores are stored whenever the application pause callback fires.
 */
using UnityEngine;
using System.Collections.Generic;
using Holoville.HOTween;
using Holoville.HOTween.Core;
using System.Collections;

public class GameManager : MonoBehaviour {
	public AudioSource outSound;
	public AudioSource notOutSound;
	public AudioSource[] hitSounds;
	public AudioSource bounceSound;
	public AudioSource fireballSound;
	public AudioSource explodeSound;
	public GameObject debugObjectPrefab;
	public TextAsset rpgData;
	public GameObject serviceBoxL;
	public GameObject serviceBoxR;
	/// <summary>
	/// Opponent code used only by the debug rally that Start can set up instead of the RPG.
	/// </summary>
	private static string hardcodedOpponent = "aki";
	private static string ChartboostAndroidSlotName = "Default";
	public RPG rpg;
	private bool startInHitDebugModeInsteadOfRPG;
	private List<Vector3> pointsToDebug = new List<Vector3>();
	private Dictionary<string, bool> logSettings;
	/// <summary>
	/// Level forced on the human in that debug rally.
	/// </summary>
	private int humanLevelOverride = 5;
	private bool onePointMatches;
	private bool showAllCharactersAndLocations;
	public static bool useUniversalInterfaceForIPhone;
	private Game pingPong;
	private Game mpGame;
	private Game match;
	private bool isMultiplayer;
	/// <summary>
	/// The Game that GetGame, GetRally, NetTap, FireballTap and OnApplicationPause act on; it is
	/// set through SetCurrentGame.
	/// </summary>
	private Game currentGame;
	private bool didMarkNullSceneObjectsDontDestroyOnLoad;
	/// <summary>
	/// Set by SetLocation when the caller asks to be told the court is ready; read and cleared in
	/// OnLevelWasLoaded.
	/// </summary>
	private bool waitingOnLoad;
	private GameObject fingerObj;
	private Tweener fingerTween;
	private Sequence tutorial1Tween;
	/// <summary>
	/// Captured in Start so that Tutorial1Start can undo the -60 degree turn it applies on the ad
	/// side.
	/// </summary>
	private Quaternion initialFingerRotation;
	private GameObject buttonToNet;
	private GameObject buttonFromNet;
	private GameObject buttonFireball;
	private GameObject buttonFireballOn;
	/// <summary>
	/// Cleared by TutorialStop to end the FlashServiceBox coroutine at its next step.
	/// </summary>
	private bool serviceBoxFlashing;
	/// <summary>
	/// Every AI log category starts switched off; LogAI prints only keys listed here whose value is
	/// true.
	/// </summary>
	private void Awake() {
		Input.multiTouchEnabled = true;
		HOTween.Init(true, true, true);
		this.logSettings = new Dictionary<string, bool>();
		this.logSettings["intro"] = false;
		this.logSettings["energy"] = false;
		this.logSettings["shot"] = false;
		this.logSettings["intercept"] = false;
	}
	private void Start() {
		// Keeps scene objects, except the court and lighting objects named in
		// MarkEverythingDontDestroyOnLoad, alive across the Application.LoadLevel calls made by
		// SetLocation.
		if (!this.didMarkNullSceneObjectsDontDestroyOnLoad) {
			this.MarkEverythingDontDestroyOnLoad();
		}
		UIAdapter adapter;
		// The iPhone adapter is used only on an iPhone device with the universal interface flag
		// off.
		if (Application.platform == RuntimePlatform.IPhonePlayer && !GameManager.useUniversalInterfaceForIPhone) {
			adapter = new IOSAdapter();
		} else {
			adapter = new UniversalUIAdapter();
		}
		TennisLib.SetUIAdapter(adapter);
		Bridge.IsLocationUnlocked("club");
		this.serviceBoxL.SetActive(false);
		this.serviceBoxR.SetActive(false);
		// The finger object is looked up by name and hidden, and its rotation is stored before any
		// tutorial turns it.
		this.fingerObj = GameObject.Find("finger");
		this.fingerObj.SetActive(false);
		this.initialFingerRotation = this.fingerObj.transform.rotation;
		this.buttonToNet = GameObject.Find("buttonNetTo");
		this.buttonFromNet = GameObject.Find("buttonNetFrom");
		this.buttonFireball = GameObject.Find("buttonFireball");
		this.buttonFireballOn = GameObject.Find("buttonFireballOn");
		TennisLib.HUDManager().ResetHUD();
		if (Bridge.IsiPad()) {
			GameObject pauseButton = GameObject.Find("buttonPause");
			Vector3 screenPosition = Camera.mainCamera.WorldToScreenPoint(pauseButton.transform.position);
			// Moves the pause button to 5.82% of the screen width, keeping its screen y and depth
			// and its world y and z, by converting through screen space.
			float pauseX = 0.0582f * Screen.width;
			pauseButton.transform.position = new Vector3(Camera.mainCamera.ScreenToWorldPoint(new Vector3(pauseX, screenPosition.y, screenPosition.z)).x, pauseButton.transform.position.y, pauseButton.transform.position.z);
		}
		this.rpg = new RPG();
		this.rpg.SetupWorld();
		this.rpg.LogCSVForCharacterStats();
		if (this.showAllCharactersAndLocations) {
			Bridge.UnlockLocation("park");
			Bridge.UnlockLocation("club");
		}
		this.rpg.UnlockOtherWorldsAsNeeded();
		// The debug rally against hardcodedOpponent runs instead of the RPG when the flag is set,
		// or in the macOS editor when no UI adapter is returned. Its third argument is true only
		// for the "bull" opponent.
		if (this.startInHitDebugModeInsteadOfRPG || (Application.platform == RuntimePlatform.OSXEditor && TennisLib.UIAdapter() == null)) {
			this.SetLocation("LocationRome", false);
			TennisLib.SetDebugObjectPrefab(this.debugObjectPrefab);
			this.pingPong = new BasicGameWithHuman(false, TennisLib.GameManager().rpg.LookupCharacter(GameManager.hardcodedOpponent), GameManager.hardcodedOpponent == "bull");
			TennisLib.Human().OverrideLevel(this.humanLevelOverride);
			TennisLib.Human().ComputeStats();
			this.pingPong.Start();
		} else {
			this.rpg.StartRPG();
		}
		// Kindle devices use a separate set of ad credentials. An interstitial is requested at
		// once so one may be ready when ShowChartboostMaybe is called.
		if (SystemInfo.deviceModel.Contains("Kindle")) {
			ChartBoostAndroid.init("YOUR_KINDLE_CHARTBOOST_APP_ID", "YOUR_KINDLE_CHARTBOOST_APP_SIGNATURE", true);
		} else {
			ChartBoostAndroid.init("YOUR_CHARTBOOST_APP_ID", "YOUR_CHARTBOOST_APP_SIGNATURE", true);
		}
		ChartBoostAndroid.onStart();
		ChartBoostAndroid.cacheInterstitial(GameManager.ChartboostAndroidSlotName);
	}
	public void ShowChartboostMaybe() {
		// Shows an interstitial only if one is already cached; otherwise it just requests one for
		// a later call.
		bool hasCached = ChartBoostAndroid.hasCachedInterstitial(GameManager.ChartboostAndroidSlotName);
		if (hasCached) {
			ChartBoostAndroid.showInterstitial(GameManager.ChartboostAndroidSlotName);
		} else {
			ChartBoostAndroid.cacheInterstitial(GameManager.ChartboostAndroidSlotName);
		}
	}
	private void OnLevelWasLoaded(int level) {
		TennisLib.UIAdapter().LevelWasLoaded(level);
		// Court readiness is reported only for loads started with alertCocoaWhenReady, and the
		// flag is cleared after every load.
		if (this.waitingOnLoad) {
			Bridge.CourtIsReady();
		}
		this.waitingOnLoad = false;
	}
	private void MarkEverythingDontDestroyOnLoad() {
		GameObject[] sceneObjects = (GameObject[])UnityEngine.Object.FindSceneObjectsOfType(typeof(GameObject));
		for (int i = 0; i < sceneObjects.Length; i++) {
			GameObject sceneObject = sceneObjects[i];
			if (!(sceneObject.name == "LocationNull") && !(sceneObject.name == "tennis_court") && !(sceneObject.name == "court_lines") && !(sceneObject.name == "tennis_court01") && !(sceneObject.name == "tennis_court02") && !(sceneObject.name == "Lights") && !(sceneObject.name == "Light_directional_scene_baked") && !(sceneObject.name == "Light_dynamic_ball_etc")) {
				UnityEngine.Object.DontDestroyOnLoad(sceneObject);
			}
		}
	}
	public void CoroutineStarter(IEnumerator invocation) {
		base.StartCoroutine(invocation);
	}
	public static GameManager FindGameManager() {
		// Relies on a scene object named GameManager that carries this component.
		return (GameManager)GameObject.Find("GameManager").GetComponent("GameManager");
	}
	private void StartMultiplayerGame(bool isHumanTheServer) {
		Time.timeScale = 0.2f;
		this.mpGame.Start();
	}
	public void SetCurrentGame(Game g) {
		this.currentGame = g;
	}
	public Game GetGame() {
		return this.currentGame;
	}
	public Rally GetRally() {
		Game game = this.GetGame();
		if (game == null) {
			return null;
		}
		return game.currentRally;
	}
	public Hit GetHit() {
		return this.GetRally().LastHit();
	}
	private void HaveRemoteHitBridge(byte[] bytes) {
	}
	/// <summary>
	/// Runs fn once after the delay, whatever state the game is in by then.
	/// </summary>
	public void SimpleDelay(Thunk fn, float inSeconds) {
		base.StartCoroutine(this.SimpleDelayHelper(fn, inSeconds));
	}
	public IEnumerator SimpleDelayHelper(Thunk fn, float inSeconds) {
		yield return new WaitForSeconds(inSeconds);
		fn();
		yield break;
	}
	/// <summary>
	/// Like SimpleDelay, but fn is skipped if relevantGame has ended by the time the delay expires,
	/// so a queued step does not run after a match is over.
	/// </summary>
	public void DelayCall(Thunk fn, float inSeconds, Game relevantGame) {
		base.StartCoroutine(this.MoveGameAlongCoroutine(fn, inSeconds, relevantGame));
	}
	public IEnumerator MoveGameAlongCoroutine(Thunk fn, float inSeconds, Game relevantGame) {
		yield return new WaitForSeconds(inSeconds);
		if (!relevantGame.isOver) {
			fn();
		}
		yield break;
	}
	public void PlayOutSound() {
		this.outSound.Play();
	}
	public void PlayNotOutSound() {
		this.notOutSound.Play();
	}
	public void PlayHitSound() {
		// Random.Range with int arguments excludes the upper bound, so any one of the hit sounds
		// can be picked.
		this.hitSounds[UnityEngine.Random.Range(0, this.hitSounds.Length)].Play();
	}
	public void PlayBounceSound(float volume) {
		this.bounceSound.volume = volume;
		this.bounceSound.Play();
	}
	public void PlayFireballSound() {
		this.fireballSound.Play();
	}
	public void PlayExplodeSound() {
		// The fireball sound is stopped before the explosion plays.
		this.fireballSound.Stop();
		this.explodeSound.Play();
	}
	public void LogAI(string logKey, string msg) {
		// Unknown keys are reported instead of being silently ignored.
		if (!this.logSettings.ContainsKey(logKey)) {
			Debug.Log("Unknown log key, \"" + logKey + "\"");
			return;
		}
		if (this.logSettings[logKey]) {
			Debug.Log("(AI " + logKey + ") " + msg);
		}
	}
	public bool OnePointMatches() {
		return this.onePointMatches;
	}
	public bool ShowAllCharactersAndLocations() {
		return this.showAllCharactersAndLocations;
	}
	public void CallBackIfNoMatchGoingOn() {
		if (!Persist.ThereIsAMatchGoingOn()) {
			Bridge.PostNotificationToJumpToSpecialEvent();
		}
	}
	public void SetLocation(string locationScene, bool alertCocoaWhenReady) {
		if (alertCocoaWhenReady) {
			this.waitingOnLoad = true;
		}
		Application.LoadLevel(locationScene);
	}
	/// <summary>
	/// The RPG handles the tap first, then any scored match that is running is stopped.
	/// </summary>
	private void RPGActionTap(string btnIdxStr) {
		this.rpg.ActionTap(int.Parse(btnIdxStr));
		if (this.match != null) {
			this.match.Stop();
		}
	}
	private void RPGLocationPanelTap(string locCode) {
		this.rpg.LoadLocationFromCode(locCode);
		if (this.match != null) {
			this.match.Stop();
		}
	}
	/// <summary>
	/// Prepares and starts a scored match at the current location against the current character.
	/// The opponent's stats are computed first, then adjusted by the human's record and, in a
	/// tournament, by the round being played next (-1 otherwise). Only after that is the match
	/// object created and started.
	/// </summary>
	public void RPGMatchBegin() {
		TennisLib.HUDManager().ResetHUD();
		RPG rpg = TennisLib.GameManager().rpg;
		string code = rpg.currentLocation.code;
		TennisLib.Ball().SetColors(Bridge.BallColor1(code), Bridge.BallColor2(code));
		this.pingPong = null;
		// Records this location as the one the match is being played at.
		Persist.SetLastMatchLocation(code);
		TennisLib.Human().ComputeStats();
		TennisLib.CameraScript().FlyIn();
		NPC opponent = (NPC)rpg.LookupCharacter(rpg.currentCharacter.code);
		opponent.ComputeStats();
		bool isTournament = rpg.currentLocation.IsATournament();
		int roundNumberHumanIsPlayingNext = -1;
		if (isTournament) {
			roundNumberHumanIsPlayingNext = new TournamentTracker((Tournament)rpg.currentLocation).Round();
		}
		opponent.AdjustComputerStatsByHumanWinLossRecordAndTournamentRound(isTournament, roundNumberHumanIsPlayingNext);
		this.match = new ScoredMatchWithHuman(opponent);
		this.match.Start();
	}
	private void RPGLoadLocation(string name) {
		this.rpg.LoadLocation(this.rpg.LookupLocation(name), false);
	}
	private void RPGSkipCharacter() {
		this.rpg.LoadLocation(this.rpg.currentLocation, false, true);
	}
	private void RPGRegisterCurrentLocation(string locCode) {
		this.rpg.currentLocation = this.rpg.LookupLocation(locCode);
	}
	/// <summary>
	/// Stops the rally if there is one, stops and hides the tutorial finger, clears the stored
	/// match and the current tournament, then loads the apartment.
	/// </summary>
	public void QuitMatchAndGoToApartment() {
		Rally rally = this.GetRally();
		if (rally != null) {
			rally.StopRally();
		}
		this.KillOldFingerTweens();
		this.fingerObj.SetActive(false);
		Persist.WipeMatchData();
		TournamentTracker.ClearOutCurrentTournament();
		this.rpg.LoadLocation(this.rpg.LookupLocation("apartment"), false);
	}
	private void JustContinuedGameCallback() {
		TennisLib.HUDManager().ResetHUD();
	}
	/// <summary>
	/// Level 1 gets the finger animation, and level 2 also flashes the target service box; other
	/// levels get neither.
	/// </summary>
	public void TutorialServeStart(Character human) {
		if (human.Level() == 1) {
			this.Tutorial1Start();
		}
		if (human.Level() == 2) {
			this.Tutorial1Start();
			base.StartCoroutine(this.FlashServiceBox());
		}
	}
	/// <summary>
	/// Also ends any service box flashing at its next step.
	/// </summary>
	public void TutorialStop() {
		this.Tutorial1Stop();
		this.serviceBoxFlashing = false;
	}
	public void HumanDidSwipe() {
		this.TutorialStop();
	}
	public void KillOldFingerTweens() {
		if (this.fingerTween != null) {
			this.fingerTween.Kill();
		}
		if (this.tutorial1Tween != null) {
			this.tutorial1Tween.Kill();
		}
	}
	/// <summary>
	/// The finger starts on one side and moves by a relative offset toward the opposite service
	/// box; when not serving on the deuce side it is mirrored and turned -60 degrees about z. The
	/// tween is created paused so only the sequence drives it. Each loop waits 0.5 s, waits the
	/// tween's 0.5 s delay, moves for 0.5 s and waits 0.5 s, about 2 s per loop for 100 loops.
	/// </summary>
	public void Tutorial1Start() {
		Transform fingerTransform = (Transform)this.fingerObj.GetComponent("Transform");
		fingerTransform.rotation = this.initialFingerRotation;
		fingerTransform.localPosition = new Vector3(1.1f, -0.3f, 3f);
		Vector3 targetPosition = new Vector3(-1.1f, 1.2f, 2.5f);
		if (!this.GetGame().IsDeuceServingSide()) {
			fingerTransform.localPosition = new Vector3(-1.1f, -0.3f, 3f);
			fingerTransform.Rotate(0f, 0f, -60f);
			targetPosition = new Vector3(1f, 1.2f, 2.5f);
		}
		this.fingerObj.SetActive(true);
		// Old tweens are killed before new ones are made, so two animations never move the finger
		// at once.
		this.KillOldFingerTweens();
		// The finger is shown when the move plays or rewinds and hidden when each step completes.
		this.fingerTween = HOTween.To(fingerTransform, 0.5f, new TweenParms().Prop("localPosition", targetPosition, true).Ease(EaseType.EaseInOutQuint).Delay(0.5f).OnPlay(new TweenDelegate.TweenCallback(this.TutorialFingerActivate)).OnRewinded(new TweenDelegate.TweenCallback(this.TutorialFingerActivate)).OnStepComplete(new TweenDelegate.TweenCallback(this.TutorialFingerDeactivate)).Pause());
		this.tutorial1Tween = new Sequence(new SequenceParms().Loops(100, LoopType.Restart));
		this.tutorial1Tween.AppendInterval(0.5f);
		this.tutorial1Tween.Append(this.fingerTween);
		this.tutorial1Tween.AppendInterval(0.5f);
		this.tutorial1Tween.Play();
	}
	public void Tutorial1Stop() {
		// Does nothing if no tutorial has started. The sequence is paused rather than killed, so
		// KillOldFingerTweens can still find it.
		if (this.tutorial1Tween != null) {
			this.tutorial1Tween.Pause();
			this.fingerObj.SetActive(false);
		}
	}
	public void TutorialFingerActivate() {
		this.fingerObj.SetActive(true);
	}
	public void TutorialFingerDeactivate() {
		this.fingerObj.SetActive(false);
	}
	public void ResetPersistentData() {
		// Deletes every PlayerPrefs key.
		PlayerPrefs.DeleteAll();
	}
	/// <summary>
	/// Flashes the service box for the current side (right on the deuce side, left otherwise). It
	/// toggles every 0.3 s up to 10 times, about 3 s, and stops early once serviceBoxFlashing is
	/// cleared. The box is always left hidden at the end.
	/// </summary>
	private IEnumerator FlashServiceBox() {
		this.serviceBoxFlashing = true;
		GameObject serviceBox = this.serviceBoxL;
		if (this.GetGame().IsDeuceServingSide()) {
			serviceBox = this.serviceBoxR;
		}
		for (int i = 0; i < 10; i++) {
			if (!this.serviceBoxFlashing) {
				break;
			}
			serviceBox.SetActive(!serviceBox.activeSelf);
			yield return new WaitForSeconds(0.3f);
		}
		serviceBox.SetActive(false);
		this.serviceBoxFlashing = false;
		yield break;
	}
	public void PauseTapDebug() {
	}
	/// <summary>
	/// Runs on both pause and resume, since the flag is not checked. Only scored matches are
	/// stored, and StoreMatchState skips an all-zero score.
	/// </summary>
	private void OnApplicationPause(bool pause) {
		Game game = this.GetGame();
		if (game != null && game is ScoredMatchWithHuman) {
			ScoredMatchWithHuman scoredMatchWithHuman = (ScoredMatchWithHuman)game;
			GameState state = scoredMatchWithHuman.state;
			if (state != null) {
				state.StoreMatchState();
			}
		}
	}
	public void AddDebugPoint(Vector3 pt) {
		this.pointsToDebug.Add(pt);
	}
	public void ClearDebugPoints() {
		this.pointsToDebug.Clear();
	}
	private void OnDrawGizmosSelected() {
		Gizmos.color = Color.red;
		foreach (Vector3 point in this.pointsToDebug) {
			Gizmos.DrawSphere(point, 0.5f);
		}
	}
	public void NetTap() {
		Game game = this.GetGame();
		Rally rally = this.GetRally();
		// Moving at the net needs a rally with at least one recorded hit and an owned net boost;
		// the net button is refreshed only in that case.
		if (game != null && rally != null && rally.History().Count > 0 && Bridge.HasNetBoost()) {
			NetState netState = this.GetGame().botPC.netState;
			// Passes whether the player is currently in the normal net state.
			game.botPC.AdjustNetPosition(netState == NetState.Normal);
			TennisLib.HUDManager().updateNetButton();
		}
	}
	/// <summary>
	/// Toggles the fireball for the human's next hit. Turning it off always works. Turning it on
	/// needs at least one owned fireball; otherwise it stays off and a purchase is offered after
	/// the button refresh. The button is refreshed even when no rally is running.
	/// </summary>
	public void FireballTap() {
		Game game = this.GetGame();
		Rally rally = this.GetRally();
		bool offerToBuy = false;
		if (game != null && rally != null) {
			bool useFireball = !game.botPC.NextHitIsFireball();
			if (useFireball) {
				int ownedFireballs = Bridge.NumberOfOwnedOfItem("fireball");
				if (ownedFireballs <= 0) {
					useFireball = false;
					offerToBuy = true;
				}
			}
			game.botPC.SetNextHitIsFireball(useFireball);
		}
		TennisLib.HUDManager().updateFireballButton();
		if (offerToBuy) {
			Bridge.OfferToBuyMoreFireballs();
		}
	}
}
