/*
 * Builds one ground platform and moves it: FixedUpdate bounces it between the limits given to
 * setXBounds and setYBounds. Other methods spawn sprite-backed objects on it: decorations, a level
 * sign with digits, special items and enemies. Each spawned object is kept in a field or list so
 * that destroyDecoration can call its component's remove and then destroy it. Enemies take the
 * LinkedSpriteManager found on "ManagerObject" in Awake, so that object must exist when the
 * platform wakes.
 */
using System;
using System.Collections;
using UnityEngine;

/// <summary>
/// Creates platforms and decorate them
/// </summary>
public class Platform : MonoBehaviour {
	
	public GameObject enemy1;
	
	/// <summary>
	/// Filled by decorate and iterated by destroyDecoration; null when no layout was chosen or
	/// after cleanup.
	/// </summary>
	private GameObject[] decoration;
	/// <summary>
	/// Special-item GameObjects from addSpecialItem; these are not parented to the platform, so
	/// only this list lets destroyDecoration reach them.
	/// </summary>
	private ArrayList specials = new ArrayList();
	/// <summary>
	/// Enemy GameObjects from addEnemy, destroyed together with the specials.
	/// </summary>
	private ArrayList enemies = new ArrayList();
	/// <summary>
	/// Level sign objects from addSignLevel; number2 stays null for one-digit levels.
	/// </summary>
	private GameObject sign;
	private GameObject number1;
	private GameObject number2;
	
	/// <summary>
	/// Turnaround limits, copied from bounds.x (lower) and bounds.y (upper).
	/// </summary>
	private float minX;
	private float maxX;
	
	private float minY;
	private float maxY;
	
	/// <summary>
	/// World units moved per fixed step; the sign flips at each limit.
	/// </summary>
	private float speedX;
	private float speedY;
	
	/// <summary>
	/// Each axis stays still until its setter has been called.
	/// </summary>
	private bool hasMovementX;
	private bool hasMovementY;
	
	private LinkedSpriteManager spriteManager;
	
	private void Awake() {
		spriteManager = GameObject.Find("ManagerObject").GetComponent(typeof(LinkedSpriteManager)) as LinkedSpriteManager;
	}
	
	/// <summary>
	/// Setups horizontal movement
	/// </summary>
	/// <param name='bounds'>
	/// Horizontal bounds of the platform.
	/// </param>
	/// <param name='speed'>
	/// X speed.
	/// </param>
	public void setXBounds(Vector2 bounds, float speed) {
		minX = bounds.x;
		maxX = bounds.y;
		speedX = speed;
		
		hasMovementX = true;
	}
	
	/// <summary>
	/// Setups vertical movement
	/// </summary>
	/// <param name='bounds'>
	/// Vertical bounds of the platform.
	/// </param>
	/// <param name='speed'>
	/// Y speed.
	/// </param>
	public void setYBounds(Vector2 bounds, float speed) {
		minY = bounds.x;
		maxY = bounds.y;
		speedY = speed;
		
		hasMovementY = true;
	}
	
	/// <summary>
	/// Moves platform for each physics cicle.
	/// </summary>
	private void FixedUpdate() {
		if (hasMovementX) {
			// The check runs before the move, so the platform can pass a limit by up to one step.
			// Example: maxX 10, speedX 0.5, x 10.2 flips to -0.5 and moves to 9.7.
			if (transform.position.x > maxX || transform.position.x < minX) {
				speedX = - speedX;
			}
		
			transform.position = new Vector3(transform.position.x + speedX, transform.position.y, transform.position.z);
		}
		
		if (hasMovementY) {	
			if (transform.position.y > maxY || transform.position.y < minY) {
				speedY = - speedY;
			}
		
			transform.position = new Vector3(transform.position.x, transform.position.y + speedY, transform.position.z);
		}
	}
	
