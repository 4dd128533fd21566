/*
 * Drives the player pig in a Unity scene. It reads a tap or mouse click to launch single, double
 * or flapping jumps, pushes the body forward to a speed cap, detects landings and falls, and runs
 * the giant, flying and rebirth power-ups through iTween callbacks. Awake finds the managers, and
 * init must run before Update so the sprite and its animations exist. Update and the collision
 * callbacks share the flags grounded, touchGround, isInAir and collisionLevel, while the power-up
 * methods share isAnimatingPowerUp, _maxSpeed and the global Physics.gravity.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class MainCharacter : MonoBehaviour
{
	/// <summary>
	/// Animation names: init registers each under these strings and updateSpriteAnim plays by them,
	/// so both must match.
	/// </summary>
	public static string Walk = "walk";
	public static string Jump = "jump";
	public static string Dead = "dead";

	public static string WalkAF = "walkAF";
	public static string JumpAF = "jumpAF";

	/// <summary>
	/// All three managers come from the one object named "ManagerObject", found in Awake.
	/// </summary>
	LinkedSpriteManager mySM;
	GameManager gameManager;
	StatsManager statsManager;

	Sprite mySprite;
	public int x;

	public bool grounded = false;
	public bool touchGround = false;
	private bool shouldJump = false;
	private bool doubleJump = false;
	private bool oneDoubleJump = false;

	private Vector3 initPos;
	private float flingForce;

	private float _maxSpeed = 1f;
	public float force = 20f; 
	private bool _isDead = false;

	private Vector3 currentColliderPosition;
	/// <summary>
	/// The pig's height above the last floor collider it touched; isUnderLevel compares it with
	/// collisionLevelAllowed.
	/// </summary>
	private float collisionLevel;
	private float collisionLevelAllowed = 2.2f;

	/// <summary>
	/// Set on the first qualifying press and cleared only when a touch ends or the mouse is
	/// released, so one held press gives at most one jump.
	/// </summary>
	private bool sameTouch = false;
	private float touchMinY = 40f;

	private bool deadAnimPlayed = false;
	
	public float startTimeInAir;
	public float maxTimeInAir = 6f;
	public bool isInAir = false;

	public bool isBigPig = false;
	public PigTypeOfDeath typeOfDeath;

	public GameObject rebirthHaloPrefab;
	public GameObject rebirthParticlePrefab;
	private GameObject rebirthHalo;
	private int playingLifeNumber;

	private Vector3 normalGravity = new Vector3(0f, -9.8f, 0f);
	private Vector3 flyingGravity = new Vector3(0f, -2f, 0f);

	public bool isAnimatingPowerUp = false;
	public bool canSingleJump = false;
	public bool canDoubleJump = false;
	private float giantScale = 5f;
	private int giantEndLevel;
	private float oldMaxSpeed;

	public bool canFly = false;
	private float flyTimeOver;
	private float flyTimeBlink;
	private bool flyingTimeShouldCheck = false;
	private bool flyingTimeBlinkShouldCheck = false;
	private Wings wings;
	
	void Awake()
	{
		mySM = (LinkedSpriteManager)GameObject.Find("ManagerObject").GetComponent(typeof(LinkedSpriteManager));
		gameManager = (GameManager)GameObject.Find("ManagerObject").GetComponent(typeof(GameManager));
		statsManager = (StatsManager)GameObject.Find("ManagerObject").GetComponent(typeof(StatsManager));
		
		rigidbody.freezeRotation = true;
		// Physics.gravity is global, so the flying power-up's change to it affects every rigidbody
		// in the scene.
		Physics.gravity = normalGravity;
	}
	
	public void init()
	{
		// Respawn point that resetAll returns to.
		initPos = new Vector3(transform.position.x,transform.position.y,transform.position.z);
		
		mySprite = mySM.AddSprite(gameObject, 1.0f, 0.78f,
			mySM.PixelCoordToUVCoord((int)Atlas.PigWalk.x, (int)Atlas.PigWalk.y),
			mySM.PixelSpaceToUVSpace((int)Atlas.PigWalk.width, (int)Atlas.PigWalk.height), false);

		UVAnimation uvAnim = new UVAnimation();
		uvAnim.BuildUVAnim(mySM.PixelCoordToUVCoord((int)Atlas.PigWalk.x, (int)Atlas.PigWalk.y),
		                   mySM.PixelSpaceToUVSpace((int)Atlas.PigWalk.width, (int)Atlas.PigWalk.height), 2, 1, 2, 15.0f);
		uvAnim.name = MainCharacter.Walk;
		// A large loop count keeps the walk animation cycling.
		uvAnim.loopCycles = 999999;
		mySprite.AddAnimation(uvAnim);

		UVAnimation uvAnimAF = new UVAnimation();
		uvAnimAF.BuildUVAnim(mySM.PixelCoordToUVCoord((int)Atlas.PigWalkAF.x, (int)Atlas.PigWalkAF.y),
		                   mySM.PixelSpaceToUVSpace((int)Atlas.PigWalkAF.width, (int)Atlas.PigWalkAF.height), 2, 1, 2, 15.0f);
		uvAnimAF.name = MainCharacter.WalkAF;
		uvAnimAF.loopCycles = 999999;
		mySprite.AddAnimation(uvAnimAF);


		UVAnimation jumpUVAnim = new UVAnimation();
		jumpUVAnim.BuildUVAnim(mySM.PixelCoordToUVCoord((int)Atlas.PigJump.x, (int)Atlas.PigJump.y),
		                   mySM.PixelSpaceToUVSpace((int)Atlas.PigJump.width, (int)Atlas.PigJump.height), 1, 1, 1, 1.0f);
		jumpUVAnim.name = MainCharacter.Jump;
		jumpUVAnim.loopCycles = 1;
		mySprite.AddAnimation(jumpUVAnim);

		UVAnimation jumpUVAnimAF = new UVAnimation();
		jumpUVAnimAF.BuildUVAnim(mySM.PixelCoordToUVCoord((int)Atlas.PigJumpAF.x, (int)Atlas.PigJumpAF.y),
		                       mySM.PixelSpaceToUVSpace((int)Atlas.PigJumpAF.width, (int)Atlas.PigJumpAF.height), 1, 1, 1, 1.0f);
		jumpUVAnimAF.name = MainCharacter.JumpAF;
		jumpUVAnimAF.loopCycles = 1;
		mySprite.AddAnimation(jumpUVAnimAF);

		UVAnimation deadAnim = new UVAnimation();
		deadAnim.BuildUVAnim(mySM.PixelCoordToUVCoord((int)Atlas.PigDead.x, (int)Atlas.PigDead.y),
		                   mySM.PixelSpaceToUVSpace((int)Atlas.PigDead.width, (int)Atlas.PigDead.height), 1, 1, 1, 1.0f);
		deadAnim.name = MainCharacter.Dead;
		deadAnim.loopCycles = 1;
		mySprite.AddAnimation(deadAnim);
		
		// The sprite's draw layer comes from the object's z position.
		mySprite.drawLayer = SpriteLayer.drawLayerOf(this.transform.position.z);
		// Starts exactly at the allowed level, so isUnderLevel is false until Update first
		// measures it.
		collisionLevel = collisionLevelAllowed;
		updateSpriteAnim(MainCharacter.Walk);
	}

	public void moveToFront()
	{
		mySM.MoveToFront(mySprite);
	}

	public bool isDead
	{
		get
		{
			return _isDead;
		}
		set
		{
			_isDead = value;
		}
	}

	public float maxSpeed
	{
		get
		{
			return _maxSpeed;
		}
		set
		{
			// The stored cap is the assigned value plus 3, while the power-ups write _maxSpeed
			// directly and skip the +3. Example: getMaxSpeed at level 8 gives 2, so the cap
			// becomes 5.
			_maxSpeed = value + 3;
		}
	}
	
	void Update()
	{
		if(GameManager.GameState == State.Playing)
		{
			collisionLevel = (this.transform.position - currentColliderPosition).y;

			int touchesCount = 0;
			Touch singleTouch = new Touch();
			bool gotTouch = false;
			// Counts touches that have not ended. singleTouch keeps the last such touch, and any
			// ended or cancelled touch re-arms sameTouch.
			foreach (Touch touch in Input.touches)
			{
				gotTouch = true;

				if (touch.phase != TouchPhase.Ended && touch.phase != TouchPhase.Canceled)
				{
					singleTouch = touch;
					touchesCount++;
				}

				if (touch.phase == TouchPhase.Ended || touch.phase == TouchPhase.Canceled)
				{
					sameTouch = false;
				}
			}

			Vector3 mousePosition = Vector3.zero;
			bool useMousePosition = false;

			// Mouse input is read only when there are no touches. Its position is taken only on
			// the button-down frame, so holding the button counts as a press (it keeps the wings
			// flapping) but leaves relativeTouchY at 0 and cannot start a new jump.
			if (!gotTouch)
			{
				if (Input.GetMouseButtonDown(0))
				{
					touchesCount = 1;
					mousePosition = Input.mousePosition;
					useMousePosition = true;
				}

				if (Input.GetMouseButtonUp(0))
				{
					sameTouch = false;
				}

				if (Input.GetMouseButton(0))
				{
					touchesCount = 1;
				}
			}

			if (touchesCount > 0)
			{
				float relativeTouchY = 0f;

				if (gotTouch)
				{
					// Converts screen pixels to the native resolution height so touchMinY works
					// the same on any screen.
					relativeTouchY = singleTouch.position.y * (Configuration.NativeResolution.y / Screen.height);
				}
				else if (useMousePosition)
				{
					useMousePosition = false;
					// The mouse is scaled to a 320-unit height. Example: y 200 on a 640-pixel
					// screen gives 100, which is above touchMinY 40.
					float mousePositionScale = 320f / Screen.height;
					relativeTouchY = mousePosition.y * mousePositionScale;
				}

				if (relativeTouchY > touchMinY && !sameTouch)
				{
					sameTouch = true;

					// The jump strength comes from the tap height minus the height above the
					// floor, so a higher tap gives a higher jump. jumpVelocity takes the
					// square root of this, and a distance below zero gives NaN.
					flingForce = jumpVelocity(relativeTouchY - collisionLevel);

					// A single jump is armed when grounded. After it, the next press arms the
					// double jump instead.
					if (canSingleJump)
					{
						shouldJump = true;
						oneDoubleJump = false;
					}
					else if (canDoubleJump)
					{
						shouldJump = true;
						doubleJump = true;
					}

					// Comparing with the current gravity switches it only once per press or
					// release and not every frame.
					if (canFly && Physics.gravity != flyingGravity)
					{
						// I am flapping
						Physics.gravity = flyingGravity;
						wings.flap();
					}
				}
			}
			else
			{
				if (canFly && Physics.gravity != normalGravity)
				{
					// I stopped flapping
					Physics.gravity = normalGravity;
					wings.stop();
				}
			}

			if (flyingTimeBlinkShouldCheck && Time.time > flyTimeBlink)
			{
				wingsBlink();
			}

			// The flight only ends once the pig is touching something, since isInAir must be
			// false.
			if (flyingTimeShouldCheck && Time.time > flyTimeOver && !isInAir)
			{
				stopFlying();
			}

			// Jumps are carried out here, not in the input code, and never while below the allowed
			// level.
			if(shouldJump && !isUnderLevel())
			{
				shouldJump = false;

				// The jump sets the upward velocity by flingForce unless the pig is already rising
				// at 5 or more. It then arms the double jump.
				if(rigidbody.velocity.y < 5f && !doubleJump)
				{
					canSingleJump = false;
					canDoubleJump = true;
					rigidbody.AddForce(Vector3.up * flingForce, ForceMode.VelocityChange);
				}
				
				// The double jump is a fixed forward-and-up impulse, and it can happen only once
				// until the next single jump clears oneDoubleJump.
				if(doubleJump && !oneDoubleJump)
				{
					canDoubleJump = false;
					oneDoubleJump = true;
					rigidbody.AddForce(new Vector3(2f, 4f, 0), ForceMode.Impulse);
				}
				
				doubleJump = false;
				
				if (gameManager.hasSpecialType(SpecialItemType.Antifire))
				{
					updateSpriteAnim(MainCharacter.JumpAF);
				}
				else
				{
					updateSpriteAnim(MainCharacter.Jump);
				}
				
				statsManager.startJump();
				
				gameManager.SendMessage("OnJump", SendMessageOptions.DontRequireReceiver);
			}
			
			// Landing is handled here rather than in OnCollisionEnter, so it waits until the pig
			// is above the allowed level. It re-arms the single jump and goes back to the walk
			// animation.
			if(touchGround && !isUnderLevel())
			{
				touchGround = false;
				canSingleJump = true;
				mySprite.PauseAnim();
				if (gameManager.hasSpecialType(SpecialItemType.Antifire))
				{
					updateSpriteAnim(MainCharacter.WalkAF);
				}
				else
				{
					updateSpriteAnim(MainCharacter.Walk);
				}
				
				statsManager.stopJump();
				
				gameManager.SendMessage("OnLand", SendMessageOptions.DontRequireReceiver);
				BeesManager.stopClusteringPoints();
			}
			
			// Below the allowed level the death animation plays only once. The kill itself waits
			// until the pig drops under the level manager's deepest y.
			if(isUnderLevel())
			{
				if(!deadAnimPlayed)
				{
					deadAnimPlayed = true;
					updateSpriteAnim(MainCharacter.Dead);
				}
				
				if(isunderDeathLevel() && !isDead)
					kill(PigTypeOfDeath.FellRavine);
			}
		}
	}
	
	void FixedUpdate()
	{
		// Necessary to avoid various speed with different fps
		if(rigidbody.velocity.magnitude < maxSpeed && !isUnderLevel() && Time.timeScale > 0f)
        {
			rigidbody.AddForce(transform.rotation * Vector3.right * force);
        }
	}
	
	void OnCollisionEnter(Collision collision)
	{
		// Only floors set the reference height and the landing flags. Any collision at all clears
		// isInAir.
		if(collision.gameObject.CompareTag("floor"))
		{
			currentColliderPosition = collision.transform.position;
			grounded = true;
			touchGround = true; // is in contact with the floor
		}

		isInAir = false;
	}

	void OnCollisionExit(Collision collision)
	{
		if(collision.gameObject.CompareTag("floor"))
		{
			grounded = false;
		}

		// Leaving any collider counts as going airborne and restarts the air timer.
		startTimeInAir = Time.time;
		isInAir = true;
	}
	
	private bool isUnderLevel()
	{
		return collisionLevel < collisionLevelAllowed;
	}
	
	private bool isunderDeathLevel()
	{
		return(this.transform.position.y < gameManager.levelManager.deepestYLevel);
	}
	
	public float jumpVelocity(float distance)
	{
		// The height formula sqrt(2·9.8·d), scaled down by 12. Example: a distance of 120 gives
		// sqrt(2352) ≈ 48.5, then 4.04.
		return Mathf.Sqrt(19.6f*distance)/12f;
	}

	public void updateSpriteAnim(string value)
	{
		mySprite.PlayAnim(value);
	}
		
	public void kill(PigTypeOfDeath type)
	{
		this.typeOfDeath = type;
		this.isDead = true;
		switch(type) 
		{
		case PigTypeOfDeath.FellFire: 
			updateSpriteAnim(MainCharacter.Dead);
			gameManager.SendMessage("OnFire", SendMessageOptions.DontRequireReceiver);
			statsManager.landedFire++;
			freezeIn(1f);
			break;
		case PigTypeOfDeath.FellRavine:
			updateSpriteAnim(MainCharacter.Dead);
			gameManager.SendMessage("OnFall", SendMessageOptions.DontRequireReceiver);
			statsManager.fellRavine++;
			freezeIn(0.5f);
			break;
		}
	}

	public void resetAll()
	{
		isDead = false;
		shouldJump = false;
		doubleJump = false;
		sameTouch = false;
		grounded = false;
		// The pig counts as airborne from the respawn point until it touches something.
		isInAir = true;
		
		isBigPig = false;
		maxSpeed = getMaxSpeed();
			
		startTimeInAir = Time.time;
		this.transform.position = new Vector3(initPos.x, initPos.y, initPos.z);
		deadAnimPlayed = false;
		collisionLevel = collisionLevelAllowed;
		
		updateSpriteAnim(MainCharacter.Jump);
		isAnimatingPowerUp = false;
	}

	public void freeze()
	{
		this.gameObject.transform.rigidbody.isKinematic = true;
		this.enabled = false;
	}

	public void defrost()
	{
		this.gameObject.transform.rigidbody.isKinematic = false;
		this.enabled = true;
		// A tiny upward force, which also wakes the rigidbody after it was kinematic.
		this.gameObject.transform.rigidbody.AddForce(0f, 0.0001f, 0f);
	}

	public void freezeIn(float time)
	{
		// Scales back to 1,1,1 over the given time and then calls freeze by name through iTween.
		// The shrink doubles as the delay before the body stops.
		Hashtable iTweenParameters = new Hashtable();
		iTweenParameters.Add("time", time);
		iTweenParameters.Add("x", 1f);
		iTweenParameters.Add("y", 1f);
		iTweenParameters.Add("z", 1f);
		iTweenParameters.Add("easetype", iTween.EaseType.linear);
		iTweenParameters.Add("oncomplete", "freeze");
		iTweenParameters.Add("oncompletetarget", this.gameObject);
		iTween.ScaleTo(this.gameObject, iTweenParameters);
	}

	public void makeItGiant()
	{
		destroyHalo();

		isAnimatingPowerUp = true;
		// Grows x and y to giantScale over one second. The giant state and its speed apply only
		// when the tween completes.
		iTween.ScaleTo(this.gameObject, iTween.Hash(
			"time", 1f, "x", giantScale, "y", giantScale, "z", 1f, "easetype", iTween.EaseType.easeInCubic,
			"oncomplete", "OnGiantAnimComplete", "oncompletetarget", this.gameObject));
	}
	
	void OnGiantAnimComplete()
	{
		// The giant state lasts until two levels past the current one; levelChanged checks this.
		giantEndLevel = gameManager.currentLevel + 2;
		isBigPig = true;
		oldMaxSpeed = maxSpeed;
		_maxSpeed = 10f;
		isAnimatingPowerUp = false;
	}

	/// <summary>
	/// Run as a coroutine. The body is frozen while it shrinks and thawed in OnShrinkAnimComplete.
	/// </summary>
	public IEnumerator shrinkBackIn(float seconds)
	{
		isAnimatingPowerUp = true;
		yield return new WaitForSeconds(seconds);
		freeze();
		gameManager.SendMessage("OnFatPigRelease", SendMessageOptions.DontRequireReceiver);
		iTween.ScaleTo(this.gameObject, iTween.Hash(
			"time", 1f, "x", 1f, "y", 1f, "z", 1f, "easetype", iTween.EaseType.easeInCubic,
			"oncomplete", "OnShrinkAnimComplete", "oncompletetarget", this.gameObject));
	}
	
	void OnShrinkAnimComplete()
	{
		defrost();
		isBigPig = false;
		isAnimatingPowerUp = false;
	}

	public void makeItFlyFor(float seconds)
	{
		destroyHalo();

		GameObject wingsGameObject = new GameObject("wings");
		wings = (Wings)wingsGameObject.AddComponent(typeof(Wings));
		wings.create(mySM, this.transform);

		isAnimatingPowerUp = true;
		// Example: 15 seconds at time 100 ends the flight at 115 and starts the wing blink at 112.
		flyTimeOver = Time.time + seconds;
		flyTimeBlink = flyTimeOver - 3f;
		flyingTimeShouldCheck = true;
		flyingTimeBlinkShouldCheck = true;

		// A barely visible one-second move whose completion turns on canFly, so flapping starts
		// only after it.
		iTween.MoveTo(this.gameObject, iTween.Hash(
			"time", 1f, "x", this.gameObject.transform.position.x + 0.01f, "easetype", iTween.EaseType.easeInCubic,
			"oncomplete", "OnStartFlyingAnimComplete", "oncompletetarget", this.gameObject));
	}
	
	void OnStartFlyingAnimComplete()
	{
		canFly = true;
		oldMaxSpeed = maxSpeed;
		isAnimatingPowerUp = false;
		
		if(isBigPig)
		{
			_maxSpeed = 10f;
		}
		else
		{
			_maxSpeed = 5f;
		}
	}

	void wingsBlink()
	{
		flyingTimeBlinkShouldCheck = false;

		if(wings != null)
		{
			wings.blink();
		}
	}

	void stopFlying()
	{
		flyingTimeShouldCheck = false;

		gameManager.SendMessage("OnStopFlying", SendMessageOptions.DontRequireReceiver);
		// wings must still exist here, since it is created in makeItFlyFor and cleared only in
		// OnStopFlyingComplete.
		wings.stop();
		wings.brokenWings();

		// Pig falling animation
		Hashtable iTweenParameters = new Hashtable();
		iTweenParameters.Add("time", 1f);
		iTweenParameters.Add("x", this.transform.position.x);
		iTweenParameters.Add("y", this.transform.position.y);
		iTweenParameters.Add("z", this.transform.position.z);
		iTweenParameters.Add("easetype", iTween.EaseType.easeOutCubic);
		iTween.MoveTo(this.gameObject, iTweenParameters);

		// Wings falling animation
		Hashtable iTweenParametersWings = new Hashtable();
		iTweenParametersWings.Add("time", 1f);
		iTweenParametersWings.Add("x", wings.gameObject.transform.position.x);
		// The wings rise half a unit, and their tween's completion tears down the flight.
		iTweenParametersWings.Add("y", wings.gameObject.transform.position.y + 0.5f);
		iTweenParametersWings.Add("z", wings.gameObject.transform.position.z);
		iTweenParametersWings.Add("easetype", iTween.EaseType.easeOutCubic);
		iTweenParametersWings.Add("oncomplete", "OnStopFlyingComplete");
		iTweenParametersWings.Add("oncompletetarget", this.gameObject);
		iTween.MoveTo(wings.gameObject, iTweenParametersWings);
	}

	void OnStopFlyingComplete()
	{
		// Also called directly by backToLife, so it has to undo every part of the flight on its
		// own.
		wings.destroy();
		GameObject.Destroy(wings.gameObject);
		wings = null;

		isAnimatingPowerUp = false;

		flyingTimeShouldCheck = false;
		flyingTimeBlinkShouldCheck = false;
		canFly = false;
		// The flying speed gives way to the giant speed or to the speed of the current level.
		if(isBigPig)
		{
			_maxSpeed = 10f;
		}
		else
		{
			maxSpeed = getMaxSpeed();
		}
		
		Physics.gravity = normalGravity;
	}

	
	public void backToLife()
	{
		// Clears a running flight first so a fresh set of wings can be created below.
		if(wings != null)
		{
			OnStopFlyingComplete();
		}

		playingLifeNumber++;
		resetAll();
		
		isAnimatingPowerUp = true;
		
		Vector3 levelChangedPosition = gameManager.levelManager.lastLevelChangedPosition;
		// Respawns two units behind and one above the position where the level last changed.
		// collisionLevel is then measured against that point.
		Vector3 backToLifePosition = new Vector3(levelChangedPosition.x - 2f, levelChangedPosition.y + 1f, this.transform.position.z);
		currentColliderPosition = levelChangedPosition;
		this.transform.position = backToLifePosition;
		
		// Starts a 15-second flight, so the blink begins 3 seconds before its end.
		makeItFlyFor(15f);
		
		
		gameManager.special1++;
		
		
		// Backtolife animation
		Hashtable iTweenParameters = new Hashtable();
		iTweenParameters.Add("time", 1f);
		iTweenParameters.Add("x", this.transform.position.x);
		iTweenParameters.Add("y", this.transform.position.y + 3f);
		iTweenParameters.Add("z", this.transform.position.z);
		iTweenParameters.Add("easetype", iTween.EaseType.easeOutCubic);
		iTweenParameters.Add("oncomplete", "onBackToLifeAnimEnd");
		iTweenParameters.Add("oncompletetarget", this.gameObject);
		// Rises three units over one second, then onBackToLifeAnimEnd thaws the body that the
		// death freeze left kinematic.
		iTween.MoveTo(this.gameObject, iTweenParameters);
		
		// The halo is parented to the pig so it follows it. destroyHalo removes it when the rise
		// ends or another power-up starts.
		rebirthHalo = (GameObject)Instantiate(rebirthHaloPrefab);
		rebirthHalo.transform.position = transform.position;
		rebirthHalo.transform.Translate(.35f, 0f, 0f);
		rebirthHalo.transform.parent = transform;

		gameManager.SendMessage("OnRebirth", SendMessageOptions.DontRequireReceiver);
	}
	
	void onBackToLifeAnimEnd()
	{
		GameObject effect = (GameObject)Instantiate(rebirthParticlePrefab);
		effect.transform.position = new Vector3(this.transform.position.x, this.transform.position.y - .5f, this.transform.position.z);

		destroyHalo();
		defrost();
		isAnimatingPowerUp = false;

		canFly = true;
	}

	private void destroyHalo()
	{
		if(rebirthHalo != null)
		{
			Destroy(rebirthHalo);
		}
	}

	public void levelChanged(int level)
	{
		// While giant, the speed is left alone until the end level is reached, then reset and the
		// pig shrinks. Otherwise the speed follows every level change.
		if(isBigPig)
		{
			if(level >= giantEndLevel)
			{
				maxSpeed = getMaxSpeed();
				StartCoroutine(shrinkBackIn(.4f));
			}
		}
		else
		{
			maxSpeed = getMaxSpeed();
		}
	}

	public float getMaxSpeed()
	{
		// Past level 6 the speed grows with a quarter of the level, otherwise with half. Example:
		// level 6 gives 3 and level 7 gives 1.75, so the cap drops from 6 to 4.75 after the +3.
		return gameManager.currentLevel > 6 ? gameManager.currentLevel / 4f : gameManager.currentLevel / 2f;
	}
	
}
