using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Per-character tuning. The probability fields are passed to TennisLib.Flip.
/// </summary>
public class Stats {
	public float energy;
	public bool isHuman;
	
	public float maxShotRangeX; //  average feet of randomizability
	public float maxShotRangeZ;
	
	public float accuracy; //  0=wild 1=uber accurate (0 = a lot of random)
	public float risk;  //  0 = aim for center, 1 = try for in bounds extreme (0 = centralize, 1 = aim outwards)

	public float laziness; // 0 = move fully to the chosen position, 1 = stay where I hit the ball
	
	public float maxHitSpeed;  //  legal
	public float minHitStrength;  // any less, and swing faster through ball, instead of through the ball
	public float humanCloseToLineHandicap;

	public float maxAngle;  //  can be anything in theory, but usually allowed to be under 90 (speed not legal vs distance from net)
	public float extraNetClearance;
	
	public Motivation motivation;

	public ShotStrategy firstShotStrategy;
	public List<ShotStrategy> winningShotStrategies;
	public List<float> winningShotStrategyWeights;
	public List<ShotStrategy> losingShotStrategies;
	public List<ShotStrategy> serveShotStrategies;
	
	public List<MovementStrategy> movementStrategies;

	public float netAggression; //  probability of approaching the net
	public float netRetraction; //  probability of not covering the net as heavily after approaching
	public float netOnNetAggression; //  probability of approaching the net when close to it
	
	public float randomLobTendency; //  chance of lobbing randomly
	public float willLobIfHumanAtNet; //  chance of lobbing when human is at net
	
	public float tennisBucksGreed; //  probability of going for a risky shot when it would gain them tennis bucks
	
	public float maxRunSpeed;  //  max m/s running along a straight line
	public float minRunSpeed;  //  lowest running speed, used when energy is low
	public float preventAceChance;  //  probability of surging with speed 1.2 and faster, on serve.  this chance at beginning of point.
	
	public float endurance;
	private float postPointRecharge;
	private float gameRechargeFactor;
	public float surgeFactor;
	
	public float serveSurge;
	public float smashSurge;
	public float baselineSurge;
	
	bool preventAceThisPoint;
	
	public Stats(int level) {
		isHuman = false;

		// Variant "b" selects the easier hit speed and endurance. Null falls back to "a", and any
		// other value keeps the defaults.
		string HumanVsAi = Bridge.VariantForAB("hh","a");
		if (HumanVsAi == null) { HumanVsAi = "a"; }

		maxHitSpeed = maxHitSpeedFormulaSlower(level);
		if (HumanVsAi == "b") { maxHitSpeed = maxHitSpeedFormulaSlowerEasier(level); }
		minHitStrength = 0.3f;
		
        maxAngle = 60;
		energy = 1;
		maxRunSpeed = level >= 5 ? 3 : 2;
		minRunSpeed = level >= 5 ? 2 : 0.5f;

		preventAceChance = 0.5f;
		
		endurance = enduranceFormula(level);
		if (HumanVsAi == "b") { endurance = enduranceFormulaEasier(level); }
		postPointRecharge = 1;
		gameRechargeFactor = 5;
		
		laziness = 0;
		maxShotRangeX = 1;   //  not calibrated with rendering
		maxShotRangeZ = 3;
		
		accuracy = 0;
		risk = 0;
		
		preventAceThisPoint = false;
		
		// Capped at 40, so level 1 gives 6 and level 35 or above gives 40.
		int winAttemptsAllowed = Mathf.Min(level + 5, 40);
		motivation = new MaybeLoseAfterNRally(winAttemptsAllowed);
		firstShotStrategy = null;
		winningShotStrategies = new List<ShotStrategy>();
		if (level >= 5) {
			winningShotStrategies.Add(new LeftRightCenterVariedShots(0, 0.15f, 0));
		} else {
			winningShotStrategies.Add(new LeftRightCenterVariedShots(1, 0, 0));
		}
		
		winningShotStrategyWeights = new List<float>();
		winningShotStrategyWeights.Add(0);
		
		losingShotStrategies = new List<ShotStrategy>();
		losingShotStrategies.Add(new HitANetBall());
		
		serveShotStrategies = new List<ShotStrategy>();
		serveShotStrategies.Add(new Serve());
		
		movementStrategies = new List<MovementStrategy>();
		movementStrategies.Add(new MoveBackTowardCenterButKeepZWithCheatingMaybe(0.5f));
		netAggression = 0;
		netOnNetAggression = 0;
		netRetraction = 1;
		
		randomLobTendency = 0;
		willLobIfHumanAtNet = 0;

		tennisBucksGreed = 0.1f;

		surgeFactor = 1;
		serveSurge = 0;
		smashSurge = 0;
		baselineSurge = 0;
	}
	
