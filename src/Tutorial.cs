/*
 * Runs a scripted tutorial. Awake loads a list of speech entries from Data/tutorial, and Update
 * shows each entry as a scaled-in sprite once the character's x position reaches that entry's
 * distx. An entry flagged pause freezes the character; after its show animation, a full-screen
 * button in OnGUI waits for a tap, then the speech shrinks, is destroyed, and the character is
 * unfrozen. config must run before the entries run out, because the last setNextSpeech calls
 * restoreValues, which uses the saved managers.
 */
using UnityEngine;
using System.Collections;

public class Tutorial : MonoBehaviour {
	
	public GUISkin skin;
	public MainCharacter jumpy;
	public GameObject speechObjPrefab;
	
	private GameObject speechObj;
	private ArrayList speech;
	private int currentSpeechIndex;
	private float currentSpeechDist;
	private Hashtable currentSpeech;
	private bool isShowingSpeech;
	private bool activateGUI;
	private bool currentPause;
	private bool finished;
	
	// backup values before script ends
	private BeesManager bman;
	private LevelManager lman;
	private float minDistanceX;
	private float minDistanceY;
	private float maxDistanceX;
	private float maxDistanceY;
	private float levelYIncrease;
	
	/// <summary>
	/// Saves five spacing values before zeroing them, disables bees, and narrows the platform pool
	/// to 3..3.
	/// </summary>
	public void config (LevelManager levelManager, BeesManager beesManager) {
		lman = levelManager;
		minDistanceX = lman.minDistanceX;
		minDistanceY = lman.minDistanceY;
		maxDistanceX = lman.maxDistanceX;
		maxDistanceY = lman.maxDistanceY;
		levelYIncrease = lman.levelYIncrease;
		
		// hard coded values for custom map
		lman.minDistanceX 	= 0.0f;
		lman.maxDistanceX 	= 0.0f;
		lman.minDistanceY 	= 0.0f;
		lman.maxDistanceY 	= 0.0f;
		lman.levelYIncrease = 0.0f;	

		bman = beesManager;
		bman.disableBees = true;		
		lman.platformPoolFrom = 3;
		lman.platformPoolTo = 3;
	}
	
	public void restoreValues () {
		lman.minDistanceX 	= minDistanceX;
		lman.minDistanceY 	= minDistanceY;
		lman.maxDistanceX 	= maxDistanceX;
		lman.maxDistanceY 	= maxDistanceY;
		lman.levelYIncrease = levelYIncrease;
		
		bman.disableBees = false;			
		// The pool range is reset to the fixed range 0..3 rather than to values saved in config.
		lman.platformPoolFrom = 0;
		lman.platformPoolTo = 3;
		
		GameManager.Instance.isTutorial = false;
	}
	
	void Awake () {
		TextAsset asset = AssetManager.LoadAsset("Data/tutorial");
		speech = (ArrayList) JSON.JsonDecode(asset.text);
		currentSpeechIndex = 0;
		// With an empty list this call reaches restoreValues before config can set lman, so the
		// data needs at least one entry.
		setNextSpeech();
	}
	
	void Start () {
		
	}
	
	void Update () {
		// The finished flag stops any further showing once the list is exhausted, even though the
		// character keeps moving.
		if (jumpy.gameObject.transform.position.x >= currentSpeechDist && !finished) {
			
			// set info for current speech
			float offsetX = float.Parse(currentSpeech["x"].ToString());
			float offsetY = float.Parse(currentSpeech["y"].ToString());
			
			// The index has already been advanced past the shown entry, so entry 0 loads
			// "speech1", entry 1 loads "speech2", and so on.
			Texture2D uiTexture = (Texture2D)Resources.Load("Textures/UI/speech" + currentSpeechIndex.ToString(), typeof(Texture2D));
			speechObj = (GameObject) GameObject.Instantiate(speechObjPrefab);
			speechObj.renderer.material.mainTexture = uiTexture;
			// The x offset is added to the character's x position, while y is used as an absolute
			// position.
			speechObj.transform.position = new Vector3(jumpy.gameObject.transform.position.x + offsetX, 
														offsetY, 
														0.1f	);
			
			Hashtable ht = new Hashtable();
			ht.Add("scale", new Vector3(0.1f, 1.0f, 0.05f));
			ht.Add("time", 0.3f);
			ht.Add("easetype", iTween.EaseType.easeOutCubic);
			ht.Add("oncompletetarget", gameObject);
			ht.Add("oncomplete", "onSpeechComplete");
			// The entry object itself is passed on to onSpeechComplete. It stays correct after
			// setNextSpeech below replaces currentSpeech.
			ht.Add("oncompleteparams", currentSpeech);
			iTween.ScaleFrom(speechObj, ht);
			
			// freeze jumpy!
			if (currentPause) {
				jumpy.freeze();
			}
			
			// Advancing immediately means the next distx check starts on the following frame.
			setNextSpeech();
			isShowingSpeech = true;
		}
	}
	
	private void onSpeechComplete (Hashtable hash) {
		// The pause flag is compared as text with "true", matching the check in setNextSpeech.
		bool pause = hash["pause"].ToString().Equals("true");
		if (pause)
			activateGUI = true;
	}
	
	void OnGUI() {
		GUI.skin = skin;
		
		// block input for every other GUI with a big ass button
		if (activateGUI) {
			// The button covers the whole screen and is drawn only while activateGUI is true, so
			// the first tap anywhere dismisses the speech.
			if (GUI.Button( new Rect(0, 0, Screen.width, Screen.height), "") ){
				removeSpeech();
				activateGUI = false;
			}
		}
	}
	
	private void setNextSpeech () {
		if (currentSpeechIndex < speech.Count) {
			currentSpeech = (Hashtable) speech[currentSpeechIndex];
			currentPause = currentSpeech["pause"].ToString().Equals("true");
			currentSpeechDist = float.Parse(currentSpeech["distx"].ToString());		
			currentSpeechIndex++;
		} else {
			restoreValues ();
			finished = true;
		}
	}
	
	private void removeSpeech () {
		// Unity's object-to-bool conversion is false for null or destroyed objects, so a second
		// call with no speech does nothing.
		if (speechObj) {
			Hashtable ht = new Hashtable();
			ht.Add("scale", new Vector3(0.05f, 0.05f, 0.05f));
			ht.Add("time", 0.2f);
			ht.Add("easetype", iTween.EaseType.easeInCubic);
			ht.Add("oncompletetarget", gameObject);
			ht.Add("oncomplete", "onSpeechRemoved");
			iTween.ScaleTo(speechObj, ht);
		}
	}
	
	/// <summary>
	/// This is reached only after a tap, and taps are enabled only for paused entries, so defrost
	/// pairs with the freeze in Update.
	/// </summary>
	private void onSpeechRemoved () {
		Object.Destroy(speechObj);
		speechObj = null;
		jumpy.defrost();
	}
}
