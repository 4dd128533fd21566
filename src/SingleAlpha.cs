/*
 * One letter sprite whose glyphs are len single-frame animations named by index, cut side by side
 * from the font rect. Set shows the glyph with that index.
 */
using UnityEngine;

public class SingleAlpha : SpriteObject
{
	public char value;

    public SingleAlpha(LinkedSpriteManager spriteManager, Vector3 position, Rect spriteFont, int len)
	{	
		this.spriteManager = spriteManager;
		this.position = position;
		
		sprite = spriteManager.AddSprite(gameObject, 0.42f, 0.45f, spriteManager.PixelCoordToUVCoord((int)spriteFont.x, (int)spriteFont.y),spriteManager.PixelSpaceToUVSpace((int)spriteFont.width, (int)spriteFont.height), false);
		this.name = "alpha counter";
	
		for(int i = 0; i < len; i++){
			UVAnimation anim = new UVAnimation();
			// Frame i is shifted right by i widths: with a 20-pixel rect, index 3 starts 60 pixels
			// right of the rect's x.
			anim.BuildUVAnim(spriteManager.PixelCoordToUVCoord((int)spriteFont.x+(int)spriteFont.width*i,(int)spriteFont.y),spriteManager.PixelSpaceToUVSpace((int)spriteFont.width, (int)spriteFont.height),1,1,1,1f);
			anim.name = i.ToString();
			anim.loopCycles = 1;
			sprite.AddAnimation(anim);			
		}
	}
	
	public void Set(int value)
	{
		sprite.PlayAnim(value.ToString());
	}
	
	/// <summary>
	/// Base destroy detaches the parent first, then the sprite and the GameObject are released.
	/// </summary>
	public override void destroy (){
		base.destroy ();
		spriteManager.RemoveSprite (sprite);
		MonoBehaviour.Destroy(gameObject);
	}
}
