using UnityEngine;

namespace UnityEngine
{
  // Align Types
  public enum AlignHorizontalEnum
  {
    Left   = 0,
    Right  = 1,
    Center = 2
  }

  // Vertical align types
  public enum AlignVerticalEnum
  {
    Top    = 0,
    Bottom = 1,
    Middle = 2,
    /// <summary>
    /// Center is another name for Middle (both are 2).
    /// </summary>
    Center = 2
  }

  // Rotation types
  public enum RotateEnum
  {
    Clock_0   = 0,
    Clock_90  = 1,
    Clock_180 = 2,
    Clock_270 = 3
  }

  // Size Types
  public enum SizeEnum
  {
    Automatic = 0,
    Fixed     = 1
  }

  // Side Flips
  public enum FlipEnum
  {
    None     = 0,
    Horizontal = 1,
    Flip_X     = 1,
    Vertical   = 2,
    Flip_Y     = 2,
    /// <summary>
    /// Values are bit flags. MonsterCrackedBg.Apply tests bits 1 and 2.
    /// </summary>
    Both       = 3 //Horizontal + Vertical
  }
}