	/// <summary>
	/// Decorate the platform with trees and flowers
	/// </summary>
	public void decorate() {
	
		// Width is truncated to whole units before density scales it. Example: scale 5.9 counts as
		// 5; with density 1 that gives 5 slots.
		int scaleX = (int)transform.localScale.x;
		float decorationSpaces = scaleX * LevelManager.objectDensity;
		int slots = Mathf.RoundToInt(decorationSpaces);
		
		// make sure to decorate symetrically 
		if (slots % 2 != 0) {
			// Odd counts become even so that only even cases can match. Example: 5 slots become 6.
			slots ++;
		}
				
		// Offsets are x positions relative to the platform centre. For 0 slots or more than 10,
		// nothing is created and decoration keeps its old value.
		switch(slots) {
		case 0:
			break;
		case 2:
			decoration = new GameObject[1];
			decoration[0] = addFlower(UnityEngine.Random.Range(-1f, 1f));
			break;
		case 4:
			decoration = new GameObject[2];
			decoration[0] = addTree(UnityEngine.Random.Range(-1f, 1f));
			decoration[1] = addFlower(UnityEngine.Random.Range(-1f, 1f));
			break;
		case 6:
		 	// Cases 6 and 8 build the same layout: one tree and three flowers.
		 	decoration = new GameObject[4];
			decoration[0] = addTree(UnityEngine.Random.Range(-2f, 2f));
			// The int -2 converts to float, so the float Range overload is used.
			decoration[1] = addFlower(UnityEngine.Random.Range(-2, -1.5f));
			decoration[2] = addFlower(UnityEngine.Random.Range(-1f, 0f));
			decoration[3] = addFlower(UnityEngine.Random.Range(1f, 2f));
			break;
		case 8:
		 	decoration = new GameObject[4];
			decoration[0] = addTree(UnityEngine.Random.Range(-2f, 2f));
			decoration[1] = addFlower(UnityEngine.Random.Range(-2, -1.5f));
			decoration[2] = addFlower(UnityEngine.Random.Range(-1f, 0f));
			decoration[3] = addFlower(UnityEngine.Random.Range(1f, 2f));
			break;
		case 10:
			// A roll under 0.6 gives a tree and flowers; from 0.6 up to 0.8 a farm and flowers;
			// otherwise both a tree and a farm.
			float layoutRoll = UnityEngine.Random.value;
			if (layoutRoll >= 0 && layoutRoll < 0.6f) {
				decoration = new GameObject[4];
				decoration[0] = addTree(UnityEngine.Random.Range(-2f, 4f));
				decoration[1] = addFlower(UnityEngine.Random.Range(-4f, -2f));
				decoration[2] = addFlower(UnityEngine.Random.Range(-1f, 1f));
				decoration[3] = addFlower(UnityEngine.Random.Range(2f, 4f));
			} else if (layoutRoll >= 0.6f && layoutRoll < 0.8f) {
				decoration = new GameObject[4];
				decoration[0] = addFarm(UnityEngine.Random.Range(0f, 3f));
				decoration[1] = addFlower(UnityEngine.Random.Range(-4f, -2f));
				decoration[2] = addFlower(UnityEngine.Random.Range(-1f, 1f));
				decoration[3] = addFlower(UnityEngine.Random.Range(2f, 4f));
			} else {
				decoration = new GameObject[5];
				// The tree sits 1.5 units right of the farm. With r in [-1, 2.8], the tree lands
				// in [0.5, 4.3].
				float r = UnityEngine.Random.Range(-1, 2.8f);
				decoration[0] = addTree(r + 1.5f);
				decoration[1] = addFarm(r);
				decoration[2] = addFlower(UnityEngine.Random.Range(-4f, -2f));
				decoration[3] = addFlower(UnityEngine.Random.Range(-1f, 1f));
				decoration[4] = addFlower(UnityEngine.Random.Range(2f, 4f));
			}
			break;
		default:
			break;
		}
	}
	
