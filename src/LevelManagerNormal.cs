/*
 * Builds the normal-mode course as a chain of platforms, each placed relative to the previous one
 * held in lastPlatform. init finds the manager and player, creates the first platform, fills the
 * platform pool and spawns the sun, clouds and birds. addLevel runs a coroutine that lays out
 * noOfPlatforms + 1 platforms per level, spacing them further apart as levels rise and adding
 * enemies, power-ups and moving platforms. Each finished level is appended to levels as an array.
 * The delete methods destroy those arrays' platforms, and deleteAll restarts the chain from the
 * first platform.
 */
using UnityEngine;
using System.Collections;

public class LevelManagerNormal : LevelManager {
	
	public override void init() {
	
    	// Both lookups use scene object names, so objects named ManagerObject and pig must exist
    	// before init runs.
    	gameManager = (GameManager)GameObject.Find("ManagerObject").GetComponent(typeof(GameManager));
		target = GameObject.Find("pig").transform;
		
    	
		// The starting platform uses the fourth prefab at x = 2 and is never put in levels, so the
		// delete methods leave it in place.
		firstPlatform = (GameObject)Instantiate(
			platform4, 
			new Vector3(2f,0f,0f), 
			platform4.transform.rotation
		);
		firstPlatform.name = "firstplatform";
		

			
		Platform p = (Platform)firstPlatform.AddComponent(typeof(Platform));
		p.decorate();
		p.addSignLevel(1);
		gameManager.sortSprites();
		
		p = null;
		
		lastPlatform = firstPlatform;
		
		platformPool.Add(platform1);
		platformPool.Add(platform2);
		platformPool.Add(platform3);
		platformPool.Add(platform4);
		
		// Random.Range excludes the upper int bound, so setting it to the count of 4 lets indices
		// 0 to 3 be drawn. A non-negative preset value is kept.
		if(platformPoolTo < 0) {
			platformPoolTo = platformPool.Count;
		}
		
		GameObject sun = new GameObject();
		sun.AddComponent(typeof(Sun));
		
		// The clouds and birds arrays are sized from nClouds and nBirds when the component is
		// created, so those counts must not grow before init.
		for(int i = 0; i < nClouds; i++) {
			GameObject cloud = new GameObject();
			cloud.AddComponent(typeof(Cloud));
			clouds[i] = cloud;
			cloud = null;
		}
		
		for(int i = 0; i < nBirds; i++) {
			GameObject bird = new GameObject();
			bird.AddComponent(typeof(Bird));
			birds[i] = bird;
			bird = null;
		}	
	
	}
	
	// NORMAL LEVEL!
	public override void addLevel(int level, float waitingSeconds) {
		StartCoroutine(addingLevel(level, waitingSeconds));
	}
	
