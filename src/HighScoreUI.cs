/*
 * Shows a high-score screen with a local and a world bottom tab. The local tab has scores and
 * stats sub-tabs, and the world tab has daily, weekly and all-time sub-tabs. Start takes the
 * stored local score and stat lists. The world lists stay null until their sub-tab is first drawn;
 * at that point renderScoresWorld starts a coroutine that requests the list and stores the result
 * in the matching field. Each OnGUI pass goes from renderBottomTab to one top-tab renderer and
 * then to one list renderer. Touch drags set a target offset, toY, and Update eases the shared
 * scroll position toward it. Every tab switch resets that scroll state.
 */
using UnityEngine;
using System.Collections;

public class HighScoreUI : BaseUI
{
	internal Texture bg_hscore,bt_menu;
	internal Texture bt_leaderboard;
	internal Texture txr_singlePlayer, txr_multiplayer, txr_cumulative;
	internal Texture LocalTab1;
	internal Texture LocalTab2;
	internal Texture BottomTab1;
	internal Texture BottomTab2;
	internal Texture WorldTab1;
	internal Texture WorldTab2;
	internal Texture WorldTab3;
	internal Texture bt_papaya;

	/// <summary>
	/// Position passed into whichever scroll view is drawn; updateScrollView writes it and
	/// resetScrollPosition zeroes it.
	/// </summary>
	private Vector2 scrollPos = new Vector2(0,0);
	/// <summary>
	/// Position returned by GUI.BeginScrollView in the last drawn list, already clamped to the
	/// content; easing and row culling both start from it.
	/// </summary>
	private Vector2 hsScrollPos;
	/// <summary>
	/// While true, Update moves scrollPos a step toward toY on each frame.
	/// </summary>
	private bool scrolling;
	private Vector2 lastLevelScrollPos;
	/// <summary>
	/// Starts false, so the first Update begins one eased scroll toward lastLevelScrollPos.y and
	/// never does so again.
	/// </summary>
	private bool isScrollPosLastLevel;
	private float fromY;
	private float toY;
	
	private GUIStyle normalWhite;
	private GUIStyle normalBlack;
	private GUIStyle rightBlack;
	private GUIStyle bigCenterBlack;
	
	/// <summary>
	/// Each item is a Hashtable read by "name" and "score" keys.
	/// </summary>
	private ArrayList localScores = null;
	private ArrayList localStats = null;
	
	/// <summary>
	/// A null list is what makes renderScoresWorld start a request for that tab.
	/// </summary>
	private ArrayList worldDaily = null;
	private ArrayList worldWeekly = null;
	private ArrayList worldAlltime = null;
	
	/// <summary>
	/// Set just before a request starts and never cleared in this class, so each world list is
	/// requested at most once per instance.
	/// </summary>
	private bool dailyRequested = false;
	private bool weeklyRequested = false;
	private bool alltimeRequested = false;
	
	/// <summary>
	/// Each texture is loaded from Resources under uiAssetsPath; the tab images' width and height
	/// are read later when the tabs are drawn.
	/// </summary>
	public override void LoadTextures()
	{
		base.LoadTextures();
		bg_hscore = (Texture)Resources.Load(uiAssetsPath + "/bg_hscore");
		bt_menu = (Texture)Resources.Load(uiAssetsPath + "/bt_menu");
		bt_leaderboard = (Texture)Resources.Load(uiAssetsPath + "/score-leaderboard-bt");
		txr_singlePlayer = (Texture)Resources.Load(uiAssetsPath + "/txr_bt_singleplayer");
		txr_multiplayer = (Texture)Resources.Load(uiAssetsPath + "/txr_bt_multiplayer");
		txr_cumulative = (Texture)Resources.Load(uiAssetsPath + "/txr_bt_cumulative_score");
		LocalTab1 = (Texture)Resources.Load(uiAssetsPath + "/scoreLocalTab1");
		LocalTab2 = (Texture)Resources.Load(uiAssetsPath + "/scoreLocalTab2");
		BottomTab1 = (Texture)Resources.Load(uiAssetsPath + "/scoresBottomTab1");
		BottomTab2 = (Texture)Resources.Load(uiAssetsPath + "/scoresBottomTab2");
		WorldTab1 = (Texture)Resources.Load(uiAssetsPath + "/scoresWorldTab1");	
		WorldTab2 = (Texture)Resources.Load(uiAssetsPath + "/scoresWorldTab2");
		WorldTab3 = (Texture)Resources.Load(uiAssetsPath + "/scoresWorldTab3");
		bt_papaya = (Texture)Resources.Load(uiAssetsPath + "/bt_papaya");		
	}
	
