/*
 * Applies the skin chosen for the current game mode to the scene and hands its sounds to the main
 * sound manager. Start looks up the skin Hashtable, resolves any time-based sky swap, then loads
 * textures, music, sound clips, light intensity, an optional particle emitter and scrolling
 * background layers from Resources paths under the skin's folder. The clips wait in private fields
 * until the first Update, which assigns them to MainSoundManager and starts music if it is on.
 * Later Updates only keep the particle emitter next to the reference transform.
 */
using UnityEngine;
using System;
using System.Collections;

public class GameModeManager : MonoBehaviour {
	/// <summary>
	/// Set on the first Update, so the sound hand-off runs once.
	/// </summary>
	private bool startedAfterStart = false;
	public Material SkyMaterial;
	
	public Transform reference;
	
	/// <summary>
	/// True only after Start has created the emitter. Update touches skinParticles only when this
	/// is set, so a skin without particles leaves the emitter null.
	/// </summary>
	private bool skinHasParticles = false;
	private ParticleEmitter skinParticles;
	public Light light;
	
	public Material earth1U;
	public Material earth2U;
	public Material earth3U;
	public Material earth4U;
	public Material earth5U;
	
	public Material grass1U;
	public Material grass2U;
	public Material grass3U;
	public Material grass4U;
	public Material grass5U;
	
	
	private AudioClip bgMusic;
	private AudioClip sfxBee;
	private AudioClip sfxBig;
	private AudioClip sfxFall;
	private AudioClip sfxFire;
	private AudioClip sfxGameOver;
	private AudioClip sfxJump;
	private AudioClip sfxSmoke;
	private AudioClip sfxPickupCoin;
	private AudioClip sfxPowerUp;
	private AudioClip sfxRebirth;
	
	
	public Texture gameOver;
	
	
	void Start () {

		// The game mode's integer value indexes the skins list, so modes and skins must stay in
		// the same order.
		Hashtable gameSkin = (Hashtable)SkinSelector.Skins[(int)GameManager.GameMode];
		string skySkinId = "sky";
		string skinFolder = gameSkin["folder"] + "/";
		string musicFile = (string)gameSkin["music"];
		
		ArrayList specialAssets = (ArrayList)gameSkin["special_assets"];
		// Each entry pairs a condition type with an asset id. Only the time_swap type and the sky
		// asset id are acted on; other entries have no effect.
		foreach (Hashtable config in specialAssets) {
			Debugger.Log("Special asset");
			string replaceAssetWith = string.Empty;
			string assetId = (string)config["asset_id"];
			string condition = (string)config["type"];
			ArrayList assetConfig = (ArrayList)config["config"];
			switch(condition) {
				case "time_swap":
					// Only the first config entry of a time swap is read.
					Hashtable timeSwap = (Hashtable)assetConfig[0];
					
					DateTime from = DateTime.Parse((string)timeSwap["time_from"]);
					DateTime to = DateTime.Parse((string)timeSwap["time_to"]);
					DateTime now = DateTime.Now;
					// Both bounds are exclusive, so at exactly time_from or time_to the default
					// sky is kept.
					if(now > from && now < to) {
						replaceAssetWith = (string)timeSwap["asset_name"];
					}
				break;
			}
			
			switch(assetId) {
				case "sky":
					if(replaceAssetWith != string.Empty) {
						skySkinId = replaceAssetWith;
						replaceAssetWith = string.Empty;
					}
				break;
			}
		}
		
		// The path is Textures/ plus the folder plus the sky id, so a swapped sky must live in the
		// same skin folder as the default.
		Texture skyTexture = (Texture2D)Resources.Load("Textures/"+skinFolder+skySkinId, typeof(Texture2D));
		
		// The same texture goes on all six skybox faces.
		SkyMaterial.SetTexture("_FrontTex", skyTexture );
		SkyMaterial.SetTexture("_BackTex", skyTexture );
		SkyMaterial.SetTexture("_LeftTex", skyTexture );
		SkyMaterial.SetTexture("_RightTex", skyTexture );
		SkyMaterial.SetTexture("_UpTex", skyTexture );
		SkyMaterial.SetTexture("_DownTex", skyTexture );
			
		RenderSettings.skybox = SkyMaterial;
		
		float currentFOV = Configuration.FOVForCamera();
		Debug.Log("Field of view: "+currentFOV);
		Camera.mainCamera.fieldOfView = currentFOV;
		
		
		Texture earthImg = (Texture2D)Resources.Load("Textures/"+skinFolder+"earth", typeof(Texture2D));
		Texture grassImg = (Texture2D)Resources.Load("Textures/"+skinFolder+"grass", typeof(Texture2D));

		// Chained assignment gives all five earth materials one texture and all five grass
		// materials another.
		earth1U.mainTexture = earth2U.mainTexture = earth3U.mainTexture = earth4U.mainTexture = earth5U.mainTexture = earthImg; 
		grass1U.mainTexture = grass2U.mainTexture = grass3U.mainTexture = grass4U.mainTexture = grass5U.mainTexture = grassImg; 

		// The component is fetched as BaseGameUI and cast to GameUI, so the one on this object
		// must be a GameUI.
		GameUI gameUI = (GameUI)gameObject.GetComponent(typeof(BaseGameUI));
		
		gameUI.bg_mono = (Texture2D)Resources.Load("Textures/"+skinFolder+"gameover", typeof(Texture2D));
		
		bgMusic = (AudioClip)Resources.Load("Music/"+musicFile, typeof(AudioClip));
		
		ArrayList sfxPrefixes = (ArrayList)gameSkin["sounds"];
		// Only the first entry of sounds is used. Its keys map effect names to file names under
		// Sounds.
		Hashtable sfx = (Hashtable)sfxPrefixes[0];
		
		sfxBee = (AudioClip)Resources.Load("Sounds/"+sfx["bee"], typeof(AudioClip));
		sfxBig = (AudioClip)Resources.Load("Sounds/"+sfx["big"], typeof(AudioClip));
		sfxFall = (AudioClip)Resources.Load("Sounds/"+sfx["fall"], typeof(AudioClip));
		sfxFire = (AudioClip)Resources.Load("Sounds/"+sfx["fire"], typeof(AudioClip));
		sfxGameOver = (AudioClip)Resources.Load("Sounds/"+sfx["gameover"], typeof(AudioClip));
		sfxJump = (AudioClip)Resources.Load("Sounds/"+sfx["jump"], typeof(AudioClip));
		sfxSmoke = (AudioClip)Resources.Load("Sounds/"+sfx["smoke"], typeof(AudioClip));
		
		// These three clips come from fixed paths, whatever the skin.
		sfxPickupCoin = (AudioClip)Resources.Load("Sounds/pickcoin", typeof(AudioClip));
		sfxPowerUp = (AudioClip)Resources.Load("Sounds/powerup", typeof(AudioClip));
		sfxRebirth = (AudioClip)Resources.Load("Sounds/rebirth", typeof(AudioClip));

		
		
		// The intensity is stored as a string and parsed here; a missing key gives null, which
		// float.Parse rejects with an exception.
		light.intensity = float.Parse((string)gameSkin["lightIntensity"]);
		
		string particles = (string)gameSkin["particles"];
		if(particles != string.Empty) {
			// The emitter is cloned from the prefab and set to emit; Update then repositions it
			// every frame.
			skinParticles = (ParticleEmitter)Instantiate((ParticleEmitter)Resources.Load("Prefabs/"+particles, typeof(ParticleEmitter)));
			skinParticles.emit = true;
			skinHasParticles = true;	
		}
		
		
		ArrayList extraLayers = (ArrayList)gameSkin["extra_layer"];
		foreach (Hashtable layerConfig in extraLayers) {
			Debugger.Log("Building extra layer");
			string layerPrefab = (string)layerConfig["prefab"];
			string layerTex = (string)layerConfig["texture"];
			
			Texture2D layerTexture = (Texture2D)Resources.Load("Textures/"+skinFolder+layerTex, typeof(Texture2D));
			int texWidth = layerTexture.width;
			int texHeight = layerTexture.height;
			float layerScaleX = float.Parse((string)layerConfig["scalex"]);
			// Keeps the texture's aspect ratio. Example: scalex 10 with a 512 by 256 texture gives
			// 10 * 256 / 512 = 5.
			float layerScaleY = layerScaleX * texHeight / texWidth;
			float layerZ = float.Parse((string)layerConfig["z"]);
			float offsetX = float.Parse((string)layerConfig["offsetx"]);
			float offsetY = float.Parse((string)layerConfig["offsety"]);
			float scrollSpeed = float.Parse((string)layerConfig["speed"]);
			
			// Each layer gets a fresh prefab instance, with a ScrollingPlane added and configured
			// from its depth, offsets, scale, texture and speed.
			GameObject layer = (GameObject)Instantiate((GameObject)Resources.Load("Prefabs/"+layerPrefab, typeof(GameObject)));
			ScrollingPlane layerPlane = (ScrollingPlane)layer.AddComponent(typeof(ScrollingPlane));
			
			layerPlane.configure(layerZ,offsetX,offsetY,layerScaleX,layerScaleY,layerTexture,scrollSpeed);
		}
		
	}
	
