/*
 * A three-slot horizontal carousel, either of machines (gallery false) or of monster jars (gallery
 * true). Slot 1 is always the centre. move slides two slots, then rotates the slot arrays, snaps
 * the recycled slot to its saved edge position and refills it with the next neighbour. A non-null
 * _anim means a slide is in progress, and it blocks further moves. In machine mode the centre
 * liquid fills before a slide and may drain afterwards.
 */
using System;
using System.Collections;
using System.Xml.Serialization;
using UnityEngine;
using UnityEngine.UI;

public class MoveTo : MonoBehaviour {
    public bool gallery;
    public RectTransform[] windows;
    public Image[] machineImg;
    public Image[] machineBrokenImg;
    public Image[] liquidImg;
    public Sprite[] SpriteImgMachine;
    public Sprite[] SpriteImgMachineBroken;
    public Sprite[] SpriteImgLiquidM;
    /// <summary>
    /// Maps linear progress from 0 to 1 onto fills and positions. The default is the identity.
    /// </summary>
    public AnimationCurve curve = AnimationCurve.Linear(0, 0, 1, 1);
    /// <summary>
    /// Seconds per slide or fill, since each frame adds 1 / MyTime * deltaTime. MyTime 0.5 finishes
    /// in about half a second.
    /// </summary>
    public float MyTime;
    /// <summary>
    /// The highest valid index, which is also the wrap target for the left neighbour. FillInTheList
    /// sets it to the collection size minus one.
    /// </summary>
    public int maxValueMachine;
    public int indexMove;
    public int indexjarOfMonster;
    public Selector mySelector;
    public Color[] colorL;
    public GameObject listLevel;
    Transform _content;
    Vector3 _leftPos, _rightPos;
    IEnumerator _anim;
    IEnumerator _animLiquid;
    public myCollection myCollec;
    public int[] listMonstre;
    public PopMonster[] monster;
    public Text[] monsterName;
    public RectTransform[] jar;
    /// <summary>
    /// The empty default handler lets the event be invoked with no subscribers.
    /// </summary>
    public event Action<int> OnIndexChanded = _ => { };
    static Action<int> tm;

    void Start () {
        // Edge positions are taken from the initial layout. SwapRectL and SwapRectR place recycled
        // slots back on these positions.
        _leftPos = windows[0].position;
        _rightPos = windows[2].position;
        _content = windows[0].transform.parent;

        if (!gallery) {
            // Left shows the last machine, the centre shows machine 0 and the right shows machine
            // 1. This matches an indexMove of 0.
            machineImg[0].sprite = SpriteImgMachine[maxValueMachine];
            machineImg[1].sprite = SpriteImgMachine[0];
            machineImg[2].sprite = SpriteImgMachine[1];
            machineBrokenImg[0].sprite = SpriteImgMachineBroken[maxValueMachine];
            machineBrokenImg[1].sprite = SpriteImgMachineBroken[0];
            machineBrokenImg[2].sprite = SpriteImgMachineBroken[1];
            liquidImg[0].fillAmount = 1;
            liquidImg[2].fillAmount = 1;
            liquidImg[0].color = colorL[maxValueMachine];
            liquidImg[1].color = colorL[0];
            liquidImg[2].color = colorL[1];
        } else {
            FillInTheList();
        }
	}

    float MoveTowards(float from, float to, float speed) {
        return Vector2.MoveTowards(new Vector2(from, 0), new Vector2(to, 0), speed).x;
    }

