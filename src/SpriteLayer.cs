using UnityEngine;

public static class SpriteLayer
{
    public static int drawLayerOf(float z)
    {
        int new_z = (int)Mathf.Round(100 - z * 100);
        return new_z >= 0 ? new_z : 0;
    }
}
