using UnityEngine;

public class uiPause : MonoBehaviour {
	// the pause panel with the Resume and Quit buttons
	public GameObject pausePanel;
	
	public void Pause() {
		pausePanel.SetActive(true);
	}
	
	// Resume button
	public void resumeGame() {
		Bridge.ResumeAPausedGame();
		pausePanel.SetActive(false);
	}
	
	// Quit button: leaves the match and goes back to the apartment
	public void quitGame() {
		// Resumes first so the game is not left paused after quitting.
		resumeGame();
		TennisLib.GameManager().QuitMatchAndGoToApartment();
	}
}
