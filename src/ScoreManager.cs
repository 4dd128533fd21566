/*
 * Tracks the run's score and timer. While the game state is Playing, Update sets the score from
 * the target's x position plus bonus points, easing newly added bonuses in over several frames.
 * Timing uses wall-clock DateTime marks that startScore, stopScore, pause, resume and reset move.
 * The elapsed getters measure up to now while running, or up to the stop mark otherwise. Awake
 * publishes the instance through a static field.
 */
using UnityEngine;
using System.Collections;
using System;

public class ScoreManager : MonoBehaviour {
   
	public static ScoreManager Instance;

	
	private GameManager gameManager;
	
	private DateTime startTime;
 	private DateTime stopTime;
	/// <summary>
	/// Decides whether the elapsed getters measure up to now or up to stopTime.
	/// </summary>
	private bool running = false;
	
	private int _currentScore;
	private int _bestScore;
	
	public Transform target;
	
	
	private WWW submitScoreService;
	private WWW getScoreService;
	private float serviceTimeout;
	
	private int specialPoints;
	
	private bool addingSpecialPoints;
	private float specialPointsToAdd;
	private float specialPointsFrom;
	private float specialPointsTo;
	private float lerpProgress = .1f;
	
	public static ArrayList scores;
	 
	
	// Use this for initialization
	void Awake () {
		Instance = this;
		
	}
	
	void Start () {
		gameManager = (GameManager)GameObject.Find("ManagerObject").GetComponent(typeof(GameManager));
	}
	
	// Update is called once per frame
	void Update () {
		if(GameManager.GameState == State.Playing) {
			currentScore = PositionToScore(target.position.x) + specialPoints;
			
			if(addingSpecialPoints) {
				// Animates toward the target as lerpProgress grows by 0.02 per frame from 0.1,
				// reaching it after about 45 frames, then snaps to the exact total.
				specialPoints = Mathf.RoundToInt(Mathf.Lerp(specialPointsFrom, specialPointsTo, lerpProgress));
				lerpProgress += 0.02f;
				if(specialPoints >= specialPointsTo) {
					specialPoints = Mathf.RoundToInt(specialPointsTo);
					addingSpecialPoints = false;
				}
			}
		}
	}
	
	
	/// <summary>
	/// Ten points per 0.1 unit. Example: x = 3.47 gives floor(34.7) = 34, so 340 points; x = -0.05
	/// gives -10, which the currentScore getter clamps to 0.
	/// </summary>
	public static int PositionToScore(float pos) {
		return (int)Math.Floor(pos*10)*10;		
	}
	
	/// <summary>
	/// Inverts PositionToScore only up to its truncation: 340 maps back to 3.4, not 3.47.
	/// </summary>
	public static float ScoreToPosition(int score) {
		return score/100f;
	}
	
	public void startScore() {
		startTime = DateTime.Now;
		running = true;
	}
	
	public void stopScore() {
		stopTime = DateTime.Now;
		running = false;	
	}
	
	public void pause() {
		stopScore();
	}
	
	public void resume() {
		// Moves the start mark later by the paused span, so a 5-second pause adds nothing to the
		// elapsed time.
		startTime = startTime.Add(DateTime.Now - stopTime);
		running = true;
	}
	
	/// <summary>
	/// Setting both marks to now makes the elapsed time read zero while stopped; running is left as
	/// it was.
	/// </summary>
	public void reset() {
		startTime = stopTime = DateTime.Now;
		specialPoints = 0;
	}
	
	public void addSpecialPoints(int value) {
		specialPointsFrom = specialPoints;
		// While an animation is under way, the new value is added to its pending target, so
		// bonuses accumulate. Example: animating toward 600 and adding 500 gives a target of 1100.
		specialPointsTo = (addingSpecialPoints ? specialPointsTo : specialPoints) + value;
		lerpProgress = 0.1f;
		addingSpecialPoints = true;
	}
	
	public double getElapsedTime() {
		TimeSpan result;

	    if(running){
    	    result = DateTime.Now - startTime;
    	}else{
        	result = stopTime - startTime;
	    }
 		return result.TotalMilliseconds;
	}
	
	public double getElapsedTimeSecs() {
		TimeSpan result;
	   
		if(running){
    	    result = DateTime.Now - startTime;
		}else{
        	result = stopTime - startTime;
	  	}

		return result.TotalSeconds;
	}
	
	public string elapsedTimeString {
		get {
			double seconds = getElapsedTimeSecs();
			// The seconds are cast to int before the modulo, and hours are dropped. Example: 125.3
			// seconds gives 2 minutes and 5.3 seconds, shown as "02:05.3".
			int minutes = ((int)seconds%3600)/60;
			double secondsPart = (seconds % 60);
			return minutes.ToString("00") + ":" + secondsPart.ToString("00.0");
			
		}
	}
	
	public int currentScore {
		get {
			// A negative stored score reads as 0.
			return _currentScore >= 0 ? _currentScore : 0;	
		}
		set {
			_currentScore = value;	
		}
	}
};
