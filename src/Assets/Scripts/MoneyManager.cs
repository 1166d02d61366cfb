using UnityEngine;
using System.Collections;

/// <summary>
/// Once a second, decides whether to pop a floating coin during a rally.
/// </summary>
public class MoneyManager : MonoBehaviour {
  public GameObject moneyObj;
  public MoneyScript moneyScript;
  
  private float lastSpawnTime;
  private float lastCollectTime;
  private float timeWhenFirstStarted;

  public AudioSource humanGetMoneySound;
  public AudioSource moneyPopSound;
  
  private static float startRate = 17.0f; // in 1/x cance to appear within a second when prompted
  private static float slowRate = 1.19f; // in y = m^x function
  
	void Start () {
		timeWhenFirstStarted = Time.time;
    setCoinFlipRateParameters();
    StartCoroutine(BackgroundLoop());
	}

	private IEnumerator BackgroundLoop() {    
    while (true) {
      yield return new WaitForSeconds(1);
      if (ShouldSpawnMoneyAlsoUnspawn()) {
        SpawnMoney();
      }
    }
  }//end BackgroundLoop
  
  /// <summary>
  /// The coin is removed only when there is no rally or the rally is over. The later checks just
  /// block new spawns.
  /// </summary>
  private bool ShouldSpawnMoneyAlsoUnspawn() { 
  
    Rally rally = TennisLib.GameManager().GetRally();
    
    // don't pop while rally not started
    if (rally == null) {
      if (moneyScript.isMoneySpawned()) {
        moneyScript.unspawn();
      }
      return false;
    }
    
    // don't pop while rally is over
    if (rally.IsOver()) {
      if (moneyScript.isMoneySpawned()) {
        moneyScript.unspawn();
      }
      return false;
    }
    
    // don't pop unless rally in play
    Hit lastHit = rally.LastHit(); 
    if (lastHit == null) {
      return false;
    }
    
    // don't pop right after a hit.
    if (Time.time - lastHit.hitTime < 0.2) {
      return false;
    }
    
    // don't pop for serves
    if (rally.History().Count < 1) {
      return false;
    }
    
    // don't pop while money is already popped
    if (moneyScript.isMoneySpawned()) {
      return false;
    }
    
    // don't pop cash more than --- often.
    if (Time.time - lastCollectTime < 5) {
      return false;
    }
    
    // don't pop cash more than --- often.
    if (Time.time - lastSpawnTime < 10) {
      return false;
    }
    
    // first time ever
    if (TennisLib.Human().Level() == 1 && Time.time - timeWhenFirstStarted < 60) {
      return false;
    }    
    
    // calculate number of money to treat "hits above one" as extra money levels
    int perceivedCurrencyBalance     = Bridge.CurrencyCount();    
    int floatingCurrencyBalance = Bridge.GrindCurrencyCount();  // grinds are worth 1.  
    int paidCurrencyBalance = perceivedCurrencyBalance - floatingCurrencyBalance;
         
    return spawnCoinFlip(paidCurrencyBalance,floatingCurrencyBalance);    
  }//end ShouldSpawnMoneyAlsoUnspawn
  
  private void setCoinFlipRateParameters () {
    startRate = 0; // in 1/x cance to appear within a second when prompted
    slowRate = 0; // in y = m^x function
  }//end setCoinFlipRateParameters
  
  private bool spawnCoinFlip (int balanceOfPaidForCurrency, int balanceOfFloatingCurrency) {
    // A startRate of 0 means no coin ever spawns.
    if (startRate == 0) {
      return false;
    }
    
    // Paid balance counts up to 6 and grind balance up to 18, with the total capped at 22.
    float perceived = Mathf.Min(6,(float)balanceOfPaidForCurrency) + Mathf.Min(18,(float)(balanceOfFloatingCurrency));
    perceived = Mathf.Min (22, perceived);

    // The spawn chance is about 1/odds per check. With startRate 17 and slowRate 1.19, perceived 0
    // gives odds of 20.2 (about 5%), and perceived 22 gives about 930.
    float odds = startRate * Mathf.Pow(slowRate, 1+perceived);
    odds = Mathf.Min(1700,odds);
    // If odds are 1 or less, this always spawns.
    float rand = Random.Range(0,odds);

    if (rand <= 1.0) {
      return true;
    }
    return false;
  }//end spawnCoinFlip
  
