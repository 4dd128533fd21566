/*
 * While the game is playing, the camera and the light follow the pig each frame with the same
 * offsets as CameraScript's helpers, unless a camera effect from makeSpecial is running.
 */
using UnityEngine;

public class CameraScriptNormal : CameraScript {
	
	void Update () {
		if (GameManager.GameState == State.Playing)
		{
			if (!isSpecial) {
				float cameraPosz = posIni.z - (this.target.position.y - 1.42f);
				cameraPosz =  cameraPosz > posIni.z? posIni.z:cameraPosz;
				cameraPosz =  cameraPosz < maxCameraZ? maxCameraZ:cameraPosz;
				camera.position = new Vector3(target.position.x + 2.3f, target.position.y + 0.5f, cameraPosz);
				light.position = new Vector3(target.position.x, LevelManager.PlatformYMean + 4.8f, light.position.z);
				isReset=false;
			} else {
				if ( special == SpecialEffect.OrbitOnce) {
					float delta = Time.time - specialStartTime;
					// Progress to the fourth power eases the orbit in. Halfway through a 1.5 s
					// effect, amount is 0.0625, so 22.5 degrees turn if 360 remain. Once amount
					// reaches 1, the camera is restored and the callback runs.
					float amount = Mathf.Pow(delta/specialDuration, 4);
					float toMove = specialTo*amount;
					specialTo -=toMove;
					camera.transform.RotateAround(target.position, Vector3.up, toMove);
					if (amount >= 1) {
						camera.transform.rotation = Quaternion.identity;
						camera.transform.position = capturedPosition;
						del();
						isSpecial = false;
					}
				}
			}
		}
	}
}
