using UnityEngine;

/// <summary>
/// Points won, shown in bee score digits that rise for a moment and then go away.
/// </summary>
public class BeePoint : MonoBehaviour {
	
	private MultiCounter counter;
	private float aniStart;
	private float aniDuration = 0.8f;
	private float riseSpeed = 1.5f;
	private float gap = 0.25f;
	
	/// <summary>
	/// Builds a standalone object that shows the points and then destroys itself.
	/// </summary>
	public static void Create(LinkedSpriteManager spriteManager, Vector3 position, int points) {
		GameObject emptyObject = new GameObject("beePoint");
		BeePoint p = (BeePoint)emptyObject.AddComponent(typeof(BeePoint));
		p.configure(spriteManager, position, points);
	}
	
	private void configure(LinkedSpriteManager spriteManager, Vector3 position, int points) {
		// Centred over the position, half a unit above it.
		transform.position = new Vector3(position.x - gap * (points.ToString().Length - 1) / 2f, position.y + 0.5f, position.z);
		counter = new MultiCounter(spriteManager, transform.position, Atlas.BeeScoreFont, null, gap);
		counter.setInt(points);
		aniStart = Time.time;
	}
	
	void Update() {
		if (counter == null)
			return;
		if (Time.time > aniStart + aniDuration) {
			counter.destroy();
			counter = null;
			Destroy(gameObject);
		} else {
			transform.position = new Vector3(transform.position.x, transform.position.y + riseSpeed * Time.deltaTime, transform.position.z);
			counter.setPosition(transform.position);
		}
	}
}
