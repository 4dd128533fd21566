/*
 * Renders text as a row of SingleAlpha sprites using a 27-glyph font of a to z and space.
 * setString lowercases the input, skips characters with no glyph, reuses letter slots from earlier
 * calls and blanks leftover slots with spaces. setPosition and transform then move the existing
 * letters.
 */
using System;
using UnityEngine;
using System.Collections;

public class SpriteLabel 
{
	LinkedSpriteManager spriteManager;
	ArrayList letters;
    
	private Vector2 position;

	Rect spriteFont;
	Transform parent;
	
	private float gap;

	private char[] fontArray = {'a','b','c','d', 'e', 'f', 'g', 'h', 'i', 'j', 'k', 'l', 'm', 'n', 'o', 'p', 'q', 'r', 's', 't', 'u', 'v', 'w', 'x', 'y', 'z', ' '};

	private Hashtable fontMap;
	
	public SpriteLabel(LinkedSpriteManager spriteManager, Vector3 position, Rect spriteFont, Transform parent, float gap)
	{
		this.spriteManager = spriteManager;
		this.position = position;
		this.spriteFont = spriteFont;
		this.parent = parent;
		this.gap = gap;
		letters = new ArrayList();
		fontMap = new Hashtable();

		// fontMap holds each character's index in fontArray, which is also the animation name
		// SingleAlpha builds: 'a' is 0 and ' ' is 26.
		int i = 0;
		foreach(char c in fontArray){
			fontMap.Add(c, i);
			i++;
		}
	}
	
	public void setString (string value)
	{
		char[] chars = value.ToLower ().ToCharArray();
		int k = 0;
		for (int j=0;j<chars.Length;j++)
		{
			bool indexFound = false;
			int charIndex = 0;
			char c = chars[j];
			object o = fontMap[c];
			// Characters outside the map, such as digits or punctuation, are skipped and take no
			// slot.
			if(o != null){
				charIndex = int.Parse(o.ToString());
				indexFound = true;
			}
			if(indexFound){
				SingleAlpha letter;
				// Slots go by k, the drawn letter, both for reuse and for new letters.
				if (letters.Count < k + 1)
				{
					// New letters take only x and y from position, because position is a Vector2;
					// z is always 0.
					letter = new SingleAlpha(spriteManager, new Vector3(position.x + gap * k, position.y, 0), spriteFont, fontArray.Length);
					letter.parent = parent;
					letters.Add(letter);
				}
				else
				{
					letter = (SingleAlpha) letters[k];
				}
				letter.Set (charIndex);
				letter.value = c;
				k++;
			}			
		}	
		// Slots left over from a longer earlier string are set to the space glyph: 'hello' then
		// 'hi' leaves slots 2 to 4 blank rather than removing them.
		if(k < letters.Count){
			for(int j = k; j < letters.Count; j ++){
				// fill the remaining fields with spaces
				SingleAlpha alpha = (SingleAlpha) letters[j];
				object o = fontMap[' '];
				alpha.Set (int.Parse(o.ToString ()));
			}
		}
	}
	
	public void destroy(){
		foreach (SingleAlpha letter in letters)
		{
			letter.destroy();
		}
		letters.Clear();
		// After destroy the label can't be reused; letters is null.
		letters = null;
	}
	
	public void transform(){
		foreach (SingleAlpha letter in letters)
		{
			letter.transform();
		}
	}
	
	/// <summary>
	/// The stored position is not updated here, so letters created later still start from the
	/// constructor position.
	/// </summary>
	public void setPosition(Vector3 position){
		int count = 0;
		foreach (SingleAlpha letter in letters)
		{
			letter.position = new Vector3(position.x + gap * count, position.y, position.z);
			letter.transform();
			count++;
		}
	}
}
