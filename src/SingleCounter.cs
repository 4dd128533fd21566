/*
 * One digit sprite with ten single-frame animations named 0 to 9, cut side by side from the font
 * rect. Set shows a digit and records it as count.
 */
using UnityEngine;

public class SingleCounter: SpriteObject
{
	private int _count;
	
	public SingleCounter(LinkedSpriteManager spriteManager, Vector3 position, Rect spriteFont)
	{
		
		this.spriteManager = spriteManager;
		this.position = position;
		sprite = spriteManager.AddSprite(gameObject, 0.3f, 0.3f, spriteManager.PixelCoordToUVCoord((int)spriteFont.x, (int)spriteFont.y),spriteManager.PixelSpaceToUVSpace((int)spriteFont.width, (int)spriteFont.height), false);
		name = "single counter";

		for(int i = 0; i <= 9; i++){
			UVAnimation anim = new UVAnimation();
			anim.BuildUVAnim(spriteManager.PixelCoordToUVCoord((int)spriteFont.x+(int)spriteFont.width*i,(int)spriteFont.y),spriteManager.PixelSpaceToUVSpace((int)spriteFont.width, (int)spriteFont.height),1,1,1,1f);
			anim.name = i.ToString();
			anim.loopCycles = 1;
			sprite.AddAnimation(anim);	
		}
	}
	public int count {
		get { 	return _count;		}
	}

	public  int Adding(int n)
	{

		int v=0;
		// The sum is clamped to 0..9: count 7 plus 5 shows 9, and count 2 minus 4 shows 0.
		if(count+n>9)
		{
			v=9;
		}else if(count+n<0)
		{
			v=0;
		}else
		{
			v=count+n;
		}
		Set(v);
		return count;
	}
	
	public void Set(int n)
	{
		// Set does no clamping; only 0 to 9 have animations built here.
		sprite.PlayAnim(n.ToString());
		_count = n;
	}
	
	public override void destroy (){
		base.destroy ();
		spriteManager.RemoveSprite (sprite);
		MonoBehaviour.Destroy(gameObject);
	}
}
