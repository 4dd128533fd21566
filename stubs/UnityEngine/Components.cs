// Stand-in of the Unity engine: the built-in components and materials the game touches (Camera, Light,
// Renderer, Material, Shader, ParticleEmitter, AudioSource, GUIText, RenderSettings). Nothing is drawn
// or heard; they keep their state.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Camera : Behaviour
	{
		public int cullingMask = -1;
		public float fieldOfView = 60;
		public float orthographicSize = 5;

		/// <summary>The first enabled camera tagged "MainCamera" (else the first camera) on an active scene object.</summary>
		public static Camera main
		{
			get
			{
				Camera first = null;
				foreach (GameObject g in EngineHost.objects)
				{
					Camera c = g.Live && g.activeSelf ? (Camera)g.GetComponent(typeof(Camera)) : null;
					if (c == null || !c.enabled) continue;
					if (g.tag == "MainCamera") return c;
					if (first == null) first = c;
				}
				return first;
			}
		}

		public static Camera mainCamera { get { return main; } }
	}

	public class Light : Behaviour
	{
		public float intensity = 1;
	}

	public class Renderer : Component
	{
		public bool enabled = true;
		Material shared;
		[NonSerialized] bool own;

		/// <summary>This renderer's own copy of its material, made on first use like Unity.</summary>
		public Material material
		{
			get
			{
				if (!own) shared = shared == null ? new Material((Shader)null) : new Material(shared) { name = shared.name + " (Instance)" };
				own = true;
				return shared;
			}
			set { shared = value; own = true; }
		}
	}

	public class Material : Object
	{
		readonly Dictionary<string, Texture> textures = new Dictionary<string, Texture>();

		public Shader shader;
		public Color color = Color.white;
		public Vector2 mainTextureOffset;

		public Material(Shader shader) { this.shader = shader; }

		public Material(Material source)
		{
			shader = source.shader;
			color = source.color;
			mainTextureOffset = source.mainTextureOffset;
			textures = new Dictionary<string, Texture>(source.textures);
		}

		public Texture mainTexture { get { Texture t; return textures.TryGetValue("_MainTex", out t) ? t : null; } set { SetTexture("_MainTex", value); } }
		public void SetTexture(string propertyName, Texture texture) { textures[propertyName] = texture; }
	}

	public class Shader : Object
	{
		public static Shader Find(string name) { return new Shader { name = name }; }
	}

	public class ParticleEmitter : Component
	{
		public bool emit = true;
	}

	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		public float volume = 1;
		public bool loop;
		public bool playOnAwake = true;

		public bool isPlaying { get; private set; }
		public void Play() { isPlaying = clip != null; }
		public void Stop() { isPlaying = false; }
		public void Pause() { isPlaying = false; }
		public void PlayOneShot(AudioClip clip) { }
	}

	public class GUIText : Behaviour
	{
		public string text;
		public Font font;
	}

	public static class RenderSettings
	{
		public static Material skybox;
	}
}
