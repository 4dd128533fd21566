/*
 * Creates the one-shot AudioSource on the base class's target during Start and optionally starts
 * default music. The click sound plays only when configuration enables sound effects.
 */
using UnityEngine;


public class GeneralSoundManager : SoundManager {
	internal AudioSource soundSource;

	public AudioClip ClickSound;
	
	public bool autostartMusic = true;
	
	internal override void Start() {
		base.Start();
		soundSource = (AudioSource)target.AddComponent(typeof(AudioSource));
		soundSource.playOnAwake = false;
		
		if(autostartMusic) {
			playDefaultMusic();	
		}
	}
	
	
	public void silenceFX() {
		soundSource.Stop();	
	}
	
	private void PlayClickSound() {
		if(Configuration.soundFxOn()) {
			soundSource.PlayOneShot(ClickSound);	
		}
	}
};
