/*
 * Holds the score of a tennis match between the bottom and top players: points as Points values,
 * games as counts, plus tiebreak counts. ScorePointWin advances points under deuce and advantage
 * rules and records the previous point scores for the scoreboard. When a game is won it adds to
 * the games count and resets the points. A match is best of three games, so two games win it.
 * Start resets everything and then overwrites points and games from the persisted match;
 * StoreMatchState writes them back unless the score is all zeros.
 */
using UnityEngine;

class GameState {
	public Points botPointScore;
	public Points topPointScore;
	public Points prevBotPointScore;
	public Points prevTopPointScore;
	public bool firstServiceWasFault;
	public int botGameScore;
	public int topGameScore;
	public int botTiebreakerScore;
	public int topTiebreakerScore;
	public GameStage gameStage;
	private static int BestOf = 3;
	public void Start() {
		this.Reset();
		this.LoadStoredMatch();
	}
	public bool IsStartOfGame() {
		return this.botPointScore == Points.Love && this.topPointScore == Points.Love && this.botGameScore == 0 && this.topGameScore == 0;
	}
	public Who WhoServes() {
		// An even total of games gives Bottom the serve, so 0-0 gives Bottom and 1-0 gives Top.
		return ((this.topGameScore + this.botGameScore) % 2 == 0) ? Who.Bottom : Who.Top;
	}
	public bool IsServingOnDeuceSideOfCourt() {
		int topPoints = GameState.PointsToInt(this.topPointScore);
		int botPoints = GameState.PointsToInt(this.botPointScore);
		// An even difference in point indices means the deuce side. At 0-0 the difference is 0, so
		// deuce side; at 15-0 it is -1, whose C# remainder is -1, not 0, so ad side.
		return (topPoints - botPoints) % 2 == 0;
	}
	public Who WhoWon() {
		// Anything other than Bottom having the needed games is reported as Top, so the result
		// means something only once the match is over.
		return (this.botGameScore == this.GamesNeededToWin()) ? Who.Bottom : Who.Top;
	}
	public int GamesNeededToWin() {
		// Ceil(3 / 2f) = Ceil(1.5) = 2 games.
		return (int)Mathf.Ceil(GameState.BestOf / 2f);
	}
	public bool IsMatchOver() {
		int gamesNeeded = this.GamesNeededToWin();
		return this.botGameScore == gamesNeeded || this.topGameScore == gamesNeeded;
	}
	public bool IsSubsequentNewGameBeginning() {
		// True only after a game has been won and points reset to Love-Love; callers use this to
		// detect that a game just ended.
		return this.botPointScore == Points.Love && this.topPointScore == Points.Love && (this.botGameScore > 0 || this.topGameScore > 0);
	}
	public void ScorePointWin(bool botWon) {
		this.firstServiceWasFault = false;
		int gamesNeeded = this.GamesNeededToWin();
		if (this.gameStage == GameStage.RegularGame) {
			// The previous scores are captured before the change so the scoreboard can show what
			// the point moved from.
			this.prevBotPointScore = this.botPointScore;
			this.prevTopPointScore = this.topPointScore;
			if (botWon) {
				this.botPointScore = GameState.NextScore(this.botPointScore, this.topPointScore);
				if (this.botPointScore == Points.Win) {
					this.botGameScore++;
					if (this.botGameScore == gamesNeeded) {
						this.gameStage = GameStage.MatchOver;
					}
					this.ResetGame();
				}
			} else {
				this.topPointScore = GameState.NextScore(this.topPointScore, this.botPointScore);
				if (this.topPointScore == Points.Win) {
					this.topGameScore++;
					if (this.topGameScore == gamesNeeded) {
						this.gameStage = GameStage.MatchOver;
					}
					this.ResetGame();
				}
			}
			// Winning from 40 while the other side holds Ad gives both sides Ad. That is folded
			// back to 40-40, and the previous scores are rewritten so the side that lost its Ad
			// shows as having held it. For example, with top on Ad and bottom winning, prevTop
			// becomes Ad, prevBot becomes 40, and the score is now 40-40.
			if (this.topPointScore == Points.Ad && this.botPointScore == Points.Ad) {
				this.topPointScore = Points.Score40;
				this.botPointScore = Points.Score40;
				if (botWon) {
					this.prevTopPointScore = Points.Ad;
					this.prevBotPointScore = Points.Score40;
				} else {
					this.prevBotPointScore = Points.Ad;
					this.prevTopPointScore = Points.Score40;
				}
			}
		} else {
			if (this.gameStage == GameStage.TieBreaker) {
				if (botWon) {
					this.botTiebreakerScore++;
					// A tiebreak is won with at least 7 points and a lead of 2.
					if (this.botTiebreakerScore >= this.topTiebreakerScore + 2 && this.botTiebreakerScore >= 7) {
						this.gameStage = GameStage.MatchOver;
					}
				} else {
					this.topTiebreakerScore++;
					if (this.topTiebreakerScore >= this.botTiebreakerScore + 2 && this.topTiebreakerScore >= 7) {
						this.gameStage = GameStage.MatchOver;
					}
				}
			}
		}
	}
	public void ScoreServeFault(bool botWon) {
		// Only marks the fault and leaves the score as it is; the next ScorePointWin or game reset
		// clears the mark.
		this.firstServiceWasFault = true;
	}
	public bool FirstServiceWasFault() {
		return this.firstServiceWasFault;
	}
	private void Reset() {
		this.botGameScore = 0;
		this.topGameScore = 0;
		this.firstServiceWasFault = false;
		this.botTiebreakerScore = 0;
		this.topTiebreakerScore = 0;
		this.gameStage = GameStage.RegularGame;
		this.ResetGame();
	}
	private void ResetGame() {
		this.botPointScore = Points.Love;
		this.topPointScore = Points.Love;
		this.firstServiceWasFault = false;
	}
	/// <summary>
	/// Ad wins the game on its next point, and 40 wins unless the other side is at 40 or Ad.
	/// </summary>
	private static Points NextScore(Points score, Points otherScore) {
		if (score == Points.Love) {
			return Points.Score15;
		}
		if (score == Points.Score15) {
			return Points.Score30;
		}
		if (score == Points.Score30) {
			return Points.Score40;
		}
		if (score == Points.Score40) {
			if (otherScore == Points.Score40) {
				return Points.Ad;
			}
			if (otherScore == Points.Ad) {
				return Points.Ad;
			}
			return Points.Win;
		}
		return Points.Win;
	}
	public static int PointsToInt(Points p) {
		if (p == Points.Love) {
			return 0;
		}
		if (p == Points.Score15) {
			return 1;
		}
		if (p == Points.Score30) {
			return 2;
		}
		if (p == Points.Score40) {
			return 3;
		}
		if (p == Points.Ad) {
			return 4;
		}
		return 5;
	}
	public string PointToString(Points p) {
		if (p == Points.Love) {
			return "0";
		}
		if (p == Points.Score15) {
			return "15";
		}
		if (p == Points.Score30) {
			return "30";
		}
		if (p == Points.Score40) {
			return "40";
		}
		if (p == Points.Ad) {
			return "Ad";
		}
		return "Win";
	}
	public override string ToString() {
		return this.PointToString(this.botPointScore) + "-" + this.PointToString(this.topPointScore);
	}
	private void LoadStoredMatch() {
		this.botPointScore = Persist.LoadPointsInMatch(false);
		this.topPointScore = Persist.LoadPointsInMatch(true);
		this.botGameScore = Persist.LoadGamesInMatch(false);
		this.topGameScore = Persist.LoadGamesInMatch(true);
	}
	public void StoreMatchState() {
		// An all-zero score writes nothing, so whatever was stored last is left untouched.
		if (this.IsStartOfGame()) {
			return;
		}
		Persist.PersistPointsInMatch(false, this.botPointScore);
		Persist.PersistPointsInMatch(true, this.topPointScore);
		Persist.PersistGamesInMatch(false, this.botGameScore);
		Persist.PersistGamesInMatch(true, this.topGameScore);
	}
}