	/// <summary>
	/// Spreads platform creation over time, with one platform per loop pass and then a wait of
	/// waitingSeconds. The level joins levels only after the last platform, so the delete methods
	/// cannot see it until the coroutine ends.
	/// </summary>
	private IEnumerator addingLevel(int level, float waitingSeconds) {
		
		GameObject[] platforms = new GameObject[noOfPlatforms+1];
		GameObject[] enemiesLevel = new GameObject[noOfPlatforms+1];
		bool levelHasMovement = false;
		bool levelHasSuperItem = false;
		bool levelHasAntiFire = false;
		bool platformHasItem = false;
		
		PlatformYMean = 0f;
		
		for(int i = 0; i <= noOfPlatforms; i++) {
			bool isEndPlatform = i == noOfPlatforms ? true : false;
			// The end platform is always pool index 3; the others draw from platformPoolFrom up
			// to, but not including, platformPoolTo.
			int platNo = isEndPlatform ? 3 : Random.Range(platformPoolFrom, platformPoolTo);
			GameObject platform = (GameObject)platformPool[platNo];
			GameObject newPlatform = (GameObject)Instantiate(platform, platform.transform.position, platform.transform.rotation);
			
			
			Vector3 lastPos = lastPlatform.transform.position;
			Vector3 lastScale = lastPlatform.transform.localScale;
			Vector3 newScale = newPlatform.transform.localScale;
			
			// Integer division makes the multipliers rise in steps. (1+level/8) is 1 for levels 0
			// to 7 and 2 for levels 8 to 15, while (1+level/2) rises every two levels. Example: at
			// level 9 the X multiplier is 2 * 1.002 = 2.004, so the gap is drawn from 1.3 to about
			// 3.006.
			float gapXmultiplier = (1+level/8) * distanceXLevelIncrement;
			float gapYmultiplier = (1+level/2) * distanceYLevelIncrement;
			
		
			float gapX = Random.Range(minDistanceX,maxDistanceX*gapXmultiplier); 
			// From level 24 the upper bound, 4 * 1.002 * 1.5 = 6.012, passes maxTotalDistanceX, so
			// larger draws are clamped to 5.
			gapX = gapX > maxTotalDistanceX ? maxTotalDistanceX : gapX;
			// Centres are offset by half of each platform's x scale plus the gap. Example: last
			// platform at x 2 with scale 3, new scale 2 and gap 1.4 give 2 + 1.5 + 1 + 1.4 = 5.9.
			float posX = lastPos.x + lastScale.x/2f + newScale.x/2f + gapX;
			
			float gapY = Random.Range(minDistanceY*gapYmultiplier,maxDistanceY*gapYmultiplier);
			
			float posY;
			// The end platform rises by the fixed levelYIncrease. Other platforms climb a random
			// amount up to maxDistanceY times the Y multiplier, about 0.3 at level 5.
			if(isEndPlatform) {
				posY = lastPlatform.transform.position.y + levelYIncrease;
			} else {
				posY = lastPlatform.transform.position.y + gapY;
			}
			
			// Running mean of the heights placed so far in this level, reset to 0 before the loop.
			// Example: platforms at 1.0 and 1.2 give 1.1.
			PlatformYMean = (PlatformYMean * i + posY) / (i+1);
			CurrentPlatformLevely = posY;
			
			deepestYLevel = newPlatform.transform.position.y < deepestYLevel ? newPlatform.transform.position.y : deepestYLevel; 
			
			float posZ = lastPlatform.transform.position.z; 
			
			newPlatform.transform.position = new Vector3(posX, posY, posZ); 
			
			Platform pScript = (Platform)newPlatform.AddComponent(typeof(Platform));
			pScript.decorate();
			
			// The end platform carries the next level's sign and a LevelChanger on its first
			// child, so its prefab needs at least one child.
			if(isEndPlatform) {
				pScript.addSignLevel(level + 1);
	
				newPlatform.transform.GetChild(0).gameObject.AddComponent(typeof(LevelChanger));
			}
			
			
			// && binds tighter than ||, so an enemy is added when every normal-play condition
			// holds, or when debugging, or on platform 3 of tutorial level 2. In normal play,
			// Random.value*level must exceed 2.9, which gets likelier as levels rise. Levels 8 to
			// 10 and pool index 0 are excluded.
			if(!isEndPlatform && level >= levelEnemyStart && Random.value*level > enemyProbable && platNo != 0 && level != 8 && level != 9 && level != 10 && !gameManager.isTutorial || (Configuration.isDebugging || gameManager.isTutorial && level == 2 && i == 3)) {
				int pos = 0;
				// The two draws give lane 0 a 20% chance, lane 1 40% and lane 2 40%; the tutorial
				// forces lane 2.
				if(Random.value > 0.8f) {
					pos = 0;
				} else if (Random.value > 0.5f) {
					pos = 1;
				} else {
					pos = 2;
				} 
				if(gameManager.isTutorial) {
					pos = 2;	
				}
				
				pScript.addEnemy(typeof(Enemy1), pos);
			}
			
			
			float r = Random.value;
			
			// With the defaults, the first wings can come at level 4, the fat pig at 3 and the
			// heart at 7. After one is placed, the next of that kind waits the set number of
			// levels; wings at level 6 means none before level 11.
			int firstAllowedLevel = levelOfLastFlyItem + flyItemLevelsAway;
			
			// platformHasItem is declared outside the loop, so in normal play, once any item is
			// placed, no later platform in this level gets another.
			if(!levelHasSuperItem && !platformHasItem && r > 0.3f && level >= firstAllowedLevel && !gameManager.isTutorial || Configuration.isDebugging) {
				levelHasSuperItem = true;
				platformHasItem = true;
				levelOfLastFlyItem = level;

				// Places the item over the middle of the gap before this platform: the new
				// platform's left edge minus half the gap.
				float xp = posX  - newScale.x/2 - gapX/2;
				float yp = 4.8f;
				
			
				pScript.addSpecialItem(SpecialItemType.Wings, xp, yp);
				
			}
			
			r = Random.value;
			
			firstAllowedLevel = levelOfLastBigPigItem + bigPigItemLevelsAway;
			
			if(!levelHasSuperItem && !platformHasItem && r > 0.3f && level >= firstAllowedLevel && !gameManager.isTutorial || (Configuration.isDebugging || gameManager.isTutorial && level == 2 && isEndPlatform)) {
				levelHasSuperItem = true;
				platformHasItem = true;
				levelOfLastBigPigItem = level;
				
				float xp = posX  - newScale.x/2 - gapX/2;
				float yp = 4f;
				if(gameManager.isTutorial) {
					// In the tutorial the fat pig instead sits past the end platform's right edge,
					// half a gap plus 0.2 further on.
					xp = posX  + newScale.x/2 + gapX/2 + 0.2f;
					yp = 2.5f;
				}
				
				
				pScript.addSpecialItem(SpecialItemType.FatPig, xp, yp);
				
				
				
			}
			
			r = Random.value;
			
			firstAllowedLevel = levelOfLastHeartItem + heartItemLevelsAway;
			
			if(!levelHasSuperItem && !platformHasItem && r > 0.2f && level >= firstAllowedLevel && !gameManager.isTutorial || (Configuration.isDebugging || gameManager.isTutorial && level == 2 && isEndPlatform && !GameManager.IsReplayingTutorial)) {
				levelHasSuperItem = true;
				platformHasItem = true;
				
				levelOfLastHeartItem = level;
				float xp = posX - newScale.x/2 - gapX/2;
				float yp = 3f;
				if(gameManager.isTutorial) {
					xp = posX - newScale.x/2f;
					yp = 2f;
				}
				
				pScript.addSpecialItem(SpecialItemType.Heart, xp, yp);
			}
			
			
			// In normal play Antifire is offered at most once per level, and not while
			// gameManager.hasSpecialType reports Antifire.
			if(level >= levelEnemyStart && !platformHasItem && !levelHasAntiFire && !gameManager.hasSpecialType(SpecialItemType.Antifire) && Random.value > 0.7f && !gameManager.isTutorial || (Configuration.isDebugging || gameManager.isTutorial && level == 2 && i == 1)) {
				levelHasAntiFire = true;
				platformHasItem = true;
				float yp = Random.Range(2f,4f);
				if(gameManager.isTutorial) {
					yp = 2f;
				}
				float xp = posX  - newScale.x/2 - gapX/2;
				
				pScript.addSpecialItem(SpecialItemType.Antifire, xp, yp);
			}
			
			
			// From level 10, at most one platform per level moves in normal play. It moves
			// horizontally between the point where it would touch the previous platform and its
			// placed x, or vertically up to 1 unit above its height.
			if(level >= 10 && !levelHasMovement && Random.value > 0.3f && !gameManager.isTutorial || (Configuration.isDebugging)) {
				levelHasMovement = true;
				if(Random.value >= 0.5f) {
					pScript.setXBounds(new Vector2 (lastPos.x + lastScale.x/2f + newScale.x/2f, posX), 0.05f);
				} else {
					pScript.setYBounds(new Vector2(posY, posY + 1f), 0.02f);
				}
			}
			
			
			lastPlatform = newPlatform;
			
			platforms[i] = newPlatform;
			
			pScript = null;
			platform = null;
			newPlatform = null;
			
			yield return new WaitForSeconds(waitingSeconds);
		}
		levels.Add(platforms);
		enemies.Add(enemiesLevel);	
		gameManager.sortSprites();
 
	}
	
