/*
 * Runs the end-of-level celebration. When enabled without makeSpace, it hides the panels, prepares
 * the monster, resets the liquid and crackle fills and sets _isAnimated. Update then runs
 * LiquidUP, which hands off to Crackle, which starts the Anim coroutine. Anim plays the
 * explosions, swaps in the broken machine, reveals the monster and title, and can spawn ADN coins
 * before showing the buttons. showAdnWin has to run before enabling so that the counter and the
 * coins use the level's ADN gain. OnDisable restores the intact machine and the collection
 * buttons, and clears makeSpace.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

[System.Serializable]
public class ImgArray {
        public string name;
        public Image[] ImgValue;
    }
public class GoodJob : MonoBehaviour {
    public GameObject infoGoodJobPanel;
    public GameObject BtnGoodJobPanel;
    public Text lvlandPackTxt;
    public Text adnTxt;
    public PopMonster PopM;
    public MoveTo mTo;
    public GameObject titre;
    public GameObject AdnCoins;
    public GameObject AdnCoinsStartPos;
    public GameObject AdnCoinsEndPos;
    public GameObject parentForAdn;
    public AdnCounter adnCounterScript;
    public Image[] crackle;
    public bool _isAnimated;
    public bool _isAnimated2;
    public myCollection myCol;
    bool _showInfo;
    int _adnCollected;

    float _startTime;
    public bool makeSpace;

    public void showAdnWin()
    {
        // The gain is the info bar's adnWin minus the table entry for this level, indexed by pack
        // + 1 and the level index. For example, adnWin 12 with an entry of 10 gives 2 coins.
        _adnCollected = Game.Instance.infoBar.adnWin - Data.I.numberOfAdnByLvl[Game.Instance._curentLvl.numOfPack + 1, Game.Instance._curentLvl.index];
        adnTxt.text = _adnCollected.ToString();
        _showInfo = true;
    }

    void OnEnable()
    {
        // This uses whatever showAdnWin last stored. Anim zeroes the value when it ends, so the
        // counter starts from 0 unless showAdnWin has run again.
        adnCounterScript.Reset(_adnCollected);
        // With makeSpace set, the monster, title and buttons are shown at once and the whole
        // animation chain is skipped.
        if (makeSpace)
        {
            PopM.gOMonster.SetActive(true);
            titre.SetActive(true);
            BtnGoodJobPanel.SetActive(true);
        }
        else
        {

            infoGoodJobPanel.SetActive(false);
            BtnGoodJobPanel.SetActive(false);
            PopM.gOMonster.SetActive(false);
            PopM.rayon.SetActive(false);
            titre.SetActive(false);
            UIManager.Instance.BackC.SetActive(false);
            PopM.PopMyMonster(Game.Instance.IdTypeOfMonster, Game.Instance.monsterVoice, 0);
            // This is the time origin for LiquidUP. LiquidUP resets it again so that Crackle can
            // measure from its own start.
            _startTime = Time.time;
            mTo.liquidImg[1].fillAmount = 0;
            crackle[0].enabled = true;
            crackle[1].enabled = true;
            crackle[0].fillAmount = 0;
            crackle[1].fillAmount = 0;
            // Tints the third explosion with the liquid color of the machine currently at the
            // centre of the carousel.
            PopM.explo3.startColor = mTo.colorL[mTo.indexMove];
            _isAnimated = true;
            UIManager.Instance.EndLevel();
        }
    }

    void OnDisable() {
        DesactiveDestroyMachine();
    }
	
	void Update () {
        if (_isAnimated)
        {
            LiquidUP(mTo.liquidImg[1]);
        }
        if (_isAnimated2)
        {
            Crackle();
        }
    }
    IEnumerator Anim()
    {
        yield return new WaitForSeconds(0.25f);
        crackle[0].fillAmount = 0.75f;
        crackle[1].fillAmount = 0.75f;
        yield return new WaitForSeconds(0.25f);
        crackle[0].fillAmount = 1;
        crackle[1].fillAmount = 1;
        yield return new WaitForSeconds(0.5f);
        UIManager.Instance.GoodJobSound();
        PopM.explo.Play(true);
        PopM.explo2.Play(true);
        PopM.explo3.Play(true);
        PopM.rayon.SetActive(true);
        crackle[0].fillAmount = 0;
        crackle[1].fillAmount = 0;
        crackle[0].enabled = false;
        crackle[1].enabled = false;
        mTo.liquidImg[1].fillAmount = 0;
        ActiveDestroyMachine();
        yield return new WaitForSeconds(0.2f);
        PopM.gOMonster.SetActive(true);
        UIManager.Instance.MakeAScream(Game.Instance.monsterVoice);
        titre.SetActive(true);
        yield return new WaitForSeconds(0.5f);
        PopM.explo.Stop(true);
        if (_showInfo) {
            infoGoodJobPanel.SetActive(true);
            yield return new WaitForSeconds(0.5f);
            // Spawns one coin per collected unit, 0.25 s apart, each flying from the start anchor
            // to the end anchor and updating the counter. A zero or negative count spawns none.
            for (int i = 0; i < _adnCollected; i++) {
                GameObject go = Instantiate(AdnCoins, AdnCoinsStartPos.transform.position, Quaternion.identity);
                go.GetComponent<AdnAnimGoodJob>().Init(AdnCoinsStartPos, AdnCoinsEndPos, parentForAdn, adnCounterScript);
                yield return new WaitForSeconds(0.25f);
            }
        }
        yield return new WaitForSeconds(1f);
        infoGoodJobPanel.SetActive(false);
        BtnGoodJobPanel.SetActive(true);
        _showInfo = false;
        // The extra StartTxt call happens only after the very first level (pack 0, index 0).
        if (Game.Instance._curentLvl.index == 0 && Game.Instance._curentLvl.numOfPack == 0)
        {
            UIManager.Instance.StartTxt(16);
        }
        _adnCollected = 0;
    }
    void LiquidUP(Image liquid)
    {
        // Progress is elapsed seconds divided by 1, so the centre liquid fills in one second.
        // Image.fillAmount clamps any overshoot above 1.
        float perc = (Time.time - _startTime) / 1;
        if (perc >= 1) {
            _startTime = Time.time;
            _isAnimated = false;
            _isAnimated2 = true;
            UIManager.Instance.inGamePanel.SetActive(false);
            UIManager.Instance.RiftNoise();
        }
        liquid.fillAmount = perc;
    }
    void Crackle()
    {
        // Progress runs over 0.75 s but stops at 0.5, which is about 0.375 s. Anim then steps both
        // crackles to 0.75 and then to 1.
        float perc = (Time.time - _startTime) / 0.75f;
        
        if (perc >= 0.5f)
        {
            _isAnimated2 = false;
            // Passing numOfPack + 1 makes the pack number one-based. Init also adds one to the
            // level, so pack 0 with index 2 shows "L 1-3".
            Init(Game.Instance._curentLvl.numOfPack + 1, Game.Instance._curentLvl.index);
            StartCoroutine(Anim());
        }
        crackle[0].fillAmount = perc;
        crackle[1].fillAmount = perc;
    }

    public void ActiveDestroyMachine()
    {
        mTo.machineBrokenImg[1].enabled = true;
        mTo.machineImg[1].enabled = false;
    }

    public void DesactiveDestroyMachine()
    {
        myCol.AdoptItBtn.SetActive(true);
        myCol.AdoptComfirmed.SetActive(false);
        myCol.continuBtn.enabled = false;
        mTo.liquidImg[1].fillAmount = 0;
        mTo.machineBrokenImg[1].enabled = false;
        mTo.machineImg[1].enabled = true;
        makeSpace = false;
    }

    public void Init(int pack, int level)
    {
        lvlandPackTxt.text = "L " + pack + "-" + (level + 1);
    }
}