	static float numUnitMovesInHit = 5;
	/// <summary>
	/// Levels pair with the speed arrays by index. Levels must ascend and have at least two
	/// entries.
	/// </summary>
	static int[] maxHitSpeedlevels = new int[] { 1, 2, 3, 4, 5, 20, 99 };
	static float[] maxHitSpeedSpeeds = new float[] { 16, 18, 20, 20.4f, 34, 38, 70 };
	static float[] maxHitSpeedSpeedsEasier = new float[] { 15, 16, 18, 18.4f, 30, 38, 70 };
	
	/// <summary>
	/// C# instance field initializers run before the constructor body, so the constructor can call
	/// these.
	/// </summary>
	FuncInt2Float maxHitSpeedFormulaSlower = MakeLevelFormula(maxHitSpeedlevels, maxHitSpeedSpeeds);
	FuncInt2Float maxHitSpeedFormulaSlowerEasier = MakeLevelFormula(maxHitSpeedlevels, maxHitSpeedSpeedsEasier);
	static float[] maxHitSpeedFasterSpeeds = new float[] { 16, 18, 20, 20.4f, 34, 42, 78 };
	FuncInt2Float maxHitSpeedFormulaFaster = MakeLevelFormula(maxHitSpeedlevels, maxHitSpeedFasterSpeeds);

	static int[] enduranceLevels = new int[] { 1, 6, 20, 99 };

	static float[] enduranceEndurances = new float[] { 70, 70, 210, 1100 };
	static float[] enduranceEndurancesEasier = new float[] { 60, 60, 160, 800 };
	
	FuncInt2Float enduranceFormula = MakeLevelFormula(enduranceLevels, enduranceEndurances);
	FuncInt2Float enduranceFormulaEasier = MakeLevelFormula(enduranceLevels, enduranceEndurancesEasier);
	
	
	public void SetFasterHitSpeedFormula(int level) {
		maxHitSpeed = maxHitSpeedFormulaFaster(level);
	}
	
	public void ResetStrategiesAfterRally() {
		foreach (ShotStrategy s in winningShotStrategies) {
			s.ResetAfterRally();
		}
		foreach (ShotStrategy s in losingShotStrategies) {
			s.ResetAfterRally();
		}
		foreach (ShotStrategy s in serveShotStrategies) {
			s.ResetAfterRally();
		}
	}
	
	public float CurrentSpeedOverDistance(float distance, bool isServe) {
		if (isHuman) {
			return CurrentSpeedOverDistanceForHuman(distance, isServe);
		}
		return CurrentSpeedOverDistanceForComputer(distance, isServe);
	}
	
	/// <summary>
	/// Human speed ignores energy, distance and serve, and depends only on the run boost.
	/// </summary>
	public float CurrentSpeedOverDistanceForHuman(float distance, bool isServe) {
		float speed = maxRunSpeed;
		int boostLevel = Bridge.HumanRunBoostLevel();
		if (boostLevel == 1) {
			speed *= 1.3f;
		} else if (boostLevel == 2) {
			speed *= 1.6f;
		}
		return speed;
	}
	
	public float CurrentSpeedOverDistanceForComputer(float distance, bool isServe) {
		//  speed scales with the energy left, but never drops below minRunSpeed.
		//  on serve, when trying to prevent an ace, the computer runs faster.
		
		float speed = energy * maxRunSpeed;
		speed = Mathf.Max(speed, minRunSpeed);

		// Computer speed reads the human's hit boost level. With energy 0.3 and maxRunSpeed 3,
		// speed is 0.9, raised to minRunSpeed 2, then 2.4 when preventing an ace at boost 0.
		int boostLevel = Bridge.HumanHitBoostLevel();
		if (isServe && preventAceThisPoint) {
			//  Avoid aces.
			if (boostLevel == 0) {
				speed *= 1.2f;
			} else if (boostLevel == 1) {
				speed *= 1.5f;
			} else if (boostLevel == 2) {
				speed *= 2.0f;
			}
			
		} else if (boostLevel == 1) {
			speed *= 1.1f;
		} else if (boostLevel == 2) {
			speed *= 1.2f;
		}
		
		return speed;
	}
	
