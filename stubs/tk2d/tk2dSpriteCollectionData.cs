// Stand-in for 2D Toolkit's sprite collection: a named list of sprite definitions (names only; art is a placeholder).
using System;
using UnityEngine;

[Serializable]
public class tk2dSpriteDefinition
{
    public string name = "";
    // View value: the sprite name.
    static tk2dSpriteDefinition Parse(string s) { return new tk2dSpriteDefinition { name = s }; }
}

public class tk2dSpriteCollectionData : MonoBehaviour
{
    public string spriteCollectionName = "";
    public tk2dSpriteDefinition[] spriteDefinitions = new tk2dSpriteDefinition[0];

    public tk2dSpriteCollectionData inst => this;
    public int Count => spriteDefinitions.Length;
    public bool IsValidSpriteId(int id) => id >= 0 && id < spriteDefinitions.Length;
    public int GetSpriteIdByName(string name) => GetSpriteIdByName(name, 0);
    public int GetSpriteIdByName(string name, int defaultValue)
    {
        int i = Array.FindIndex(spriteDefinitions, d => d.name == name);
        return i >= 0 ? i : defaultValue;
    }
    public tk2dSpriteDefinition GetSpriteDefinition(string name)
    {
        int i = GetSpriteIdByName(name, -1);
        return i >= 0 ? spriteDefinitions[i] : null;
    }
}
