/*
 * Moves the children of Parent's transform along local z by the same amount that Parent.origine.z
 * moves. Start saves the first z, and each frame Update compares against the saved value, shifts
 * every child by the difference and saves the new z.
 */
using UnityEngine;

public class ZOrder : MonoBehaviour {

	public Slot Parent;
	private float saveParantOrder;

	// Use this for initialization
	void Start () {

		saveParantOrder = Parent.origine.z;
	
	}
	
	// Update is called once per frame
	void Update () {

		if(saveParantOrder != Parent.origine.z)
		{
			float newOrder = (Parent.origine.z);
			for(int i=0; i<Parent.transform.childCount; i++)
			{
				// Example: if origine.z goes from 0 to -2, each child's local z drops by 2, and x
				// and y stay as they were.
				Parent.transform.GetChild(i).gameObject.transform.localPosition = new Vector3(Parent.transform.GetChild(i).gameObject.transform.localPosition.x,
			                                                                              Parent.transform.GetChild(i).gameObject.transform.localPosition.y,
			                                                                              Parent.transform.GetChild(i).gameObject.transform.localPosition.z + newOrder - saveParantOrder);
			}

			saveParantOrder = Parent.origine.z;

		}

	}
}
