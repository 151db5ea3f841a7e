/*
 * Groups the enums used by the UI: button kinds and states, panel identifiers and collection slot
 * states. The MonoBehaviour itself holds no state or behaviour.
 */
using UnityEngine;

public class EnumManager : MonoBehaviour
{
	public enum UiButton
	{
		none,
		retry,
		ButtonInProgress,
		ButtonLocked,
		ButtonValid,
		nextLvl,
		hint,
		quitGame,
		hintTuto,
		gameCenter,
		dnaBoutique,
		giveMeADNByVideo,
	}

	public enum UiPanel
	{
		none,
		home,
		goodJob,
		inGame,
		packSelector,
		levelSelector,
		setting,
		pause,
		quit,
		askForShare,
		askForRate,
		ask4RateNo,
		gameServices,
		collectionMonster,
		askHint,
		homeFirst,
		gallery,
		trick,
	}

	public enum CollectionMonster
	{
		monster,
		empty,
		lookVideo,
		BuyIt,
	}
}
