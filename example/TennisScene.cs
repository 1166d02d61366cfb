using System.Collections.Generic;
using System.Reflection;
using UnityEngine;

// The game's scenes as the Unity editor saved them: every object the scripts find by name or reach
// through a public field, with its components and wiring. Blank objects stand for art.
// A real court in metres: the net at z = 0, baselines at z = +-12.1, singles sidelines at x = +-4.25,
// service lines at z = +-6.4, the players at z = +-12.2 (bottom is the human), the ground's top at y = 0.
public static class TennisScene
{
	const float BallRadius = 0.2f;   // TrigLib.BallRadius: the trajectories bounce the ball's centre at this height
	const float NetHeight = 1.13f;   // TrigLib.NetHeight: the height the ball's centre must clear over the net
	const float Bounciness = 0.75f;  // a hard court; TennisLib.BounceFactor reads the ball's material
	const float ShoulderHeight = 1.4f;

	static readonly List<GameObject> objects = new List<GameObject>();

	// Builds the main scene (call after StandIn.Reset, before StandIn.LoadScene).
	public static void Build()
	{
		objects.Clear();
		// first, so that it hears of a loaded level before the game's behaviours do
		Make("SceneLoader", null, Vector3.zero).AddComponent<SceneLoader>();

		// The game camera first: its HUDManager starts before GameManager, which resets the HUD.
		GameObject cam = Make("Main Camera", null, new Vector3(0f, 3.5f, -17.2f));
		cam.tag = "MainCamera";
		cam.transform.rotation = Quaternion.Euler(12f, 0f, 0f);
		cam.AddComponent<Camera>();
		cam.AddComponent<HUDManager>();
		cam.AddComponent<CameraScript>();
		Make("finger", cam, new Vector3(1.1f, -0.3f, 3f));
		foreach (string hudButton in new[] { "buttonPause", "buttonNetTo", "buttonNetFrom", "buttonFireball", "buttonFireballOn" }) {
			Make(hudButton, cam, new Vector3(0f, 0f, 0.5f));
		}
		GameObject menuCam = Make("Camera", null, new Vector3(0f, 0f, -10f));
		menuCam.AddComponent<Camera>().cullingMask = 1 << 5;

		// The ball (layer 8: the dollar collects what is on it), its trail and shadow.
		GameObject ball = Make("Ball", null, new Vector3(0.6f, 1.6f, -12.2f));
		ball.layer = 8;
		ball.AddComponent<MeshRenderer>();
		SphereCollider sphere = ball.AddComponent<SphereCollider>();
		sphere.radius = BallRadius;
		sphere.material = new PhysicMaterial { bounciness = Bounciness };
		ball.AddComponent<Rigidbody>();
		Make("Ball_b", ball, Vector3.zero).AddComponent<MeshRenderer>();
		Ball ballScript = ball.AddComponent<Ball>();
		ballScript.fireball = Make("fireball", ball, Vector3.zero).AddComponent<ParticleSystem>();
		ballScript.explosion = Make("explosion", ball, Vector3.zero).AddComponent<ParticleSystem>();
		string[] colours = { "yellow", "white", "orange", "pink", "green", "blue", "red" };
		Color[] rgb = { Color.yellow, Color.white, new Color(1f, 0.5f, 0f), new Color(1f, 0.4f, 0.7f), Color.green, Color.blue, Color.red };
		ballScript.ballMaterials = new Material[colours.Length];
		for (int i = 0; i < colours.Length; i++) {
			ballScript.ballMaterials[i] = NewMaterial(colours[i], rgb[i]);
		}
		Make("BallTrail", null, ball.transform.position).AddComponent<TrailRenderer>().time = 0.3f;
		GameObject shadow = Make("Shadow", null, new Vector3(0.6f, 0.01f, -12.2f));
		shadow.transform.localScale = new Vector3(0.4f, 0.4f, 0.4f);
		shadow.AddComponent<MeshRenderer>().material = NewMaterial("shadow", Color.black);
		Shadow shadowScript = shadow.AddComponent<Shadow>();
		shadowScript.parentTransform = ball.transform;
		shadowScript.parentHeight = BallRadius;

		// The players: the AI on top (facing -z), the human at the bottom.
		MakePlayer("PlayerTop", Who.Top, 12.2f, 1.62f);
		MakePlayer("PlayerBot", Who.Bottom, -12.2f, 1f);

		GameObject ground = Make("Ground", null, new Vector3(0f, -0.5f, 0f));
		BoxCollider groundBox = ground.AddComponent<BoxCollider>();
		groundBox.size = new Vector3(100f, 1f, 100f);
		groundBox.material = new PhysicMaterial { bounciness = Bounciness };
		// the net across the court, out to its posts: a ball lower than NetHeight at z = 0 meets it
		GameObject net = Make("NetAll", null, new Vector3(0f, (NetHeight - BallRadius) / 2f, 0f));
		net.AddComponent<BoxCollider>().size = new Vector3(12.8f, NetHeight - BallRadius, 0.1f);
		// the service boxes the tutorial flashes (R for a serve from the deuce side, crosscourt)
		Make("serviceBoxR", null, new Vector3(-2.1f, 0.01f, 3.2f));
		Make("serviceBoxL", null, new Vector3(2.1f, 0.01f, 3.2f));

		GameObject input = Make("InputManager", null, Vector3.zero);
		input.AddComponent<LineRenderer>();
		input.AddComponent<InputManager>();
		Make("TouchSwingManager", null, Vector3.zero).AddComponent<TouchSwingManager>();

		// The fly-in: from high over the side of the court down to behind the human.
		Spline posSpline = MakeSpline("FlyPosSpline", new Vector3(-14f, 12f, 6f), new Vector3(-9f, 7f, -8f), new Vector3(-3f, 4.5f, -15f), new Vector3(0f, 3.5f, -17.2f));
		Spline lookSpline = MakeSpline("FlyLookSpline", new Vector3(0f, 0f, 0f), new Vector3(0f, 0.5f, 2f), new Vector3(0f, 1f, 5f), new Vector3(0f, 1f, 7f));

		GameObject multiplayer = Make("MultiplayerManager", null, Vector3.zero);
		multiplayer.AddComponent<MultiplayerManager>().statusText = multiplayer.AddComponent<GUIText>();

		// The pause panel and the scoreboard; each score label carries its animation.
		GameObject pauseRoot = Make("UiPauseRoot", null, Vector3.zero);
		uiPause pause = pauseRoot.AddComponent<uiPause>();
		pause.pausePanel = Make("pausePanel", pauseRoot, Vector3.zero);
		pause.pausePanel.SetActive(false);
		uiScoreboard scoreboard = pauseRoot.AddComponent<uiScoreboard>();
		scoreboard.scoreboardPanel = Make("scoreboardPanel", pauseRoot, Vector3.zero);
		scoreboard.msg = Label("msg", scoreboard.scoreboardPanel);
		scoreboard.oppName = Label("oppName", scoreboard.scoreboardPanel);
		foreach (string name in new[] { "oppPoints", "humanPoints", "oppGames", "humanGames" }) {
			UILabel label = Label(name, scoreboard.scoreboardPanel);
			label.gameObject.AddComponent<Animation>();
			typeof(uiScoreboard).GetField(name).SetValue(scoreboard, label);
		}
		scoreboard.scoreboardPanel.SetActive(false);

		// NGUI controls: the language popup, a button with its colour target, a button that opens a panel
		// (on the UI's own place, away from the court, so the ball never meets their colliders).
		Vector3 ui = new Vector3(0f, -100f, 0f);
		GameObject localization = Make("Localization", null, Vector3.zero);
		Localization loc = localization.AddComponent<Localization>();
		loc.languages = new[] { NewTextAsset("English"), NewTextAsset("French"), NewTextAsset("Italian") };
		GameObject languages = Make("LanguageSelection", null, Vector3.zero);
		languages.AddComponent<UIPopupList>();
		languages.AddComponent<LanguageSelection>();
		GameObject button = Make("Button", null, ui);
		button.AddComponent<BoxCollider>().size = new Vector3(0.6f, 0.25f, 0.1f);
		button.AddComponent<UIButton>().tweenTarget = Make("Background", button, Vector3.zero);
		GameObject activate = Make("ButtonActivate", null, ui + new Vector3(0f, -0.5f, 0f));
		activate.AddComponent<BoxCollider>().size = new Vector3(0.6f, 0.25f, 0.1f);
		UIButtonActivate activator = activate.AddComponent<UIButtonActivate>();
		activator.target = Make("target", activate, Vector3.zero);
		activator.target.SetActive(false);

		GameObject flyin = Make("CameraFlyin", null, Vector3.zero);
		CameraFlyin cameraFlyin = flyin.AddComponent<CameraFlyin>();
		cameraFlyin.posSpline = posSpline;
		cameraFlyin.lookSpline = lookSpline;

		// GameManager last: its Start runs the game from the scene above.
		GameObject gmObj = Make("GameManager", null, Vector3.zero);
		GameManager gm = gmObj.AddComponent<GameManager>();
		gmObj.AddComponent<AchievementsManager>();
		gm.outSound = Sound("outSound", gmObj);
		gm.notOutSound = Sound("notOutSound", gmObj);
		gm.hitSounds = new[] { Sound("hitSound1", gmObj), Sound("hitSound2", gmObj), Sound("hitSound3", gmObj) };
		gm.bounceSound = Sound("bounceSound", gmObj);
		gm.fireballSound = Sound("fireballSound", gmObj);
		gm.explodeSound = Sound("explodeSound", gmObj);
		gm.serviceBoxL = GameObject.Find("serviceBoxL");
		gm.serviceBoxR = GameObject.Find("serviceBoxR");
		GameObject money = Make("Money", gmObj, new Vector3(0f, 1.4f, 0f));
		MoneyManager moneyManager = money.AddComponent<MoneyManager>();
		MoneyScript moneyScript = money.AddComponent<MoneyScript>();
		moneyManager.moneyObj = money;
		moneyManager.moneyScript = moneyScript;
		moneyManager.humanGetMoneySound = Sound("humanGetMoneySound", money);
		moneyManager.moneyPopSound = Sound("moneyPopSound", money);
		GameObject dollar = Make("Dollar", money, Vector3.zero);
		BoxCollider dollarBox = dollar.AddComponent<BoxCollider>();
		dollarBox.size = new Vector3(0.8f, 0.8f, 0.8f);
		dollarBox.isTrigger = true;
		dollar.AddComponent<MoneyTrigger>();
		moneyScript.moneyManager = moneyManager;
		moneyScript.dollar = dollar;
		moneyScript.rotateAnimation = dollar.AddComponent<Animation>();
		moneyScript.sparkles1 = Make("sparkles1", money, Vector3.zero).AddComponent<ParticleSystem>();
		moneyScript.sparkles2 = Make("sparkles2", money, Vector3.zero).AddComponent<ParticleSystem>();
	}

