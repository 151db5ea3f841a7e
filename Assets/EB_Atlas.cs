/*
 * Stores an atlas material and its named sprite entries, which sprite components look up by name
 * to get each entry's size and texture rectangle.
 */
using System.Collections.Generic;

using UnityEngine;


public class EB_Atlas : ScriptableObject
{
	public Material material;
	public string sourcePath;

	private Texture2D _SharedTexture;


	public List<EB_AtlasNode> sprites = new List<EB_AtlasNode>();


	public Texture2D SharedTexture
	{
		get
		{
			// The cast texture is kept after the first non-null read, so swapping the material
			// later does not refresh it.
			if (ReferenceEquals(_SharedTexture, null) && !ReferenceEquals(material, null))
			{
				_SharedTexture = (Texture2D)material.mainTexture;
			}

			return _SharedTexture;
		}
	}


	public EB_AtlasNode GetByName(string pName)
	{
		for (int i = 0, count = sprites.Count; i < count; i++)
		{
			EB_AtlasNode item = sprites[i];

			if (item.name.Equals(pName))
			{
				return item;
			}
		}

		return null;
	}
}
