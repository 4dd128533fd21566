/*
 * A fire hazard. create places an animated flame sprite with a trigger collider, and touching the
 * character either puts the fire out or kills the character. Once extinguish runs, the sprite is
 * only hidden and a flag blocks any further contact, so remove still has a sprite to release.
 */
using UnityEngine;

public class Enemy1 : MonoBehaviour, IGameObject
{
    private LinkedSpriteManager spriteManager;
    private GameManager gameManager;
    private Sprite mySprite;
    
	private bool extinguished;
    
	#region IGameObject implementation

	public void create(LinkedSpriteManager spriteManager, Vector3 position)
    {
		Rect rect = Atlas.Fire;
		this.spriteManager = spriteManager;
        gameManager = (GameManager)GameObject.Find("ManagerObject").GetComponent(typeof(GameManager));

        gameObject.transform.position = position;

        BoxCollider collider = (BoxCollider)this.gameObject.GetComponent(typeof(BoxCollider));
        collider.isTrigger = true;
        // The trigger box is set narrower and shorter than the 1 by 1 sprite.
        collider.size = new Vector3(0.7f, 0.8f, 1);
        
		mySprite = spriteManager.AddSprite(gameObject, 1f, 1f, spriteManager.PixelCoordToUVCoord((int)rect.x, (int)rect.y),
            spriteManager.PixelSpaceToUVSpace((int)rect.width, (int)rect.height), false);

        UVAnimation flameAnim = new UVAnimation();
        flameAnim.BuildUVAnim(spriteManager.PixelCoordToUVCoord((int)rect.x, (int)rect.y),
            spriteManager.PixelSpaceToUVSpace((int)rect.width, (int)rect.height), 2, 1, 2, 15);
        flameAnim.name = "anim";
        // The loop count is set very high so the flame keeps cycling.
        flameAnim.loopCycles = 999999;

        mySprite.AddAnimation(flameAnim);
        mySprite.PlayAnim("anim");
    }

    public void remove()
    {
        spriteManager.RemoveSprite(mySprite);
		mySprite = null;
    }
	
	public void drawLayer(){
		mySprite.drawLayer = SpriteLayer.drawLayerOf(gameObject.transform.position.z);
	}
	
	#endregion
	
	private void OnTriggerEnter(Collider other)
    {
			// Checks run in order: a big pig puts the fire out with no item, otherwise
			// useSpecialType with Antifire is tried, and only when that returns false is the
			// character killed.
			if (! extinguished && other.gameObject.CompareTag("character"))
			{
					if (gameManager.mainCharacter.isBigPig)
					{
							this.extinguish();
			 		}
					else if (gameManager.useSpecialType(SpecialItemType.Antifire))
					{			
							this.extinguish();
			    	}
					else
					{
							gameManager.mainCharacter.kill(PigTypeOfDeath.FellFire);
			    		}
			}
    }
    
	
	/// <summary>
	/// Score and the bee point both use 50. OnKillFire is sent without requiring a receiver, so a
	/// GameManager with no such method raises no error.
	/// </summary>
	private void extinguish()
    {
			extinguished = true;
			spriteManager.HideSprite(mySprite);
			SmokeCloud.Create(spriteManager, transform.position);
			BeePoint.Create(spriteManager, transform.position, 50);
			ScoreManager.Instance.addSpecialPoints(50);
			gameManager.SendMessage("OnKillFire", SendMessageOptions.DontRequireReceiver);
    }
}