	/// <summary>
	/// Builds the four label styles used by the list rows, all with the base class font19.
	/// </summary>
	public override void Awake()
	{
		base.Awake();
		
		normalWhite = Configuration.style_whiteNormal();
		normalWhite.font = font19;
		normalBlack = Configuration.style_blackNormal();
		normalBlack.font = font19;
		bigCenterBlack = Configuration.style_blackCentered();
		bigCenterBlack.font = font19;
		rightBlack = Configuration.style_blackRight();
		rightBlack.font = font19;
	}
	
	private void Start()
	{
		AndroidNativeInterface.HideAdCall();
		
		// The flag cache gets a fresh Hashtable before any world list draws its flags.
		AssetManager.LoadedFlags = new System.Collections.Hashtable();
		
		localScores = Configuration.localScores;
		// ArrayList.Sort works in place, so the list held by Configuration is reordered too.
		localScores.Sort(new ScoreComparerDesc());
			
		localStats = Configuration.localStats;
	}
	
	private void FixedUpdate()
	{
		// Touches are read here rather than in Update; a touch that begins does nothing, and only
		// moves and ends change the scroll target.
		foreach (Touch evt in Input.touches) {
			if (evt.phase == TouchPhase.Began) {
				touchBegin(evt);
			} else if (evt.phase == TouchPhase.Moved) {
				touchMove(evt);
			} else if (evt.phase == TouchPhase.Ended || evt.phase == TouchPhase.Canceled) {
				touchEnd(evt);
			}	
        }	
	}
	
	private void Update()
	{
		if(scrolling)
		{
			updateScrollView();
		}
		
		if(!isScrollPosLastLevel)
		{
			isScrollPosLastLevel = true;
			toY = lastLevelScrollPos.y;
			scrolling = true;
		}
		
		// GetKeyDown is true only in the frame of the press, so the main menu load is requested
		// once.
		if(Input.GetKeyDown(KeyCode.Escape))
		{
			disableUI();
			showLoading();
			
			Debugger.Log("Loading main menu");
			ViewManager.getInstance().LoadMainMenu();
		}
	}
	
	
	private void touchBegin(Touch evt)
	{
	}
	
	private void touchMove(Touch evt)
	{
		// Target is the current offset plus the drag delta, scaled by sqrt(5 + deltaTime). For
		// example, a 10 px move with deltaTime 0.02 gives a factor of about 2.24, so toY ends up
		// about 22.4 past the current offset.
		toY = hsScrollPos.y + evt.deltaPosition.y *
		Mathf.Sqrt(5+evt.deltaTime);
		scrolling = true;
	}
	
	private void touchEnd(Touch evt)
	{
		// Only the target is updated here; the easing continues only if a move has already set
		// scrolling.
		toY = hsScrollPos.y + evt.deltaPosition.y *
		Mathf.Sqrt(5+evt.deltaTime);
	}
	
	private float calcScrollYEndPosition(Touch evt)
	{
		return hsScrollPos.y + evt.deltaPosition.y *
		Mathf.Sqrt(5+evt.deltaTime);
	}
	
	
	private void updateScrollView()
	{
		fromY = hsScrollPos.y;
		// Lerp factor is Time.deltaTime * 5. At 60 fps that is about 0.083, so each frame covers
		// roughly 8% of the remaining gap. The easing stops only when the new position exactly
		// equals the one the scroll view last returned, as happens at a clamped edge.
		scrollPos = new Vector2(0,Mathf.Lerp(fromY, toY, Time.deltaTime * 5));
		if(hsScrollPos.Equals(scrollPos))
		{
			scrolling = false;
		}
	}

	/// <summary>
	/// Blocks the UI and shows loading, waits 0.1 s, then asks for the daily list. On success the
	/// list is stored and drawn on the next pass. On failure an alert is shown and the list stays
	/// null.
	/// </summary>
	private IEnumerator getWorldDaily()
	{
		disableUI();
		showLoading();
		
		//little bit delay until loading gone
		yield return new WaitForSeconds(.1f);

		new HighScoreService (HighScoreService.GlobalScoreType.daily).Request (
			delegate(ArrayList result)
			{
				worldDaily = result;
							
				enableUI();
				hideLoading();
			}
			,
			delegate(string message)
			{
				enableUI();
				hideLoading();
				showAlert(message);
			}
		);
	}
	
