// Stand-in for 2D Toolkit's tk2dSpriteCollectionData: a sprite collection (atlas); a sprite's id is its place in the list of names.
using System.Collections.Generic;
using UnityEngine;

public class tk2dSpriteCollectionData : MonoBehaviour
{
    public List<string> spriteNames = new List<string>();
    public Material[] materials = new Material[0];

    public bool IsValidSpriteId(int id)
    {
        return id >= 0 && id < spriteNames.Count;
    }

    public bool IsValidSpriteName(string name)
    {
        return spriteNames.Contains(name);
    }

    public void UnloadTextures()
    {
        foreach (Material m in materials)
        {
            if (m != null) m.mainTexture = null;
        }
    }
}