	/// <summary>
	/// Builds a level at once from the last pool prefab with no gap and no height change, so its
	/// platforms form one flat strip with no enemies or items.
	/// </summary>
	public void addFreemiumLevel(int level) {

		GameObject[] platforms = new GameObject[noOfPlatforms+1];
		GameObject[] enemiesLevel = new GameObject[noOfPlatforms+1];
		for(int i = 0; i <= noOfPlatforms; i++) {
			bool isEndPlatform = i == noOfPlatforms ? true : false;
			int platNo = platformPool.Count-1;
			GameObject platform = (GameObject)platformPool[platNo];
			GameObject newPlatform = (GameObject)Instantiate(platform, platform.transform.position, platform.transform.rotation);
			
			Vector3 lastPos = lastPlatform.transform.position;
			Vector3 lastScale = lastPlatform.transform.localScale;
			Vector3 newScale = newPlatform.transform.localScale;
			
			float posX = lastPos.x + lastScale.x/2f + newScale.x/2f ; 
			float posY = lastPlatform.transform.position.y;
			
			float posZ = lastPlatform.transform.position.z;
			
			newPlatform.transform.position = new Vector3(posX, posY, posZ); 
			
			Platform pScript = (Platform)newPlatform.AddComponent(typeof(Platform));
			pScript.decorate();

			if(isEndPlatform) {
				newPlatform.transform.GetChild(0).gameObject.AddComponent(typeof(LevelChanger));
			}
			
			lastPlatform = newPlatform;
			
			platforms[i] = newPlatform;
			
			pScript = null;
			platform = null;
			newPlatform = null;
		}
		levels.Add(platforms);
		enemies.Add(enemiesLevel);	
	}
	