	/// <summary>
	/// Same flow as getWorldDaily, but fills worldWeekly.
	/// </summary>
	private IEnumerator getWorldWeekly()
	{
		disableUI();
		showLoading();
		
		//little bit delay until loading gone
		yield return new WaitForSeconds(.1f);
		
		new HighScoreService (HighScoreService.GlobalScoreType.weekly).Request (
			delegate(ArrayList result)
			{
				worldWeekly = result;
				
				enableUI();
				hideLoading();
			}
			,
			delegate(string message)
			{
				enableUI();
				hideLoading();
				showAlert(message);
			}
		);	
	}
	
	/// <summary>
	/// Same flow as getWorldDaily, but fills worldAlltime.
	/// </summary>
	private IEnumerator getWorldAlltime()
	{		
		disableUI();
		showLoading();
		
		//little bit delay until loading gone
		yield return new WaitForSeconds(.1f);
		
		new HighScoreService (HighScoreService.GlobalScoreType.alltime).Request (
			delegate(ArrayList result)
			{
				worldAlltime = result;
				
				enableUI();
				hideLoading();
			}
			,
			delegate(string message)
			{
				enableUI();
				hideLoading();
				showAlert(message);
			}
		);	
	}
	
	public enum BottomTabSelection
	{
		local, 
		world
	}

	public enum LocalTabSelection
	{
		scores, 
		stats
	}

	public enum WorldTabSelection
	{
		daily, 
		weekly,
		alltime
	}
	
	private BottomTabSelection bottomTabSelection;
	private LocalTabSelection localTabSelection;
	private WorldTabSelection worldTabSelection;
	
	/// <summary>
	/// Lets renderScoresWorld start whichever fetch coroutine belongs to the current world sub-tab
	/// without knowing which list it fills.
	/// </summary>
	private delegate IEnumerator RequestScoreDelegate();
	
	public override void OnGUI()
	{				
		GUI.skin = guiSkin;
		// The background fills the real screen before BeginUIResizing, and everything after that
		// is laid out in 480x320 design coordinates.
		GUI.DrawTexture(new Rect(0, 0, Screen.width, Screen.height), backgroundTexture, ScaleMode.ScaleAndCrop);		
		BeginUIResizing();
		
		GUI.Box(new Rect(0,0,480,320), bg_hscore);
		
		// The tab contents are drawn before the back button, so the button sits on top of them.
		renderBottomTab();
		
		//back
		if(GUI.Button(new Rect(5,5, 81, 42), bt_menu))
		{
			UIClickManaged(delegate()
			{
				disableUI();
				showLoading();
				
				Debugger.Log("Loading main menu");
				ViewManager.getInstance().LoadMainMenu();
			});
		}
		
		EndUIResizing();
		base.OnGUI();
	}
	
	void renderBottomTab()
	{
		Texture activeBottomTab;
		
		// The list is drawn first and the tab image after it, so the image box covers whatever
		// rows scroll beneath its area.
		switch (bottomTabSelection)
		{
			case BottomTabSelection.local:
				{
					activeBottomTab = BottomTab1;
					renderLocalTopTab();
					break;
				}
			case BottomTabSelection.world:
				{
					activeBottomTab = BottomTab2;
					renderWorldTopTab();
					break;
				}
			// Reached only when the field holds a value outside the enum.
			default: throw new System.Exception("no case for bottom tab selection");
		}
		
		GUI.Box(new Rect(0, 229, activeBottomTab.width, activeBottomTab.height), activeBottomTab);
		
		// Tab buttons have no content; they are invisible hit areas over the painted tab image.
		// Each one resets scrolling before it switches, so the new list opens at the top.
		if (GUI.Button(new Rect(375, 240, 96, 32), string.Empty))
		{
			UIClickManaged(delegate()
			{
				resetScrollPosition();
				
				bottomTabSelection = BottomTabSelection.local;
			});
		}
		
		if (GUI.Button(new Rect(375, 280, 96, 32), string.Empty))
		{
			UIClickManaged(delegate()
			{
				resetScrollPosition();

				bottomTabSelection = BottomTabSelection.world;
			});
		}
	}