    public void move(int dir) {
        // dir 1 steps toward lower indices and dir -1 toward higher ones. A move is refused at
        // either end of 0..maxValueMachine or while a slide runs. For example, indexMove 0 with
        // dir 1 returns at once.
        if (isPlaying() || (indexMove == 0 && dir == 1) ||(indexMove == maxValueMachine && dir == -1 ) )return;
        if (dir == -1) {indexMove++;indexjarOfMonster++;} else {indexMove += -1; indexjarOfMonster--;} 
        OnIndexChanded(indexMove);
        Vector3 distanceToMove;
        Vector3 contentPos = _content.position;
        // The targets subtract the content's current x because each animation resets the content
        // to its local origin before sliding.
        distanceToMove = new Vector3(contentPos.x, 0, 0);
        if (!gallery) {
            if (dir == 1) {
                // dir 1 slides slots 0 and 1 onto the positions of 1 and 2. dir -1 slides slots 1
                // and 2 onto the positions of 0 and 1.
                StartCoroutine(_anim = Anim(windows[0], windows[1], windows[1].position - distanceToMove, windows[2].position - distanceToMove, dir));
            } else if (dir == -1) {
                StartCoroutine(_anim = Anim(windows[1], windows[2], windows[0].position - distanceToMove, windows[1].position - distanceToMove, dir));
            }
        }
        else{
            if (dir == 1) {
                StartCoroutine(_anim = AnimJar(jar[0], jar[1], jar[1].position - distanceToMove, jar[2].position - distanceToMove, dir));
            } else if (dir == -1) {
                StartCoroutine(_anim = AnimJar(jar[1], jar[2], jar[0].position - distanceToMove, jar[1].position - distanceToMove, dir));
            }
        }
    }

    public void InitIndexChanded() {
        // Re-broadcasts the current index without moving. Jar uses it after setting indexMove
        // directly.
        OnIndexChanded(indexMove);
    }

    void StopAnim() {
        if (_anim != null) {
            StopCoroutine(_anim);_anim = null;
        }
    }

    public bool isPlaying() {
        return _anim != null;
    }

    IEnumerator Anim(RectTransform elem1, RectTransform elem2, Vector3 to1, Vector3 to2, int dir) {
        // First phase: the centre liquid fills from its current level to full over MyTime. The
        // fill sound plays only if the liquid was not already full.
        float lerp = liquidImg[1].fillAmount;
        liquidImg[0].fillAmount = 1;
        liquidImg[2].fillAmount = 1;
        if (lerp < 1)
        {
            UIManager.Instance.MenuWaterFill();
        }
        while (lerp < 1) {
            lerp += 1f / MyTime * Time.deltaTime;
            liquidImg[1].fillAmount = curve.Evaluate(lerp);
            yield return 0;
        } 
        PopUpOnMachine();
        listLevel.SetActive(false);
        mySelector.MachineName(mySelector.IndexPack(indexMove));
        Vector3 from1 = elem1.position;
        Vector3 from2 = elem2.position;
        lerp = 0f;
        // The level list stays hidden from here until the slide and rotation finish.
        _content.localPosition = Vector3.zero;
        while (lerp < 1) {
            lerp += 1f / MyTime * Time.deltaTime;
            elem1.position = from1 + (to1 - from1) * curve.Evaluate(lerp);
            elem2.position = from2 + (to2 - from2) * curve.Evaluate(lerp);
            yield return 0;
        }
        // The order matters. ChangeImgBackgroundL writes into image 2 before SwapImgL moves that
        // image to slot 0, matching SwapRectL, which moves rect 2 to the left edge. The R branch
        // does the same with image 0 becoming slot 2.
        if (dir == 1) {
            SwapRectL(windows);
            ChangeImgBackgroundL();
            SwapImgL(machineImg);
            SwapImgL(machineBrokenImg);
            SwapImgL(liquidImg);
        } else {
            SwapRectR(windows);
            ChangeImgBackgroundR();
            SwapImgR(machineImg);
            SwapImgR(machineBrokenImg);
            SwapImgR(liquidImg);
        }    
        lerp = 1;
        listLevel.SetActive(true);
        StopAnimLiquid();
        // The liquid drains only at index 0 or when packIsBuy holds true for indexMove + 1.
        // Otherwise the centre stays full.
        if (indexMove + 1 == 1 || Data.I.packIsBuy[indexMove + 1]) {
            StartCoroutine(_animLiquid = animLiquidDown());
            UIManager.Instance.MenuWaterEmpty((int)(MyTime * 7 * Time.deltaTime));
        } 
        // _anim is cleared before ShowPack so that new moves are accepted again.
        _anim = null;
        mySelector.ShowPack(mySelector.IndexPack(indexMove));
    }
    
    void StopAnimLiquid() {
        if (_animLiquid != null)
        {
            StopCoroutine(_animLiquid); _animLiquid = null;
        }
    }

    void PopUpOnMachine() {
        if (mySelector.MessagePackUI.activeSelf) {
            mySelector.MessagePackUI.SetActive(false);
        }
        if (mySelector.PackMessageAdn.activeSelf) {
            mySelector.PackMessageAdn.SetActive(false);
        }
    }

