/*
 * Shared camera logic. Awake links the pig as the target, and Start records the camera's starting
 * position. makeSpecial stores the settings for a timed camera effect that a subclass's Update
 * plays out. The two helpers give the follow offsets for the camera and the light.
 */
using UnityEngine;

public class CameraScript : MonoBehaviour {
	
	public Transform target;
	public Transform camera;
	public Transform light;
	
	internal GameManager gameManager;
	
	internal Vector3 posIni;
	
	internal bool isReset = false;
	
	internal float maxCameraZ = -7f;
	
	internal SpecialEffect special;
	internal bool isSpecial = false;
	internal SpecialFinishedDelegate del;
	internal Vector3 capturedPosition;
	/// <summary>
	/// The start time and duration drive the effect's progress; capturedPosition is where the
	/// camera returns when the effect ends.
	/// </summary>
	internal float specialStartTime, specialDuration, specialTo;
	
	public virtual void Awake()
	{
		target = GameObject.Find("pig").transform;		// automatically connect with pig
	}
	
	// Use this for initialization
	public virtual void Start () {
		
		posIni = camera.transform.position;
		
		gameManager = (GameManager) GameObject.Find("ManagerObject").GetComponent(typeof(GameManager));
	}
	

	public void makeSpecial(SpecialEffect type, float targetValue, float duration, SpecialFinishedDelegate finishDelegate) {
		specialDuration = duration;
		specialStartTime = Time.time;
		specialTo = targetValue;
		special = type;
		del = finishDelegate;
		capturedPosition = camera.transform.position;
		isSpecial = true;
	}
	
	public Vector3 getCameraPositionFromTarget(Vector3 targetPosition) {
		float cameraPosx = targetPosition.x + 2.3f;
		float cameraPosy = targetPosition.y + 0.5f;
		// Depth follows the pig's height, not targetPosition, clamped between maxCameraZ and the
		// starting z. With a starting z of -5 and the pig at y 2.42, z is -6; at y 4 it would be
		// -7.58, so it is clamped to -7.
		float cameraPosz = posIni.z - (this.target.position.y - 1.42f);
		cameraPosz =  cameraPosz > posIni.z? posIni.z:cameraPosz;
		cameraPosz =  cameraPosz < maxCameraZ? maxCameraZ:cameraPosz;
		return new Vector3(cameraPosx, cameraPosy, cameraPosz);
	}
	
	public Vector3 getLightPositionFromTarget(Vector3 targetPosition) {
		// The light follows the pig in x only; its height follows the platform mean, not the
		// pig.
		return new Vector3(targetPosition.x, LevelManager.PlatformYMean + 4.8f, light.position.z);
	}
}
