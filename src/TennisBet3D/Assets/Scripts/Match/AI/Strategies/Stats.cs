using UnityEngine;
using System.Collections.Generic;
public class Stats 
{
	public float regularStrokeVariabilityMin = 0.07f;
	
	public float footOffset = 0.55f;
	public float topspinDegree = 0.35f;
	public float maxAim = 0.5f;

	public float spinSpeed = 1.45f;
	public float netFundamentalsStronger = 0.15f;
	public float netOnNetAggression = 0.8f;

	public float winningPassProb = 0.15f;
	
	public Vector3 backCourtNetPosition = new Vector3(0, 0, -2f);
	public Vector3 plumbLineNetPosition = new Vector3(0, 0, -4f);
	public Vector3 frontCourtNetPosition = new Vector3(0, 0, -5.5f);

	public bool isHuman = false;
	public bool isPlayerTop;

	public float smashSpeed =0.2f + 0.6f*UnityEngine.Random.Range(0.5f,1.5f);
	
	public List<ShotStrategy> marginalShotStrategies;
	public List<float> marginalShotStrategyWeights;
	public List<ShotStrategy> winningShotStrategies;
	public List<float> winningShotStrategyWeights;
	public List<ShotStrategy> losingShotStrategies;
	
	public List<float> movementStrategyWeights;
	public List<MovementStrategy> movementStrategies;
	public int movementStrategyChangeRate = 2; // change to other position cheat this often
	public float recoveredDefenseSpeedFactors = 1.2f;
	public float stanceXDist = 8f;
	public float longDistanceSpeedFactor = 1.5f;
	public float additionalNonHumanReturnOfServeFactor = 1.0f;
	public float humanFactor = 1.4f;
	public float chanceOfChangingCourt = 0.8f;
	public float restAtNetAggression = 0.5f;
	public float netNetRetractionFactor = 2f;
	public float netNearTheBaseLineRetraction = 0.8f;
	public float netRetraction = 0.1f;
	public float netAggression = 0f;
	public float forcedNetness = -2;
	
	public int maxShotDelayFrames = 40;
	public float kenGoodAggression = 0f;

	public Stats()
	{
		winningShotStrategies = new List<ShotStrategy>();
		winningShotStrategies.Add(new DeepCornerShortAttack());
		winningShotStrategyWeights = new List<float>();
		winningShotStrategyWeights.Add(100);

		
		losingShotStrategies = new List<ShotStrategy>();
		losingShotStrategies.Add(new LineDriveOut());
		losingShotStrategies.Add(new HitANetBall());
		
		

		marginalShotStrategies = new List<ShotStrategy>();
		marginalShotStrategies.Add(new LineDriveOut());
		marginalShotStrategies.Add(new HitANetBall());
		marginalShotStrategyWeights = new List<float>();
		marginalShotStrategyWeights.Add(1);
		marginalShotStrategyWeights.Add(1);
	}
}
