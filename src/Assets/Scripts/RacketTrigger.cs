/*
 * Passes ball contacts from the racket colliders to the owning Player, matching the object name
 * "Ball". The frame reports trigger entries only; the strings report both trigger entries and
 * physical collisions.
 */
using UnityEngine;

public class RacketFrameTrigger : MonoBehaviour {
    public Player player;
    
    void OnTriggerEnter(Collider other) {
        if (other.name == "Ball") {
            player.RacketFrameHit();
        }
    }
}

public class RacketStringsTrigger : MonoBehaviour {
    
    public Player player;
    
    void OnTriggerEnter(Collider other) {
        if (other.name == "Ball") {
            player.RacketStringsHit();
        }
    }
    
    void OnCollisionEnter(Collision collision) {
        if (collision.gameObject.name == "Ball") {
            player.RacketStringsHit();
        }
    }
}
