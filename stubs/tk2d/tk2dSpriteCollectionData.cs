// Stand-in for 2D Toolkit's sprite collection and sprite definition: the game only passes collections along
// and reads a sprite definition's name (art is a placeholder).
public class tk2dSpriteDefinition
{
    public string name;
}

public class tk2dSpriteCollectionData { }
