/*
 * AI motivations choose the shot strategy for each shot. Winning choices come from a weighted
 * random draw over stats.winningShotStrategies and are reused for consecutive shots. Losing
 * choices are drawn uniformly from stats.losingShotStrategies. PointIsOver clears the current
 * streak between points.
 */
using UnityEngine;
using System.Collections.Generic;

public class Motivation 
{
	
	ShotStrategy lastWinningShotStrategy;
	int numInARow;
	
		
	public virtual ShotStrategy ChooseShotStrategy(Stats stats)
	{
		return ChooseWinningShotStrategy(stats);
	}
	
	
	public virtual void PointIsOver() { lastWinningShotStrategy= null;}
	
	
	protected ShotStrategy ChooseWinningShotStrategy(Stats stats)
	{
		// A strategy that suggests 4 is returned on four calls in a row (numInARow 1 to 4), and a
		// fresh draw happens on the fifth call.
		if (lastWinningShotStrategy == null || numInARow >= lastWinningShotStrategy.SuggestedNumInARow())
		{
			lastWinningShotStrategy = TennisLib.RandomObjectWithDistribution(stats.winningShotStrategies, stats.winningShotStrategyWeights);
			numInARow = 1;
		}
		else
		{
			numInARow++;
		}
		return lastWinningShotStrategy;
		
	}
	
	protected ShotStrategy ChooseLosingShotStrategy(Stats stats)
	{
		lastWinningShotStrategy = null;
		return stats.losingShotStrategies[Random.Range(0, stats.losingShotStrategies.Count)];
	}
}


// try to win for n and then maybe lose
internal class MaybeLoseAfterNRally : Motivation
{
	
	private int winAttemptsAllowed;
	private int shotsChosen;
	public MaybeLoseAfterNRally (int n)
	{
		winAttemptsAllowed = n;
		shotsChosen = 0;
	}

	public override ShotStrategy ChooseShotStrategy(Stats stats)
	{
		shotsChosen++;
		// From shot n+1 on, each choice has an even chance of losing, since Random.Range(0, 2)
		// returns 0 or 1.
		if (shotsChosen > winAttemptsAllowed && Random.Range(0, 2) != 0)
			return ChooseLosingShotStrategy(stats);
			
		return ChooseWinningShotStrategy(stats);
	}
	
	public override void PointIsOver() 
	{
		base.PointIsOver();
		shotsChosen = 0;
	}
}