	void renderLocalTopTab()
	{
		Texture activeLocalTab;

		// Same layering as the bottom tab, with the top tab image drawn at y 47 over the list.
		switch (localTabSelection)
		{
			case LocalTabSelection.scores:
			{
					activeLocalTab = LocalTab1;
					renderScoresLocal();
					break;
			}
			case LocalTabSelection.stats:
			{
					activeLocalTab = LocalTab2;
					renderStats();
					break;
				}
			default: throw new System.Exception("no case for local tab selection");
		}
		
		GUI.Box(new Rect(0, 47, activeLocalTab.width, activeLocalTab.height), activeLocalTab);

		if (GUI.Button(new Rect(71, 51, 88, 28), string.Empty))
		{
			UIClickManaged(delegate()
			{
				resetScrollPosition();

				localTabSelection = LocalTabSelection.scores;
			});
		}
		
		if (GUI.Button(new Rect(160, 51, 88, 28), string.Empty))
		{
			UIClickManaged(delegate()
			{
				resetScrollPosition();
				
				localTabSelection = LocalTabSelection.stats;
			});
		}
	}
	
	void renderWorldTopTab()
	{
		Texture activeWorldTab;
		
		// Each case passes its own list, request flag and fetch coroutine; the flag goes by ref so
		// the request marks the real field.
		switch (worldTabSelection)
		{
			case WorldTabSelection.daily:
			{
					activeWorldTab = WorldTab1;
					renderScoresWorld(worldDaily,ref dailyRequested, new RequestScoreDelegate(getWorldDaily));
					break;
				}
			case WorldTabSelection.weekly:
			{
					activeWorldTab = WorldTab2;
					renderScoresWorld(worldWeekly, ref weeklyRequested, new RequestScoreDelegate(getWorldWeekly));
					break;
				}
			case WorldTabSelection.alltime:
			{
					activeWorldTab = WorldTab3;
					renderScoresWorld(worldAlltime, ref alltimeRequested, new RequestScoreDelegate(getWorldAlltime));
					break;
				}
			default: throw new System.Exception("no case for world tab selection");
		}
		
		GUI.Box(new Rect(0, 47, activeWorldTab.width, activeWorldTab.height), activeWorldTab);

		if (GUI.Button(new Rect(71, 51, 88, 28), string.Empty))
		{
			UIClickManaged(delegate()
			{
				resetScrollPosition();

				worldTabSelection = WorldTabSelection.daily;
			});
		}
		
		if (GUI.Button(new Rect(160, 51, 88, 28), string.Empty))
		{
			UIClickManaged(delegate()
			{
				resetScrollPosition();

				worldTabSelection = WorldTabSelection.weekly;
			});
		}
		
		if (GUI.Button(new Rect(238, 51, 88, 28), string.Empty))
		{
			UIClickManaged(delegate()
			{
				resetScrollPosition();

				worldTabSelection = WorldTabSelection.alltime;
			});
		}
	}
	
	/// <summary>
	/// Draws at most 10 rows, starting one row above the first visible row. For example, with an
	/// offset of 130 and a row height of 25, floor gives 5, which becomes 4, so rows 4 to 13 are
	/// drawn at y 100 to 325 inside content that is Count * 25 tall. With an empty list, nothing is
	/// drawn.
	/// </summary>
	void renderScoresLocal()
	{
		if (localScores != null) 
		{
			float startX = 5;
			float rowHeight = 25;
			
			float posY = 0;
			int rowCount = localScores.Count;
			
			hsScrollPos = GUI.BeginScrollView(new Rect(80, 88, 340, 190), 
				scrollPos, 
				new Rect(0, 0, 320, rowCount * rowHeight)); 
			
			int fromRow =  Mathf.FloorToInt(hsScrollPos.y/rowHeight);
			
			fromRow = (fromRow>=0)?fromRow:0;
			fromRow = (fromRow>0)?fromRow-1:0;
			
			int toRow = fromRow + 10;
			toRow = (rowCount > toRow)?toRow:rowCount;
			for (int c=fromRow;c<toRow;c++)
			{
				Hashtable item = (Hashtable)localScores[c];
				
				posY = rowHeight * c;
				
				GUI.Label(new Rect(startX, posY, 200, 25), ((c+1) + ". " + item["name"]), normalBlack);
				
				// Score text goes through int.Parse, so a non-integer value throws a
				// FormatException.
				GUI.Label(new Rect(startX + 210, posY, 80, 25), Configuration.formatScore(int.Parse(item["score"].ToString())), normalWhite);
			}	
			GUI.EndScrollView(); 
		}
	}
	
