using UnityEngine;

/// <summary>
/// A cloud in the sky ahead of the pig, placed ahead again once the pig has left it behind.
/// </summary>
public class Cloud : MonoBehaviour {
	
	private LinkedSpriteManager mySM;
	private Sprite mySprite;
	private Transform target;
	
	// Set up here, not in Start: LevelManagerNormal calls reposition in the frame it adds the cloud.
	void Awake() {
		gameObject.name = "cloud";
		mySM = GameObject.Find("ManagerObject").GetComponent(typeof(LinkedSpriteManager)) as LinkedSpriteManager;
		target = GameObject.Find("pig").transform;
		
		Rect c = Atlas.Cloud1;
		mySprite = mySM.AddSprite(gameObject, 6, 6 * c.height / c.width, 
			mySM.PixelCoordToUVCoord((int)c.x, (int)c.y), 
			mySM.PixelSpaceToUVSpace((int)c.width, (int)c.height), false);
	}
	
	void Update() {
		if (transform.position.x < target.position.x - 40) {
			reposition();
		}
	}
	
	public void reposition() {
		float distance = Random.Range(20f, 35f);
		mySprite.drawLayer = SpriteLayer.drawLayerOf(distance);
		transform.position = new Vector3(target.position.x + Random.Range(5f, 50f), target.position.y + Random.Range(6f, 16f), distance);
	}
}
