/*
 * Maps depth z to draw layer round(100 − 100z), clamped at zero.
 */
using UnityEngine;

public static class SpriteLayer
{
    public static int drawLayerOf(float z)
    {
        int layer = (int)Mathf.Round(100 - z * 100);
        return layer >= 0 ? layer : 0;
    }
}
