/*
 * Character fixed at level 99 that overrides the GetStats values with max hit speed 200, run speed
 * 4 and infinite endurance.
 */
using UnityEngine;

class SuperHuman : Character {
	
	public SuperHuman () {
		code = "superhuman";
		firstName = "Super";
		fullName = "Human";
		}
	
	public override int Level () {
            return 99;
	}
	
	public override void ComputeStats () {
		
		Stats s = GetStats ();
		s.maxHitSpeed = 200f;
		s.endurance = Mathf.Infinity;
		s.maxRunSpeed = 4f;
	}
}
