using System;
using UnityEngine;

/// <summary>
/// Builds each scene that ViewManager names from the game's own components, with the references and
/// prefabs that Unity's scene files would set, and registers them with the engine stand-in.
/// </summary>
public static class Scenes
{
	/// <summary>Registers the scenes and prefabs and points the game at the settings' server and prefs file.</summary>
	public static void Register(string prefsPath, string gateway)
	{
		EngineHost.PrefsPath = prefsPath;
		if (!string.IsNullOrEmpty(gateway))
			Configuration.GATEWAY = gateway;

		EngineHost.RegisterScene(ViewManager.SPLASH, delegate { Add("Loader", typeof(Loader)); });
		EngineHost.RegisterScene(ViewManager.MAIN_MENU, BuildMainMenu);
		EngineHost.RegisterScene(ViewManager.SKIN_SELECTOR, BuildSkinSelector);
		EngineHost.RegisterScene(ViewManager.TUTORIAL, delegate { Add("TutorialUI", typeof(TutorialUI)); });
		EngineHost.RegisterScene(ViewManager.HIGH_SCORE, delegate { Add("HighScoreUI", typeof(HighScoreUI)); });
		EngineHost.RegisterScene(ViewManager.EMPTY_VIEW, delegate { });
		EngineHost.RegisterScene(ViewManager.MAIN_VIEW, BuildMain);

		// Prefabs the skins name in Data/skins.json (extra_layer and particles).
		EngineHost.RegisterPrefab("Prefabs/ExtraLayer", Prefab("ExtraLayer", typeof(Renderer)));
		EngineHost.RegisterPrefab("Prefabs/SnowParticles", Prefab("SnowParticles", typeof(ParticleEmitter)));
	}

	static GameObject Add(string name, params Type[] components)
	{
		GameObject go = new GameObject(name);
		foreach (Type t in components)
			go.AddComponent(t);
		return go;
	}

	static GameObject Prefab(string name, params Type[] components)
	{
		GameObject go = EngineHost.CreatePrefab(name);
		foreach (Type t in components)
			go.AddComponent(t);
		return go;
	}

	static void Camera2D()
	{
		GameObject camera = Add("MainCamera", typeof(Camera));
		camera.tag = "MainCamera";
	}

	static void BuildMainMenu()
	{
		Add("MainMenu", typeof(MainMenuUI), typeof(StoreUI), typeof(CheatCodeManager));
		GameObject sound = Add("SoundManager", typeof(GeneralSoundManager));
		SoundManager music = (SoundManager)sound.GetComponent(typeof(SoundManager));
		music.target = sound;
		music.in_game_music_1 = (AudioClip)Resources.Load("Music/music_normal", typeof(AudioClip));
		Camera2D();
	}

	static void BuildSkinSelector()
	{
		// SkinSelector.Start plays the skin's music through the sound manager, so it comes first.
		GameObject sound = Add("SoundManager", typeof(GeneralSoundManager));
		((SoundManager)sound.GetComponent(typeof(SoundManager))).target = sound;
		GameObject selector = new GameObject("SkinSelector");
		GameObject p1 = Add("p1", typeof(Renderer)), p2 = Add("p2", typeof(Renderer)), p3 = Add("p3", typeof(Renderer));
		SkinSelector s = (SkinSelector)selector.AddComponent(typeof(SkinSelector));
		s.p1 = p1;
		s.p2 = p2;
		s.p3 = p3;
		s.shader = Shader.Find("Unlit/Texture");
		Camera2D();
	}

	/// <summary>
	/// A floor: tag "floor", box collider of scale (width, 2, 1) so its top is at y + 1, and a
	/// child near its right end for the LevelChanger.
	/// </summary>
	static GameObject Platform(string name, float width)
	{
		GameObject p = Prefab(name, typeof(BoxCollider), typeof(Renderer));
		p.tag = "floor";
		p.transform.position = new Vector3(0, -2, 0);
		p.transform.localScale = new Vector3(width, 2, 1);
		GameObject changer = Prefab(name + "-end");
		changer.transform.position = new Vector3(width / 2 - 0.5f, -2, 0);
		changer.transform.parent = p.transform;
		return p;
	}

	static void BuildMain()
	{
		GameObject camera = Add("MainCamera", typeof(Camera));
		camera.tag = "MainCamera";
		// Nearer than CameraScript.maxCameraZ (-7), so the camera draws back as the pig rises.
		camera.transform.position = new Vector3(2.3f, 2.8f, -5f);
		GameObject light = Add("light", typeof(Light));
		light.transform.position = new Vector3(0, 4.8f, -5f);
		CameraScriptNormal cs = (CameraScriptNormal)camera.AddComponent(typeof(CameraScriptNormal));
		cs.camera = camera.transform;
		cs.light = light.transform;

		// The pig's collider reaches low under it: its bottom is 1.3 below the pig's position, so a
		// pig standing on a floor is 2.3 above the floor's position; its top is the sprite's top.
		GameObject pig = new GameObject("pig");
		pig.tag = "character";
		pig.transform.position = new Vector3(0, 3, 0);
		pig.AddComponent(typeof(Rigidbody));
		BoxCollider box = (BoxCollider)pig.AddComponent(typeof(BoxCollider));
		box.center = new Vector3(0, -0.45f, 0);
		box.size = new Vector3(1, 1.7f, 1);
		MainCharacter character = (MainCharacter)pig.AddComponent(typeof(MainCharacter));
		character.rebirthHaloPrefab = Prefab("halo", typeof(Renderer));
		character.rebirthParticlePrefab = Prefab("rebirthParticles", typeof(ParticleEmitter));

		GameObject manager = new GameObject("ManagerObject");
		manager.AddComponent(typeof(MainSpriteManager));
		GameManager game = (GameManager)manager.AddComponent(typeof(GameManager));
		game.poofParticlePrefab = Prefab("poof", typeof(ParticleEmitter));
		LevelManager levels = (LevelManager)manager.AddComponent(typeof(LevelManagerNormal));
		// Widths meet Platform.decorate's cases; platform4 is the first and every end platform.
		levels.platform1 = Platform("platform1", 2);
		levels.platform2 = Platform("platform2", 5);
		levels.platform3 = Platform("platform3", 8);
		levels.platform4 = Platform("platform4", 10);
		((ScoreManager)manager.AddComponent(typeof(ScoreManager))).target = pig.transform;
		((SoundManager)manager.AddComponent(typeof(MainSoundManager))).target = manager;
		manager.AddComponent(typeof(StatsManager));
		manager.AddComponent(typeof(BeesManagerNormal));
		Tutorial tutorial = (Tutorial)manager.AddComponent(typeof(Tutorial));
		tutorial.enabled = false;
		tutorial.jumpy = character;
		tutorial.speechObjPrefab = Prefab("speech", typeof(Renderer));
		manager.AddComponent(typeof(GameUI));
		manager.AddComponent(typeof(StoreUI));
		GameModeManager modes = (GameModeManager)manager.AddComponent(typeof(GameModeManager));
		Shader shader = Shader.Find("Diffuse");
		modes.SkyMaterial = new Material(shader);
		modes.earth1U = new Material(shader); modes.earth2U = new Material(shader); modes.earth3U = new Material(shader);
		modes.earth4U = new Material(shader); modes.earth5U = new Material(shader);
		modes.grass1U = new Material(shader); modes.grass2U = new Material(shader); modes.grass3U = new Material(shader);
		modes.grass4U = new Material(shader); modes.grass5U = new Material(shader);
		modes.light = (Light)light.GetComponent(typeof(Light));
		modes.reference = pig.transform;
	}
}
