using UnityEngine;

/// <summary>
/// Sits on a bee's object and hands its trigger messages to the Bee.
/// </summary>
public class BeeTrigger : MonoBehaviour {
	
	internal Bee bee;
	
	private void OnTriggerEnter(Collider other) {
		bee.touched(other);
	}
}
