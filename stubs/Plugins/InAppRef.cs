// Stand-in for the in-app billing plug-in's product reference: no billing service here, every purchase stays unpaid.
using System;
using UnityEngine;

[Serializable]
public class InAppRef
{
	public string id;
	public InAppProp prop = new InAppProp();

	public InAppRef() { }
	public InAppRef(string id, string price)
	{
		this.id = id;
		prop.price = price;
	}

	// Asks the store to buy; there is no store to answer, so nothing changes.
	public void BuyFeature(string from)
	{
		Debug.Log("InAppRef: BuyFeature " + id + " (" + from + ") asked; no billing service here: unpaid");
	}

	public override string ToString()
	{
		return id;
	}
}

[Serializable]
public class InAppProp
{
	public string price = "";
	public event Action<bool> onchange;

	private bool paid_;
	// The store's answer for this product. Nothing in the game sets it: only tests do,
	// each set being one answer of the store (raises onchange).
	public bool paid
	{
		get { return paid_; }
		set
		{
			paid_ = value;
			if (onchange != null)
				onchange(value);
		}
	}
}