	// The UI of the levels (menus, world map, shop, summary), as each level holds it: SceneLoader brings a fresh one
	// in with every level the game loads (its Awake needs the world that GameManager.Start sets up).
	internal static GameObject BuildUniversalUI()
	{
		GameObject root = Make("UI Root (2D)", null, Vector3.zero);
		root.SetActive(false);
		UniversalUIScript ui = root.AddComponent<UniversalUIScript>();
		root.AddComponent<loadCourt>();
		ui.SwipeObjUpgradeMenu = Make("SwipeObjUpgradeMenu", root, Vector3.zero).AddComponent<objSwipe>();
		FillPlaceholders(ui);
		// panels and opponents that the scene holds hidden until the script shows them
		string[] hidden = { "levelUpUI", "notEnoughBucksPanel", "notEnoughBucksPanelLocation", "finalResultPanel", "apartmentPanel", "courtPanel",
			"Location", "urban", "park", "club", "rome", "tokyo", "alps", "scoreboardPopup",
			"Diego", "Jessie", "Tommy", "George", "Clovis", "Aki", "Businessman", "Darcy", "Einstein", "Fashionista", "Gladiator",
			"Leiderhosen", "Mangaboy", "Michelle", "Mountainclimber", "Nick", "Ninja", "Preppy", "Skier", "Soccerplayer", "Viviane" };
		foreach (string name in hidden) {
			((GameObject)typeof(UniversalUIScript).GetField(name).GetValue(ui)).SetActive(false);
		}
		return root;
	}

