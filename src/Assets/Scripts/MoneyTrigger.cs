/*
 * Sends trigger entries on this child collider to the parent's MoneyScript, which Start finds by
 * component name.
 */
using UnityEngine;

public class MoneyTrigger : MonoBehaviour {  
  private MoneyScript moneyScript;
  
  void Start() {
    moneyScript = (MoneyScript)transform.parent.GetComponent("MoneyScript");
  }
  
	void OnTriggerEnter(Collider other) {
    moneyScript.OnTriggerEnter(other);
	}
}
