/*
 * Tile flip and rotation markers stored in bits 24 to 26, which can be combined as flags; None is
 * zero.
 */
using UnityEngine;

[System.FlagsAttribute]
public enum tk2dTileFlags {
  None     = 0,
  FlipX    = 1 << 24,
  FlipY    = 1 << 25,
  Rot90    = 1 << 26,
}