  /// <summary>
  /// Simulates the per-second spawn check with a 10% catch chance and logs the average time to
  /// reach 10 and 30 catches.
  /// </summary>
  private void testMoneySpawnOdds() {
    int trials = 50;
    int totalSeconds = 0;
    int avgTimeForTwoMillion = 0;
    for (int i = 0; i < trials; i++) {
      int seconds = 0;
      int pointsWon = 0; // percieved, since we jump from 0 to 30 and back before 60 comes up
      int pointsSpawned = 0; // percieved, since we jump from 0 to 30 and back before 60 comes up
      int lastPointsWon = 0; // percieved, since we jump from 0 to 30 and back before 60 comes up
      while (pointsWon < 30) {
        seconds++;
        if (spawnCoinFlip(pointsSpawned,pointsWon) && (100 > Random.Range(0,1000))) { // 10% chance of success if spawned also,
          pointsWon ++;
        }
        if (pointsWon != lastPointsWon && (pointsWon % 5 == 0 || pointsWon < 5)) {
          int hours = seconds/(60*60);
          int minutes   = (seconds % (60*60))/60;
          if (pointsWon == 10) {
            avgTimeForTwoMillion += seconds;
          }
        }
        lastPointsWon = pointsWon;
      }
      totalSeconds += seconds;
    }
    totalSeconds /= trials;
    avgTimeForTwoMillion /= trials;
    int hours1 = (avgTimeForTwoMillion)/(60*60);
    int minutes1   = (avgTimeForTwoMillion % (60*60))/60;
    Debug.Log("big average to get to 10TB " + hours1 + ":" + minutes1);

    hours1 = (totalSeconds)/(60*60);
    minutes1   = (totalSeconds % (60*60))/60;
    Debug.Log("big average to get to 30TB " + hours1 + ":" + minutes1);    
  }
  
  public void SpawnMoney() {
    Rally rally = TennisLib.GameManager().GetRally();

    if (rally == null) {
      return;
    }
    
    Hit lastHit = rally.LastHit(); 
    if (lastHit == null) {
      return;
    }
    
    Vector3 hitPos = lastHit.PosAbsAtTime(lastHit.WhenCrossesNet());

    // Height is 1.4. x is random between ±4.2 and a point one unit past the spot where the last
    // hit crosses the net.
    Vector3 randomLoc = new Vector3(0,1.4f,0);
    const bool closerToNet = false;
    if (hitPos.x >= 0) {
      randomLoc.x = Random.Range(-4.2f,closerToNet ? -2.5f : hitPos.x - 1);
    } else {
      randomLoc.x = Random.Range(4.2f,closerToNet ? 2.5f : hitPos.x + 1);
    }
    moneyObj.transform.position = randomLoc;
    moneyScript.spawn();
    moneyPopSound.Play();
    lastSpawnTime = Time.time;
    Bridge.FloatingBuckAppear();
  }//end SpawnMoney
    
  public void Collected(bool byHuman) {
    // Any collection, by either player, restarts the 5 second spawn cooldown.
    lastCollectTime = Time.time;
    if (byHuman) {
      humanGetMoneySound.Play();    
      Bridge.AddGrindCurrency(1);
      Persist.SetHumanCollectedTennisBucks(1);
      Bridge.FloatingBuckGotByHuman();
    } else {
      moneyPopSound.Play();
    }
  }//end Collected()
  
  public bool IsMoneySpawned() {
    return moneyScript.isMoneySpawned();
  }
  
  public Vector3 MoneyLocation() {
    return moneyObj.transform.position;
  }
  
  public bool ComputerShouldGetMoney (Stats npcStats) {
    if (!moneyScript.isMoneySpawned()) {
      return false;
    }
    return TennisLib.Flip(npcStats.tennisBucksGreed);
  }
}
