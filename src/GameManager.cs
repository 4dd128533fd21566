/*
 * Runs a game session. Awake finds the other managers on named scene objects and enables the
 * tutorial while its preference is set. Start launches startGame, which hides the scene, sets up
 * the level and the pig, sets the Playing state, adds level 1, places bees and then reveals the
 * scene. Update handles the pig's death once per life, and continueWithLifeIn revives it. Other
 * scripts read the static GameState, and message receivers handle pause, resume and bee hits.
 */
using UnityEngine;
using System.Collections;

public class GameManager : MonoBehaviour {

	/// <summary>
	/// Set in Awake and cleared in OnDisable.
	/// </summary>
	public static GameManager Instance;			// Reference to the GameMAnager, set on awake
	public static State GameState;				// The actual state of the game.
	public static PigrushMode GameMode;
	
	public MainCharacter mainCharacter;                 // Easy access to element comms.
    public LevelManager levelManager;
    public ScoreManager scoreManager;
    public StatsManager statsManager;
    LinkedSpriteManager mySM;
	SoundManager soundManager;
    public BeesManager beesManager;
    public CameraScript cameraScript;
	public Tutorial tutorialScript;
	BaseGameUI gameUI;
	
	public int currentLevel;                    // Currently player level
	
	public bool stopCheckingDead = false;

    bool shouldSortSprites = false;
    
    /// <summary>
    /// Count of fire hats picked up; useSpecialType spends all of them at once.
    /// </summary>
    public int special1 = 0;                    // stock of specials
    public int special2 = 0;                    //   ''
    bool isInit = false;

	public int livesTotal;
	public int livesConsumed = 0;
	public bool willContinue = false;
	public GameObject poofParticlePrefab;
	
	public bool isTutorial;
	
	public static bool IsReplayingTutorial;
	
	private void Awake() {
		Instance = this;
		// A culling mask of 0 renders nothing until startGame sets it to -1 after loading.
		Camera.mainCamera.cullingMask = 0;
		
		GameObject manager = GameObject.Find("ManagerObject");
		mySM = (LinkedSpriteManager) manager.GetComponent(typeof(LinkedSpriteManager));
		mainCharacter = (MainCharacter) GameObject.Find("pig").GetComponent(typeof(MainCharacter));
		levelManager = (LevelManager) manager.GetComponent(typeof(LevelManager));
		scoreManager = (ScoreManager) manager.GetComponent(typeof(ScoreManager));
		soundManager = (SoundManager) manager.GetComponent(typeof(SoundManager));
		statsManager = (StatsManager) manager.GetComponent(typeof(StatsManager));
		beesManager = (BeesManager) manager.GetComponent(typeof(BeesManager));
		cameraScript = (CameraScript) GameObject.Find("MainCamera").GetComponent(typeof(CameraScript));
		
		
		// The preference defaults to 1, so the tutorial runs until gameOver stores 0 after a
		// non-tutorial game.
		if (PlayerPrefs.GetInt(Configuration.PrefsShowTutorial, 1) == 1) {
			isTutorial = true;
			tutorialScript = (Tutorial) manager.GetComponent(typeof(Tutorial));
			tutorialScript.enabled = true;
			tutorialScript.config(this.levelManager, this.beesManager);
		}
		
		gameUI = (BaseGameUI)manager.GetComponent(typeof(BaseGameUI));
	}
	
	private void OnDisable() {
		Instance = null;
		Destroy(gameObject);
	}
	
	private void Start()  {		
		StartCoroutine(startGame());
	}
	
    private void Update()  {
		// isInit stays false until startGame has set up the level, the pig and the UI, so death is
		// not checked before then.
		if(isInit) {
	        // stopCheckingDead latches so each death is handled once; continueWithLifeIn and
	        // startGame clear it.
	        if (mainCharacter.isDead && !this.stopCheckingDead) {
				this.stopCheckingDead = true;
				// A tutorial death restarts at once; otherwise the game only moves to the Continue
				// state.
				if (isTutorial) {
					gameUI.disableUI();
					gameUI.showLoading();
					StartCoroutine(((GameUI)gameUI).restartNow()); 
					GameState = State.GameOver;
				} else {
            		GameState = State.Continue;
				}
			}
			
			// Retries a sort that sortSprites could not run because no sprite manager was found.
			if (shouldSortSprites) {
				sortSprites();
				shouldSortSprites = false;
			}
		}
    }
	