	public float MaxSpeed() {
		return maxRunSpeed;
	}
	
	public void RechargeEnergyAfterPoint() {
		// Capped so energy never exceeds 1. With postPointRecharge 1 every point refills fully.
		float energyToRecharge = Mathf.Min(postPointRecharge, 1 - energy);
		energy += energyToRecharge;
		if (! isHuman) {
			TennisLib.GameManager().LogAI("energy", "After point " + (isHuman ? "human" : "non-human") + " recharged energy by " + energyToRecharge + " => " + energy + " (running at " + CurrentSpeedOverDistance(1, false) + ")");
		}
	}
	
	public void RechargeEnergyAfterGame() {
		float energyToRecharge = Mathf.Min(postPointRecharge * gameRechargeFactor, 1 - energy);
		energy += energyToRecharge;
		if (! isHuman) {
			TennisLib.GameManager().LogAI("energy", "After game " + (isHuman ? "human" : "non-human") + " recharged energy by " + energyToRecharge + " => " + energy + " (running at " + CurrentSpeedOverDistance(1, false) + ")");
		}
	}
	
	public void DepleteEnergyAfterRun(float dist, float speed) {
		// Cost is dist*speed/endurance, clamped so energy never drops below 0. Running 10 m at 3
		// m/s with endurance 70 costs about 0.43.
		float energyToAdd = Mathf.Max(-1 * (dist * speed / endurance), -1 * energy);
		energy += energyToAdd;
		if (! isHuman) {
			TennisLib.GameManager().LogAI("energy", "After run " + (isHuman ? "human" : "non-human") + " depleted energy by " + energyToAdd + " => " + energy + " (running at " + CurrentSpeedOverDistance(1, false) + ")");
		}
	}
	
	public void DepleteEnergyAfterHit(Hit h) {
		// A fixed 5/endurance per hit, which is about 0.071 at endurance 70.
		float energyToAdd = Mathf.Max(-1 * numUnitMovesInHit / endurance, - 1 * energy);
		energy += energyToAdd;
		if (! isHuman) {
			TennisLib.GameManager().LogAI("energy", "After hit " + (isHuman ? "human" : "non-human") + " depleted energy by " + energyToAdd + " => " + energy + " (running at " + CurrentSpeedOverDistance(1, false) + ")");
		}
	}
	
	public void DecidePreventAceThisPoint() {
		// Decided once per point and read by CurrentSpeedOverDistanceForComputer on serves.
		preventAceThisPoint = TennisLib.Flip(preventAceChance);
	}
	
	public MovementStrategy ChooseMovementStrategy() {
		return movementStrategies[0];
	}
	
	/// <summary>
	/// Piecewise linear. Exact levels return the stored value, and other levels interpolate or
	/// extrapolate along the neighbouring segment. Level 10 in the hit speed table lies between 5
	/// (34) and 20 (38), giving about 35.33.
	/// </summary>
	static public FuncInt2Float MakeLevelFormula(int[] cannedLevels, float[] cannedVals) {
		return delegate(int level) {
			int i;
			int lowerLevel = 1;
			float lowerVal = 0;
			int upperLevel = 0;
			float upperVal = 0;

			for (i = 0; i < cannedLevels.Length; i++) {
				int l = cannedLevels[i];
				if (l == level) {
					return cannedVals[i];
				} else if (l > level || i == cannedLevels.Length - 1) {
					// Below the first level, extrapolate from the first segment. Level 0 with
					// speeds 16 and 18 gives 14.
					if (i == 0) { i = 1; }
					lowerLevel = cannedLevels[i-1];
					lowerVal = cannedVals[i-1];
					upperLevel = cannedLevels[i];
					upperVal = cannedVals[i];
					break;
				}
			}
			float slope = (lowerVal - upperVal) / (lowerLevel - upperLevel);
			return (slope * level) + (lowerVal - (slope * lowerLevel));
		};
	}	
}
