/*
 * Plays a one-shot smoke puff. Create makes a new GameObject at the position and adds this
 * component. configure registers a 1 by 1 sprite with the shared LinkedSpriteManager, plays a UV
 * animation once and sends OnPoof to the manager. For half a second Update raises the object by a
 * growing step, then removes the sprite and destroys the object.
 */
using UnityEngine;

/// <summary>
/// Smoke cloud animation when enemy is shot
/// </summary>
public class SmokeCloud : MonoBehaviour {
	
	Sprite sprite;
	LinkedSpriteManager spriteManager;
	
	bool aniStarted = false;
	
	float aniDuration;
	float aniStart;
	
	float aniAcel;
	
	public static void Create(LinkedSpriteManager spriteManager, Vector3 position) {
			
		GameObject emptyObject = new GameObject("smokeCloud");
		emptyObject.transform.position = position;
		
		SmokeCloud c = (SmokeCloud)emptyObject.AddComponent(typeof(SmokeCloud));
		c.configure(spriteManager, position);
	}
	
	/// <summary>
	/// If animation started, update the sprite and remove it after animation finished
	/// </summary>
	void Update() {
		if (aniStarted) {
			// Time.time is compared with the start time saved in configure. After 0.5 seconds the
			// sprite is freed, and then the object is destroyed.
			if (Time.time > aniStart + aniDuration) {
		        aniStarted = false;
				spriteManager.RemoveSprite(sprite);
				Destroy(gameObject);
				
			} else {
			
				// The cloud rises faster on every frame.
				transform.position = new Vector3(transform.position.x, transform.position.y + aniAcel, transform.position.z);
				sprite.Transform();
				// The rise per frame is 0.03, then 0.04, 0.05 and so on, so the rise depends on
				// frame rate.
				aniAcel += 0.010f;
			}
		}
	}
	
	public void configure(LinkedSpriteManager spriteManager, Vector3 position) {
		this.spriteManager = spriteManager;
		
		sprite = spriteManager.AddSprite(gameObject, 
            1, 1,
            spriteManager.PixelCoordToUVCoord((int)Atlas.SmokeCloud.x, (int)Atlas.SmokeCloud.y), 
			spriteManager.PixelSpaceToUVSpace((int)Atlas.SmokeCloud.width, (int)Atlas.SmokeCloud.height),
			false);
		
		UVAnimation anim = new UVAnimation();
        anim.BuildUVAnim(spriteManager.PixelCoordToUVCoord((int)Atlas.SmokeCloud.x, (int)Atlas.SmokeCloud.y), 
			spriteManager.PixelSpaceToUVSpace((int)Atlas.SmokeCloud.width, (int)Atlas.SmokeCloud.height), 
			1, 3, 3, 15);
		
		anim.name = "anim";
		anim.loopCycles = 1;
		sprite.AddAnimation(anim);
		
		aniDuration = 0.5f;
		// The timer starts at creation because Create calls configure right away.
		aniStart = Time.time;
		aniStarted = true;
		aniAcel = 0.030f;
		
        sprite.PlayAnim("anim");
		// DontRequireReceiver means no error if nothing on the manager handles OnPoof.
		spriteManager.SendMessage ("OnPoof", SendMessageOptions.DontRequireReceiver);
	}
}
