// Stand-in for the ads and tracking plug-in: no ad network and no tracker here; it prints what it is asked.
using System.Collections.Generic;
using UnityEngine;

public class PluginScript
{
	private static PluginScript I_;
	public static PluginScript Instance { get { if (I_ == null) I_ = new PluginScript(); return I_; } }

	// The ads placed on screen: none here (no ad network).
	public List<string> listAds = new List<string>();
	// Whether ads may be shown; the game turns it off once ads are removed.
	public bool pub = true;

	public void hidePub(int i)
	{
		Debug.Log("PluginScript: hide ad " + listAds[i]);
	}

	public void track(string evt)
	{
		Debug.Log("PluginScript: track " + evt);
	}
}
