/*
 * Turns a horizontal mouse drag across the board into a one-step move through mTo, and ignores
 * input while mTo is still playing.
 */
using UnityEngine;

public class SwipeLevel : MonoBehaviour
{
	public GameObject boadGame;
    public MoveTo mTo;


	Vector3 stpos;
	float myPos;
	bool began;
	bool beganSwip;
    
	public float factor = 2;

	// Use this for initialization
	void Start ()
	{
		boadGame.transform.localScale = Vector3.one;
	}
	
	void TBegan (Vector3 position)
	{

		myPos = 0; 
		stpos = boadGame.transform.InverseTransformPoint (Camera.main.ScreenToWorldPoint (position));
		began = true;
		beganSwip = false;
	}
	/// <summary>
	/// Drag distance is measured in the board's local space, starting from the press point.
	/// </summary>
	void TNow (Vector3 position)
	{
        if (!began)
            return;


        Vector3 p = boadGame.transform.InverseTransformPoint (Camera.main.ScreenToWorldPoint (position));

        var rect = boadGame.GetComponent<RectTransform>().rect;
      
        Vector3 swp = p - stpos;

		float dx = swp.x;
		float dy = swp.y;

		// Below 15 local units of horizontal travel nothing is decided. If the vertical motion is
		// larger, the gesture is dropped until the next press.
		if (Mathf.Abs(dx) > 15) {
			if (Mathf.Abs (dx) > Mathf.Abs (dy)) {
				// The distance is normalised by board width. With factor 2 and width 400, dx 120
				// gives 0.6.
				myPos = dx * factor / rect.width;
				beganSwip = true;
			} else {
				began = false;
			}
		}
	}
	
	void Update()
	{
		if (mTo.isPlaying())
			return;
		if (Input.GetMouseButtonDown (0)) {
			TBegan (Input.mousePosition);
		} else if (Input.GetMouseButton (0)) {
			TNow (Input.mousePosition);
		} else if (Input.GetMouseButtonUp (0)) {

			// A release beyond 0.5 moves one step in the drag's sign, so 0.6 moves +1.
			if (Mathf.Abs (myPos) > .5f) {
				mTo.move (myPos > 0 ? 1 : -1);
			} 
			myPos = 0;
			began = false;
		}
	}
}
