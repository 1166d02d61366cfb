/*
 * On click, loads the urban court scene, then calls ActionTap with 2.
 */
using UnityEngine;

public class loadCourt : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
	}
	
	void OnClick() {
		Application.LoadLevel("LocationUrbanOptimized");
		TennisLib.GameManager().rpg.ActionTap(2);
	}
	
}
