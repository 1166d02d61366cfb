using UnityEngine;

/// <summary>
/// Base for UIs that switch scenes. A Paint method loads a level and runs its callback after
/// SetupSceneAfterLoad has refreshed the scene references.
/// </summary>
internal abstract class UIAdapter {
	private Thunk afterLoad; // waits for the level that LoadLevelAndThen asked for
	
	public abstract void SetupSceneAfterLoad();
	public abstract void PaintMenuAtApartment();
	public abstract void PaintMenuAtCityCourt();
	public abstract void PaintCourtLocationSummary(Location loc, bool didHumanWin, RenderedCharacter summaryCharacter, int yourLevelBeforeAddingAnyXP, int yourXPBeforeAddingAnyXP, int addedXP, int totalXPToLevelUp);
	public abstract void ShowSuperPause(bool showQuitMatchButton);
	public abstract void ShowScoreboard(string msg, string oppCode, string oppName, string oppPoints, string humanPoints, string oppGames, string humanGames, bool needsUpdate);
	public abstract void UpdateScoreboard(bool isHumanVictory, bool isPointUpdate, bool wasAdNowDeuce, string newVal, string message, string previousOpponentPoints);
	
	public void LevelWasLoaded(int level) {
		SetupSceneAfterLoad();
		// Cleared before the call, so a callback that starts another load keeps its new callback.
		Thunk then = afterLoad;
		afterLoad = null;
		if (then != null) {
			then();
		}
	}
	
	protected void LoadLevelAndThen(string levelName, Thunk then) {
		afterLoad = then;
		// Only one callback waits; a second request before the load finishes replaces the first.
		Application.LoadLevel(levelName);
	}
}
