/*
 * Drives one level button in a selector. Awake subscribes it to change events on Data.I.level_done
 * and Data.I.currentLevel, and Load replays the stored values through the same two handlers. When
 * the pack and level match a completed level or the pack's current level, the button hides its
 * locked sprite, shows its text and is recoloured by ChargeColor. Each Done call also refreshes
 * the DNA icons from numberOfAdnByLvl.
 */
using UnityEngine;
using UnityEngine.UI;

public class ButtonForSelector : MonoBehaviour
{
	public Text txt;
	public int idLevel;
	public int idPack;
	public int myIndexLevel = 0;
	public EnumManager.UiButton myTypeOfButton;
	public Color[] Col;
	public Color[] Col2;
	public Color Col3;
	public Color Col4;
	public Image[] AdnImg;
	public Sprite AdnGood;
	public Sprite AdnLocked;
	public Sprite ImgC;
	public Image baseImg;
	public Image imgBtn;
	public Image SprLocked;
		
	void Awake(){
		Data.I.level_done.onchange += Done;
		Data.I.currentLevel.onchange += Current;
	}

	public void Load()
	{		
		SprLocked.enabled = true;
		txt.enabled = false;
		Done (idPack, idLevel, Data.I.level_done[idPack, idLevel]);
		Current (idPack, Data.I.currentLevel[idPack]);
	}

	public void ChargeColor(int index)
	{		
		if (myTypeOfButton == EnumManager.UiButton.ButtonLocked) {
			// idLevel 0, 5, 10 and so on get the ImgC sprite on a white tint instead of a palette
			// colour.
			if ((idLevel % 5) == 0) {
				baseImg.sprite = ImgC;
				baseImg.color = Color.white;			
			} else {
				baseImg.color = Col3;				
			}
			imgBtn.color = Col4;
		} else {
			if ((idLevel % 5) == 0) {
				baseImg.sprite = ImgC;
				baseImg.color = Color.white;				
			} else {
				// Palette indices wrap: with 4 colours, index 5 picks Col[1].
				baseImg.color = Col [index % Col.Length];				
			}
			imgBtn.color = Col2 [index % Col2.Length];
		}
	}

	public void ChargeTxt(string index)
	{
		txt.text = index;
	}

	public void LoadAdnInfo()
	{


		// Sets the first N icons to AdnGood, where N is the stored count; the remaining icons keep
		// their previous sprite.
		if (Data.I.numberOfAdnByLvl [idPack, idLevel] >= 1) {
			for (int i =0; i < Data.I.numberOfAdnByLvl[idPack, idLevel]; i++) {				
				AdnImg [i].sprite = AdnGood;
			}
		} else {
			for (int i =0; i < 3; i++) {
				AdnImg [i].sprite = AdnLocked;
			}
		}
	}

	private void Current(int pack, int value)
	{
		if (pack == idPack && value == idLevel) {
			SprLocked.enabled = false;
			txt.enabled = true;
			myTypeOfButton = EnumManager.UiButton.ButtonInProgress;
			// The palette index is the pack minus one, so pack 1 uses Col[0] and Col2[0].
			ChargeColor (pack-1);
		}
	}

	private void Done(int pack, int level, bool value)
	{
		if (value && pack == idPack && level == idLevel) {
			SprLocked.enabled = false;
			txt.enabled = true;
			myTypeOfButton = EnumManager.UiButton.ButtonValid;
			ChargeColor (pack-1);
		}
		LoadAdnInfo ();
	}
}
