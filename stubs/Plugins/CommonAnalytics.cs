// Stand-in for the analytics plug-in: no analytics service here; it prints what it would send.
using UnityEngine;

public static class CommonAnalytics
{
	public static void TrackSettingsSoundOn() { Send("SettingsSoundOn"); }
	public static void TrackSettingsSoundOff() { Send("SettingsSoundOff"); }
	public static void TrackPauseSoundOn() { Send("PauseSoundOn"); }
	public static void TrackPauseSoundOff() { Send("PauseSoundOff"); }
	public static void TrackGameServicesConnect(string from) { Send("GameServicesConnect " + from); }

	private static void Send(string evt)
	{
		Debug.Log("CommonAnalytics: " + evt);
	}
}
