/*
 * A wing sprite that follows a bee. create stores the manager and the transform to follow, then
 * configure registers one sprite with three UV animations: looping "fly", one-frame "dead" and
 * looping "blink". Two flags gate later calls: after blink, flap and stop do nothing; after
 * brokenWings, flap does nothing and FixedUpdate stops following, so the wings stay where they
 * broke. Neither flag is ever cleared. destroy releases the sprite.
 */
using UnityEngine;

public class Wings : MonoBehaviour {
	
	private LinkedSpriteManager spriteManager;
	
	public Sprite mySprite;
	
	private Transform toFollow;
	
	private bool areWingsBroken;
	private bool areWingsBlinking;
	
	public void create(LinkedSpriteManager spriteManager, Transform toFollow) {
		this.spriteManager = spriteManager;
		this.toFollow = toFollow;
		
		configure(toFollow.position);

	}
	
	private void configure(Vector3 position) {
		gameObject.transform.localScale = new Vector3(0.8f, 0.8f, 1);
		
		Rect flyingFrame = Atlas.Wings;
		Rect deadFrame = Atlas.Wings_Broken;
		Rect blinkFrame = Atlas.Wings_Blink;
		
		// width/width is 1, so the sprite is 1 unit wide with the frame's aspect ratio, then
		// scaled by the 0.8 local scale. Example: an 80x40 frame gives a height of 0.5.
		mySprite = spriteManager.AddSprite(gameObject, flyingFrame.width / flyingFrame.width, flyingFrame.height / flyingFrame.width,
			spriteManager.PixelCoordToUVCoord((int)flyingFrame.x, (int)flyingFrame.y), 
			spriteManager.PixelSpaceToUVSpace((int)flyingFrame.width, (int)flyingFrame.height), false);
		
		mySprite.drawLayer = SpriteLayer.drawLayerOf(0);
		
		UVAnimation fly = new UVAnimation();
		fly.BuildUVAnim(spriteManager.PixelCoordToUVCoord((int)flyingFrame.x, (int)flyingFrame.y), 
			spriteManager.PixelSpaceToUVSpace((int)flyingFrame.width, (int)flyingFrame.height), 1, 5, 5, 10);
		
		fly.name = "fly";
		// The very large cycle count keeps "fly" repeating; "blink" uses the same count.
		fly.loopCycles = 999999;		
		mySprite.AddAnimation(fly);	
		
		UVAnimation dead = new UVAnimation();
		dead.BuildUVAnim(spriteManager.PixelCoordToUVCoord((int)deadFrame.x, (int)deadFrame.y), 
			spriteManager.PixelSpaceToUVSpace((int)deadFrame.width, (int)deadFrame.height), 1, 1, 1, 1);
		
		dead.name = "dead";
		dead.loopCycles = 1;
		mySprite.AddAnimation(dead);	
		
		UVAnimation blink = new UVAnimation();
		blink.BuildUVAnim(spriteManager.PixelCoordToUVCoord((int)blinkFrame.x, (int)blinkFrame.y), 
			spriteManager.PixelSpaceToUVSpace((int)blinkFrame.width, (int)blinkFrame.height), 2, 1, 2, 10);
		
		blink.name = "blink";
		blink.loopCycles = 999999;
		mySprite.AddAnimation(blink);
		
		// always drawn before bee
		mySprite.drawLayer = SpriteLayer.drawLayerOf(toFollow.transform.position.z - 1);
		
		// The order is re-sorted after the layer change so that the new layer takes effect.
		spriteManager.SortDrawingOrder();
	}
	
	public void flap() {
		if (!areWingsBroken && !areWingsBlinking) {
			mySprite.PlayAnim("fly");
			Debugger.Log ("wings fly");
		}
	}
	
	public void blink() {
		areWingsBlinking = true;
		mySprite.PlayAnim("blink");
	}
	
	public void stop() {
		if (!areWingsBlinking) {
			// Pausing is skipped while blinking so the blink animation keeps running.
			mySprite.PauseAnim();
		}
	}
	
	public void brokenWings() {
		areWingsBroken = true;
		mySprite.PlayAnim("dead");
	}
	
	public void destroy() {
		spriteManager.RemoveSprite(mySprite);
	}
	
	void FixedUpdate() {
		if (!areWingsBroken) {
			// follows the bee
			gameObject.transform.position = new Vector3(toFollow.transform.position.x - 0.2f, 
				toFollow.transform.position.y, toFollow.transform.position.z);
		}
	}
}