	void Update () {
	
		
		if(skinHasParticles) {
			// Keeps the emitter 5 units ahead on x and 2 units above the reference, at the same
			// depth.
			skinParticles.transform.position = new Vector3(reference.position.x+5f, reference.position.y+2f, reference.position.z);
		}
		
		
		// SCRIPTS order in execution is messy, keeping this on update so that we ensure
		// AFTER start once your sound script has been instantiated so that this all happen
		// after sound instantiation
		if(!startedAfterStart) {
			// we had issues of order here
			startedAfterStart = true;
			// The cast requires the sound manager singleton to be a MainSoundManager.
			MainSoundManager mainSoundManager = ((MainSoundManager)SoundManager.Instance);
			mainSoundManager.musicSource.clip = bgMusic;
		
			mainSoundManager.bee = sfxBee;
			mainSoundManager.big = sfxBig;
			mainSoundManager.fall = sfxFall;
			mainSoundManager.fire = sfxFire;
			mainSoundManager.gameOver = sfxGameOver;
			mainSoundManager.jump = sfxJump;
			mainSoundManager.smoke = sfxSmoke;
			
			mainSoundManager.pickcoin = sfxPickupCoin;
			mainSoundManager.pickpowerup = sfxPowerUp;
			mainSoundManager.rebirth = sfxRebirth;
			
			
			// Music starts only here, because MainSoundManager turns off the base class's music
			// autostart.
			if(mainSoundManager.isMusicOn) {
				mainSoundManager.musicSource.Play();
			}
		}	
	}
}
