/*
 * Holds five per-set points for each side and prints paired scores, stopping at the first set
 * where neither side has Win.
 */
using System;

public class FullScore
{
	private Points[] botPoints;
	private Points[] topPoints;
	private int botTiebreaker;
	private int topTiebreaker;

	public FullScore()
	{
		botPoints = new Points[5];
		topPoints = new Points[5];
	}

	public override String
	ToString()
	{
		String s = "";
		for (int i = 0; i < botPoints.Length; i++) {
			Points botP = botPoints[i];
			Points topP = topPoints[i];

			if (botP == Points.Win || topP == Points.Win) {
				s += "" + botP + "-" + topP;
			}
			else {
				break;
			}
		}

		return "<fullscore: " + s + ">";
	}
}
