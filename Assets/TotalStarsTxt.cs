/*
 * Displays Data.I.totalAdn and updates on every change event. When makeFeedBackSpend is set, it
 * passes the difference from the last value seen to fBCS.
 */
using UnityEngine;
using UnityEngine.UI;

public class TotalStarsTxt : MonoBehaviour {

	public Text txt;
	public bool makeFeedBackSpend;
	public feedbackCoinSpend fBCS;


	private int oldValue;
	void Awake()
	{
		initValue(Data.I.totalAdn.val);
		Data.I.totalAdn.onchange+=TxtChange;
		oldValue = Data.I.totalAdn.val;
	}

	void initValue(int value)
	{
		txt.text=value.ToString();
	}

	void TxtChange(int value)
	{
		
		txt.text=value.ToString();
		if(makeFeedBackSpend)
		{
			fBCS.EventForCoins(Data.I.totalAdn.val-oldValue);
			// oldValue is updated only in this branch, so the difference is always measured from
			// the last reported value.
			oldValue = Data.I.totalAdn.val;
		}
	}

}
