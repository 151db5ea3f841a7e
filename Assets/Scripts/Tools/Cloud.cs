/*
 * Lists the saved values exchanged with cloud storage, each one a Cloud overridable wrapper around
 * a Data.I field. It also decides whether downloaded bytes replace local values: the cloud wins
 * only when its Money value plus spent amount, read at the Money offset, is larger than the local
 * total. Change notification is hooked to totalAdn alone.
 */
using System;
using System.Collections.Generic;


public class CloudBag : Cloud.DataBag
{
	private Dictionary<string, Cloud.OverridableData> d;
	public override Dictionary<string, Cloud.OverridableData> datas
	{
		get
		{
			// Built on first access and reused afterwards.
			if(d == null)
			{
				d = new Dictionary<string, Cloud.OverridableData>();
				d.Add("Money", new Cloud.OverridableTransaction(Data.I.totalAdn));		
				d.Add("adsRemoved", new Cloud.OverridablePlayerPrefBool(Data.I.adsRemoved));		
				d.Add("currentLevel", new Cloud.OverridablePlayerPrefArrayInt(Data.I.currentLevel, 50, 0));
				d.Add("jar", new Cloud.OverridablePlayerPrefArrayInt(Data.I.jar, 25, 0));
				d.Add("monsterVoice", new Cloud.OverridablePlayerPrefArrayInt(Data.I.monsterVoice, 25, 0));
				d.Add("collectMonster", new Cloud.OverridablePlayerPrefArrayInt(Data.I.collectMonster, 25, -1));
				d.Add("packIsBuy", new Cloud.OverridablePlayerPrefArrayBool(Data.I.packIsBuy, 10, false));
				d.Add("numberOfAdnByLvl", new Cloud.OverridablePlayerPrefArray2DInt(Data.I.numberOfAdnByLvl, 10, 100, 0));
				d.Add("collectMonsterSize", new Cloud.OverridablePlayerPref(Data.I.collectMonsterSize));							
				d.Add("jarSize", new Cloud.OverridablePlayerPref(Data.I.jarSize));			  
			}
			return d;
		}
	}
	public override bool OverrideValues(byte[] bytes, Dictionary<string, int> offsets, Dictionary<string, int> lengths)
	{
		int index = offsets["Money"];
		long cloudTransaction = CloudUtils.GetTransactionVal(bytes, index)+CloudUtils.GetTransactionSpent(bytes, index);
		// On a tie, the local data is kept.
		return cloudTransaction > Data.I.totalAdn.val+Data.I.totalAdn.spent;
	}
	public override void register_onchange(Action onchange)
	{
		Data.I.totalAdn.addOnChange(onchange);
	}
}
