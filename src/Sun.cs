/*
 * A background sun: a 15 by 15 sprite placed at height 30 and depth 50, kept 20 units left of the
 * pig on every physics step. Start needs both "ManagerObject" and "pig" to exist.
 */
using UnityEngine;

/// <summary>
/// Shows a sun image to the backgound
/// </summary>
public class Sun : MonoBehaviour {
	
	private LinkedSpriteManager mySM;
	private Sprite mySprite;
	private Transform target;
	
	void Start() {
		mySM = GameObject.Find("ManagerObject").GetComponent(typeof(LinkedSpriteManager)) as LinkedSpriteManager;	
		
		target = GameObject.Find("pig").transform;
		mySprite = getSprite();
		
		reposition();
	}
	
	public Sprite getSprite() {
		Rect s = Atlas.Sun;
		
		return mySM.AddSprite(gameObject, 15, 15, 
			mySM.PixelCoordToUVCoord((int)s.x, (int)s.y), 
			mySM.PixelSpaceToUVSpace((int)s.width, (int)s.height), false);
	}
	
	public void remove() {
		mySM.RemoveSprite(mySprite);
		mySprite = null;
	}
	
	void FixedUpdate() {
		// Only x follows the pig; y and z keep the values set by reposition.
		transform.position = new Vector3(target.position.x - 20, transform.position.y, transform.position.z);
	}
	
	public void reposition() {
		float distance = 50;		
		// The layer is set from the same depth 50 that is used as z below.
		mySprite.drawLayer = SpriteLayer.drawLayerOf(distance);
		transform.position = new Vector3(target.position.x - 20, 30, distance);
	}
}