	// An object the scene built, by name or "Parent/Child" path, active or not (null when none).
	public static GameObject Find(string nameOrPath)
	{
		GameObject found = GameObject.Find(nameOrPath);
		if (found != null) {
			return found;
		}
		objects.RemoveAll(obj => obj == null);   // destroyed: the UI roots of levels gone
		foreach (GameObject obj in objects) {
			string path = PathOf(obj);
			if (obj.name == nameOrPath || path == nameOrPath || path.EndsWith("/" + nameOrPath)) {
				return obj;
			}
		}
		return null;
	}

	public static string PathOf(GameObject obj)
	{
		Transform parent = obj.transform.parent;
		return parent == null ? obj.name : PathOf(parent.gameObject) + "/" + obj.name;
	}

	static GameObject Make(string name, GameObject parent, Vector3 localPosition)
	{
		GameObject obj = new GameObject(name);
		if (parent != null) {
			obj.transform.parent = parent.transform;
		}
		obj.transform.localPosition = localPosition;
		objects.Add(obj);
		return obj;
	}

	static void MakePlayer(string name, Who who, float z, float reach)
	{
		GameObject obj = Make(name, null, new Vector3(0f, 0f, z));
		GameObject racket = Make("racket", obj, new Vector3(0f, ShoulderHeight, 0f));
		GameObject centre = Make("racketCenter", racket, new Vector3(0f, reach, 0f));
		GameObject feet = Make(name + "FeetTarget", null, new Vector3(0f, 0f, z));
		Player player = obj.AddComponent<Player>();
		player.who = who;
		player.racket = racket;
		player.racketCenterTransform = centre.transform;
		player.feetTargetObj = feet;
		player.feetTargetTransform = feet.transform;
		player.swingTime = 0.5f;
		// the strings: the top player's are what the ball's raycast looks for (layer 9)
		GameObject strings = Make(who == Who.Top ? "topPlayerStrings" : "strings", centre, Vector3.zero);
		MeshCollider stringsCollider = strings.AddComponent<MeshCollider>();
		stringsCollider.size = new Vector3(1f, 1f, 0.3f);
		stringsCollider.isTrigger = true;
		if (who == Who.Top) {
			strings.layer = 9;
		}
		strings.AddComponent<RacketStringsTrigger>().player = player;
		GameObject frame = Make("frame", centre, Vector3.zero);
		BoxCollider frameCollider = frame.AddComponent<BoxCollider>();
		frameCollider.size = new Vector3(1.2f, 1.2f, 0.3f);
		frameCollider.isTrigger = true;
		frame.AddComponent<RacketFrameTrigger>().player = player;
	}

