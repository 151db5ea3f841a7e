using UnityEngine;

namespace UnityEngine
{
  // Align Types
  public enum AlignHorizontalEnum
  {
    AlignLeft   = 0,
    AlignRight  = 1,
    AlignCenter = 2
  }

  // Vertical align types
  public enum AlignVerticalEnum
  {
    AlignTop    = 0,
    AlignBottom = 1,
    AlignMiddle = 2
  }

  // Rotation types
  public enum RotateEnum
  {
    RotateNone    = 0,
    Rotate90      = 1,
    Rotate180     = 2,
    Rotate270     = 3
  }

  // Size Types
  public enum SizeEnum
  {
    SizeAutomatic = 0,
    SizeFixed     = 1
  }

  // Side Flips
  public enum FlipEnum
  {
    FlipNone     = 0,
    FlipHorizontal = 1,
    FlipVertical   = 2,
    FlipBoth       = 3 //Horizontal + Vertical
  }
}
