// Stand-in for 2D Toolkit's tk2dSprite: holds its collection, the sprite chosen from it and its color; draws nothing.
using UnityEngine;

public class tk2dSprite : MonoBehaviour
{
    [SerializeField]
    private tk2dSpriteCollectionData collection;
    public int spriteId;
    public Color color = Color.white;

    public tk2dSpriteCollectionData Collection { get { return collection; } }

    public bool SetSprite(string name)
    {
        return SetSprite(collection, name);
    }

    public bool SetSprite(tk2dSpriteCollectionData newCollection, string name)
    {
        return SetSprite(newCollection, newCollection.spriteNames.IndexOf(name));
    }

    // a sprite the collection doesn't hold leaves the sprite as it was
    public bool SetSprite(tk2dSpriteCollectionData newCollection, int id)
    {
        if (!newCollection.IsValidSpriteId(id)) return false;
        collection = newCollection;
        spriteId = id;
        return true;
    }
}
