using UnityEngine;

/// <summary>
/// A bee standing where an earlier score ended, with its owner's name below. The pig touching it
/// once per placement takes the clustered bee points.
/// </summary>
public class Bee : SpriteObject
{
	public int score;
	
	private SpriteLabel label;
	private string beeName = string.Empty;
	private bool isHit;
	private float letterGap = 0.3f;
	
	public Bee(LinkedSpriteManager spriteManager)
	{
		this.spriteManager = spriteManager;
		Rect rect = Atlas.Bee;
		sprite = spriteManager.AddSprite(gameObject, 1f, rect.height / rect.width, spriteManager.PixelCoordToUVCoord((int)rect.x, (int)rect.y), spriteManager.PixelSpaceToUVSpace((int)rect.width, (int)rect.height), false);
		name = "bee";
		addAnim("alive", Atlas.Bee);
		addAnim("dead", Atlas.BeeDead);
		
		BoxCollider collider = (BoxCollider)gameObject.AddComponent(typeof(BoxCollider));
		collider.isTrigger = true;
		collider.size = new Vector3(1f, 1f, 1f);
		BeeTrigger trigger = (BeeTrigger)gameObject.AddComponent(typeof(BeeTrigger));
		trigger.bee = this;
		
		label = new SpriteLabel(spriteManager, Vector3.zero, Atlas.BeeAlphaFont, null, letterGap);
	}
	
	private void addAnim(string animName, Rect rect)
	{
		UVAnimation anim = new UVAnimation();
		anim.BuildUVAnim(spriteManager.PixelCoordToUVCoord((int)rect.x, (int)rect.y), spriteManager.PixelSpaceToUVSpace((int)rect.width, (int)rect.height), 1, 1, 1, 1f);
		anim.name = animName;
		anim.loopCycles = 1;
		sprite.AddAnimation(anim);
	}
	
	public void configure(Vector3 pos)
	{
		setPosition(pos);
	}
	
	public void setName(string value)
	{
		beeName = value;
		label.setString(value);
		placeLabel();
	}
	
	/// <summary>
	/// Moves the bee and makes it alive again, so it can be hit once more.
	/// </summary>
	public void setPosition(Vector3 pos)
	{
		position = pos;
		sprite.drawLayer = SpriteLayer.drawLayerOf(pos.z);
		transform();
		isHit = false;
		sprite.PlayAnim("alive");
		placeLabel();
	}
	
	/// <summary>
	/// The name is centred under the bee.
	/// </summary>
	private void placeLabel()
	{
		label.setPosition(new Vector3(position.x - letterGap * (beeName.Length - 1) / 2f, position.y - 0.7f, position.z));
	}
	
	/// <summary>
	/// Called by BeeTrigger when something enters the bee.
	/// </summary>
	internal void touched(Collider other)
	{
		if (isHit || !other.gameObject.CompareTag("character"))
			return;
		isHit = true;
		sprite.PlayAnim("dead");
		// The manager object hears of the hit before the points are taken: GameManager reads the
		// multiplier, MainSoundManager plays the bee sound.
		spriteManager.SendMessage("OnBeeHit", SendMessageOptions.DontRequireReceiver);
		int points = BeesManager.clusteredBeePoints;
		ScoreManager.Instance.addSpecialPoints(points);
		BeePoint.Create(spriteManager, position, points);
	}
}
