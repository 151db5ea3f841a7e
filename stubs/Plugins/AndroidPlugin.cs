// Stand-in for the Android sign-in plug-in (Google Play Games): no sign-in service here.
using UnityEngine;

namespace AndroidPlugin
{
	public static class Core
	{
		// This is the Google Play build, not the Amazon one.
		public static bool IsAmazon()
		{
			return false;
		}
	}

	public static class GameServices
	{
		// Asks for a sign-in; there is no service to answer, so it fails at once.
		public static void signIn()
		{
			Debug.Log("AndroidPlugin: signIn asked; no sign-in service here: failed");
			CollectionEventManager.RaiseSignInFailed();
		}

		public static bool isSignedIn()
		{
			return false;
		}
	}
}
