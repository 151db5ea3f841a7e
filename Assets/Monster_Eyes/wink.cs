/*
 * Blinks an eye sprite with a colour from winkColor chosen by Game.Instance.colorSelect. After a
 * random 5 to 15 second wait, Update shows frames 1 and 2 for 0.05 seconds each. It then hides the
 * eye, resets to frame 0 and waits again.
 */
using UnityEngine;
using UnityEngine.UI;

public class wink : MonoBehaviour {

	public Sprite[] blinkEyeImage;
	public SpriteRenderer eye;
	public Color[] winkColor;

	private float blinkTime;
	private int _nextImg;
	private int nextImg
	{
		get
		{
			return _nextImg;
		}
		set
		{
			_nextImg=value;
			// Setting the index also swaps the sprite, so blinkEyeImage needs at least three
			// entries.
			eye.sprite=blinkEyeImage[nextImg];
		}
	}

	// Use this for initialization
	void Start () {
	  blinkTime = Random.Range(5f,15f);
		eye.color = winkColor[Game.Instance.colorSelect];
	}
	
	// Update is called once per frame
	void Update () {
		float timeInterval=Time.deltaTime;
		blinkTime-=timeInterval;

		if(blinkTime<=0)
		{
			if(nextImg+1==3)
			{
				blinkTime = Random.Range(5f,15f);
				nextImg=0;
				eye.enabled=false;

					
			}
			else
			{
				blinkTime = 0.05f;
				eye.enabled=true;
				nextImg++;
			}


		}
	}
}
