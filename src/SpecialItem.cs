/*
 * A collectible power-up. create picks the atlas rect for its type and registers a sprite 1 unit
 * wide with the shared manager. The trigger collider added by Platform.addSpecialItem fires
 * OnTriggerEnter, which acts once per item: it passes the type to GameManager, hides the sprite
 * and sometimes awards 50 points. remove frees the sprite.
 */
using UnityEngine;

/// <summary>
/// Special item.
/// </summary>
public class SpecialItem : MonoBehaviour, IGameObject {
	
	private LinkedSpriteManager mySM;
	private GameManager gameManager;
	private Sprite mySprite;
	private bool didCollide;
	private SpecialItemType itemType;
	private Rect myRect;
	
	public void create(SpecialItemType type) {
		
		mySM = GameObject.Find("ManagerObject").GetComponent(typeof(LinkedSpriteManager)) as LinkedSpriteManager;
		gameManager = GameObject.Find("ManagerObject").GetComponent(typeof(GameManager)) as GameManager;
		
		itemType = type;
		
		switch(itemType) {
        case SpecialItemType.Antifire:
			myRect = Atlas.ItemAntifire;
            break;
        case SpecialItemType.Wings:
			myRect = Atlas.ItemWings;
            break;
        case SpecialItemType.FatPig:
			myRect = Atlas.ItemFatPig;
            break;
		case SpecialItemType.Heart:
			myRect = Atlas.ItemHeart;
			break;
        }
			
		float width = 1f;
		// Height keeps the rect's aspect ratio. Example: a 64x32 rect gives width 1 and height
		// 0.5.
		float height = (myRect.height * width) / (myRect.width);
	
		mySprite = mySM.AddSprite(gameObject, width, height, 
			mySM.PixelCoordToUVCoord((int)myRect.x, (int)myRect.y), 
			mySM.PixelSpaceToUVSpace((int)myRect.width, (int)myRect.height), false);
	}
	
	public void drawLayer() {
		// The layer comes from the current z, so this must be called after the object is
		// positioned.
		mySprite.drawLayer = SpriteLayer.drawLayerOf(transform.position.z);
	}

	/// <summary>
	/// Call for collision with the character
	/// </summary>
	private void OnTriggerEnter(Collider other) {
		// Hiding leaves the collider active, so didCollide keeps a second contact from counting.
		// Only objects tagged "character" count.
		if (!didCollide && other.gameObject.CompareTag("character")) {
			// update collision state
			didCollide = true;
		
			// if pig is already big or already has this special item, get 50 points
			if (gameManager.mainCharacter.isBigPig ||
				gameManager.hasSpecialType(itemType)) {
				SmokeCloud.Create(mySM, transform.position);
				BeePoint.Create(mySM, transform.position, 50);
				ScoreManager.Instance.addSpecialPoints (50);
			}
			
			// stores the special to manage future powerups
			gameManager.addSpecialItem(itemType);

			// hide item
			mySM.HideSprite(mySprite);
		}
	}
	
	public void remove() {
		mySM.RemoveSprite(mySprite);
		mySprite = null;
	}

	/// <summary>
	/// Satisfies IGameObject's create signature; special items are built through
	/// create(SpecialItemType).
	/// </summary>
	public void create(LinkedSpriteManager spriteManager, Vector3 position) {	
	}
}
