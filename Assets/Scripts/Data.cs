/*
 * Holds the game's persisted player preferences as a scene singleton, found lazily with
 * FindObjectOfType. In Awake, ads are hidden when adsRemoved is true. A paid 50 or 100 DNA
 * purchase also removes ads and adds that DNA to totalAdn. DNA is credited when a level's stored
 * DNA count is about to change.
 */
using UnityEngine;

public class Data : MonoBehaviour
{
	private static Data I_;

	public PlayerPreferenceArray2DBoolPackaged level_done;
	public PlayerPreference leveldone;
	public PlayerPreference MonsterCollect;
	public PlayerPreferenceArrayBoolPackaged packIsBuy;
	public PlayerPreferenceArrayIntPackaged currentLevel;
	public PlayerPreferenceArray2DIntPackaged numberOfAdnByLvl;
	public PlayerPreferenceArrayIntPackaged collectMonster;
	public PlayerPreferenceArrayIntPackaged monsterVoice;
	public PlayerPreference collectMonsterSize;
	public PlayerPreferenceArrayIntPackaged jar;
	public PlayerPreference jarSize;
	public PlayerPreferenceBool firstAskForRate;
	public PlayerPreferenceBool dontRate;
	public PlayerPreferenceBool dontShare;
	public PlayerPreferenceString date;
	public PlayerPreferenceTransaction totalAdn;
	public PlayerPreferenceBool adsRemoved;

	public InAppRef inapp_50ADN;
	public InAppRef inapp_100ADN;

	public GoodJob gJ;

	public static Data I { get { if (!I_) I_ = FindObjectOfType<Data>(); return I_; } }

	void Awake()
	{
		numberOfAdnByLvl.onwillchange += AdnChange;
		adsRemoved.onchange += fixAds;
		// Applies the stored value at startup as well as on later changes.
		fixAds (adsRemoved.val);
		inapp_50ADN.prop.onchange += (paid) => {
			if (paid) {
				fixAds(true);
				adsRemoved.val = true;
				totalAdn.val +=50;
				UIManager.Instance.WinDna();
			}			
		};
		inapp_100ADN.prop.onchange += (paid) => {
			if (paid) {
				fixAds(true);
				adsRemoved.val = true;
				totalAdn.val +=100;
				UIManager.Instance.WinDna();
			}			
		};
	}

	private void fixAds(bool p)
	{
		if (p) {
			for (int i = 0; i < PluginScript.Instance.listAds.Count; i++) {
				PluginScript.Instance.hidePub(i);
			}			
			PluginScript.Instance.pub = false;
		}
	}

	private void AdnChange(int pack, int level, int AdnWin)
	{
		// Only the improvement is credited: a level holding 1 that wins 3 adds 2 to totalAdn, and
		// a level already at 3 adds nothing.
		if (numberOfAdnByLvl[pack, level] != 3 && numberOfAdnByLvl[pack, level] < AdnWin)
		{
			totalAdn.val += (AdnWin - numberOfAdnByLvl[pack, level]);
			gJ.showAdnWin();
		}
	}
}
