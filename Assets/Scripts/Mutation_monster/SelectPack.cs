/*
 * Wires the pack-selection buttons to a MoveTo carousel. Next and previous buttons move it, and
 * its index-change event hides the arrows at either end and recolours the pack markers. Play opens
 * the level selector, or starts level 0 directly while level_done[1, 0] is unset.
 */
using UnityEngine;
using UnityEngine.UI;


public class SelectPack : MonoBehaviour {

	public Selector mySelector;
	UIManager Ui;
	public AdvancedButton next;
	public AdvancedButton prev;
	public GameObject nextBtn;
	public GameObject prevBtn;
	public AdvancedButton play;
	public MoveTo mTo;

	public Image[] IdPackE;
	public Image[] IdPackI;
	public Color[] colorI;
	public Color[] colorE;
	
	void Start(){
		Ui = UIManager.Instance;
		Engine.Initialize();
		next.onClick.AddListener(NClick);
		prev.onClick.AddListener(PClick);
		play.onClick.AddListener(PlayClick);
		ChangeColorId(mTo.indexMove);
    CheckBtn();
		mTo.OnIndexChanded +=(int d) => {
      CheckBtn();
      ChangeColorId(d);
    };
	} 

  void CheckBtn() {
    // The arrows hide at index 0 and at maxValueMachine, the two ends of the carousel.
    if (mTo.indexMove == 0) {
      prevBtn.SetActive(false);
    } else {
      prevBtn.SetActive(true);
    }
    if (mTo.indexMove == mTo.maxValueMachine){
      nextBtn.SetActive(false);
    } else {
      nextBtn.SetActive(true);
    }
  }

	public void PlayClick(){
    if (Data.I.level_done[1, 0]){
			Ui.myCurrentPanel = EnumManager.UiPanel.levelSelector;
			ChangeColorId(mTo.indexMove);
		}else{
			UIManager.Instance.BgMachine.SetActive(true);
			UIManager.Instance.myCurrentPanel = EnumManager.UiPanel.inGame;
			Game.Instance.PlayThisLvl(0);
			ChangeColorId(mTo.indexMove);
		}
	}

	public void refrechPack(){
		mySelector.ShowPack(mySelector.IndexPack(mTo.indexMove));
	}

	public void NClick(){
		// Next moves the carousel by -1 and previous by +1.
		mTo.move(-1);
	}

	public void PClick(){
		mTo.move(1);
	}

	void ChangeColorId(int dir){
		// Every IdPackE image takes one colour cycled by index. Only one IdPackI marker stays
		// enabled; with 3 markers, index 4 enables marker 1.
		for (int i = 0; i < IdPackE.Length; i++) {
			IdPackE[i].color = colorE[dir % colorE.Length];
		}
		for (int i = 0; i < IdPackI.Length; i++) {
			IdPackI[i].enabled = false;
		}
		IdPackI[dir % IdPackI.Length].color = colorI[dir % colorI.Length];
		IdPackI[dir % IdPackI.Length].enabled = true;
	}
}
