/*
 * Shows or hides the collectible dollar and passes pickups to MoneyManager. Whether the dollar
 * object is active is the only record of the spawned state. A contact from layer 8 unspawns the
 * dollar first, then credits the human only if the last hit came from Bottom; with no rally,
 * nothing is credited.
 */
using UnityEngine;

public class MoneyScript : MonoBehaviour {
  public MoneyManager moneyManager;
  public Animation rotateAnimation;
  public ParticleSystem sparkles1;
  public ParticleSystem sparkles2;
  public GameObject dollar;   
  
	void Start () {
    unspawn();
	}
    
  public void OnTriggerEnter (Collider other) {
    if (other.gameObject.layer == 8) {
      collect();
    }
  }
  
  public void OnCollisionEnter (Collision collisionInfo) {
    if (collisionInfo.gameObject.layer == 8) {
      collect();
    }
  }
  
  public void collect() {
    unspawn();
    Rally rally = TennisLib.GameManager().GetRally();
    if (rally != null) {
      Hit hit = rally.LastHit();
      // A rally with no hit yet counts as a pickup by the computer.
      if (hit != null && hit.byWho == Who.Bottom) {
        moneyManager.Collected(true);
      } else {
        moneyManager.Collected(false);
      }
    }
  }
  
  public void unspawn () {
    rotateAnimation.Stop();
    dollar.active = false;
    sparkles1.Stop();
    sparkles2.Stop();      
  }
  
  public void spawn () {
    dollar.active = true;
    rotateAnimation.Play();
    sparkles1.Play();
    sparkles2.Play();          
  }
  
  public bool isMoneySpawned () {
    return dollar.active;
  }
}
