using UnityEngine;
using Xunit;

// The scoring rules: GameState (games, the match, who serves from which side) and TennisLib.MakeRuling (lines,
// service boxes, the human's pad). Points, deuce, advantage and faults are played through the scene in MatchTests.
// The court: net at z = 0, baselines at z = +-12.1, sidelines at x = +-4.25, service lines at z = +-6.4; the
// human (Bottom) faces +z, so his right hand, the deuce court, is +x; the computer (Top) faces -z.
public class ScoringTests
{
	// Plays points: 'B' the bottom (the human) wins one, 'T' the top.
	static void Play(GameState s, string points)
	{
		foreach (char c in points) {
			// Any character other than 'B' scores for the top player.
			s.ScorePointWin(c == 'B');
		}
	}

	[Fact]
	public void TwoGamesWinTheMatchAndTheServeChangesEachGame()
	{
		GameState s = new GameState();
		Assert.True(s.IsStartOfGame());
		Assert.Equal(Who.Bottom, s.WhoServes());
		Play(s, "BBBB");
		Assert.Equal(Who.Top, s.WhoServes());
		Assert.False(s.IsMatchOver());
		Play(s, "TTTT");
		Assert.Equal(Who.Bottom, s.WhoServes());
		Assert.False(s.IsMatchOver());
		// Top wins 4 of these 5 points, so Top wins the second game and the match.
		Play(s, "TTBTT");
		Assert.True(s.IsMatchOver());
		Assert.Equal(GameStage.MatchOver, s.gameStage);
		Assert.Equal(Who.Top, s.WhoWon());

		s = new GameState();
		// Eight straight points are two games, enough to win the match.
		Play(s, "BBBBBBBB");
		Assert.True(s.IsMatchOver());
		Assert.Equal(Who.Bottom, s.WhoWon());
	}

	[Fact]
	public void ServeAlternatesDeuceAndAdSidesPointByPoint()
	{
		GameState s = new GameState();
		string sides = "";
		// 0-0, 15-0, 15-15, 30-15, 30-30, 30-40, deuce, 40-Ad (top's advantage), deuce
		foreach (char c in "BTBTTBTB") {
			sides += s.IsServingOnDeuceSideOfCourt() ? "D" : "A";
			s.ScorePointWin(c == 'B');
		}
		sides += s.IsServingOnDeuceSideOfCourt() ? "D" : "A";
		Assert.Equal("DADADADAD", sides);
	}

	static Ruling Rule(float x, float z, Who whoHit, bool isServe = false, bool fromDeuceSide = true)
	{
		return TennisLib.MakeRuling(new Vector3(x, 0.2f, z), whoHit, isServe, fromDeuceSide);
	}

	[Fact]
	public void RallyBallsAreInInsideTheLinesOfTheOtherHalf()
	{
		// the computer hits toward -z: the lines themselves are in
		Assert.Equal(Ruling.In, Rule(1f, -8f, Who.Top));
		// Corner (4.25, −12.1) sits on both lines and is in.
		Assert.Equal(Ruling.In, Rule(4.25f, -12.1f, Who.Top));
		Assert.Equal(Ruling.Out, Rule(0f, -12.2f, Who.Top));
		Assert.Equal(Ruling.Out, Rule(4.3f, -8f, Who.Top));
		Assert.Equal(Ruling.Out, Rule(-4.3f, -8f, Who.Top));
		Assert.Equal(Ruling.Out, Rule(0f, 2f, Who.Top));
		Assert.Equal(Ruling.In, Rule(1f, 10f, Who.Bottom));
		Assert.Equal(Ruling.Out, Rule(0f, -2f, Who.Bottom));
		Assert.Equal(Ruling.Out, Rule(0f, 12.2f, Who.Bottom));
		Assert.Equal(Ruling.Out, Rule(-4.31f, 8f, Who.Bottom));
		// the human gets 5 cm beyond the lines, the computer does not
		Assert.Equal(Ruling.In, Rule(0f, 12.13f, Who.Bottom));
		Assert.Equal(Ruling.Out, Rule(0f, -12.13f, Who.Top));
		Assert.Equal(Ruling.In, Rule(4.28f, 8f, Who.Bottom));
		Assert.Equal(Ruling.Out, Rule(-4.28f, -8f, Who.Top));
	}

	[Fact]
	public void ServeMustLandInTheDiagonalServiceBox()
	{
		// the human serving from the deuce side (his right, +x) must land left of the centre line, short of the
		// service line; from the ad side, right of it
		Assert.Equal(Ruling.In, Rule(-2f, 5f, Who.Bottom, true, true));
		Assert.Equal(Ruling.Out, Rule(2f, 5f, Who.Bottom, true, true));
		// A serve beyond the 6.4 service line is out, while the same spot in a rally is in.
		Assert.Equal(Ruling.Out, Rule(-2f, 7f, Who.Bottom, true, true));
		Assert.Equal(Ruling.In, Rule(-2f, 7f, Who.Bottom, false, true));
		Assert.Equal(Ruling.In, Rule(2f, 5f, Who.Bottom, true, false));
		Assert.Equal(Ruling.Out, Rule(-2f, 5f, Who.Bottom, true, false));
		// his pad: 5 cm over the centre and service lines
		Assert.Equal(Ruling.In, Rule(0.03f, 5f, Who.Bottom, true, true));
		Assert.Equal(Ruling.In, Rule(-0.03f, 5f, Who.Bottom, true, false));
		Assert.Equal(Ruling.In, Rule(-2f, 6.43f, Who.Bottom, true, true));
		// the computer faces -z: from its deuce side (its right, -x) the box is at +x
		Assert.Equal(Ruling.In, Rule(2f, -5f, Who.Top, true, true));
		Assert.Equal(Ruling.Out, Rule(-2f, -5f, Who.Top, true, true));
		Assert.Equal(Ruling.In, Rule(-2f, -5f, Who.Top, true, false));
		Assert.Equal(Ruling.Out, Rule(2f, -5f, Who.Top, true, false));
		// With no pad for the computer, 3 cm over the centre line or past the service line is out.
		Assert.Equal(Ruling.Out, Rule(-0.03f, -5f, Who.Top, true, true));
		Assert.Equal(Ruling.Out, Rule(2f, -6.43f, Who.Top, true, true));
	}
}
