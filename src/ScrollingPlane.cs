/*
 * A background layer that eases toward the pig's x plus offsetx, and toward a height that drops as
 * the level rises. Its texture offset is tied to its x, so the texture scrolls at its own speed.
 * Update does nothing until configure has run; Start needs an object named "pig".
 */
using UnityEngine;

class ScrollingPlane: MonoBehaviour
{
	private MainCharacter target;
	private float z;
	private float offsetx;
	private float offsety;
	private float speed;
	private bool ready = false;
	private float ypos;

	void Start()
	{
		target = (MainCharacter) GameObject.Find("pig").GetComponent(typeof(MainCharacter));
	}
	
	public void configure(float z, float offsetx, float offsety, float scaleX, float scaleY, Texture texture, float speed)
	{
		this.z = z;
		this.offsetx = offsetx;
		this.offsety = offsety;
		this.speed = speed;

		this.transform.localScale = new Vector3(scaleX, 1, scaleY);
		this.renderer.material.mainTexture = texture;
		this.transform.position = new Vector3(0, 0, z);
		ready = true;
	}
		
	void Update ()
	{
		if (ready) {
			// Target height: the platform mean, minus currentLevel/4, plus this layer's offsety.
			ypos = LevelManager.PlatformYMean - (GameManager.Instance.currentLevel/4) + offsety;
		    // iTween MoveUpdate eases toward the target instead of snapping to it.
		    iTween.MoveUpdate(gameObject, new Vector3(target.transform.position.x + offsetx, ypos, z), 4);
			// Multiplying x by speed gives each layer its own texture scroll rate.
			gameObject.renderer.material.mainTextureOffset = new Vector2(gameObject.transform.position.x * speed, 1);
		}
	}
}