	/// <summary>
	/// Add a level sign on the ground
	/// </summary>
	/// <param name='level'>
	/// Level number.
	/// </param>
	public void addSignLevel(int level) {
		
		// sign board
		sign = new GameObject();
		DeadObject item = sign.AddComponent(typeof(DeadObject)) as DeadObject;
		item.add(2.5f, Atlas.LevelSign);
		sign.transform.position = new Vector3(transform.position.x - 3.6f, transform.position.y + 2.2f, transform.position.z + 0.6f);
		item.drawLayer();
		item = null;
		
		// first number
		string firstDigit = level.ToString()[0].ToString();
		string secondDigit = string.Empty;
		
		if (level.ToString().Length > 1) {
			secondDigit = level.ToString()[1].ToString();
		}
		
		// sign number position
		Hashtable skin = (Hashtable)SkinSelector.Skins[(int)GameManager.GameMode];
		ArrayList positions = (ArrayList)skin["signNumberPosition"];
		Hashtable position = (Hashtable)positions[0];
		float x = float.Parse((string)position["x"]);
		float y = float.Parse((string)position["y"]);
				
		number1 = new GameObject();
		item = number1.AddComponent(typeof(DeadObject)) as DeadObject;
		item.add(0.33f, Atlas.getNumber(firstDigit));
		number1.transform.position = new Vector3(transform.position.x + x, transform.position.y + y, transform.position.z + 0.59f);
		item.drawLayer();
		item = null;
			
		if (secondDigit != string.Empty) {
					
			// second number
			number2 = new GameObject();
			item = number2.AddComponent(typeof(DeadObject)) as DeadObject;
			item.add(0.33f, Atlas.getNumber(secondDigit));
			// The second digit sits 0.2 units right of the first.
			number2.transform.position = new Vector3(transform.position.x + x + 0.2f, transform.position.y + y, transform.position.z + 0.59f);
			item.drawLayer();
			item = null;

			number2.transform.parent = transform;

		}
		
		// put ground as parent
		sign.transform.parent = transform;
		number1.transform.parent = transform;
		
	}
	
	/// <summary>
	/// Add a tree sprite
	/// </summary>
	private GameObject addTree(float offsetX) {
				
		GameObject tree = new GameObject();
		DeadObject item = tree.AddComponent(typeof(DeadObject)) as DeadObject;
		
		// randomize tree type
		int treeType = UnityEngine.Random.Range(1, 3);
		switch(treeType) {
		case 1:
			item.add(3, Atlas.Tree1);
			break;
		case 2:
			item.add(3, Atlas.Tree2);
			break;
		default:
			break;
		}
		
		// The tree goes 2.3 up and 0.9 back in z, deeper than flowers (0.1) and the farm (0.5).
		tree.transform.position = new Vector3(transform.position.x + offsetX, transform.position.y + 2.3f, transform.position.z + 0.9f);
		item.drawLayer();
		item = null;
		
		// put ground as parent
		tree.transform.parent = transform;
		
		return tree;
	}
	
	/// <summary>
	/// Add a flower sprite
	/// </summary>
	private GameObject addFlower(float offsetX) {
		
		GameObject flower = new GameObject();
		DeadObject item = flower.AddComponent(typeof(DeadObject)) as DeadObject;
		
		// randomize flower type
		int flowerType = UnityEngine.Random.Range(1, 6);
		switch(flowerType) {
		case 1:
			item.add(1, Atlas.Flower1);
			break;
		case 2:
			item.add(1, Atlas.Flower2);
			break;
		case 3:
			item.add(1, Atlas.Flower3);
			break;
		case 4:
			item.add(1, Atlas.Flower4);
			break;
		case 5:
			item.add(1, Atlas.Flower5);
			break;
		default:
			break;
		}
		
		flower.transform.position = new Vector3(transform.position.x + offsetX, transform.position.y + 1.5f, transform.position.z + 0.1f);
		item.drawLayer();
		item = null;
		
		// put flower on top of ground
		flower.transform.parent = transform;
		
		return flower;
	}
	
	/// <summary>
	/// Add a farm sprite
	/// </summary>
	private GameObject addFarm(float offsetX) {
		
		GameObject farm = new GameObject();
		DeadObject item = farm.AddComponent(typeof(DeadObject)) as DeadObject;
		
		item.add(3, Atlas.Farm);

		farm.transform.position = new Vector3(transform.position.x + offsetX, transform.position.y + 2f, transform.position.z + 0.5f);
		item.drawLayer();
		item = null;
		
		// put ground as parent
		farm.transform.parent = transform;
		
		return farm;
	}

