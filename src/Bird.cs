using UnityEngine;

/// <summary>
/// A flapping bird flying in the sky ahead of the pig, placed ahead again once the pig has left it
/// behind.
/// </summary>
public class Bird : MonoBehaviour {
	
	private LinkedSpriteManager mySM;
	private Sprite mySprite;
	private Transform target;
	private float speed = 1f;
	
	// Set up here, not in Start: LevelManagerNormal calls reposition in the frame it adds the bird.
	void Awake() {
		gameObject.name = "bird";
		mySM = GameObject.Find("ManagerObject").GetComponent(typeof(LinkedSpriteManager)) as LinkedSpriteManager;
		target = GameObject.Find("pig").transform;
		
		Rect b = Atlas.Bird1;
		mySprite = mySM.AddSprite(gameObject, 2, 2 * b.height / b.width, 
			mySM.PixelCoordToUVCoord((int)b.x, (int)b.y), 
			mySM.PixelSpaceToUVSpace((int)b.width, (int)b.height), false);
		
		// Bird1..4 lie one under the other: one column, four rows.
		UVAnimation fly = new UVAnimation();
		fly.BuildUVAnim(mySM.PixelCoordToUVCoord((int)b.x, (int)b.y), 
			mySM.PixelSpaceToUVSpace((int)b.width, (int)b.height), 1, 4, 4, 10);
		fly.name = "fly";
		fly.loopCycles = 999999;
		mySprite.AddAnimation(fly);
		mySprite.PlayAnim("fly");
	}
	
	void Update() {
		transform.position = new Vector3(transform.position.x + speed * Time.deltaTime, transform.position.y, transform.position.z);
		if (transform.position.x < target.position.x - 15) {
			reposition();
		}
	}
	
	public void reposition() {
		float distance = Random.Range(5f, 10f);
		mySprite.drawLayer = SpriteLayer.drawLayerOf(distance);
		transform.position = new Vector3(target.position.x + Random.Range(15f, 40f), target.position.y + Random.Range(4f, 8f), distance);
	}
}
