/*
 * Builds the level-selection grid for the pack chosen on a MoveTo carousel. Start creates a pool
 * of grid buttons once. ShowPack either lays out and fills that pool for a bought pack through the
 * GenerateLvl coroutine, or shows a purchase message with the pack's DNA cost; BuyPack spends DNA
 * and shows the pack again. Update projects two reference points into viewport space each frame,
 * and those bounds drive two materials and decide which buttons stay active; clicking a button
 * plays its global level unless it is locked.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;

public class Selector : MonoBehaviour {

	public GameObject prefabButton;
	public GameObject parentLevel;
	public Rect test;
	public Text txtLevel;

  [default_translation_key("res_Llock")]
  public TranslatedString txtToastlvlTemplate;

  [default_translation_key("res_Plock")]
  public TranslatedString txtPopUpDnaMissing;

  [default_translation_key("res_Plock2")]
  public TranslatedString txtPopUpDnaMissing2;

	private Game _game;
	private int _numLevel;
	private int _numPack;
	private UIManager _ui;
  private const int numberX = 4;
  /// <summary>
  /// The grid has 4 columns laid over 4.5 column widths, so half a column of width stays empty on
  /// the right.
  /// </summary>
  private const float numberFX = numberX + .5f;
  private float numberY { get { return Mathf.Ceil(_numLevel/ (float)numberX); } }
	private float decY { get {return 0;} }

	public  List<ButtonForSelector> _levelTab;
	public  List<ButtonForSelector> _levelActive;


	public GameObject BtnMessagePack;
	public GameObject MessagePackUI;
	public GameObject PackMessageAdn;
	public Text lackOfCoinsTxt2;
	public Text lackOfCoinsPrice;
	public Sprite[] ImgPack;
	public Image PackLock;
	public Text TxtBtnPack;
	public ScrollBar sB;

	/// <summary>
	/// Display names by pack id from 1 to 6; higher ids fall back to a numbered label in
	/// MachineName.
	/// </summary>
	private string[] namePack = new string[]{
		"Globulator 500",
		"Globulator 1000",
		"Globulator 1500",
		"Globulator 2000 ",
		"Globulator 2500 ",
		"Globulator 3000"
	};

	public packInfo packInfo;

	/// <summary>
	/// DNA cost to unlock each pack, read by zero-based pack index in IndexPack.
	/// </summary>
	int[] nbrStarForPack = new int[]{
		0,
		60,
		100,
		140,
		180,
		200,
		220,
		240,
		250,
		260,
		270,
		270,
		280,
		280,
		290,
		290,
		290,
		290,
		290,
		300
	};

	void Start(){
    Engine.Initialize();
		// The button pool is sized from maxLevels so that any single pack can reuse it. Pack 1 is
		// always marked as bought.
		_numLevel = Engine.content.maxLevels;
		_numPack = Engine.content.Count;
		_game = Game.Instance;
		_ui = UIManager.Instance;
		LoadLevel(parentLevel, _levelTab);
    Data.I.packIsBuy[1] = true;
	}

	public Camera cam;

	public Transform topRef;
	public Transform bottomRef;
	public Material shaderImg;
	public Material shaderTxt;

	public MoveTo mTo;

	void Update(){

		viewPosTop = cam.WorldToViewportPoint(topRef.position);
		viewPosBottom = cam.WorldToViewportPoint(bottomRef.position);
    // Each frame both materials receive four viewport heights: the bottom bound, 0.035 above it,
    // 0.01 below the top bound, and the top bound.
    shaderImg.SetFloat ("_y0", viewPosBottom.y);
    shaderImg.SetFloat ("_y1", viewPosBottom.y + 0.035f);
    shaderImg.SetFloat ("_y2", viewPosTop.y - 0.01f);
		shaderImg.SetFloat ("_y3", viewPosTop.y);

		shaderTxt.SetFloat ("_y0", viewPosBottom.y);
		shaderTxt.SetFloat ("_y1", viewPosBottom.y + 0.035f);
		shaderTxt.SetFloat ("_y2", viewPosTop.y - 0.01f);
		shaderTxt.SetFloat ("_y3", viewPosTop.y);
	}


	Vector3 viewPosTop;
	Vector3 viewPosBottom;
	public void ActiveGoodBtn(){
		for (int j =  0; j < _levelActive.Count; j++) {
			// Buttons more than 0.04 beyond the top or bottom bound are deactivated, and the rest
			// are reactivated.
			if (cam.WorldToViewportPoint (_levelActive[j].transform.position).y >= viewPosTop.y + 0.04 || cam.WorldToViewportPoint (_levelActive[j].transform.position).y <= viewPosBottom.y - 0.04 ) {
				_levelActive [j].gameObject.SetActive (false);
			} else {
				_levelActive [j].gameObject.SetActive (true);
			}
		}
	}
  
	Vector2 anchorMin(float x, float y, float numberY){
    // Rows count from the top. With 3 rows, cell x 1, y 0 spans anchors (0.222, 0.667) to (0.444,
    // 1).
    return new Vector2 (x / numberFX, (numberY -1 - y)/ numberY);
	}

	Vector2 anchorMax(float x, float y, float numberY){
    return new Vector2 ((x + 1) / numberFX, (numberY - y)/ numberY);
	}

	void LoadLevel(GameObject parentLevel, List<ButtonForSelector> levelTab ){
		for (float y = 0; y < numberY; y++) {
			for (float x = 0; x < numberX; x++) {
        // The break only leaves the current row. With 10 levels there are 3 rows and no cell
        // exceeds 14, so 12 buttons are made.
        if (y * numberX + x > _numLevel + 4) break;
				GameObject myNewLevel = Instantiate (prefabButton);
				Image myImageLevel = myNewLevel.GetComponent<Image> ();
				myNewLevel.transform.SetParent (parentLevel.transform);
				myImageLevel.rectTransform.anchorMin = anchorMin (x, y, numberY);
				myImageLevel.rectTransform.anchorMax = anchorMax (x, y, numberY);
				myImageLevel.rectTransform.offsetMax = new Vector2 (-4, -4);
				myImageLevel.rectTransform.offsetMin = new Vector2 (4, 4);
				myImageLevel.rectTransform.localPosition = new Vector3 (myImageLevel.rectTransform.localPosition.x, myImageLevel.rectTransform.localPosition.y,0);
				myImageLevel.rectTransform.localScale = Vector3.one;
        levelTab.Add(myNewLevel.GetComponent<ButtonForSelector>());
				AdvancedButton myNewLevelAdvancedButton = myNewLevel.GetComponent<AdvancedButton>(); 
				// myNewLevel is declared inside the loop, so each listener captures its own
				// button.
				myNewLevelAdvancedButton.onClick.AddListener(() =>{OnClickLevel(myNewLevel);});
			}
		}
	}

	public void MachineName(packInfo pack){
    // idPack is 1-based, hence the -1.
    if (pack.idPack - 1 < namePack.Length) {
      txtLevel.text = namePack [pack.idPack - 1];
    } else {
      txtLevel.text = "pack - " + pack.idPack;
    }
	}

	public void ShowPack(packInfo pack){
    packInfo = pack;
    // Buttons of the previous pack are hidden and the active list is emptied before either branch.
    disableAllButtonInLevelPanel(_levelActive);
    _levelActive.Clear();
    if (Data.I.packIsBuy[pack.idPack]) {
			// pack is unlock
      if (MessagePackUI.activeSelf){
        MessagePackUI.SetActive(false);
      }
      if (PackMessageAdn.activeSelf){
        PackMessageAdn.SetActive(false);
      }
      MachineName(pack);
      // Any running generation is stopped first so that two coroutines never fill the same pool.
      StopGenerate();
      StartCoroutine(_generate = GenerateLvl(pack));
    } else {
			// MESSAGE POUR ACHETER LE PACK 
      StopGenerate();
      mTo.liquidImg[1].fillAmount = 1;
      if (pack.idPack <= ImgPack.Length) {
        PackLock.sprite = ImgPack[pack.idPack - 1];
			} else {
        // Packs beyond the sprite list reuse the last sprite.
        PackLock.sprite = ImgPack[ImgPack.Length - 1];
			}

			TxtBtnPack.text = pack.starForUnLock.ToString ();
      MessagePackUI.SetActive(true);
    }
	}


  System.Collections.IEnumerator _generate;

  void StopGenerate() {
    if (_generate != null) {
      StopCoroutine(_generate);
      _generate = null;
    }
  }
  
	IEnumerator GenerateLvl(packInfo pack){
    // Row count for this pack alone, for example 22 levels give ceil(22 / 4) = 6 rows.
    int tnumberY = Mathf.CeilToInt(Engine.content.packs[pack.idPack - 1].Count / (float)numberX);
		reSizeParentLevel (tnumberY, parentLevel);
		for (int i = 0; i < Engine.content.packs[pack.idPack - 1].Count; i++) {
			// Reuses pool button i, so the pool must hold at least as many buttons as the pack has
			// levels.
			ButtonForSelector myLevel = _levelTab [i];
			RectTransform rectTransform = myLevel.GetComponent<RectTransform> ();
      rectTransform.anchorMin = anchorMin(i % numberX, i / numberX, tnumberY);
      rectTransform.anchorMax = anchorMax(i % numberX, i / numberX, tnumberY);
			myLevel.idPack = pack.idPack;
			myLevel.idLevel = i;
			myLevel.myTypeOfButton = EnumManager.UiButton.ButtonLocked;
			if (myLevel.idPack > 1) {
          // Packs after the first get a global index across all packs. For pack 1 the local index
          // is already global.
          myLevel.myIndexLevel = MyLvlSelect(myLevel);
      } else {
          myLevel.myIndexLevel = myLevel.idLevel;
			}
      myLevel.ChargeColor(pack.idPack - 1);
			myLevel.Load();
			myLevel.ChargeTxt((i+1).ToString());
			// Buttons outside the viewport bounds start inactive, but every button goes into
			// _levelActive so that ActiveGoodBtn can show it later.
			if (cam.WorldToViewportPoint (myLevel.transform.position).y >= viewPosTop.y || cam.WorldToViewportPoint (myLevel.transform.position).y <= viewPosBottom.y ) {
        myLevel.gameObject.SetActive (false);
			} else {
        myLevel.gameObject.SetActive (true);

				// Waits a frame after visible buttons with index 4, 9, 14 and so on, spreading the
				// work across frames.
				if (i % 5 == 4)
					yield return false;
			}
			_levelActive.Add (myLevel);
		}
	}


	public packInfo IndexPack(int index){
    packInfo pack = new packInfo ();
    // Turns a zero-based carousel index into a 1-based pack id, and takes the unlock cost by that
    // index.
    pack.idPack = index + 1;
    pack.isPack = true;
		pack.packIsBuy = Data.I.packIsBuy[pack.idPack];
    pack.starForUnLock = nbrStarForPack [index];
    return pack;
	}

  void OnClickLevel(GameObject gO) {
    ButtonForSelector buttonForSelector = gO.GetComponent<ButtonForSelector>();
    // A locked button plays the blocked sound and a toast. Any other button starts its global
    // level.
    if (buttonForSelector.myTypeOfButton == EnumManager.UiButton.ButtonLocked) {
      _ui.BlockedSound();
      _ui.WriteMyToastLevel(txtToastlvlTemplate.str);
    } else {
      _ui.NextPageSound();
      _ui.myCurrentPanel = EnumManager.UiPanel.inGame;
      _game.PlayThisLvl(buttonForSelector.myIndexLevel);
    }
  }

void disableAllButtonInLevelPanel(List<ButtonForSelector> levelTab){
    for (int i = 0; i < levelTab.Count; i++) {
      levelTab [i].gameObject.SetActive(false);
  }
  }

	int MyLvlSelect(ButtonForSelector currentLevel){
    int result = 0;
    // Adds up the level counts of all earlier packs. With packs of 20 and 25 levels, pack 3 level
    // 2 gives 20 + 25 + 2 = 47.
    for (int i = 0; i < currentLevel.idPack - 1; i++) {
      result += Engine.content.packs [i].Count;
    }
    result += currentLevel.idLevel;
    return result;
  }


	void ajustScreenSpace () {

    // Sizes the grid parent from the row count of the first pack.
    int numberY = Mathf.CeilToInt(Engine.content.packs[0].Count / (float)numberX);
    reSizeParentLevel(numberY, parentLevel);
	}

  void reSizeParentLevel(float _y, GameObject parentLevel) {
      RectTransform parentLevelTransform = parentLevel.transform.GetComponent<RectTransform>();
      // Uses the main camera's render texture size when there is one, and the screen size
      // otherwise.
      float height = (Camera.main.targetTexture == null) ? Screen.height : Camera.main.targetTexture.height;
      float width = (Camera.main.targetTexture == null) ? Screen.width : Camera.main.targetTexture.width;
      // The bottom anchor is (1 - rows / height x width) / 4. For 5 rows on a 1080x1920 portrait
      // screen this gives (1 - 2.8125) / 4 ≈ -0.45, so the parent reaches below its container.
      parentLevelTransform.anchorMin = new Vector2(0.0f, (1f - _y / height * width) / 4f);
      parentLevelTransform.anchorMax = new Vector2(1, 1);
  }


	public void BuyPack()
	{
		// With enough DNA the cost is deducted, the pack is marked bought and the current pack is
		// shown again.
		if (Data.I.totalAdn.val >= packInfo.starForUnLock){
			UIManager.Instance.SpendDna ();
			Data.I.totalAdn.val = Data.I.totalAdn.val - packInfo.starForUnLock;
			MessagePackUI.SetActive (false);
			Data.I.packIsBuy [packInfo.idPack] = true;
			ShowPack (IndexPack(mTo.indexMove));
			UIManager.Instance.MenuWaterEmpty (0);
			StartCoroutine (mTo.animLiquidDown ());
		} else if (Data.I.totalAdn.val < packInfo.starForUnLock){

			UIManager.Instance.BlockedSound ();
			MessagePackUI.SetActive (false);
			// The shortfall picks the singular or plural template and fills its %1$d placeholder:
			// a cost of 60 with 45 DNA shows 15 with the plural text.
			var missing = packInfo.starForUnLock - Data.I.totalAdn.val;
			lackOfCoinsPrice.text = missing.ToString();
      lackOfCoinsTxt2.text = (missing == 1 ? txtPopUpDnaMissing : txtPopUpDnaMissing2).str.Replace("%1$d", "" + missing);
			PackMessageAdn.SetActive (true);
		}

	}
}