    /// <summary>
    /// Yields one frame first, then drains the centre liquid from its current level over seven
    /// times MyTime. With MyTime 0.5, a full drain takes about 3.5 s.
    /// </summary>
    public IEnumerator animLiquidDown() {
        yield return false;
        float lerp = liquidImg[1].fillAmount;
        while (lerp > 0) {
            lerp -= 1f / (MyTime * 7) * Time.deltaTime;
            liquidImg[1].fillAmount = curve.Evaluate(lerp);
            yield return 0;
        }
    }

    /// <summary>
    /// Fills the centre liquid from its current level to full over MyTime, logging progress each
    /// frame.
    /// </summary>
    public IEnumerator animLiquidUp() {
        float lerp = liquidImg[1].fillAmount;
        while (lerp < 1) {
            Debug.Log(lerp);
            lerp += 1f / MyTime * Time.deltaTime;
            liquidImg[1].fillAmount = curve.Evaluate(lerp);
            yield return 0;
        }
    }

    /// <summary>
    /// Rotates left: each element moves down one index and the old element 0 becomes element 2.
    /// SwapImgL is the reverse.
    /// </summary>
    void SwapImgR(Image[] img) {
        Image tmp = img[0];
        img[0] = img[1];
        img[1] = img[2];
        img[2] = tmp;
    }

    void SwapImgL(Image[] img) {
        Image tmp = img[2];
        img[2] = img[1];
        img[1] = img[0];
        img[0] = tmp;
    }

    /// <summary>
    /// Loads the machine that follows the centre into image 0, the image that SwapImgR turns into
    /// the right slot. The index wraps to 0 past maxValueMachine.
    /// </summary>
    void ChangeImgBackgroundR() {
        int index;
        if (indexMove + 1 > maxValueMachine)
        {
            index = 0;
        }else
        {
            index = indexMove + 1;
        }
        machineImg[0].sprite = SpriteImgMachine[index];
        machineBrokenImg[0].sprite = SpriteImgMachineBroken[index];
        liquidImg[0].sprite = SpriteImgLiquidM[index];
        liquidImg[0].color = colorL[index];
    }

    /// <summary>
    /// Loads the machine that precedes the centre into image 2, the image that becomes the left
    /// slot. Index -1 wraps to maxValueMachine.
    /// </summary>
    void ChangeImgBackgroundL() {
        int index;
        if (indexMove - 1 < 0)
        {
            index = maxValueMachine;
        }else
        {
            index = indexMove - 1;
        }
        machineImg[2].sprite = SpriteImgMachine[index];
        machineBrokenImg[2].sprite = SpriteImgMachineBroken[index];
        liquidImg[2].sprite = SpriteImgLiquidM[index];
        liquidImg[2].color = colorL[index];
    }

    /// <summary>
    /// Copies the collected monster ids and sets maxValueMachine to the count minus one. It then
    /// fills the centre with indexMove and the neighbours with wrapped indices. With 3 monsters and
    /// indexMove 0, the left is 2 and the right is 1. Nothing happens when the count is 0.
    /// </summary>
    public void FillInTheList() {
        if (Data.I.collectMonsterSize.val > 0){
            listMonstre = new int[Data.I.collectMonsterSize.val];
            maxValueMachine = Data.I.collectMonsterSize.val-1;
            for (int i = 0; i < Data.I.collectMonsterSize.val; i++) {
                listMonstre[i] = Data.I.collectMonster[i];
            }     
            monster[1].PopMyMonster(listMonstre[indexMove], Data.I.monsterVoice[indexMove], 0);
            monsterName[1].text = myCollec.GiveMeaName(indexMove);
            
            // A neighbour is filled only when its name is non-empty. With a single monster, both
            // neighbours resolve to index 0.
            if(myCollec.GiveMeaName((indexMove-1 + Data.I.collectMonsterSize.val) % Data.I.collectMonsterSize.val)!=string.Empty)
            {
                monster[0].PopMyMonster(listMonstre[(indexMove - 1+Data.I.collectMonsterSize.val) % Data.I.collectMonsterSize.val], Data.I.monsterVoice[(indexMove - 1 + Data.I.collectMonsterSize.val) % Data.I.collectMonsterSize.val], 0);
                monsterName[0].text = myCollec.GiveMeaName((indexMove - 1 + Data.I.collectMonsterSize.val) % Data.I.collectMonsterSize.val);
            }

            if (myCollec.GiveMeaName((indexMove + 1) % Data.I.collectMonsterSize.val) != string.Empty)
            {
                monster[2].PopMyMonster(listMonstre[(indexMove + 1) % Data.I.collectMonsterSize.val], Data.I.monsterVoice[(indexMove + 1) % Data.I.collectMonsterSize.val], 0);
                monsterName[2].text = myCollec.GiveMeaName((indexMove + 1) % Data.I.collectMonsterSize.val);
            }
        }
    }