	static Spline MakeSpline(string name, params Vector3[] nodes)
	{
		GameObject obj = Make(name, null, Vector3.zero);
		for (int i = 0; i < nodes.Length; i++) {
			Make(name + "Node" + i, obj, nodes[i]);
		}
		return obj.AddComponent<Spline>();
	}

	static AudioSource Sound(string name, GameObject parent)
	{
		return Make(name, parent, Vector3.zero).AddComponent<AudioSource>();
	}

	static UILabel Label(string name, GameObject parent)
	{
		return Make(name, parent, Vector3.zero).AddComponent<UILabel>();
	}

	static Material NewMaterial(string name, Color color)
	{
		Material material = new Material();
		material.name = name;
		material.color = color;
		return material;
	}

	static TextAsset NewTextAsset(string name)
	{
		TextAsset text = new TextAsset();
		text.name = name;
		return text;
	}

	// Art the scene holds behind the script's GameObject/UILabel/Transform fields: blank children named after the field.
	static void FillPlaceholders(MonoBehaviour owner)
	{
		foreach (FieldInfo field in owner.GetType().GetFields(BindingFlags.Public | BindingFlags.Instance)) {
			if (field.GetValue(owner) != null) {
				continue;
			}
			if (field.FieldType == typeof(GameObject)) {
				field.SetValue(owner, Make(field.Name, owner.gameObject, Vector3.zero));
			} else if (field.FieldType == typeof(UILabel)) {
				field.SetValue(owner, Label(field.Name, owner.gameObject));
			} else if (field.FieldType == typeof(Transform)) {
				field.SetValue(owner, Make(field.Name, owner.gameObject, Vector3.zero).transform);
			}
		}
	}
}

// Stands in for Unity's loading of a level's objects: each level the game loads ("UniversalUI", the courts)
// holds its own "UI Root (2D)", which every level load looks up. The level's UI wakes before the level's
// OnLevelWasLoaded reaches the game, and goes with the next level.
public class SceneLoader : MonoBehaviour
{
	GameObject universalUI;

	void OnLevelWasLoaded(int level)
	{
		System.Console.WriteLine("level loaded: " + Application.loadedLevelName);
		Destroy(universalUI);
		universalUI = TennisScene.BuildUniversalUI();
		universalUI.SetActive(true);
	}
}