	/// <summary>
	/// With a null list, the first call marks the request and starts the coroutine; later calls
	/// draw nothing until the result arrives.
	/// </summary>
	void renderScoresWorld(ArrayList scores, ref bool isRequested, RequestScoreDelegate requestScore)
	{
		if (scores != null) 
		{
			float startX = 0;
			float rowHeight = 25;
			
			float posY = 0;
			int rowCount = scores.Count;
			
			
			hsScrollPos = GUI.BeginScrollView(new Rect(80, 88, 340, 190), 
				scrollPos, 
				new Rect(0, 0, 320, rowCount * rowHeight)); 
			
			int fromRow =  Mathf.FloorToInt(hsScrollPos.y/rowHeight);
			
			fromRow = (fromRow>=0)?fromRow:0;
			// Same culling as renderScoresLocal: one row above the first visible row, with at most
			// 10 rows drawn.
			fromRow = (fromRow>0)?fromRow-1:0;
			
			int toRow = fromRow + 10;
			toRow = (rowCount > toRow)?toRow:rowCount;
			
			for (int c=fromRow;c<toRow;c++)
			{
				Hashtable item = (Hashtable)scores[c];
				posY = rowHeight * c;
				
				string ranking = (c+1).ToString();
				
				GUI.Label(new Rect(startX, posY, 27, 25), ranking + ".", rightBlack);
				// Flag is drawn half its own height below the row top, beside the rank, and the
				// flag texture is looked up by the item's country text.
				GUI.Box(new Rect(startX + 30, posY + AssetManager.flagSize.y / 2, AssetManager.flagSize.x, AssetManager.flagSize.y), AssetManager.GetFlag(item["country"].ToString()));
				GUI.Label(new Rect(startX + 50, posY, 200, 25), item["name"].ToString(), normalBlack);
				GUI.Label(new Rect(startX + 237, posY, 90, 25), Configuration.formatScore(int.Parse(item["score"].ToString())), normalWhite);
			}	
			GUI.EndScrollView(); 
		}
		else if (!isRequested)
		{
			isRequested = true;
			StartCoroutine(requestScore());
		}
	}
	
	/// <summary>
	/// Rows use "name", "value" and "unit". Culling is the same as in the score lists.
	/// </summary>
	void renderStats()
	{
		if (localStats != null) 
		{
			float startX = 5;
			float rowHeight = 25;
			
			float posY = 0;
			int rowCount = localStats.Count;
			
			hsScrollPos = GUI.BeginScrollView(new Rect(80, 88, 340, 190), 
				scrollPos, 
				new Rect(0, 0, 320, rowCount * rowHeight)); 
			
			
			
			int fromRow =  Mathf.FloorToInt(hsScrollPos.y/rowHeight);
			
			fromRow = (fromRow>=0)?fromRow:0;			
			fromRow = (fromRow>0)?fromRow-1:0;
			
			int toRow = fromRow + 10;
			toRow = (rowCount > toRow)?toRow:rowCount;
			
			for (int c=fromRow;c<toRow;c++)
			{
				Hashtable item = (Hashtable)localStats[c];
				
				posY = rowHeight * c;
				
				GUI.Label(new Rect(startX, posY, 180, 25), item["name"].ToString(), normalBlack);
				
				string valueText = string.Empty;
				string unitVal = item["unit"].ToString();
				
				// The "hms" unit is shown as days, hours, minutes and seconds. For example, 93784
				// seconds splits into 86400 + 7200 + 180 + 4 and becomes "1d 02h 03m 04s".
				if (unitVal == "hms")
				{
					long asSec = long.Parse(item["value"].ToString());
					
					System.TimeSpan t = System.TimeSpan.FromSeconds( asSec );
					
					valueText = string.Format("{0:D1}d {1:D2}h {2:D2}m {3:D2}s", t.Days, t.Hours, t.Minutes, t.Seconds );
				}
				else
				{
					// Any other unit is appended after the raw value with a space.
					valueText = item["value"].ToString() + " " + unitVal;
				}
				
				GUI.Label(new Rect(startX + 170, posY, 140, 25), valueText, normalWhite);
			}	
			GUI.EndScrollView(); 
		}		
	}
	
	/// <summary>
	/// Stops easing and zeroes both positions; toY is left as it is, but it is unused until the
	/// next drag sets scrolling.
	/// </summary>
	void resetScrollPosition()
	{
		scrolling = false; 
		hsScrollPos = new Vector2(0,0);
		scrollPos = new Vector2(0,0);
	}
	
	/// <summary>
	/// Restores the UI after loading was shown; the message argument is ignored.
	/// </summary>
	public void userCancel(string msg)
	{
		hideLoading();
		enableUI();
	}
}