   /// <summary>
   /// SwapRectR rotates like SwapImgR and places the recycled transform at the right edge.
   /// SwapRectL mirrors it at the left edge.
   /// </summary>
   void SwapRectR(RectTransform[] rect) {
        RectTransform tmp = rect[0];
        rect[0] = rect[1];
        rect[1] = rect[2];
        rect[2] = tmp;
        rect[2].position = _rightPos;
   }

   void SwapRectL(RectTransform[] rect) {
        RectTransform tmp = rect[2];
        rect[2] = rect[1];
        rect[1] = rect[0];
        rect[0] = tmp;
        rect[0].position = _leftPos;
   }

    void SwapTxtR(Text[] txt)
    {
        Text tmp = txt[0];
        txt[0] = txt[1];
        txt[1] = txt[2];
        txt[2] = tmp;
    }

    void SwapTxtL(Text[] txt)
    {
        Text tmp = txt[2];
        txt[2] = txt[1];
        txt[1] = txt[0];
        txt[0] = tmp;
    }

    void SwapMonstreR(PopMonster[] monster)
    {
        PopMonster tmp = monster[0];
        monster[0] = monster[1];
        monster[1] = monster[2];
        monster[2] = tmp;
    }

    void SwapMonstreL(PopMonster[] monster)
    {
        PopMonster tmp = monster[2];
        monster[2] = monster[1];
        monster[1] = monster[0];
        monster[0] = tmp;
    }

    /// <summary>
    /// After a rotation, the new right slot shows monster indexMove + 1, wrapped to 0.
    /// </summary>
    void ChangemonsterAndTxtR() {
        int index = (indexMove + 1) % Data.I.collectMonsterSize.val;
        monster[2].PopMyMonster(listMonstre[index], Data.I.monsterVoice[index], 0);
        monsterName[2].text = myCollec.GiveMeaName(index);
    }

    /// <summary>
    /// The new left slot shows monster indexMove - 1. Adding the size before the modulo keeps the
    /// index non-negative.
    /// </summary>
    void ChangemonsterAndTxtL() {
        int index = (indexMove - 1+Data.I.collectMonsterSize.val) % Data.I.collectMonsterSize.val;
        monster[0].PopMyMonster(listMonstre[index], Data.I.monsterVoice[index], 0);
        monsterName[0].text = myCollec.GiveMeaName(index);
    }

    /// <summary>
    /// The jar variant has no liquid phase. It slides, then rotates the jar, monster and name
    /// arrays together and refills only the recycled side.
    /// </summary>
    IEnumerator AnimJar(RectTransform elem1, RectTransform elem2, Vector3 to1, Vector3 to2, int dir) {
        float lerp = 0;
        Vector3 from1 = elem1.position;
        Vector3 from2 = elem2.position;
        lerp = 0f;
        _content.localPosition = Vector3.zero;
        while (lerp < 1) {
            lerp += 1f / MyTime * Time.deltaTime;
            elem1.position = from1 + (to1 - from1) * curve.Evaluate(lerp);
            elem2.position = from2 + (to2 - from2) * curve.Evaluate(lerp);
            yield return 0;
        }
        if (dir == 1) {
            SwapRectL(jar);
            SwapMonstreL(monster);
            SwapTxtL(monsterName);
            ChangemonsterAndTxtL();
        } else {
            SwapRectR(jar); 
            SwapMonstreR(monster);
            SwapTxtR(monsterName);
            ChangemonsterAndTxtR();
        }
        _anim = null;
    }
}
