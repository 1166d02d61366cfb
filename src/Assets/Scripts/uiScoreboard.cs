using UnityEngine;

public class uiScoreboard : MonoBehaviour {
	// values set by UniversalUIAdapter
	public string msgA;
	public string oppCodeA;
	public string oppNameA;
	public string oppPointsA;
	public string humanPointsA;
	public string oppGamesA;
	public string humanGamesA;
	
	// the scoreboard panel and its labels; each points/games label carries an Animation
	public GameObject scoreboardPanel;
	public UILabel msg;
	public UILabel oppName;
	public UILabel oppPoints;
	public UILabel humanPoints;
	public UILabel oppGames;
	public UILabel humanGames;
	
	public void showScoreboard() {
		scoreboardPanel.SetActive(true);
		updateScore();
	}
	
	/// <summary>
	/// Copies every stored field, so each call rewrites all six labels.
	/// </summary>
	public void updateScore() {
		msg.text = msgA;
		oppName.text = oppNameA;
		oppPoints.text = oppPointsA;
		humanPoints.text = humanPointsA;
		oppGames.text = oppGamesA;
		humanGames.text = humanGamesA;
	}
	
	public void animationPlayerScore() {
		playAnimation(humanPoints);
	}
	
	public void animationOppScore() {
		playAnimation(oppPoints);
	}
	
	public void animationPlayerGames() {
		playAnimation(humanGames);
	}
	
	public void animationOppGames() {
		playAnimation(oppGames);
	}
	
	void playAnimation(UILabel label) {
		// The label needs an Animation component; otherwise the cast gives null and Play throws.
		// Play starts the default clip.
		Animation anim = (Animation)label.GetComponent("Animation");
		anim.Play();
	}
}
