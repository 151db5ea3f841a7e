using System.Collections.Generic;
using UnityEngine;

// The game's texts, read once from Resources/texts: one "key=value" a line, "\n" in a value is a new line.
public static class TextManager
{
	public class Texts
	{
		private Dictionary<string, string> d;

		public string this[string key]
		{
			get
			{
				// Loaded on first lookup. If the asset is missing the dictionary stays empty and
				// is never reloaded.
				if (d == null)
					Load();
				string s;
				// An unknown key returns the key itself, and a null key returns null.
				return key != null && d.TryGetValue(key, out s) ? s : key;
			}
		}

		private void Load()
		{
			d = new Dictionary<string, string>();
			TextAsset t = Resources.Load<TextAsset>("texts");
			if (t == null)
				return;
			// The BOM is removed so the first key matches, and trailing '\r' is trimmed for CRLF
			// files. Lines without '=' or starting with it are skipped, and a repeated key keeps
			// its last value.
			foreach (string line in t.text.TrimStart('\uFEFF').Split('\n'))
			{
				int i = line.IndexOf('=');
				if (i > 0)
					d[line.Substring(0, i)] = line.Substring(i + 1).TrimEnd('\r').Replace("\\n", "\n");
			}
		}
	}

	public static readonly Texts translate = new Texts();
}
