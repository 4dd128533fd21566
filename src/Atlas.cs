/*
 * Holds the pixel rectangles, given as x, y, width and height, of each sprite packed into one 512
 * by 512 atlas texture. Callers read the static fields directly. getNumber maps a single digit
 * character to its digit rectangle.
 */
using UnityEngine;

/*
 * Class for the atlas map, stores coordinates for each graphic within the atlas
 */

public static class Atlas {
	/// <summary>
	/// Spans the whole atlas, the same 512 by 512 size that AssetManager.atlasSize gives.
	/// </summary>
	public static Rect AtlasTexture = new Rect(0, 0, 512, 512);
	
	/// <summary>
	/// Pig frames are 65 by 50, and each AF variant sits two frame widths, 130 px, to the right of
	/// its base frame.
	/// </summary>
	public static Rect PigWalk = new Rect(0,50,65,50);
	public static Rect PigWalkAF = new Rect(130,50,65,50);
	public static Rect PigJump = new Rect(0,100,65,50);
	public static Rect PigJumpAF = new Rect (130, 100, 65, 50);
	public static Rect PigDead = new Rect(65, 100, 65, 50);
	public static Rect CharacterIcon = new Rect(0, 0, 65, 50);
	
	public static Rect OpponentPixels = new Rect(195, 412, 195, 50);
	public static Rect OpponentCharacter = new Rect (195, 100, 65, 50);
	
	public static Rect LocalPlayerPixels = new Rect(0, 412, 260, 100);
	
	public static Rect Fire = new Rect (125, 257, 51, 51);
	
	public static Rect Sun = new Rect(0, 290, 125, 125);
	public static Rect Cloud1 = new Rect(0, 165, 100, 65);
	public static Rect Tree1 = new Rect (0, 471, 124, 181);
	public static Rect Tree2 = new Rect (388, 512, 123, 181);
	public static Rect Bird1 = new Rect(124, 341, 73, 57);
	public static Rect Bird2 = new Rect(124, 398, 73, 57);
	public static Rect Bird3 = new Rect(124, 455, 73, 57);
	public static Rect Bird4 = new Rect(124, 512, 73, 57);
	public static Rect Farm = new Rect (327, 302, 176, 125);
	
	public static Rect Flower1 = new Rect(203, 161, 60, 61);
	public static Rect Flower2 = new Rect(263, 161, 60, 61);
	public static Rect Flower3 = new Rect(323, 161, 60, 61);
	public static Rect Flower4 = new Rect(383, 161, 60, 61);
	public static Rect Flower5 = new Rect(443, 161, 60, 61);
	
	public static Rect LevelSign = new Rect(259, 512, 129, 129);
	
	/// <summary>
	/// Digit cells are 17 by 17 in one row at y 17, each 17 px right of the last. Number1 is at x
	/// 342 and Number9 at 342 + 8 × 17 = 478. Number0 comes last at 495 and ends at the atlas edge,
	/// 512.
	/// </summary>
	public static Rect Number1 = new Rect(342, 17, 17, 17);
	public static Rect Number2 = new Rect(359, 17, 17, 17);
	public static Rect Number3 = new Rect(376, 17, 17, 17);
	public static Rect Number4 = new Rect(393, 17, 17, 17);
	public static Rect Number5 = new Rect(410, 17, 17, 17);
	public static Rect Number6 = new Rect(427, 17, 17, 17);
	public static Rect Number7 = new Rect(444, 17, 17, 17);
	public static Rect Number8 = new Rect(461, 17, 17, 17);
	public static Rect Number9 = new Rect(478, 17, 17, 17);
	public static Rect Number0 = new Rect(495, 17, 17, 17);
	
	public static Rect ItemAntifire = new Rect(0, 500, 29, 29);
	public static Rect ItemWings = new Rect(29, 500, 39, 29);
	public static Rect ItemFatPig = new Rect(68, 500, 39, 29);
	public static Rect ItemHeart = new Rect(285, 194, 39, 29);
	
	public static Rect Bee = new Rect(125, 200, 40, 35);
	public static Rect BeeDead = new Rect(245, 200, 40, 35);
	public static Rect SmokeCloud = new Rect (227, 236, 52, 30);
	
	public static Rect BeeScoreFont = new Rect(204, 328, 10, 12);
	public static Rect BeeAlphaFont = new Rect(204, 315, 11, 13);
	public static Rect ParallaxLayer = new Rect(301, 284, 211, 109);
	
	public static Rect Wings = new Rect(197, 362, 40, 30);
	public static Rect Wings_Blink = new Rect(197, 362, 40, 30);
	public static Rect Wings_Broken = new Rect(277, 362, 40, 30);
	
	/**
	 * Get a Rect for a number character
	 * 
	 * @param {String} n The number character
	 */
	public static Rect getNumber(string n) {
		// Stays the result for anything other than the ten single digit strings, such as "12", "a"
		// or null: a zero-size Rect at the origin.
		Rect number = new Rect(0, 0, 0, 0);
		switch (n) {
		case "1":
			number = Number1;
			break;
		case "2":
			number = Number2;
			break;
		case "3":
			number = Number3;
			break;
		case "4":
			number = Number4;
			break;
		case "5":
			number = Number5;
			break;
		case "6":
			number = Number6;
			break;
		case "7":
			number = Number7;
			break;
		case "8":
			number = Number8;
			break;
		case "9":
			number = Number9;
			break;
		case "0":
			number = Number0;
			break;
		default:
			break;
		}/*switch*/
		
		// Rect is a struct, so the caller gets a copy, and changing it leaves the Number fields as
		// they are.
		return number;
	}/*getNumber*/

}
