/*
 * In Start, wires two AdvancedButtons. The first plays the voice of mTo.monster[1] and sets a
 * random move bool on its Animator. The second plays the same voice and sets move1 on the Animator
 * found under mTo.jar[1].
 */
using UnityEngine;

public class ClickOnMonster : MonoBehaviour
{
	public AdvancedButton advBtn;
	public AdvancedButton advBtn2;
	public MoveTo mTo;


	// Use this for initialization
	void Start ()
	{
		advBtn.onClick.AddListener(Clicksound);
		advBtn2.onClick.AddListener(ClickJar);
	}

	public void Clicksound()
	{
		UIManager.Instance.MakeAScream (mTo.monster[1].idVoice);
		// Integer Random.Range excludes the upper bound, so ran is 1 to 6; cases 5 and 6 both set
		// move5.
		int ran = Random.Range (1, 7);
		switch (ran) {
		case 1:
			mTo.monster [1].GetComponent<Animator> ().SetBool ("move1", true);
			break;
		case 2:
			mTo.monster [1].GetComponent<Animator> ().SetBool ("move2", true);
			break;
		case 3:
			mTo.monster [1].GetComponent<Animator> ().SetBool ("move3", true);
			break;
		case 4:
			mTo.monster [1].GetComponent<Animator> ().SetBool ("move4", true);
			break;
		case 5:
			mTo.monster [1].GetComponent<Animator> ().SetBool ("move5", true);
			break;
		case 6:
			mTo.monster [1].GetComponent<Animator> ().SetBool ("move5", true);
			break;
		}
	}

	public void ClickJar()
	{
		UIManager.Instance.MakeAScream (mTo.monster[1].idVoice);
		int id = 2;

		switch (id) {
		case 2:
			mTo.jar [1].GetComponentInChildren<Animator> ().SetBool ("move1", true);
			break;

		}
	}
}
