/*
 * Displays the referenced product's price each time the object is enabled, and on button click
 * logs it and calls BuyFeature.
 */
using UnityEngine;
using UnityEngine.UI;

public class InAppPrice : MonoBehaviour {
	public InAppRef inapp;
	public Text txt;
    public AdvancedButton btn;

	void Start() {
        btn.onClick.AddListener(() => {
            Debug.Log("BUY " + inapp );
			inapp.BuyFeature( "BUY" );
		});
	}

	void OnEnable() {
		txt.text = inapp.prop.price;
	}
}
