using UnityEngine;

public class animRota : MonoBehaviour {

	public float speed;
    public RectTransform Rect;
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
        // Scaling by deltaTime makes speed degrees per second about Z, frame-rate independent.
        Rect.transform.Rotate(new Vector3(0, 0, speed * Time.deltaTime));
	}
}
