using UnityEngine;
using System.Collections;
using System.Collections;

/*
 * Stores all static asset location strings
 */
public class AssetManager {
	// Settings
	public const string FlagsPath = "Images/flags/";
	
	// Skins Data
	public const string Skins = "Data/skins";
	
	// UI
	public const string UI_Normal = "UI/normal";
	public const string UI_HD = "UI/hd";
	
	// Textures and Music out of structure for legacy reasons
	public const string TextureFolder = "Textures/";
	public const string MusicFolder = "Music/";
	
	// Pig Rush structure and naming
	public const string PrefabsFolder = "Prefabs/";
	public const string SoundsFolder = "Sounds/";
	public const string ImagesFolder = "Images/";
	
	// Texture keys
	public const string CoverKey = "cover";
	public const string AtlasKey = "atlas";
	public const string EarthKey = "earth";
	public const string GrassKey = "grass";
	public const string SkyKey = "sky";
	public const string GameOverKey = "gameover";
	public const string TimeSwap = "time_swap";
	
	public static Hashtable LoadedFlags;
	
	/// <summary>
	/// Flag images are drawn at 16x11 pixels.
	/// </summary>
	public static Vector2 flagSize = new Vector2(16, 11);
	
	public static Vector2 atlasSize = new Vector2(512, 512);
	
	public static Texture GetFlag(string code) {
		if (LoadedFlags == null) {
			LoadedFlags = new Hashtable();
		}/*if*/
		
		Texture2D flag;
		if (LoadedFlags.ContainsKey(code)) {
			flag = (Texture2D) LoadedFlags[code];
		}else {
			string flagpath = FlagsPath + code;
			// A missing flag falls back to the "none" image, and the result is cached under the
			// requested code, so later lookups skip Resources.Load.
			flag = (Texture2D) Resources.Load(flagpath, typeof(Texture2D));
			
			if (flag == null) {
				flag = (Texture2D) Resources.Load(FlagsPath + "none", typeof(Texture2D));
			}/*if*/
			
			// Cached even when the fallback is also null, so a failed load is not retried.
			LoadedFlags[code] = flag;
		}/*if*/
		
		return flag;
	}/*GetFlag*/
	
	/*
	 * Load an asset from the assets folder
	 */
	public static TextAsset LoadAsset(string name) {
		// Returns null when no TextAsset exists at that Resources path.
		return (TextAsset) Resources.Load(name, typeof(TextAsset));
	}/*LoadAsset*/

}
