/*
 * Shows a floating coin-change label. EventForCoins sets the text, with a plus sign before
 * positive amounts, and starts a rise. Update lifts the label until it passes one rect height
 * above its start, then fades its alpha along myCurve. Finally init restores position, full
 * opacity and empty text.
 */
using UnityEngine;
using UnityEngine.UI;

public class feedbackCoinSpend : MonoBehaviour {



	public Text txt;
	public RectTransform rect;
	public AnimationCurve myCurve;
	public GameObject gO;


	private bool _playAnim=false;
	private bool _initBool=false;
	private bool _playAnim2=false;
	private float _initPos;
	private float _curveTime=0;


	// Use this for initialization
	void Start () {
		_initPos=transform.localPosition.y;
		txt.text=string.Empty;
	}
	
	public void EventForCoins(int MoreOrLess)
	{

		if(MoreOrLess>0)
		{
			txt.text="+"+MoreOrLess.ToString();

		}
		else
		{
			txt.text=MoreOrLess.ToString();
		}
		
		_playAnim=true;
	}

	void Update () {
		if(_playAnim)
			GoToTheTopFloor();
		if(_playAnim2)
			FadeOut();
		if(_initBool)
		{
			init();
			_initBool=false;
		}

	}

	private void init()
	{
		transform.localPosition=new Vector3(transform.localPosition.x,_initPos,0);
		txt.color=new Color(txt.color.r,txt.color.g,txt.color.b,1);
		_curveTime=0;
		txt.text=string.Empty;
	}
	private void GoToTheTopFloor()
	{
		// The target is always one rect height above the current position, so the label climbs a
		// steady 300 units per second until the check below stops it.
		transform.localPosition=Vector3.MoveTowards(transform.localPosition, new Vector3(transform.localPosition.x,transform.localPosition.y+rect.rect.height ,0 ),Time.deltaTime*300f);
		if(_initPos+rect.rect.height<transform.localPosition.y)
		{
			

			_playAnim2=true;
			_playAnim=false;
		}
	}
	void FadeOut()
	{
		// The curve is evaluated with time advancing by deltaTime, and alpha is set to one minus
		// the curve value.
		float t=myCurve.Evaluate(_curveTime);
		if(t<1f)
		{
			_curveTime+=Time.deltaTime*1f;
			t=myCurve.Evaluate(_curveTime);
			Color c=txt.color;
			c.a=Mathf.Lerp(1f,0f,t);
			txt.color=c;
		}
		// The fade ends, and the label resets, only when the curve evaluates exactly to 1.
		if(t==1f)
		{
			_playAnim2=false;
			init();
		}


	}

}
