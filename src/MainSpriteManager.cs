/*
 * Swaps in the current skin's texture atlas before the base sprite manager's Awake runs. It uses
 * an instantiated copy, which OnDestroy later destroys, and unloads unused assets after loading.
 */
using UnityEngine;
using System.Collections;
using System;

public class MainSpriteManager : LinkedSpriteManager {
	
	
	
	protected override void Awake () {
		
		Hashtable gameSkin = (Hashtable)SkinSelector.Skins[(int)GameManager.GameMode];
		
		material.mainTexture = (Texture2D)UnityEngine.Object.Instantiate(UnityEngine.Resources.Load("Textures/"+gameSkin["folder"]+"/atlas", typeof(Texture2D)));
		
		Resources.UnloadUnusedAssets();
		
		base.Awake();
	}

	
	void OnDestroy() {
		Destroy(material.mainTexture);
	}
}