	public IEnumerator startGame() {
		this.livesConsumed = 0;
		this.willContinue = false;
		this.updateLivesCount();
		
		mainCharacter.freeze();
		gameUI.showLoading();
		// Waiting a frame lets the loading screen show before setup runs.
		yield return new WaitForEndOfFrame();
		
		// BEGIN
		this.levelManager.init();
		this.mainCharacter.init();
				
		gameUI.Init();

		isInit = true;
		// RESET 
		GameState = State.Playing;			// set playing state, must be first.
		statsManager.startRecording();
		// END RESET
		
		currentLevel = 1;
		this.stopCheckingDead = false;
		mainCharacter.maxSpeed = currentLevel;
		
		// resetGame deletes all levels, so it must run before level 1 is added.
		resetGame();

		levelManager.addLevel(this.currentLevel, 0f);
	
		// BEES LOAD
        special1 = 0;                                           // reset. stock of specials
        special2 = 0;                                           //   ''
		// Bees are placed from the pig's x after a 0.1 s wait.
		StartCoroutine(beesManager.refreshBees(mainCharacter.transform.position.x, 0.1f));
		
		sortSprites();
		
		
		yield return new WaitForEndOfFrame();
		
		AndroidNativeInterface.HideAdCall();
		AndroidNativeInterface.CacheInterstitialCall();
		
		// A mask of -1 turns every layer back on.
		Camera.mainCamera.cullingMask = -1;	
		mainCharacter.defrost();
		gameUI.hideLoading();
		
		yield return new WaitForEndOfFrame();
		
		TapJoy.getInstance().checkPlayAgainAction();
	}
	
	public void updateLivesCount() {
		livesTotal = TapJoy.getInstance().totalHearts;
	}
	
    public void createNextLevel() {
        this.currentLevel++;
        mainCharacter.levelChanged(this.currentLevel);
		levelManager.addLevel(this.currentLevel, 0.2f);
		
		// Each new level repositions bees at once, with no delay.
		StartCoroutine(beesManager.refreshBees(mainCharacter.transform.position.x, 0f));
    }

    public void deleteLastLevel() {
		if (GameState == State.Playing) {
        	// This applies only from level 3 on. At level 2, 2 minus 3 is -1 and nothing is
        	// deleted; at level 3 the level at index 0 is deleted.
        	if((currentLevel-3) >= 0) {
				StartCoroutine(levelManager.deleteLevel(0));
			}
		}
	}
	
	public static void showFeedback() {
		// The device id replaces the {DEVICE_ID} placeholder in the configured address.
		string url = Configuration.WEBURL.Replace("{DEVICE_ID}",Configuration.DeviceId);
		Debug.Log("open url: "+url);
		Application.OpenURL(url);
	}
	
	public IEnumerator continueWithLifeIn(float time) {
		if (Configuration.isDevice()) {
			// Hearts are spent only on a device; livesConsumed counts the life before the wait
			// starts.
			TapJoy.getInstance().heartsSpend( 1);
		}
		livesConsumed++;
		yield return new WaitForSeconds(time);
		// After the wait the pig revives, death checking resumes and livesUsed counts the revival.
		mainCharacter.backToLife();
		GameState = State.Playing;		
		stopCheckingDead = false;
		statsManager.livesUsed++;
		willContinue = false;
	}
	/////////////////////
	// BROADCAST receivers
	//////////////////////
	
	
	// Broadcast when pause/resume buttons are hit.
	private void OnPauseGameButton() {
		if (GameState == State.Playing){
			GameState = State.Pause;
			// A time scale of 0 stops scaled time, so Time.time and WaitForSeconds coroutines halt
			// until the game resumes.
			Time.timeScale = 0;
			SoundManager.Instance.pauseMusic(true);
		}
	}
	
	// Broadcast when pause/resume buttons are hit.
	private void OnUnpauseGameButton(State state) {
		// Resumes into the passed state, and only from Pause.
		if (GameState == State.Pause) {
			GameState = state;
			Time.timeScale = 1;
			SoundManager.Instance.pauseMusic(false);
		}
	}
	
	//Increment bees bumped to the counter
	private void OnBeeHit() {
		statsManager.beesHit++;
		// Reads the cluster multiplier without advancing it; it is 3 after two consecutive
		// clustered point reads and 5 after four.
		if (BeesManager.clusterMultiplier == 3)
			statsManager.unlockAchievement(StatsManager.ACH_BuzzOff);
		if (BeesManager.clusterMultiplier == 5)
			statsManager.unlockAchievement(StatsManager.ACH_Honeycomb);
	}
	
	///////////////////
	// Helpers
	///////////////////
	
	// Reset the starting initial position of objects
	private void resetGame() {
		mainCharacter.resetAll();
		levelManager.deleteAll();
	}
	
	// When finish play from beggining (restart)
	public void loadingState() {
		GameState = State.Loading;
	}
	
	// GameOver state
	public void gameOver() {
		GameState = State.GameOver;
		// Recording started in startGame stops here, before achievements are checked against the
		// final stats.
		statsManager.stopRecording();
        checkUnlockAchievements();
		
		// After a tutorial game the tutorial preference is left as it is and no ads are shown.
		if(!isTutorial) {
			PlayerPrefs.SetInt(Configuration.PrefsShowTutorial, 0);
			IsReplayingTutorial = false;
			AndroidNativeInterface.ShowAdCall();
			AndroidNativeInterface.ShowInterstitialCall();
		}
	}
	
