// Stand-in of the SpriteManager plug-in (LinkedSpriteManager, Sprite, UVAnimation): sprites follow their
// client objects and step their UV animations; nothing is drawn.
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

/// <summary>Keeps every sprite on its client's transform and plays the sprites' UV animations.</summary>
public class LinkedSpriteManager : MonoBehaviour
{
	/// <summary>Exists before Awake: MainSpriteManager sets its mainTexture first.</summary>
	public Material material = new Material((Shader)null);

	/// <summary>Live sprites in drawing order (last drawn on top).</summary>
	public List<Sprite> sprites = new List<Sprite>();

	protected virtual void Awake()
	{
	}

	public Sprite AddSprite(GameObject client, float width, float height, Vector2 lowerLeftUV, Vector2 uvDimensions, bool billboarded)
	{
		Sprite s = new Sprite(client, width, height, lowerLeftUV, uvDimensions);
		sprites.Add(s);
		return s;
	}

	public void RemoveSprite(Sprite sprite)
	{
		sprites.Remove(sprite);
	}

	public void HideSprite(Sprite sprite)
	{
		sprite.hidden = true;
	}

	public void MoveToFront(Sprite sprite)
	{
		if (sprites.Remove(sprite))
			sprites.Add(sprite);
	}

	/// <summary>Orders by drawLayer, lowest first (drawn behind), keeping the order within a layer.</summary>
	public void SortDrawingOrder()
	{
		sprites = sprites.OrderBy(s => s.drawLayer).ToList();
	}

	public void Transform(Sprite sprite)
	{
		sprite.Transform();
	}

	/// <summary>Pixel (x from the left, y from the top) of the texture to UV (y from the bottom).</summary>
	public Vector2 PixelCoordToUVCoord(int x, int y)
	{
		Vector2 size = TextureSize();
		return new Vector2(x / size.x, 1f - y / size.y);
	}

	public Vector2 PixelSpaceToUVSpace(int width, int height)
	{
		Vector2 size = TextureSize();
		return new Vector2(width / size.x, height / size.y);
	}

	Vector2 TextureSize()
	{
		Texture t = material.mainTexture;
		return t != null ? new Vector2(t.width, t.height) : new Vector2(1, 1);
	}

	void Update()
	{
		float dt = Time.deltaTime;
		sprites.RemoveAll(s => s.client == null);
		foreach (Sprite s in sprites)
		{
			s.Transform();
			s.Step(dt);
		}
	}
}

/// <summary>A quad attached to a client GameObject, showing a cell of the manager's texture.</summary>
public class Sprite
{
	public GameObject client;
	public Transform clientTransform;
	public int drawLayer;
	public bool hidden;
	public float width, height;
	public Vector2 lowerLeftUV, uvDimensions;
	/// <summary>The client's position when last transformed.</summary>
	public Vector3 Position;
	public int CurrentFrame;

	List<UVAnimation> animations = new List<UVAnimation>();
	UVAnimation current;
	bool playing;
	int loopsLeft;
	float timer;

	public Sprite(GameObject client, float width, float height, Vector2 lowerLeftUV, Vector2 uvDimensions)
	{
		this.client = client;
		clientTransform = client.transform;
		this.width = width;
		this.height = height;
		this.lowerLeftUV = lowerLeftUV;
		this.uvDimensions = uvDimensions;
		Transform();
	}

	/// <summary>Name of the animation playing or last played, or null.</summary>
	public string CurrentAnimation
	{
		get { return current != null ? current.name : null; }
	}

	public void AddAnimation(UVAnimation anim)
	{
		animations.Add(anim);
	}

	/// <summary>Plays the named animation from its first frame; an unknown name does nothing.</summary>
	public void PlayAnim(string name)
	{
		UVAnimation anim = animations.Find(a => a.name == name);
		if (anim == null)
			return;
		current = anim;
		loopsLeft = anim.loopCycles;
		timer = 0;
		CurrentFrame = 0;
		lowerLeftUV = anim.frames[0];
		playing = true;
	}

	public void PauseAnim()
	{
		playing = false;
	}

	public void Transform()
	{
		if (client != null)
			Position = clientTransform.position;
	}

	/// <summary>Advances the playing animation by dt seconds at its frame rate; it ends on its last frame.</summary>
	internal void Step(float dt)
	{
		if (!playing)
			return;
		timer += dt;
		float frameTime = 1f / current.framerate;
		while (playing && timer >= frameTime)
		{
			timer -= frameTime;
			if (CurrentFrame + 1 < current.frames.Length)
				CurrentFrame++;
			else if (loopsLeft != 0)
			{
				if (loopsLeft > 0)
					loopsLeft--;
				CurrentFrame = 0;
			}
			else
				playing = false;
			lowerLeftUV = current.frames[CurrentFrame];
		}
	}
}

/// <summary>A named run of UV cells. loopCycles: -1 loops forever, 0 plays once, n repeats n more times.</summary>
public class UVAnimation
{
	public string name;
	public int loopCycles;
	public float framerate;
	public Vector2[] frames;

	/// <summary>Cells left to right, then row by row down the texture, totalCells in all.</summary>
	public Vector2[] BuildUVAnim(Vector2 start, Vector2 cellSize, int columns, int rows, int totalCells, float fps)
	{
		frames = new Vector2[totalCells];
		framerate = fps;
		for (int i = 0; i < totalCells; i++)
			frames[i] = new Vector2(start.x + cellSize.x * (i % columns), start.y - cellSize.y * (i / columns));
		return frames;
	}
}