	public void addSpecialItem(SpecialItemType type, float x, float y) {
	
		// The trigger SphereCollider is what lets SpecialItem.OnTriggerEnter fire when the
		// character touches the item.
		GameObject item = new GameObject();
		SpecialItem specialItem = (SpecialItem) item.AddComponent(typeof(SpecialItem));
		SphereCollider trigger = (SphereCollider) item.AddComponent(typeof(SphereCollider));
		trigger.isTrigger = true;

		switch(type) {
        case SpecialItemType.Antifire:
			specialItem.create(SpecialItemType.Antifire);
			// x is an absolute world position, y is relative to the platform, and z is fixed at 0.
			item.transform.position = new Vector3(x, transform.position.y + y, 0);
            break;
        case SpecialItemType.Wings:
            specialItem.create(SpecialItemType.Wings);
            item.transform.position = new Vector3(x, transform.position.y + y, 0);
            break;
        case SpecialItemType.FatPig:
            specialItem.create(SpecialItemType.FatPig);
            item.transform.position = new Vector3(x, transform.position.y + y, 0);
            break;
		case SpecialItemType.Heart:
			specialItem.create(SpecialItemType.Heart);
			item.transform.position = new Vector3(x, transform.position.y + y, 0);
			break;
        }
		
		// SpecialItem.drawLayer reads transform z, so it must run after the position has been set.
		specialItem.drawLayer();
		
		specials.Add (item);
		specialItem = null;
		item = null;
	}
	
	public void addEnemy(Type type, int pos) {
		
		float x;
		// Choices: 1 centre, 2 left edge, any other value right edge, both edges inset 0.3.
		// Example: x 10 and scale 6 give 7.3 or 12.7.
		if (pos == 1) {
			x = transform.position.x;
		} else if (pos == 2) {
			x = transform.position.x - (transform.localScale.x / 2) + 0.3f;
		} else {
			x = transform.position.x + (transform.localScale.x / 2) - 0.3f;
		}
		GameObject item = new GameObject();
		// type must be a component that implements IGameObject, or this cast throws.
		IGameObject enemy = (IGameObject)item.AddComponent(type);
		item.AddComponent(typeof(BoxCollider));
		
		// The enemy stands 1.4 above the platform centre, on the platform's z.
		enemy.create(spriteManager, new Vector3(x, transform.position.y + 1.4f, transform.position.z));
		enemy.drawLayer();
		
		enemies.Add(item);
		item.transform.parent = transform;
		item = null;
		enemy = null;
	}

	public void destroyDecoration() {

		if (decoration != null) {
			// remove runs before Destroy so that each sprite is released from its manager.
			foreach(GameObject g in decoration) {
				IGameObject o = g.GetComponent(typeof(IGameObject)) as IGameObject;
				o.remove();
				o = null;
				Destroy (g);
			}
		}
		
		// sign
		if (sign != null) {
			DeadObject item = sign.GetComponent(typeof(DeadObject)) as DeadObject;
			item.remove();
			item = null;
			Destroy(sign);
			sign = null;
		}
		
		if (number1 != null) {
			DeadObject digit = number1.GetComponent(typeof(DeadObject)) as DeadObject;
			digit.remove();
			digit = null;
			Destroy(number1);
			number1 = null;
		}

		if (number2 != null) {
			DeadObject digit = number2.GetComponent(typeof(DeadObject)) as DeadObject;
			digit.remove();
			digit = null;
			Destroy(number2);
			number2 = null;
		}
		
        foreach(GameObject item in specials) {
            IGameObject s = (IGameObject)item.GetComponent(typeof(IGameObject));
			s.remove();
			Destroy(item);
			s = null;
        }

		foreach(GameObject item in enemies) {
            IGameObject s = (IGameObject)item.GetComponent(typeof(IGameObject));
			s.remove();
			Destroy(item);
			s = null;
		}
		
		// Both lists and decoration are emptied, so a later call does not touch objects that are
		// already destroyed.
		specials.Clear();
		specials = new ArrayList();

		enemies.Clear();
		enemies = new ArrayList();
		
		decoration = null;
    }
}
