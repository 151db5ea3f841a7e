/*
 * Describes named atlas entries, each with a rectangle and a size, and reads them from a binary
 * stream. It also builds a texture from image bytes stored as a Resources text asset.
 */
using UnityEngine;

namespace UnityEngine
{
	[System.Serializable]
	public sealed class EB_AtlasNode
	{
		public string name									= "Unity Bug";
		public EB_AtlasSize size      = new EB_AtlasSize();
    public EB_AtlasRect rect      = new EB_AtlasRect();
	}

	[System.Serializable]
	public sealed class EB_AtlasSize
	{
		public float width          = 0;
		public float height         = 0;
	}

	[System.Serializable]
	public sealed class EB_AtlasRect
	{
		public float left           = 0.0f;
		public float top            = 0.0f;
		public float right          = 0.0f;
		public float bottom         = 0.0f;
	}

  public static class NodeUtils
  {
    public static EB_AtlasNode[] LoadNodeInfoFromStream(ByteStreamReader s)
    {
      // The layout is an int count, then for each node a length-prefixed name, the floats left,
      // top, right and bottom, then width and height. A count of 0 yields an empty array.
      int n = s.ReadInt();
      EB_AtlasNode[] nodes = new EB_AtlasNode[n];
      for (int i = 0; i < n; i++)
      {
        EB_AtlasNode node = new EB_AtlasNode();

        node.name					= s.ReadLString();
        node.rect.left		= s.ReadFloat();
        node.rect.top			= s.ReadFloat();
        node.rect.right		= s.ReadFloat();
        node.rect.bottom	= s.ReadFloat();
        node.size.width		= s.ReadFloat();
        node.size.height	= s.ReadFloat();

        nodes[i] = node;
      }

      return(nodes);
    }

    public static Texture2D TextureFromRes(string pPath)
    {
      TextAsset f = Resources.Load<TextAsset>(pPath);
      if (f == null)
        return(null);

      // LoadImage replaces the 1x1 size with the dimensions of the decoded image.
      Texture2D txt2d = new Texture2D(1, 1, TextureFormat.RGBA32, false);
      txt2d.filterMode = FilterMode.Point;
      txt2d.LoadImage(f.bytes);
      Resources.UnloadAsset(f);
      return(txt2d);
    }
  }
}
