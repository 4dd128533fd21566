using UnityEngine;


/// <summary>
/// Relays touch phases as SendMessage calls to every script on this GameObject; receivers take a
/// Touch and need not exist.
/// </summary>
public class FingerManager : MonoBehaviour
	{	
	void Update(){
		//Cycle through each finger and if present, dispatch changes to fingerBegin, fingerMove, fingerEnd methods
		foreach (Touch touch in Input.touches){
			// Stationary and other phases send nothing.
			switch (touch.phase){
				case TouchPhase.Began:
					SendMessage("FingerBegin", touch, SendMessageOptions.DontRequireReceiver);
					break;
				case TouchPhase.Moved:
					SendMessage("FingerMove", touch, SendMessageOptions.DontRequireReceiver);
					break;
				// Cancelled touches share FingerEnd, so receivers cannot tell a lift from a
				// cancel.
				case TouchPhase.Ended:
				case TouchPhase.Canceled:
					SendMessage("FingerEnd", touch, SendMessageOptions.DontRequireReceiver);
					break;
			}
		}
	}
}
