/*
 * Declares a one-member SpecialEffect enum and a no-argument finish callback.
 */
using UnityEngine;

public enum SpecialEffect {
	OrbitOnce	
}

public delegate void SpecialFinishedDelegate ();