    public void sortSprites() {
        if(mySM != null)
            mySM.SortDrawingOrder();
        else {
            // With no sprite manager, the flag makes Update retry the sort.
            shouldSortSprites = true;
        }
    }
    
    public void addSpecialItem(SpecialItemType type) {
		// A big pig ignores every item except hearts, and a pig that can already fly only counts
		// extra wings.
		if(mainCharacter.isBigPig && type != SpecialItemType.Heart) return;
		if(mainCharacter.canFly && type == SpecialItemType.Wings) {
			statsManager.wingsCollected++;
			return;
		}
		
        switch (type) {
            case SpecialItemType.Antifire:
                special1 += 1;
				mainCharacter.updateSpriteAnim(MainCharacter.JumpAF);
				statsManager.fireHatsCollected++;
				SendMessage("OnPickPowerUp",SendMessageOptions.DontRequireReceiver);
                break;
            
			case SpecialItemType.Wings:
				// The pig stays frozen while the camera orbits 360 degrees over 1.5 s; the finish
				// callback defrosts it.
				mainCharacter.freeze();
				mainCharacter.makeItFlyFor(20f);
				cameraScript.makeSpecial(SpecialEffect.OrbitOnce, 360, 1.5f, delegate {mainCharacter.defrost();});
				statsManager.wingsCollected++;
				SendMessage("OnPickPowerUp",SendMessageOptions.DontRequireReceiver);
				break;
			case SpecialItemType.FatPig:
				mainCharacter.freeze();
				mainCharacter.makeItGiant();
				SendMessage("OnFatPig",SendMessageOptions.DontRequireReceiver);
				cameraScript.makeSpecial(SpecialEffect.OrbitOnce, 360, 1f, delegate {mainCharacter.defrost();});
				statsManager.bigPig++;
				break;
			
			case SpecialItemType.Heart:
				// Hearts are awarded only on a device; the total is then read again.
				if(Configuration.isDevice()) TapJoy.getInstance().heartsAward(1);
				this.updateLivesCount();
				statsManager.livesCollected++;
				SendMessage("OnPickCoin",SendMessageOptions.DontRequireReceiver);
				break;
            
			default:
                break;
        }
    }
    
    public bool useSpecialType(SpecialItemType type) {
        switch (type) {
            case SpecialItemType.Antifire:
				// A big pig counts as fire-proof without spending a hat; otherwise the whole stock
				// is spent, not just one.
				if(mainCharacter.isBigPig) return true;
                if (special1 > 0) {
                    special1 = 0;
					statsManager.fireHatsUsed++;
					// Equality unlocks the achievement on exactly the third use.
					if (statsManager.fireHatsUsed == 3) {
						statsManager.unlockAchievement(StatsManager.ACH_NoRoastPigTonight);
					}
                    return true;
                }
                break;
            default:
                break;
		}
        return false;
    }
	
	public bool hasSpecialType(SpecialItemType type) {
        switch (type) {	
            case SpecialItemType.Antifire:
                if (special1 > 0) {
                    return true;
                }
                break;
            default:
                break;
        }
        return false;
    }
    
	public Transform mainCameraTransform {
		get {
			return cameraScript.camera;
		}
	}
	
    private void checkUnlockAchievements() {
		Debugger.Log("checking for achievements");
        // The thresholds are independent, so one score can unlock several achievements; 60000 with
        // no hats used unlocks both Porker and Fireproof.
        if (ScoreManager.Instance.currentScore < 780) {
            statsManager.unlockAchievement(StatsManager.ACH_Underachiever);
        }
        if (ScoreManager.Instance.currentScore >= 50000) {
            statsManager.unlockAchievement(StatsManager.ACH_Porker);
        }
        if (ScoreManager.Instance.currentScore >= 250000) {
            statsManager.unlockAchievement(StatsManager.ACH_WhenPigsFly);
        }
        if (ScoreManager.Instance.currentScore >= 500000) {
            statsManager.unlockAchievement(StatsManager.ACH_BringHomeTheBacon);
        }
        if (ScoreManager.Instance.currentScore >= 50000 && statsManager.fireHatsUsed == 0) {
            statsManager.unlockAchievement(StatsManager.ACH_Fireproof);
        }
        if (statsManager.bigPig >= 1) {
            statsManager.unlockAchievement(StatsManager.ACH_PigPower);
        }
        if (statsManager.bigPig >= 3) {
            statsManager.unlockAchievement(StatsManager.ACH_PigOut);
        }
        if (mainCharacter.isBigPig) {
            statsManager.unlockAchievement(StatsManager.ACH_TheBiggerTheyAreTheHarderTheyFall);
        }
        if (currentLevel >= 15) {
            statsManager.unlockAchievement(StatsManager.ACH_Spiderpig);
        }
		Configuration.UpdateUnlockedThemes();
    }
}
