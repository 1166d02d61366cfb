/*
 * Runs a scored match between the human, on the bottom side, and one computer opponent, on top of
 * BasicGameWithHuman. When it starts from a stored score, it picks the starting side from the
 * parity of games already played and shows the scoreboard at once. After each rally it reads the
 * updated GameState to decide whether the match is over. It also switches who starts at each new
 * game, logs finished games, and feeds the scoreboard a before value and an after value so the
 * change can be shown. At match end it hands off to the RPG summary after a delay and wipes the
 * stored match.
 */
using UnityEngine;

class ScoredMatchWithHuman : BasicGameWithHuman {
	private Character character;
	public ScoredMatchWithHuman(Character _char) : base(false, _char, false) {
		// A score that is not all zeros means the match resumed from persisted data. An even total
		// of games gives Bottom the start, so 1-0 in games gives Top, the same rule as
		// GameState.WhoServes.
		if (!this.state.IsStartOfGame()) {
			this.whoStarts = ((this.state.botGameScore + this.state.topGameScore) % 2 == 0) ? Who.Bottom : Who.Top;
			this.ShowResumedMatchScoreboard();
		}
	}
	private void ShowResumedMatchScoreboard() {
		RPG rpg = TennisLib.GameManager().rpg;
		string code = rpg.currentCharacter.code;
		string firstName = rpg.currentCharacter.firstName;
		string oppPoints = this.state.PointToString(this.state.topPointScore);
		string humanPoints = this.state.PointToString(this.state.botPointScore);
		string oppGames = "" + this.state.topGameScore;
		string humanGames = "" + this.state.botGameScore;
		string title = rpg.currentLocation.ScoreboardStandardMessage();
		Bridge.ShowScoreboard(title, null, code, firstName, oppPoints, humanPoints, oppGames, humanGames, false);
	}
	protected override void RallyWillEnd(bool isOut) {
		// These strings are read before base.RallyWillEnd runs, so the scoreboard can still show
		// the score as it stood before this rally.
		string oldOppPoints = this.state.PointToString(this.state.topPointScore);
		string oldHumanPoints = this.state.PointToString(this.state.botPointScore);
		base.RallyWillEnd(isOut);
		GameManager gm = TennisLib.GameManager();
		// In one-point mode, the first point won by either side (someone reaching 15) ends the
		// match.
		if (gm.OnePointMatches() && (this.state.botPointScore == Points.Score15 || this.state.topPointScore == Points.Score15)) {
			this.isOver = true;
		} else {
			this.isOver = this.state.IsMatchOver();
		}
		// A first-serve fault shows only a message and skips game logging and the scoreboard;
		// isOver has already been set above.
		if (this.state.FirstServiceWasFault()) {
			Bridge.ShowInterstitialMessage("Fault");
			return;
		}
		if (this.state.IsSubsequentNewGameBeginning()) {
			this.whoStarts = TennisLib.OtherWho(this.whoStarts);
		}
		RPG rpg = TennisLib.GameManager().rpg;
		bool humanWon = this.currentRally.winner == Who.Bottom;
		if (this.state.IsSubsequentNewGameBeginning()) {
			int logCode = 0;
			if (rpg != null) {
				logCode = rpg.currentLocation.loggingCode;
			}
			Bridge.LogGameResult((!humanWon) ? 0 : 1, this.botPC.ai.character.Level(), this.topPC.ai.character.Level(), logCode);
		}
		if (!this.state.IsStartOfGame()) {
			bool newGameBegan = this.state.IsSubsequentNewGameBeginning();
			// A previous Ad with no new game means the side on Ad lost the point and the score
			// fell back to 40-40.
			bool jumpToMatchScore = (this.state.prevTopPointScore == Points.Ad || this.state.prevBotPointScore == Points.Ad) && !newGameBegan;
			string code = rpg.currentCharacter.code;
			string firstName = rpg.currentCharacter.firstName;
			string oppPoints = this.state.PointToString(this.state.topPointScore);
			string humanPoints = this.state.PointToString(this.state.botPointScore);
			string oppGames = "" + this.state.topGameScore;
			string humanGames = "" + this.state.botGameScore;
			string winningMatchScore;
			// Each branch picks the before values to display and sets winningMatchScore, the new
			// value that UpdateScoreboard moves to. For example, if the human wins from 15-30 to
			// 30-30, humanPoints shows 15 and winningMatchScore is 30. On a game win the winner's
			// points read Win and the winner's games are shown one lower.
			if (humanWon) {
				if (newGameBegan) {
					winningMatchScore = humanGames;
					humanPoints = "Win";
					oppPoints = oldOppPoints;
					humanGames = "" + (this.state.botGameScore - 1);
				} else if (jumpToMatchScore) {
					winningMatchScore = oppPoints;
					oppPoints = oldOppPoints;
				} else {
					winningMatchScore = humanPoints;
					humanPoints = this.state.PointToString(this.state.prevBotPointScore);
				}
			} else if (newGameBegan) {
				winningMatchScore = oppGames;
				humanPoints = oldHumanPoints;
				oppPoints = "Win";
				oppGames = "" + (this.state.topGameScore - 1);
			} else if (jumpToMatchScore) {
				winningMatchScore = humanPoints;
				humanPoints = oldHumanPoints;
			} else {
				winningMatchScore = oppPoints;
				oppPoints = this.state.PointToString(this.state.prevTopPointScore);
			}
			string title = rpg.currentLocation.ScoreboardStandardMessage();
			Bridge.ShowScoreboard(title, null, code, firstName, oppPoints, humanPoints, oppGames, humanGames, true);
			// The end message is set only when GameState reports the match over, so a one-point
			// match that ends this way passes null.
			Bridge.UpdateScoreboard(humanWon, !newGameBegan, jumpToMatchScore, winningMatchScore, (!this.state.IsMatchOver()) ? null : ((!humanWon) ? firstName + " won" : "You won!"), oldOppPoints);
			if (this.isOver) {
				if (humanWon) {
					Bridge.PlayCheer();
				}
				// After 3 seconds the summary reports a win for any one-point match, or when
				// Bottom won, and then the stored match is wiped.
				TennisLib.GameManager().SimpleDelay(delegate {
					TennisLib.GameManager().rpg.MatchSummary(gm.OnePointMatches() || this.state.WhoWon() == Who.Bottom);
					Persist.WipeMatchData();
				}, 3f);
			}
		}
	}
}
