/*
 * After a delay, places up to eight bees ahead of the pig, walking entries in ascending score.
 * Scores come from the loaded leaderboard, from local scores, or from both. When the leaderboard
 * has loaded, localExternalSwitch flips after each non-player entry, so entries alternate between
 * local-score substitution and leaderboard-only use. An entry becomes a bee only if it is more
 * than 800 and less than 7000 points ahead of the pig and more than 100 above the last placed bee.
 * New beeStack slots create a bee. An existing slot is moved unless its bee's score is not more
 * than 800 from the pig's, which ends the pass.
 */
using System.Collections;
using UnityEngine;
using System.Collections.Generic;

public class BeesManagerNormal : BeesManager
{
	public override IEnumerator refreshBees(float currentPos, float wait) {
		yield return new WaitForSeconds(wait);
		
		if(!disableBees) {
			ArrayList localScores = Configuration.localScores;
			localScores.Sort(new ScoreComparerAsc());
			
			//initial
			if(BeesManager.Bees == null){
				// With no leaderboard yet, the local scores stand in for it. beesLoaded is still
				// false, so the leaderboard-only branch runs.
				BeesManager.Bees = localScores;
			}
			
			int currentPigScore = ScoreManager.PositionToScore(currentPos);
			int lastBeeScore = 0;
			int beeCounter = 0;
			float beeYGap = 3.5f;
			foreach (Hashtable beeHash in BeesManager.Bees)
			{
				int beeScore = int.Parse(beeHash["score"].ToString());
				string beeName = beeHash["name"].ToString();
				
				if(beeName == "player") {
					// do nothing
				}
				else {
					// In local mode the leaderboard entry is replaced by the first local score
					// lower than it that no bee already shows and that is still far enough ahead
					// of the pig to be placed.
					if(!localExternalSwitch && BeesManager.beesLoaded) {
						// normal comparison between scores
						foreach (Hashtable localHash in localScores)
						{
							int localScore = int.Parse(localHash["score"].ToString());
							string localName = localHash["name"].ToString();
							
							// Example: the pig is at 1000, the leaderboard entry is 5000 and the
							// local scores are 900, 1500 and 3000. 900 and 1500 are skipped as not
							// more than 800 ahead, so 3000 is used.
							if(beeExist(localScore) || localScore - currentPigScore <= minDistanceFromPig){
								continue;
							}
							
							if(localScore < beeScore) {
								beeScore = localScore;
								beeName = localName;
								break;
							}							
						}
					}
					else { //POST: localExternalSwitch true: use exclusively the leaderboard
						if(beeExist(beeScore))
						{
							// Skipping here also skips the toggle below, so the next entry also
							// uses the leaderboard only.
							continue;
						}
					}
						
					if( beeScore > currentPigScore && 
						beeScore - currentPigScore < maxDistanceFromCurrent && 
						beeScore - currentPigScore > minDistanceFromPig &&
						beeScore - lastBeeScore > minDistanceBetweenBees
					) {
						Vector3 beePos = new Vector3(
							ScoreManager.ScoreToPosition(beeScore), 
							LevelManager.CurrentPlatformLevely + beeYGap,
							0
						);
						
						if(beeName.Length > maxNameCharacter)
							beeName = beeName.Substring(0,maxNameCharacter);
						
						Bee bee;
						if(beeStack.Count < beeCounter + 1)
						{
							bee = new Bee(spriteManager);
							bee.configure(beePos);
							bee.setName(beeName);

							beeStack.Add(bee);
						}
						else {
							bool valid = false;
							bee = (Bee)beeStack[beeCounter];
							if(Mathf.Abs(currentPigScore - bee.score) > minDistanceFromPig)
							{
								valid = true;
							}
												
							if(valid)
							{
								bee.setName(beeName);
								bee.setPosition(beePos);
							}
							else { 
								break;
							}
						}
						bee.score = beeScore;
						
						lastBeeScore = beeScore;
						beeCounter++;
						beeYGap+=0.4f;
					}
					
					localExternalSwitch = (!localExternalSwitch);
					
					if(beeCounter >= maxNumberBees)
						break;
				}
			}
		}
	}
	
	private bool beeExist(int score) {
		foreach (Bee b in beeStack)
		{
			if(b.score == score)
				return true;
		}
		return false;
	}
	
}
