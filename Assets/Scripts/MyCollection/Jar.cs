/*
 * A jar button in the collection screen whose look and click action depend on the mode set by
 * makeMyBtn. An empty jar shows text. A monster jar shows its creature. A lookVideo jar and a
 * BuyIt jar show a sprite, and BuyIt also shows a price with a coin icon. makeMyBtn must run
 * before a click because it supplies the collection, the id and the price that Click uses.
 */
using UnityEngine;
using UnityEngine.UI;

public class Jar : MonoBehaviour {

    public Image img;
    public Text Txt;
    public PopMonster myCreature;
    public Sprite[] spt;
    public EnumManager.CollectionMonster myBtn;
    public MoveTo mTo;
    public GameObject price;
    public GameObject ImgCoins;
    private AdvancedButton _advBtn;
    private int _id;
    private int _idVoice;
    public int newPrice { get; private set; }
    myCollection collection;

    void Start () {
        _advBtn = GetComponent<AdvancedButton>();
        _advBtn.onClick.AddListener(Click);
	}

    void Click() {
        if (myBtn == EnumManager.CollectionMonster.empty) {
            UIManager.Instance.goTakeMonsterPopUp.SetActive(true);
        }
        else if (myBtn == EnumManager.CollectionMonster.monster) {
            // indexMove is set first because FillInTheList chooses the centre monster and its
            // wrapped neighbours from it. InitIndexChanded then broadcasts the new index to
            // listeners.
            mTo.indexMove = _id;
            mTo.FillInTheList();
            mTo.InitIndexChanded();
            UIManager.Instance.myCurrentPanel = EnumManager.UiPanel.gallery;
        }
        else if (myBtn == EnumManager.CollectionMonster.lookVideo) {
            UIManager.Instance.videoForJarPopUp.SetActive(true);
        }
        else if (myBtn == EnumManager.CollectionMonster.BuyIt) {
            // The check uses >=, so holding exactly the price is enough (50 ADN buys a 50 jar).
            // The price is copied into the collection's shared text so that the confirmation popup
            // can show it.
            if (Data.I.totalAdn.val >= this.newPrice) {
                collection.priceJarTxt.text = this.newPrice.ToString();
                UIManager.Instance.adnForJarPopUp.SetActive(true);
            } else {
                UIManager.Instance.noMoney.SetActive(true);
            }
        }
    }

    /// <summary>
    /// newTxt is used only by the empty and monster modes, and indexMonster and idVoice only by the
    /// monster mode. newPrice is always stored, but it is shown only in the BuyIt mode.
    /// </summary>
    public void makeMyBtn(myCollection collection, EnumManager.CollectionMonster myjar, string newTxt, int indexMonster, int id, int idVoice, int newPrice) {
        this.collection = collection;
        _id = id;
        this.newPrice = newPrice;
        if (myjar == EnumManager.CollectionMonster.empty) {
            myCreature.enabled = false;
            Txt.text = newTxt;
            Txt.enabled = true;
            img.enabled = false;
            price.SetActive(false);
            ImgCoins.SetActive(false);
            myCreature.EmptyMonster();
            myBtn = EnumManager.CollectionMonster.empty;
        }
        else if (myjar == EnumManager.CollectionMonster.monster)
        {
            myCreature.PopMyMonster(indexMonster, idVoice, 0);
            myCreature.enabled = true;
            _idVoice = idVoice;
            Txt.text = newTxt;
            Txt.enabled = true;
            img.enabled = false;
            price.SetActive(false);
            ImgCoins.SetActive(false);
            myBtn = EnumManager.CollectionMonster.monster;
        }
        else if (myjar == EnumManager.CollectionMonster.lookVideo)
        {
            // Sprite 0 marks the video jar and sprite 1 the buy jar. Neither mode changes
            // myCreature.
            img.sprite = spt[0];
            Txt.enabled = false;
            img.enabled = true;
            price.SetActive(false);
            ImgCoins.SetActive(false);
            myBtn = EnumManager.CollectionMonster.lookVideo;
        }
        else if (myjar == EnumManager.CollectionMonster.BuyIt)
        {
            img.sprite = spt[1];
            Txt.enabled = false;
            img.enabled = true;
            price.GetComponent<Text>().text = newPrice.ToString();
            price.SetActive(true);
            ImgCoins.SetActive(true);
            myBtn = EnumManager.CollectionMonster.BuyIt;
        }
    }
}
