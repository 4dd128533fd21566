/*
 * Owns one music AudioSource, added at runtime to the target GameObject, and exposes itself
 * through the static Instance set in Awake. Setup runs once, from Start or lazily from
 * musicFadeIn, guarded by _isInit. Fades run through iTween.AudioTo and end in onFinish, which
 * invokes the single stored callback myDel, so a fade started before the previous one ends
 * replaces its callback. playMusicResource chains a fade-out, a clip swap loaded from Resources
 * and a fade-in.
 */
using UnityEngine;
using System.Collections;

public class SoundManager : MonoBehaviour {
	
	private bool _isInit;
	
	public bool isLooping = true;
	
	[HideInInspector]
	internal AudioSource musicSource;
	
	private bool isFadingOut;
	
	public GameObject target;
	
	public AudioClip in_game_music_1;
	
	/// <summary>
	/// Holds the last SoundManager to run Awake; ViewManager checks it for null before fading.
	/// </summary>
	public static SoundManager Instance;
	private SoundManagerDelegate myDel;
	
	public delegate void SoundManagerDelegate ();
	
	internal virtual void Awake () {
		Instance = this;
	}
	
	internal virtual void Start () {
		if (!_isInit) {
			init();
		}
	}
	
	internal bool isMusicOn {
		get {
			return Configuration.musicOn();	
		}
	}
	
	internal void init () {
		
		// target must be assigned before init runs; the AudioSource lives on target, not on this
		// object.
		this.musicSource = (AudioSource) this.target.AddComponent (typeof(AudioSource));
		
		this.musicSource.playOnAwake = false;
		this.musicSource.clip = in_game_music_1;
		this.musicSource.loop = isLooping;
		this.musicSource.volume = 0.5f;
		
		if (isMusicOn) {
			this.musicSource.Play();
		}
		
		_isInit = true;
		
	}
	
	internal void playDefaultMusic () {
		this.musicSource.clip = in_game_music_1;
		
		if (isMusicOn) {
			this.musicSource.Play();
		}
	}
	
	public void musicFadeOut (SoundManagerDelegate del) {
		
		myDel = del;
		
		Hashtable args = new Hashtable();
		
		args.Add ("audiosource", this.musicSource);
		args.Add ("volume", 0f);
		args.Add ("time", 0.8f);
		args.Add ("easetype", iTween.EaseType.easeOutCubic);
		// iTween calls onFinish by name on the oncompletetarget object, so the method name and
		// this string must stay in step.
		args.Add ("oncomplete", "onFinish");
		args.Add ("oncompletetarget", this.gameObject);
		
		iTween.AudioTo (this.gameObject, args);
	}
	
	void onFinish () {
		myDel();
	}
	
	public void musicFadeIn (SoundManagerDelegate del) {
		
		if (!_isInit) {
			init();
		}
		
		myDel = del;
		
		// Volume is zeroed before playback starts, so the fade rises from silence to 0.5 over 0.5
		// seconds.
		this.musicSource.volume = 0f;
		playDefaultMusic();
		
		Hashtable args = new Hashtable();
		
		
		args.Add ("volume", 0.5f);
		args.Add ("time", 0.5f);
		args.Add ("easetype", iTween.EaseType.easeOutCubic);
		args.Add ("oncomplete", "onFinish");
		args.Add ("oncompletetarget", this.gameObject);
		
		iTween.AudioTo (this.gameObject, args);
	}
	
	public bool isMusicActive {
		get {
			return isMusicOn;
		}
	}
	
	public void setMusic (bool value) {
		// Acts only on a real change; isMusicOn is read again after the write, so play or stop
		// follows the stored setting.
		if (isMusicOn != value) {
			Configuration.setMusic(value);
			if (isMusicOn) {
				this.musicSource.Play();
			}
			else {
				this.musicSource.Stop();
			}
		}
	}
	
	public void toggleMusic () {
		setMusic (!isMusicOn);
		if (isMusicOn) {
			this.musicSource.Play();
		}
		else {
			this.musicSource.Stop();
		}
	}
	
	public void pauseMusic (bool pause) {
		// Pause and resume are ignored while music is switched off.
		if (Configuration.musicOn()) {
			if (pause) {
				musicSource.Pause();	
			}
			else {
				musicSource.Play();	
			}
		}
	}
	
	public void playMusicResource(string path, bool fadeOutPrevious) {
		
		this._resourcePath = path;
		
		// With no current clip there is nothing to fade, so the new clip is loaded at once.
		if (this.musicSource.clip != null) {
			this.musicFadeOut(new SoundManager.SoundManagerDelegate(this._playMusicResource));
		}
		else {
			this._playMusicResource();
		}
	}
	
	string _resourcePath;
	
	void _playMusicResource () {
		
		this.musicSource.Stop();
		// The source drops its reference to the old clip before unused assets are unloaded.
		this.musicSource.clip = null;
		
		Resources.UnloadUnusedAssets();
				
		// The loaded clip replaces in_game_music_1, so later playDefaultMusic calls replay it; the
		// empty delegate leaves onFinish with nothing to do after the fade-in.
		in_game_music_1 = (AudioClip)(Resources.Load(_resourcePath, typeof(AudioClip)));
		this.musicFadeIn(delegate { return; });
	}

}
