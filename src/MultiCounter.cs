/*
 * Shows an integer's decimal digits as a row of SingleCounter sprites spaced gap apart from
 * position. Digit sprites are created on demand and reused on later calls.
 */
using System;
using UnityEngine;
using System.Collections;

public class MultiCounter
{
	LinkedSpriteManager spriteManager;
	ArrayList digits;

	public Vector3 position;
	Rect spriteFont;
	Transform parent;
	float gap;
	
	public MultiCounter (LinkedSpriteManager spriteManager, Vector3 position, Rect spriteFont, Transform parent, float gap)
	{
		this.spriteManager = spriteManager;
		this.position = position;
		this.spriteFont = spriteFont;
		this.parent = parent;
		this.gap = gap;
		digits = new ArrayList();
	}
	
	public void setInt (int value)
	{
		char[] chars = value.ToString().ToCharArray();
		for (int j=0;j<chars.Length;j++)
		{
			SingleCounter counter;
			// A new slot is made only when the number has more digits than any before: 305 with
			// gap 0.3 puts digits at x, x+0.3 and x+0.6, and a later 42 reuses the first two.
			if (digits.Count < j + 1)
			{
				counter = new SingleCounter(spriteManager, new Vector3(position.x + gap * j, position.y, position.z), spriteFont);
				counter.parent = parent;
				digits.Add(counter);
			}
			else
			{
				counter = (SingleCounter) digits[j];
			}
			
			counter.Set(int.Parse(chars[j].ToString()));
		}
	}
	
	public void destroy (){
		foreach (SingleCounter digit in digits)
		{
			digit.destroy();
		}
	}
	
	public void transform (){
		foreach (SingleCounter digit in digits)
		{
			digit.transform();
		}
	}

	/// <summary>
	/// Each digit is moved and then transformed so the sprite manager picks up the new position.
	/// </summary>
	public void setPosition(Vector3 value){
		int count = 0;
		position = value;
		foreach (SingleCounter	counter in digits)
		{
			
			counter.position = new Vector3(value.x + gap * count, value.y, value.z);
			counter.transform ();
			count ++;
		}
	}
}
