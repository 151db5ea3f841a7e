/*
 * Parents a label, holds it at a fixed local position and sets its local scale to 1.8 divided by
 * the parent's scale each frame. A parent scale of 0.5 gives 3.6, so the label keeps a constant
 * size.
 */
using UnityEngine;
using UnityEngine.UI;

public class txtCount : MonoBehaviour {
	public Vector3 pos;
	public Transform myTransform;
	public Text myTxt;


	public void Init(Vector3 _pos,Transform par){
		myTransform.SetParent(par);
		pos=_pos;
	}
	public void Update(){
		myTransform.localScale=new Vector3(1.8f/transform.parent.localScale.x,1.8f/transform.parent.localScale.y,1.8f/transform.parent.localScale.z);
	
		myTransform.localPosition = new Vector3(pos.x,pos.y,transform.localPosition.z);
	}



}
