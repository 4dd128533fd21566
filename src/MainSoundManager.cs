/*
 * Holds the game's effect clips and plays them as one-shots through the inherited sound source,
 * each handler acting only when isMusicOn is set. Some handlers chain clips in coroutines, waiting
 * for one clip's length before playing the next. GameModeManager assigns all the clips except oink
 * and scorecount at runtime.
 */
using UnityEngine;
using System.Collections;

public class MainSoundManager : GeneralSoundManager {
	
	public AudioClip jump;
	public AudioClip gameOver;
	public AudioClip fire;
	public AudioClip fall;
	public AudioClip bee;
	public AudioClip smoke;
	public AudioClip big;
	public AudioClip oink;
	public AudioClip rebirth;
	public AudioClip pickcoin;
	public AudioClip pickpowerup;
	public AudioClip scorecount;

	
	/// <summary>
	/// Clearing autostartMusic before Start keeps the base Start from playing default music;
	/// GameModeManager sets and starts the music clip instead.
	/// </summary>
	internal override void Awake() {
		base.Awake();
	
		autostartMusic = false;
	}
	
	
	private void OnJump() {
		if(isMusicOn) {
			soundSource.PlayOneShot(jump);
		}
	}
	
	private void OnFire() {
		if(isMusicOn) {
			StartCoroutine( playFire () );	
		}
	}
	
	private void OnFall() {
		if(isMusicOn) {
			StartCoroutine( playFall () );	
		}
	}
	
	private void OnJustFall() {
		if(isMusicOn) {
			soundSource.PlayOneShot(fall);
		}
	}
	
	private void OnSpecialPlus5k() {
		if(isMusicOn) {
			StartCoroutine( playSpecialPlus5k () );	
		}
	}
	
	
	private void OnFatPig() {
		if(isMusicOn) {
			StartCoroutine( playBig());
		}
	}
	
	/// <summary>
	/// Nothing is scheduled after the wait, so the coroutine just ends once the clip's length has
	/// passed.
	/// </summary>
	private IEnumerator playSpecialPlus5k() {
			soundSource.PlayOneShot(oink);
		
		yield return new WaitForSeconds(oink.length);
		
	}
	
	/// <summary>
	/// The wait of fall.length makes the game-over clip begin as the fall clip ends.
	/// </summary>
	private IEnumerator playFall() {
			soundSource.PlayOneShot(fall);
		
		yield return new WaitForSeconds(fall.length);
		soundSource.PlayOneShot(gameOver);
		
	}
	
	private IEnumerator playFire() {
		
		soundSource.PlayOneShot(fire);
		
		yield return new WaitForSeconds(fire.length);
		soundSource.PlayOneShot(gameOver);
		
	}
	
	/// <summary>
	/// Plays the big clip twice, back to back.
	/// </summary>
	private IEnumerator playBig() {

		soundSource.PlayOneShot(big);
		
		yield return new WaitForSeconds(big.length);
		soundSource.PlayOneShot(big);
	}
	
	
	
	private void OnPoof() {
		if(isMusicOn) {
			soundSource.PlayOneShot(smoke);
		}
	}
	
	private void OnBeeHit() {
		if(isMusicOn) {
			soundSource.PlayOneShot(bee);
		}
	}
	
	private void OnPickPowerUp() {
			if(isMusicOn) {
			soundSource.PlayOneShot(pickpowerup);
		}
	}
	
	/// <summary>
	/// Continuing reuses the power-up sound.
	/// </summary>
	private void OnContinue() {
		OnPickPowerUp();
	}
	
	private void OnRebirth() {
		if(isMusicOn) {
			soundSource.PlayOneShot(rebirth);
		}
	}
	
	
	private void OnPickCoin() {
		if(isMusicOn) {
			soundSource.PlayOneShot(pickcoin);
		}
	}
	
	private void OnScoreCount() {
		if(isMusicOn) {
			soundSource.PlayOneShot(scorecount);
		}
	}

};
