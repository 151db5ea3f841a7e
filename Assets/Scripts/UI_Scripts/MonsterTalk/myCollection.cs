/*
 * Drives the monster collection screen. InitJar maps the saved codes in Data.I.jar (1 empty, 2
 * monster, 3 lookVideo, 4 BuyIt) into the jar array and pushes them into each Jar button; occupied
 * jars take monsters and voices from Data.I.collectMonster and monsterVoice in order. Saving
 * appends the current monster to the first empty jar, and trashing removes one and shifts the
 * later entries down. Jars are unlocked by a finished video or bought with totalAdn. Data change
 * events only set a flag, so Update rebuilds the jars on the next frame. Monster names come from
 * syllables picked by a hash of the monster type.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Advertisements;
using UnityEngine.UI;

public class myCollection : MonoBehaviour {
	public AdvancedButton next;
	public AdvancedButton prev;
	public GameObject nextBtn;
	public GameObject prevBtn;
	public AdvancedButton saveMonster;
	public GameObject AdoptItBtn;
	public GameObject AdoptComfirmed;
	public AnimCurve continuBtn;

	public PopMonster[] PopM;
	public string[] NameMonster;
	public Jar[] MyJar;
	public EnumManager.CollectionMonster[] jar;
	public GameObject CollectionPanel;
	public MoveTo mTo;
	public GoodJob Gj;
	private bool oneCLick=false;
	private string _st= "ABCDEFGHIJKLMNOPQRSTUVWXYZ";
	/// <summary>
	/// Wraps around by one step only. With 5 monsters, setting 5 gives 0 and setting -1 gives 4;
	/// values further out are kept unchanged.
	/// </summary>
	public int idCollect
	{
		get
		{
			return _idCollect;
		}
		set
		{	_idCollect=value;
			if(_idCollect==Data.I.collectMonsterSize.val)
				_idCollect=0;
			else if(_idCollect==-1)
				_idCollect=Data.I.collectMonsterSize.val-1;
		}
	}
	private int _idCollect;
	/// <summary>
	/// Each consonant here is followed by each of five vowels, so 16 consonants give up to 80
	/// two-letter syllables for GiveMeaName.
	/// </summary>
	static readonly List<char> consonnes = new List<char>("bcdfgjklmnprstvz".ToCharArray());
	static readonly List<string> _syllables = Utils.Flatten(consonnes.ConvertAll(c => new List<string>(new string[]{
		c+"a", c+"o", c+"e", c+"i", c+"u"
	})));


	/// <summary>
	/// Minimum jar count: InitJar raises Data.I.jarSize to this value whenever it is lower.
	/// </summary>
	private int jarforfree=4;
	private bool makeSpace=false;

	public Animator anim;
	public PopMonster monsterForTrash;
	public GameObject trashPanel;
	public GameObject galleryanel;
	public bool endAnim=false;
	public AdvancedButton removeMonsterBtn;
	public Text priceJarTxt;
	private bool toReload = false;
	/// <summary>
	/// The price grows with the triangular number of the jar index past 7. Index 8 gives 20, 9
	/// gives 60 and 10 gives 120; index 7 gives 0.
	/// </summary>
	private int priceJar(int i)
	{
		int j=i-7;
		return 20*((j*(j+1))/2);
	}

	/// <summary>
	/// Deferred rebuild, requested by the Data change handlers registered in Start.
	/// </summary>
	void Update()
	{
		if(toReload)
			InitJar();
	}

	// Use this for initialization
	void Start () {


		for(int i=0;i<Data.I.collectMonsterSize.val;i++)
		{
			GiveMeaName(i);
		}
		next.onClick.AddListener(NClick);
		prev.onClick.AddListener(PClick);

		saveMonster.onClick.AddListener(SaveThisMonster);
		removeMonsterBtn.onClick.AddListener(Trash);
		InitJar();
		// OnObjectChange de data 
		Data.I.collectMonster.onchange+=(int _1,int _2)=>toReload=true;
		// These handlers only set a flag, so several writes in one frame lead to a single InitJar
		// call on the next Update.
		Data.I.monsterVoice.onchange+=(int _1,int _2)=>toReload=true;
		Data.I.collectMonsterSize.onchange+=(int _)=>toReload=true;

		// Shows the price of the first for-sale jar; BuyJar later parses this same text to decide
		// what to charge.
		priceJarTxt.text=next_priceJar().ToString();

		// Keeps the previous and next buttons in step with the carousel position after each move.
		mTo.OnIndexChanded+=(int d)=>{
			CheckBtn();
		};
			
		continuBtn.enabled=false;
		AdoptComfirmed.SetActive(false);
		AdoptItBtn.SetActive(true);
	}
	/// <summary>
	/// The flag is cleared before rebuilding, so a change event raised during the rebuild schedules
	/// another one instead of being lost.
	/// </summary>
	void InitJar ()
	{
		toReload=false;
		if(Data.I.jarSize.val<jarforfree)
			Data.I.jarSize.val=jarforfree;
		// Translates the stored codes into states. A code outside 1 to 4 leaves that slot's
		// previous state in place.
		for(int i=0;i<jar.Length;i++)
		{
			if(Data.I.jar[i]==1)
				jar[i]=EnumManager.CollectionMonster.empty;
			if(Data.I.jar[i]==2)
				jar[i]=EnumManager.CollectionMonster.monster;
			if(Data.I.jar[i]==3)
				jar[i]=EnumManager.CollectionMonster.lookVideo;
			if(Data.I.jar[i]==4)
				jar[i]=EnumManager.CollectionMonster.BuyIt;
		}
		// k counts the occupied jars seen so far, so the n-th occupied jar shows
		// collectMonster[n]; this relies on monsters being stored in jar order. For jars that go
		// empty, monster, empty, monster, jar 1 shows monster 0 and jar 3 shows monster 1.
		int k=0;
		for(int i=0;i<MyJar.Length;i++)
		{
			
			// A jar without a monster gets an empty name and -1 for type, index and voice; every
			// jar gets its price from priceJar.
			MyJar[i].makeMyBtn(
				this,
				jar[i],
				jar[i]==EnumManager.CollectionMonster.monster?GiveMeaName(k):string.Empty,
				jar[i]==EnumManager.CollectionMonster.monster?Data.I.collectMonster[k]:-1,
				jar[i]==EnumManager.CollectionMonster.monster?k:-1,
				jar[i]==EnumManager.CollectionMonster.monster?Data.I.monsterVoice[k]:-1,
				priceJar(i)
			);
			if(jar[i]==EnumManager.CollectionMonster.monster)
			{
				k++;
			}
		}
	
	}
	public void CheckBtn()
	{
		if(mTo.indexMove==0)
		{
			prevBtn.SetActive(false);
		}
		else
		{
			prevBtn.SetActive(true);
		}
		// maxValueMachine is treated as the last reachable carousel index.
		if(mTo.indexMove==mTo.maxValueMachine)
		{
			nextBtn.SetActive(false);
		}
		else
		{
			nextBtn.SetActive(true);
		}
	}

	public void SaveThisMonster()
	{
		SaveMyMonster();
		InitJar();
	}


	/// <summary>
	/// Stores the current monster at index collectMonsterSize, in the first empty jar. When no jar
	/// is empty, nothing is saved and the make-space popup opens instead.
	/// </summary>
	void SaveMyMonster()
	{
		for(int i=0;i<jar.Length;i++)
		{
			if(jar[i]==EnumManager.CollectionMonster.empty)
			{
				DataSave(Data.I.collectMonsterSize.val,i);
				return;
			}
		}
		UIManager.Instance.MakeSpaceInCollect.SetActive(true);
	}
	/// <summary>
	/// Writes the type and voice at the given index and marks the jar occupied. It then increments
	/// both the collection size and the MonsterCollect counter. The size must grow after the write,
	/// because the caller passes the old size as the index.
	/// </summary>
	private void DataSave(int index, int indexOfJar)
	{
		Data.I.collectMonster[index]=Game.Instance.IdTypeOfMonster;
		Data.I.jar[indexOfJar]=2;
		Data.I.monsterVoice[index]=Game.Instance.monsterVoice;
		Data.I.collectMonsterSize.val++;
		Data.I.MonsterCollect.val++;
		GiveMeaName(index);

		oneCLick=true;

		AdoptComfirmed.SetActive(true);
		continuBtn.enabled=true;
		AdoptItBtn.SetActive(false);

	}

	/// <summary>
	/// Xor-shift and multiply rounds spread the bits of the monster type, so nearby types give
	/// unrelated names.
	/// </summary>
	int hash(int x)
	{
		x = ((x >> 16) ^ x) * 0x45d9f3b;
		x = ((x >> 16) ^ x) * 0x45d9f3b;
		x = ((x >> 16) ^ x);
		return x;
	}

	/// <summary>
	/// Returns an empty string for a slot holding -1. Otherwise the hashed, non-negative value is
	/// written in base k with one syllable per digit, lowest digit first, stopping at zero or at
	/// six letters (three syllables). With k = 80, nr = 100 picks syllable 20, leaves 1, picks
	/// syllable 1 and stops. Equal types always get equal names.
	/// </summary>
	public string GiveMeaName (int index){
		string nameOfMonster=string.Empty;
		int nr=Data.I.collectMonster[index];
		if(nr==-1)
			return string.Empty;
		nr=hash(nr);
		nr=Mathf.Abs(nr);

		int k=_syllables.Count;

		while ( nr!=0 && nameOfMonster.Length < 6) {
			int i = nr%k;
			nr /= k;

			nameOfMonster += _syllables[i];
		}
		return nameOfMonster;
	}

	public void NClick(){
		mTo.move(-1);
	}
	public void PClick(){
		mTo.move(1);
	}

	/// <summary>
	/// Steps idCollect by one, with its wraparound, then waits half a second.
	/// </summary>
	public IEnumerator N(){
		idCollect++;
		yield return new WaitForSeconds(.5f);
	}
	public IEnumerator P(){
		idCollect--;
		yield return new WaitForSeconds(.5f);
	}

	public void NoVideo(){
		UIManager.Instance.videoForJarPopUp.SetActive(false);
	}
	public void Nobuy(){
		UIManager.Instance.adnForJarPopUp.SetActive(false);
	}
	public void NoRemoveThisMonster()
	{
		UIManager.Instance.removeMonsterPopUp.SetActive(false);
	}
	public void NoMonster(){
		UIManager.Instance.goTakeMonsterPopUp.SetActive(false);
	}
	/// <summary>
	/// makeSpace is set by comeToGoodJob and comeToSelector. Normally Back returns to the
	/// collection view or the level selector. When the screen was opened to make space and the
	/// gallery is closed, it goes back to GoodJob instead. There it shows the adopted state if the
	/// current monster type is already in the collection.
	/// </summary>
	public void BackBtn(){
		if(!makeSpace)
		{
			Gj.makeSpace=makeSpace;
			if(UIManager.Instance.gallery.activeSelf)
			{
				UIManager.Instance.myCurrentPanel=EnumManager.UiPanel.collectionMonster;
			}
			else
			{
				UIManager.Instance.myCurrentPanel=EnumManager.UiPanel.levelSelector;
			}
		}
		else
		{
			if(UIManager.Instance.gallery.activeSelf)
			{
				UIManager.Instance.myCurrentPanel=EnumManager.UiPanel.collectionMonster;
			}
			else
			{
				Gj.makeSpace=makeSpace;
				UIManager.Instance.BackToGoodJobFromGallery();
				for(int i=0;i<Data.I.collectMonsterSize.val;i++)
				{
					if(Data.I.collectMonster[i]==Game.Instance.IdTypeOfMonster )
					{
						// bloc btn
						continuBtn.enabled=true;
						AdoptComfirmed.SetActive(true);
						AdoptItBtn.SetActive(false);
					}
				}
			}

		}
	}

	/// <summary>
	/// Only starts the trash animation for the monster at the carousel position. The data is
	/// removed later by EndTrash, which myEvents.AnimationDone calls.
	/// </summary>
	public void Trash()
	{
		UIManager.Instance.removeMonsterPopUp.SetActive(false);
		FindObjectOfType<UI>().animateFor(8);
		monsterForTrash.PopMyMonster(mTo.listMonstre[mTo.indexMove],mTo.indexMove,0);
		galleryanel.SetActive(false);
		trashPanel.SetActive(true);
	}
	/// <summary>
	/// Finds the jar holding the indexMove-th monster by counting occupied jars in order. It marks
	/// that jar empty and shifts later monsters and voices down by one, then rebuilds and shrinks
	/// the size.
	/// </summary>
	public void EndTrash()
	{
		mTo.listMonstre[mTo.indexMove]=-1;
		int c=0;
		int indexOfJar=-1;
		Debug.Log("searching " + mTo.indexMove);
		for(int i=0;i<jar.Length;i++)
		{
			if(jar[i]==EnumManager.CollectionMonster.monster)
			{
				if(c==mTo.indexMove)
				{
					indexOfJar=i;
					break;
				}
				c++;

			}
		}
		Debug.Log("jar["+indexOfJar+"]"+jar[indexOfJar]);
		// remove my m from jar
		Data.I.jar[indexOfJar]=1;
		for(int i=mTo.indexMove;i<Data.I.collectMonsterSize.val-1;i++)
		{
			Data.I.collectMonster[i]=Data.I.collectMonster[i+1];
			Data.I.monsterVoice[i]=Data.I.monsterVoice[i+1];
		}
		InitJar();
		UIManager.Instance.myCurrentPanel=EnumManager.UiPanel.collectionMonster;
		Data.I.collectMonsterSize.val--;
	}

	/// <summary>
	/// Unlocks only the first video-locked jar, turning it empty and counting it in jarSize.
	/// </summary>
	public void VideoForJar()
	{
		for(int i=0;i<jar.Length;i++)
		{
			if(jar[i]==EnumManager.CollectionMonster.lookVideo)
			{
				Data.I.jarSize.val++;
				Data.I.jar[i]=1;
				InitJar();
				break;
			}
		}
	}

	/// <summary>
	/// Charges the shown price for the first for-sale jar whose newPrice matches it, provided
	/// totalAdn covers it; jarSize grows but never past jar.Length. The popup closes and the next
	/// price is shown whether or not a purchase happened.
	/// </summary>
	public void BuyJar()
	{
		int text=int.Parse(priceJarTxt.text);
		for(int i=0;i<jar.Length;i++)
		{
			if(jar[i]==EnumManager.CollectionMonster.BuyIt && Data.I.totalAdn.val>=text && text==MyJar[i].newPrice)
			{
				UIManager.Instance.SpendDna();
				Data.I.totalAdn.val-=MyJar[i].newPrice;
				if(Data.I.jarSize.val<jar.Length)
				{
					Data.I.jarSize.val++;
				}
				Data.I.jar[i]=1;
				InitJar();
				break;
			}
		}
		UIManager.Instance.adnForJarPopUp.SetActive(false);
		priceJarTxt.text=next_priceJar().ToString();
	}

	/// <summary>
	/// Price of the first for-sale jar, or 1000000 when none is left.
	/// </summary>
	int next_priceJar()
	{
		for(int i=0;i<jar.Length;i++)
		{
			if(jar[i]==EnumManager.CollectionMonster.BuyIt)
			{
				return MyJar[i].newPrice;
			}
		}
		return 1000000;
	}

	public void GotoRemoveMyMonster()
	{
		UIManager.Instance.myCurrentPanel=EnumManager.UiPanel.collectionMonster;
		UIManager.Instance.MakeSpaceInCollect.SetActive(false);
	}
	public void GotoRemoveMyMonsterNo()
	{
		UIManager.Instance.MakeSpaceInCollect.SetActive(false);
	}
	public void comeToGoodJob()
	{
		makeSpace=true;
	}
	public void comeToSelector()
	{
		makeSpace=false;
	}





	/// <summary>
	/// Ad result callback: only a Finished result saves the current monster and rebuilds the jars.
	/// </summary>
	private void wr(ShowResult obj)
	{
		if (obj == ShowResult.Finished)
		{
			SaveMyMonster();
			InitJar();
		}
	}
	/// <summary>
	/// Ad result callback: a Finished result unlocks the first video-locked jar, the same as
	/// VideoForJar.
	/// </summary>
	private void ws(ShowResult obj)
	{
		if (obj == ShowResult.Finished)
		{
			for (int i = 0; i < jar.Length; i++)
			{
				if (jar[i] == EnumManager.CollectionMonster.lookVideo)
				{
					Data.I.jarSize.val++;
					Data.I.jar[i] = 1;
					InitJar();
					break;
				}
			}
		}
	}
}
