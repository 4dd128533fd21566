using UnityEngine;
using System.Collections;

/// <summary>
/// Base level builder holding the tuning values; the virtual methods do nothing here and subclasses
/// supply the behaviour.
/// </summary>
public class LevelManager : MonoBehaviour {
	
	internal GameManager gameManager;
	
	public GameObject platform1;
	public GameObject platform2;
	public GameObject platform3;
	public GameObject platform4;
	
	public GameObject firstPlatform;
	public GameObject lastPlatform;
	
	public Vector3 lastLevelChangedPosition;
	
	//way more forgiving, beginner friendly
	internal int noOfPlatforms = 5;
	internal int platformPoolFrom = 0;
	/// <summary>
	/// -1 means "use the whole pool"; init replaces it with the pool count.
	/// </summary>
	internal int platformPoolTo = -1;
	internal float minDistanceX = 1.3f;
	internal float maxDistanceX = 1.5f;
	internal float minDistanceY = 0f;
	internal float maxDistanceY = 0.1f;
	internal float maxTotalDistanceX = 5f;
	
	internal float levelYIncrease = 0.3f;
	
	
	//up the difficulty from there
	internal int levelEnemyStart = 4;
	/// <summary>
	/// An enemy appears only when Random.value*level exceeds this, so none can appear before level
	/// 3 regardless of levelEnemyStart.
	/// </summary>
	internal float enemyProbable = 2.9f;
	
	
	/// <summary>
	/// Start values stagger the first power-ups: with 5 levels apart, fat pig is first eligible at
	/// level 3, wings at 4, heart at 7.
	/// </summary>
	internal int levelOfLastBigPigItem = -2;
	internal int levelOfLastFlyItem = -1;
	internal int levelOfLastHeartItem = 0;
	
	internal int bigPigItemLevelsAway = 5;
	internal int flyItemLevelsAway = 5;
	internal int heartItemLevelsAway = 7;
	
	
	// 1 means no increment. The bigger the number the more spited out the platforms are as the game goes.
	internal float distanceXLevelIncrement = 1.002f;
	internal float distanceYLevelIncrement = 1.00125f;
	internal ArrayList levels = new ArrayList();
	internal ArrayList platformPool = new ArrayList();
	
	internal ArrayList decorations = new ArrayList();
	internal ArrayList enemies = new ArrayList();
	/// <summary>
	/// Arrays are sized from the static counts when the instance is created, so changing nClouds or
	/// nBirds afterwards leaves the arrays at the old size.
	/// </summary>
	internal GameObject[] clouds = new GameObject[nClouds];
	internal GameObject[] birds = new GameObject[nBirds];
	
	internal Transform target; //pig one
	
	
	public static float objectDensity = 1.0f; // 1 is normal. The bigger the number the higher the density.
	public static int nClouds = 5;
	public static int nBirds = 1;
	
	public static float CurrentPlatformLevely;
	public static float PlatformYMean;
	public float deepestYLevel;
	
	public virtual void init() {
		
	
	}
	
	public virtual void addLevel(int level, float waitingSeconds) {
		
	}
  
	public virtual IEnumerator deleteLevel(int level) {
		yield return new WaitForEndOfFrame();
	}
	
	public virtual void deleteAll() {
	
	}
};
