/*
 * Creates a new material from whichever shader Shader.Find located first when the class
 * initialised.
 */
using UnityEngine;

public static class Materials
{
  public static Material MakeColoredVertex()
  {
    return (new Material( (_shader !=  null) ? _shader : _fallback ));
  }

  static Shader _shader   = Shader.Find("Sprites/Default");
  static Shader _fallback = Shader.Find("Mobile/Unlit (Supports Lightmap)");
}
