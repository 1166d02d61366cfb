/*
 * Connects the shared UI adapter calls to the "UniversalUI" scene. The menu and match-summary
 * calls load that scene with LoadLevelAndThen, and their callbacks forward to the
 * UniversalUIScript that SetupSceneAfterLoad caches in script. The pause and scoreboard calls
 * instead look up their components on "UiPauseRoot" each time they run.
 */
using UnityEngine;

internal class UniversalUIAdapter : UIAdapter {
	private UniversalUIScript script;
	
	public override void SetupSceneAfterLoad() {
		// Both lookups use an object name and a component name string, so renaming either one in
		// the scene breaks this line. The scoreboard panel is hidden so that it only appears
		// through ShowScoreboard.
		script = (UniversalUIScript) GameObject.Find("UI Root (2D)").GetComponent("UniversalUIScript");
		((uiScoreboard) GameObject.Find("UiPauseRoot").GetComponent("uiScoreboard")).scoreboardPanel.SetActive(false);
	}
	
	public override void PaintMenuAtApartment() {
		LoadLevelAndThen("UniversalUI", delegate() {
			script.PaintMenuAtApartment();
		});
	}
	
	public override void PaintMenuAtCityCourt() {
		LoadLevelAndThen("UniversalUI", delegate() {
			script.PaintMenuAtLocation("urban");
		});
	}
	
	public override void PaintCourtLocationSummary(Location loc, bool didHumanWin, RenderedCharacter summaryCharacter, int yourLevelBeforeAddingAnyXP, int yourXPBeforeAddingAnyXP, int addedXP, int totalXPToLevelUp) {
		LoadLevelAndThen("UniversalUI", delegate() {
			script.PaintCourtLocationSummary(loc, didHumanWin, summaryCharacter, yourLevelBeforeAddingAnyXP, yourXPBeforeAddingAnyXP, addedXP, totalXPToLevelUp);
		});
	}
	
	//we need to find the iPhone UI elements when called
	public override void ShowSuperPause(bool showQuitMatchButton) {
		Debug.Log("show super pause!");
		GameObject uiPauseRoot = GameObject.Find("UiPauseRoot");
		// The as cast gives null if the component is missing, so the next line would then throw.
		uiPause pause = uiPauseRoot.GetComponent("uiPause") as uiPause;
		pause.Pause();
	}
	
	//instead of changePoints we do this, assuming the stuff exists
	public override void ShowScoreboard(string msg, string oppCode, string oppName, string oppPoints, string humanPoints, string oppGames, string humanGames, bool needsUpdate) {
		GameObject uiPauseRoot = GameObject.Find("UiPauseRoot");
		// The values go into the A fields first, and showScoreboard reads and displays them.
		uiScoreboard sb = uiPauseRoot.GetComponent("uiScoreboard") as uiScoreboard; 
		sb.msgA = msg;
	    sb.oppCodeA = oppCode;
	    sb.oppNameA = oppName;
	    sb.oppPointsA = oppPoints;
	    sb.humanPointsA = humanPoints;
	    sb.oppGamesA = oppGames;
	    sb.humanGamesA = humanGames;
		sb.showScoreboard();
	}
	
    //instead of changePoints we do this, assuming the stuff exists
	public override void UpdateScoreboard(bool isHumanVictory, bool isPointUpdate, bool wasAdNowDeuce, string newVal, string message, string previousOpponentPoints) {
		GameObject uiPauseRoot = GameObject.Find("UiPauseRoot");
		uiScoreboard sb = uiPauseRoot.GetComponent("uiScoreboard") as uiScoreboard; 
		// isPointUpdate chooses between point and game updates. When wasAdNowDeuce is set, both
		// sides are reset to "40" and newVal is ignored. The animation then plays on the side
		// opposite the point winner.
		if (isHumanVictory && isPointUpdate && !wasAdNowDeuce) { //Human gets a point
			sb.humanPointsA = newVal;
			sb.updateScore();
			sb.animationPlayerScore();
		} else if (!isHumanVictory && isPointUpdate && !wasAdNowDeuce) { //Opponent gets a point
			sb.oppPointsA = newVal;
			sb.updateScore();
			sb.animationOppScore();
		} else if (isHumanVictory && isPointUpdate && wasAdNowDeuce) { //Human gets a point
			sb.humanPointsA = "40";
			sb.oppPointsA = "40";
			sb.updateScore();
			sb.animationOppScore();
		} else if (!isHumanVictory && isPointUpdate && wasAdNowDeuce) { //Opponent gets a point
			sb.humanPointsA = "40";
			sb.oppPointsA = "40";
			sb.updateScore();
			sb.animationPlayerScore();
		} else if (isHumanVictory && !isPointUpdate ) { //Human gets a game
			sb.humanPointsA = "Win";
			sb.humanGamesA = newVal;
			sb.updateScore();
			sb.animationPlayerGames();
		} else if (!isHumanVictory && !isPointUpdate ) { //Opponent gets a game
			sb.oppPointsA = "Win";
			sb.oppGamesA = newVal;
			sb.updateScore();
			sb.animationOppGames();
		}
	}	
}
