// Stand-in for 2D Toolkit's sprite collection: a named list of sprite definitions (names only; art is a placeholder).
using System;
using UnityEngine;

[Serializable]
public class tk2dSpriteDefinition
{
    public string name = "";
}

public class tk2dSpriteCollectionData : MonoBehaviour
{
    public tk2dSpriteDefinition[] spriteDefinitions = new tk2dSpriteDefinition[0];

    public bool IsValidSpriteId(int id) => id >= 0 && id < spriteDefinitions.Length;
    public int GetSpriteIdByName(string name, int defaultValue)
    {
        int i = Array.FindIndex(spriteDefinitions, d => d.name == name);
        return i >= 0 ? i : defaultValue;
    }
}
