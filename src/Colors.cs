/*
 * Named colours, each built from 0 to 255 channel values divided by 255 into Unity's 0 to 1 range.
 */
using UnityEngine;

public static class Colors {
	public static Color Blue = new Color(42/255.0f,111/255.0f,183/255.0f);
	public static Color Yellow = new Color(255/255.0f,210/255.0f,80/255.0f);
	public static Color Brown = new Color(158/255f, 100/255f, 5/255f);
	public static Color Dark_Brown = new Color(65/255f, 44/255f, 25/255f);
}
