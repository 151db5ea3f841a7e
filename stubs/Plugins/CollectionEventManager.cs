// Stand-in for the Android plug-in's event relay (answers of the Google Play Games sign-in).
using System;

public static class CollectionEventManager
{
	public static event Action eventGameServices_onSignInSucceeded;
	public static event Action eventGameServices_onSignInCanceled;
	public static event Action eventGameServices_onSignInFailed;

	// The only answer given here (AndroidPlugin.GameServices.signIn).
	internal static void RaiseSignInFailed()
	{
		if (eventGameServices_onSignInFailed != null)
			eventGameServices_onSignInFailed();
	}
}
