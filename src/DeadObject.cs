/*
 * Places a still sprite cut from an atlas rectangle on this object. add must run before drawLayer
 * or remove, because both use the sprite it stores.
 */
using UnityEngine;

public class DeadObject : MonoBehaviour, IGameObject
{
    private LinkedSpriteManager mySM;
    private Sprite mySprite;

    // public methods------------------------
    public void add(float scale, Rect rect)
    {       
        mySM = (LinkedSpriteManager)GameObject.Find("ManagerObject").GetComponent(typeof(LinkedSpriteManager));

		// The longer side of the rectangle becomes scale and the other side keeps the ratio: a 64
		// by 32 rect with scale 2 gives width 2 and height 1.
		float width, height;
		if (rect.width > rect.height)
		{
			width = scale;
			height = rect.height * scale/ rect.width;
			}
		else
		{
			width = rect.width * scale/ rect.height;
			height = scale;
			}

        mySprite = mySM.AddSprite(gameObject, width, height,
            mySM.PixelCoordToUVCoord((int)rect.x, (int)rect.y), mySM.PixelSpaceToUVSpace((int)rect.width, (int)rect.height)
            , false);
   }
    
	public void drawLayer(){
		mySprite.drawLayer = SpriteLayer.drawLayerOf(gameObject.transform.position.z);
	}
	
	
	public void remove()
    {
				mySM.RemoveSprite(mySprite);
				mySprite = null;
    }

    public void create(LinkedSpriteManager spriteManager, Vector3 position)
    {		
    }
	
}
