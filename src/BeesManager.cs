/*
 * Keeps the shared bee leaderboard and places bees that race the pig. LoadBees clears beesLoaded
 * and starts a request; the success callback is expected to pass the list to setBees, which sorts
 * it by ascending score and sets beesLoaded. Awake finds the sprite manager, the game manager and
 * the pig. addBee turns a score into an x position through ScoreManager. A static multiplier
 * scores consecutive bee hits in rising steps.
 */
using System.Collections;
using UnityEngine;

public class BeesManager : MonoBehaviour {
	
	internal LinkedSpriteManager spriteManager;
	internal GameManager gameManager;
	internal Sprite mySprite;
	internal Transform target;
	internal bool localExternalSwitch = false;
	
	internal static int _clusterBasePoints = 100;
	internal static int _clusterMultiplier = 1;
	
	public static ArrayList Bees;
	
	public static bool beesLoaded = false;
	
	public bool disableBees = false;

	internal int maxNumberBees = 8;
	internal int maxDistanceFromCurrent = 7000;
	internal int minDistanceFromPig = 800;
	internal int maxNameCharacter = 10;
	internal int minDistanceBetweenBees = 100;
	
	/// <summary>
	/// Pool of Bee objects that a subclass reuses by index instead of creating a new bee on every
	/// refresh.
	/// </summary>
	internal ArrayList beeStack = new ArrayList();
	
	public virtual void Awake()
	{
		// Sprite retrieval or load
		spriteManager = (LinkedSpriteManager) GameObject.Find("ManagerObject").GetComponent(typeof(LinkedSpriteManager));
		gameManager = (GameManager) GameObject.Find("ManagerObject").GetComponent(typeof(GameManager));
		target = GameObject.Find("pig").transform;		
	}
	
	public virtual IEnumerator refreshBees(float currentPos, float wait) {
		// The base version only waits and places no bees.
		yield return new WaitForSeconds(wait);
	} 
	
	// Add bee, adds a bee who is supposed to race against our pig - beeScore is where the bee starts
	public Bee addBee(int beeScore, string beeName)
	{
		Bee bee;
		// Bees sit 3.5 units above the current platform height.
		Vector3 beePos = new Vector3(ScoreManager.ScoreToPosition(beeScore), LevelManager.CurrentPlatformLevely + 3.5f, 0);
		bee = new Bee(spriteManager);
		bee.configure(beePos);
		bee.setName(beeName);
		return bee;
	}
	
	public static void LoadBees( BeesServiceSuccessDelegate sdel, BeesServiceFailureDelegate fdel)
	{
		BeesManager.beesLoaded = false;
		new BeesLoadService().Request(sdel, fdel);
	}
	
	public static void setBees(ArrayList value) {
		BeesManager.Bees = value;
		// Ascending order lets a caller walk the list and compare each score with the one before
		// it.
		BeesManager.Bees.Sort(new ScoreComparerAsc());
		BeesManager.beesLoaded = true;
	}
	
	/// <summary>
	/// Each read returns the current points and then raises the multiplier: 100, 200, 300, 400,
	/// 500; the next read resets to 1 and returns 100.
	/// </summary>
	public static int clusteredBeePoints {
		get {
			if(_clusterMultiplier > 5) {
				stopClusteringPoints();
			}
			int points = _clusterBasePoints * _clusterMultiplier;
			_clusterMultiplier++;
			return points;
		}
	}
	
	public static int clusterMultiplier {
		get {
			return _clusterMultiplier;
		}
	}
	
	public static void stopClusteringPoints() {
		_clusterMultiplier = 1;
	}
}