	/// <summary>
	/// level is a position in levels. RemoveAt shifts every later level down by one index. Each
	/// platform takes about 0.2 seconds to remove.
	/// </summary>
	public override IEnumerator deleteLevel(int level) {
		GameObject[] platforms = (GameObject[])levels[level];
		
		foreach(GameObject pl in platforms) {
			Platform pp = (Platform)pl.GetComponent(typeof(Platform));
			pp.destroyDecoration();
			yield return new WaitForSeconds(0.1f);
			Destroy(pl);
			pp = null;
			yield return new WaitForSeconds(0.1f);
		}
		levels.RemoveAt(level);
		
		platforms = null;
	}
	
	public override void deleteAll() {
		
		deletePlatforms();
		repositionDecoration();
		
		// Resetting the chain head makes the next level start after the first platform, which
		// deletePlatforms leaves untouched.
		lastPlatform = firstPlatform;
		
	}
	
	/// <summary>
	/// Reads and removes index 0 as many times as the count taken before the loop, so the list ends
	/// empty.
	/// </summary>
	public void deletePlatforms() {

		int max = levels.Count;
		
		for(int i = 0; i < max; i++) {
			
			GameObject[] platforms = (GameObject[])levels[0];
			
			foreach(GameObject pl in platforms) {
				Platform pp = (Platform)pl.GetComponent(typeof(Platform));
				pp.destroyDecoration();
				Destroy(pl);
				pp = null;	
			}
			levels.RemoveAt(0);
			
			platforms = null;
		}
	}
	
	/// <summary>
	/// Relies on init having filled clouds and birds; before that the arrays hold nulls.
	/// </summary>
	public void repositionDecoration() {
		for(int i = 0; i < nClouds; i++) {
			GameObject cl = clouds[i];
			Cloud c = (Cloud)cl.GetComponent(typeof(Cloud));
			c.reposition();
			cl = null;
			c = null;
		}
		
		for(int i = 0; i < nBirds; i++) {
			GameObject bi = birds[i];
			Bird b = (Bird)bi.GetComponent(typeof(Bird));
			b.reposition();
			bi = null;
			b = null;
		}
	}
};
