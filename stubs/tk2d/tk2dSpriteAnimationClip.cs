// Stand-in for 2D Toolkit's sprite animation clip: the game only keys its frame caches by clips.
public class tk2dSpriteAnimationClip { }
