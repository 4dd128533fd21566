/*
 * Base for sprite-backed objects. The constructor makes a bare GameObject, and subclasses must
 * assign spriteManager and sprite before the parent, name or transform members are used.
 */
using UnityEngine;

public class SpriteObject 
{
	public Sprite			sprite;
    public Transform parent {
		set { 	sprite.clientTransform.parent = value; 	}
		}
     
	internal LinkedSpriteManager	spriteManager;
	
	internal GameObject gameObject;

	public string name {
		get{ return sprite.client.name;}
		set{ sprite.client.name = value;}
		}
	
	public Vector3 position {
		set { 	gameObject.transform.position = value; 	}
		get { return gameObject.transform.position; }
		}


	public SpriteObject ()
	{
		gameObject = new GameObject();
	}
	
	
	public virtual void transform(){
		spriteManager.Transform(sprite);
	}
	
	
	/// <summary>
	/// Detaching the parent runs before subclasses remove the sprite.
	/// </summary>
	public virtual void destroy (){ 
		parent = null;
	}
}
