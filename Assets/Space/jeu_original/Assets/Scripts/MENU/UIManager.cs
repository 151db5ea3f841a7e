/*
 * Drives the menu and in-game UI as a scene singleton. Assigning myCurrentPanel records the
 * previous panel and runs SelectPanel, which switches sound loops and calls ActivePanel; assigning
 * myCurrentBtn runs ClickOnBtn the same way. ActivePanel either shows a popup at once or, for full
 * screens, covers the swap with BlackWindows while the FadeToBlack coroutine changes panels after
 * half a second. The class also passes sound requests to SoundEventManager, runs tutorial text
 * steps through TutoLabel, decides from Data.I dates and flags when to ask for a rating, and
 * grants DNA from rewarded video results.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using MUFC;
using UnityEngine.SceneManagement;
using UnityEngine.Advertisements;
using UnityEngine.UI;

public class UIManager : MonoBehaviour
{
    public PlayerPreferenceBool  sfx_volume;
    public PlayerPreferenceBool music_volume;
    public PlayerPreferenceFloat sfx_volumeF ;
    public PlayerPreferenceFloat music_volumeF;

    public RefAudioClip prendreFlubySound;
    public RefAudioClip poserFlubySound;
    public RefAudioClip collectionSound;
    public RefAudioClip goodJobMusic;
    public RefAudioClip menuSound;
    public RefAudioClip inGameBackGroundSound;
    public RefAudioClip flubyDeconnectedSound;
    public RefAudioClip flubyConnectedSound;
    public RefAudioClip menuWaterFill;
    public RefAudioClip menuWaterEmpty;
    public RefAudioClip openBox;
    public RefAudioClip closeBox;
    public RefAudioClip ligthOnMonster;
    public RefAudioClip dropeMonster;
    public RefAudioClip winDna;
    public RefAudioClip spendDna;
    public RefAudioClip endLevel;
    public RefAudioClip block;
    public RefAudioClip nextPageSound;
    public RefAudioClip musicIngame1;
    public RefAudioClip musicIngame2;
    public RefAudioClip musicIngame3;
    public RefAudioClip riftNoise;
    /// <summary>
    /// Indexed by voice number in MakeAScream; Start names entries 0 to 33, so the array must hold
    /// at least 34 clips or Start throws IndexOutOfRangeException.
    /// </summary>
    public RefAudioClip[] screamMonster;
    //singleton
    private static UIManager _Instance;
    /// <summary>
    /// The first access searches the scene with FindObjectOfType and caches the result. It returns
    /// null if no UIManager exists, and it searches again if the cached object was destroyed, since
    /// Unity's == null is true for destroyed objects.
    /// </summary>
    public static UIManager Instance
    {
        get
        {
            if (_Instance == null)
            {
                _Instance = FindObjectOfType<UIManager>();
            }
            return _Instance;
        }
    }

    /// <summary>
    /// Only StoplastMove2Sound touches this handle, to pause its loop.
    /// </summary>
    private HandleSound _musicHandle = new HandleSound();

    // ------------------------------- THE UI START HERE -------------

    public GameObject homePanel;
	public GameObject goodJobPanel;
    public GoodJob gjScript;
    public GameObject inGamePanel;
	public GameObject settingPanel;
    public GameObject pausePanel;
    public GameObject quitPanel;
    public GameObject askForRate;
    public GameObject ask4RateNo;
    public GameObject panelLevel;
    public GameObject listLevel;
    public GameObject gameServices;
    public GameObject DnaBoutique;
    public GameObject collectionMonster;
    public GameObject gallery;
    public GameObject WatchVideo;
    public GameObject BlackWindows;
    public GameObject BgMachine;
    public GameObject BackC;
    public GameObject BoxTxtTop;
    public GameObject BtnPause;
    public GameObject BtnHint;
    public GameObject Btntrick;
    public GameObject InfoBar;
    public GameObject trickPanel;
    public GameObject noLongerAskButton;
    public GameObject videoForJarPopUp;
    public GameObject adnForJarPopUp;
    [PreselectPan]
    public GameObject noMoney;
    [PreselectPan]
    public GameObject noAds;
    public GameObject goTakeMonsterPopUp;
    public GameObject removeMonsterPopUp;
    public GameObject MakeSpaceInCollect;
    public GameObject gallerypanel;
    public GameObject trashPanel;
    public TextTuto TutoLabel;
    public GameObject toastPack;
    public GameObject toastLevel;
    public Text textToastPack;
    public Text textToastLevel;

    public SelectPack selectP;
    //the current panel
    private EnumManager.UiPanel _previousMyCurrentPanel;
    private EnumManager.UiPanel _myCurrentPanel;
    /// <summary>
    /// Every assignment, even of the same value, saves the old value into _previousMyCurrentPanel
    /// and reruns SelectPanel. SelectPanel reads the previous value to tell a resume from pause
    /// apart from other entries to inGame.
    /// </summary>
    public EnumManager.UiPanel myCurrentPanel
    {
        set
        {
            this._previousMyCurrentPanel = _myCurrentPanel;
            _myCurrentPanel = value;
            SelectPanel();
        }
        get
        {
            return _myCurrentPanel;

        }
    }

   

    //the current button
    private EnumManager.UiButton _myCurrentBtn;
    /// <summary>
    /// Assigning a value acts as a click: ClickOnBtn runs right away, even when the same button was
    /// set before.
    /// </summary>
    public EnumManager.UiButton myCurrentBtn
    {
        set
        {
            _myCurrentBtn = value;
            ClickOnBtn();
        }
        get
        {
            return _myCurrentBtn;

        }
    }




    //---------------------- FUNCTIONS START HERE ------------------

    //..------------ star 
    void Start()
    {
        // Goes through the homeFirst case, the only SelectPanel case that signs into game
        // services.
        myCurrentPanel = EnumManager.UiPanel.homeFirst;
        // Captured once per session; ShareOrRate compares its long date string with the stored
        // one, so a session that runs past midnight still uses its start day.
        toDay = DateTime.Today;
        
        // Keeps each float preference in step with its on/off toggle: true maps to 1 and false to
        // 0, so switching music off sets music_volumeF.val to 0.
        music_volume.onchange += (bool gfxsound_val) => { music_volumeF.val = (gfxsound_val) ? 1 : 0; };
        sfx_volume.onchange += (bool Musicsound_val) => { sfx_volumeF.val = (Musicsound_val) ? 1 : 0; };

        // The fixed count of 34 must not exceed screamMonster.Length; each entry gets the name
        // voice/monster plus its index.
        for(int i = 0; i < 34; i++)
        {
            screamMonster[i].username = "voice/monster" + i.ToString();
        }
    }
    //..---- desactive all panels
    private void DesactiveAllPanel(GameObject Panel = null)
    {
        // Panel names the screen about to be shown and decides which screens stay on. Home stays
        // for the gameServices popup, inGamePanel stays under pause and goodJob, and pause stays
        // only when going to panelLevel while pause is already showing. With the default null,
        // nothing stays on and _isPlaying becomes false.
        if (Panel == gameServices)
        {
            homePanel.SetActive(true);
        }
        else
        {
            homePanel.SetActive(false);
        }

        if (Panel == pausePanel || Panel == goodJobPanel)
        {
            inGamePanel.SetActive(true);

        }
        else
        {
            BackC.SetActive(false);
            inGamePanel.SetActive(false);
            // Any target other than pause or goodJob counts as leaving the game, so play stops
            // here.
            Game.Instance._isPlaying = false;
            
        }

        if (Panel == panelLevel && pausePanel.activeInHierarchy)
        {
            pausePanel.SetActive(true);
        }
        else
        {
            pausePanel.SetActive(false);
        }
        // These are turned off whatever Panel is, including Panel itself when it is in this list,
        // so callers must activate the target after this call, as ActivePanel and FadeToBlack do.
        BoxTxtTop.SetActive(false);
        trickPanel.SetActive(false);
        panelLevel.SetActive(false);
        DnaBoutique.SetActive(false);
        goodJobPanel.SetActive(false);
		settingPanel.SetActive(false);
        quitPanel.SetActive(false);
        askForRate.SetActive(false);
        ask4RateNo.SetActive(false);
        gameServices.SetActive(false);
        collectionMonster.SetActive(false);
        gallery.SetActive(false);
    }
    //..----  start a panel  and desactive all the others panels
    private void ActivePanel(GameObject Panel)
	{
        // Panels in the list below are full screens shown through a fade; any other panel is a
        // popup shown at once. Example: pausePanel is not listed, so DesactiveAllPanel(pausePanel)
        // keeps inGamePanel on and the pause panel appears over it immediately.
        bool isInUiQueue = false;

        if (Panel == quitPanel || Panel == settingPanel || Panel == collectionMonster
            || Panel == homePanel || Panel == panelLevel || Panel == inGamePanel
            ||Panel == gallery || Panel == askForRate)
        {
            isInUiQueue = true;
        }
        if(!isInUiQueue)
        {
            // DnaBoutique opens over whatever is showing, so nothing is hidden for it;
            // ClosePopUpDnaBoutique later hides just this panel.
            if (Panel != DnaBoutique)
            {
                DesactiveAllPanel(Panel);
            }
            Panel.SetActive(true);
        }
		else
		{
            // If inGamePanel is already active, as when coming back from pause, it is left as it
            // is with no fade. Otherwise BlackWindows covers the screen while FadeToBlack swaps
            // panels.
            if (Panel != inGamePanel || inGamePanel.activeInHierarchy==false)
            {
                BlackWindows.SetActive(true);

                StartCoroutine(FadeToBlack(Panel));
            }
		}
    }
    //..----  fade
    private IEnumerator FadeToBlack( GameObject Panel = null, bool backGoodJob=false)
    {
        // Hides the old screens at once and waits half a second of scaled game time behind
        // BlackWindows. It then sets the backgrounds for the target and shows it. backGoodJob only
        // matters when Panel is null, where it brings back goodJobPanel over BgMachine.
        DesactiveAllPanel(Panel);
        yield return new WaitForSeconds(0.5f);
        // listLevel goes off for every target and comes back only for panelLevel below.
        listLevel.SetActive(false);
        BlackWindows.SetActive(false);
        // panelLevel shows BgMachine and the level list, home and collectionMonster hide
        // BgMachine, and gallery shows its gallery view with the trash view hidden. Any other
        // target leaves BgMachine as it was.
        if (Panel == panelLevel)
        {
            BgMachine.SetActive(true);
            listLevel.SetActive(true);
        }
        else if (Panel == homePanel || Panel == collectionMonster)
        {
            BgMachine.SetActive(false);
        }
        else if (Panel == gallery)
        {
            gallerypanel.SetActive(true);
            trashPanel.SetActive(false);
        }
        // BackC shows only for inGamePanel while Game.Instance.cartridgeMode is set.
        if (Game.Instance.cartridgeMode && Panel==inGamePanel)
        {
            BackC.SetActive(true);
        }
        else
        {
            BackC.SetActive(false);
        }
        
        // The target is activated last, after the backgrounds and BackC are settled.
        if(Panel !=null)
        {
            Panel.SetActive(true);
        }
        else if(backGoodJob)
        {
            BgMachine.SetActive(true);
            goodJobPanel.SetActive(true);
        }
    }
    private void ShareOrRate()
    {
        // The prompt shows in two cases. The first is when leveldone equals exactly 10 while
        // firstAskForRate is false. The second is on a day other than the stored date, while
        // dontRate is true and the first ask has happened. Example: after the first ask, a level
        // finished the next day with dontRate still true asks again, and it does not ask again
        // that day because today's date is stored below.
        if ((Data.I.leveldone.val == 10 && !Data.I.firstAskForRate.val) || (!toDay.ToString("D").Equals(Data.I.date.val) && Data.I.dontRate.val && Data.I.firstAskForRate.val))
        {
            // The no-longer-ask button is hidden on every prompt shown from here.
            noLongerAskButton.SetActive(false);

            myCurrentPanel = EnumManager.UiPanel.askForRate;
            Data.I.firstAskForRate.val = true;
            UpdateDateInPref();
        }
        else
        {
            // When no prompt is due, the game moves straight to the next level.
            NextLvl();
        } 
    }
    public void NextLvl()
    {
            myCurrentPanel = EnumManager.UiPanel.inGame;
        
        Game.Instance.NextLvl(1);
       
    }
    private DateTime toDay;

    [default_translation_key("2339211568203")]
    public TranslatedString feedbackfor;

    private void UpdateDateInPref()
    {
        DateTime now = DateTime.Today;
        // Stored in the same culture-dependent long date format "D" that ShareOrRate compares with
        // toDay.ToString("D").
        Data.I.date.val = DateTime.Today.ToString("D");
    }


    /// <summary>
    /// Lets UI buttons switch screens; it does the same as assigning myCurrentPanel.
    /// </summary>
    public void BtnPanel(EnumManager.UiPanel newPanel)
    {
        myCurrentPanel = newPanel;
    }
    public void PlayServicesLogin()
    {
        AndroidPlugin.GameServices.signIn();
        CommonAnalytics.TrackGameServicesConnect("Home");

    }
    //..------------ SelectPanel by switchCase
    //-> active the good panel und desactive the others
    private void SelectPanel()
    {

        // Each case first starts or stops the matching sound loops and then shows its panel. The
        // pause and trick cases also pause the game through Game.Instance.StartPause. Panel values
        // without a case change nothing.
        switch (myCurrentPanel)
        {
            case EnumManager.UiPanel.homeFirst: //at the start
                // Sign-in is skipped when IsAmazon returns true.
                if (!AndroidPlugin.Core.IsAmazon())
                {
                    PlayServicesLogin();
                }
                MenuSound();
                StopInGameSound();
                ActivePanel(homePanel);
                break;

            // Unlike homeFirst, coming back home also stops in-game music and the collection loop.
            case EnumManager.UiPanel.home:
                        StopInGameSound();
                        StopInGameMusic();
                        StopCollectionSound();
                        MenuSound();
                        ActivePanel(homePanel);
				       break;

			case EnumManager.UiPanel.goodJob:
                StopMenuSound();
                StopInGameMusic();
                StopCollectionSound();
                StopInGameSound();
                ActivePanel(goodJobPanel);
				 break;

            case EnumManager.UiPanel.inGame:
                StopMenuSound();
                StopCollectionSound();
                InGameSound();
                Game.Instance.TimeForMusic(); 
                // Only leaving pause through this setter ends the game pause here; other ways into
                // inGame, such as retry or next level, do not call EndPause.
                if(_previousMyCurrentPanel == EnumManager.UiPanel.pause)
                {
                    Game.Instance.EndPause();
                }
                ActivePanel(inGamePanel);
                break;
			
            case EnumManager.UiPanel.levelSelector :
                StopInGameSound();
                StopInGameMusic();
                StopCollectionSound();
                MenuSound();
                ActivePanel(panelLevel);
				// The pack list is refreshed each time the level selector opens.
				selectP.refrechPack();

                break;

			case EnumManager.UiPanel.setting :
                
				ActivePanel(settingPanel);
				break;

            case EnumManager.UiPanel.askForRate:
                ActivePanel(askForRate);
                break;

            case EnumManager.UiPanel.ask4RateNo:
                ActivePanel(ask4RateNo);
                break;

             case EnumManager.UiPanel.pause:
                Game.Instance.StartPause();
                    ActivePanel(pausePanel);
                break;

            case EnumManager.UiPanel.quit:
                    ActivePanel(quitPanel);
				break;
            
            case EnumManager.UiPanel.gameServices:
                // When IsAmazon is true, myCurrentPanel still becomes gameServices but nothing is
                // shown.
                if(!AndroidPlugin.Core.IsAmazon())
                {
                    ActivePanel(gameServices);
                }
                
                break;
            case EnumManager.UiPanel.collectionMonster:
                StopMenuSound();
                CollectionSound();
                ActivePanel(collectionMonster);
                break;
            case EnumManager.UiPanel.gallery:
                ActivePanel(gallery);
                break;
            // askHint and trick show overlays over the current screen without ActivePanel, so
            // nothing else is hidden.
            case EnumManager.UiPanel.askHint:
                WatchVideo.SetActive(true);
                break;
            case EnumManager.UiPanel.trick:
                Game.Instance.StartPause();
                trickPanel.SetActive(true);
                break;
        }
    }
    //..------------ Btn invoke
    // click on a btn and invoke the action from myCurrentBtn
    public void ClickOnBtn()
    {
        // Button values without a case do nothing.
        switch (myCurrentBtn)
        {
            case EnumManager.UiButton.retry:
                // Hiding everything also turns inGamePanel off, so the inGame switch that follows
                // goes through a fade instead of being skipped as already active.
                DesactiveAllPanel();
                
                myCurrentPanel = EnumManager.UiPanel.inGame;
                Game.Instance.Retry();
                break;

            case EnumManager.UiButton.nextLvl:

                // ShareOrRate then either shows the rating prompt or moves on through NextLvl.
                DesactiveAllPanel();

                ShareOrRate();
                break;
			
             case EnumManager.UiButton.hint:
                GiveMeSolution();

            break;
            case EnumManager.UiButton.hintTuto:
                HelpMeTuto();

                break;
            case EnumManager.UiButton.quitGame:
				QuitGame();
				break;
            case EnumManager.UiButton.gameCenter:
                myCurrentPanel = EnumManager.UiPanel.gameServices;
				break;
            case EnumManager.UiButton.dnaBoutique:
                // Opens the DNA shop as an overlay directly, without changing myCurrentPanel.
                ActivePanel(DnaBoutique);
                break;
            case EnumManager.UiButton.giveMeADNByVideo:
                GiveMeADNByVideo();
                break;

        }
    }

    public void QuitGame()
    {
        Application.Quit();
    }

    
    /// <summary>
    /// Shows the pack toast for 2 seconds of scaled time. A second call within that time starts
    /// another coroutine, and the first one to finish hides the toast.
    /// </summary>
    public void WriteMyToastPack(string text)
    {
        textToastPack.text = text;
        StartCoroutine(timeToToastPack());
    }
    
    IEnumerator timeToToastPack()
    {
        toastPack.SetActive(true);
        yield return new WaitForSeconds(2);
        toastPack.SetActive(false);
    }
    /// <summary>
    /// The same 2-second toast as WriteMyToastPack, used for level messages.
    /// </summary>
    public void WriteMyToastLevel(string text)
    {
        textToastLevel.text = text;
        toastLevel.SetActive(true);
        StartCoroutine(timeToToastLevel());
    }
    IEnumerator timeToToastLevel()
    {
        toastLevel.SetActive(true);
        yield return new WaitForSeconds(2);
        toastLevel.SetActive(false);
    }
    
    
    public void StartTxt(int id)
    {

        switch (id)
        {
            case 0:
                TutoLabel.oneTxt = false;
                TutoLabel.noHint = false;
                BoxTxtTop.SetActive(true);
                TutoLabel.currentLine = 0;
                TutoLabel.indexNomberOfLine = 4;
                Game.Instance.BlockMove = true;
                TutoLabel.PlayTxt();
                break;
            case 5:
                TutoLabel.oneTxt = false;
                TutoLabel.noHint = false;
                BoxTxtTop.SetActive(true);
                TutoLabel.currentLine = 6;
                TutoLabel.indexNomberOfLine = TutoLabel.currentLine + 4;
                Game.Instance.BlockMove = true;
                TutoLabel.PlayTxt();
                break;
            case 10:
                TutoLabel.oneTxt = false;
                TutoLabel.noHint = false;
                BoxTxtTop.SetActive(true);
                TutoLabel.currentLine = 11;
                TutoLabel.indexNomberOfLine = TutoLabel.currentLine + 2;
                Game.Instance.BlockMove = true;
                TutoLabel.PlayTxt();
                break;

            case 14:
                TutoLabel.oneTxt = true;
                TutoLabel.noHint = false;
                BoxTxtTop.SetActive(true);
                TutoLabel.currentLine = 15;
                Game.Instance.BlockMove = true;
                TutoLabel.EndStep();
                break;
            case 16:
                TutoLabel.oneTxt = false;
                // Steps 16 and 18 set noHint; the earlier steps clear it.
                TutoLabel.noHint = true;
                BoxTxtTop.SetActive(true);
                TutoLabel.currentLine = 16;
                TutoLabel.indexNomberOfLine = TutoLabel.currentLine + 2;
                Game.Instance.BlockMove = true;
                TutoLabel.PlayTxt();
                break;

            case 18:
                TutoLabel.oneTxt = false;
                TutoLabel.noHint = true;
                BoxTxtTop.SetActive(true);
                TutoLabel.currentLine = 18;
                TutoLabel.indexNomberOfLine = TutoLabel.currentLine + 4;
                Game.Instance.BlockMove = true;
                TutoLabel.PlayTxt();
                break;
        }

    }

    /// <summary>
    /// Shows or hides the pause, hint and trick buttons together with the info bar.
    /// </summary>
    public void ActivedOrDesactivedBtnMenuInGame(bool state)
    {
        BtnPause.SetActive(state);
        BtnHint.SetActive(state);
        InfoBar.SetActive(state);
        Btntrick.SetActive(state);
    }
    /// <summary>
    /// Changes only whether the buttons take clicks and leaves InfoBar alone. Each button needs an
    /// AdvancedButton component, because GetComponent returns null otherwise and the assignment
    /// throws.
    /// </summary>
    public void ActivedOrDesactivedBtnMenuInGameinteractable(bool state)
    {
        BtnPause.GetComponent<AdvancedButton>().interactable = state;
        BtnHint.GetComponent<AdvancedButton>().interactable = state;
        Btntrick.GetComponent<AdvancedButton>().interactable = state;
    }

    public void NextTxt()
    {
        TutoLabel.NextLine();
    }
    public void HelpMeTuto()
    {
        Game.Instance.PlayHint();
    }
    public void GiveMeSolution()
    {
        // The hint button stays disabled until something sets it interactable again, for example
        // ActivedOrDesactivedBtnMenuInGameinteractable(true).
        BtnHint.GetComponent<AdvancedButton>().interactable = false;
        Game.Instance.breakInTutoForSentence = false;
        Game.Instance.PlayHint();
        WatchVideo.SetActive(false);
        
    }

    public void sendMail()
    {
        string recipient = "support@studio.example";
        // Puts the translated app title in place of "%1s" in the feedbackFor text.
        // Uri.EscapeDataString then keeps spaces and symbols intact in the mailto link.
        string subject = TextManager.translate["feedbackFor"].Replace("%1s", TextManager.translate["app_title"]);
        Debug.Log(subject);
        PluginScript.Instance.track("Ask4Rate/SendFeedback");
        Application.OpenURL("mailto:" + recipient + "?subject=" + Uri.EscapeDataString(subject));
        // Setting the button runs ClickOnBtn, so panels hide and ShareOrRate runs again. When
        // reached from the rating prompt, today's date is already stored and firstAskForRate is
        // true, so neither condition holds and it goes to NextLvl.
        myCurrentBtn = EnumManager.UiButton.nextLvl;
    }
    public void ClickOnRate()
    {
        // Clearing dontRate makes the daily repeat condition in ShareOrRate false, so a prompt
        // could only come from the first-ask case, which also needs firstAskForRate to be false.
        Data.I.dontRate.val = false;
        NextLvl();
    }
    public void ClickOnShare()
    {
       
            Data.I.dontShare.val = false;
        
        NextLvl();

    }

    /// <summary>
    /// Works as a back action: it closes the game services popup when it is open, with home still
    /// underneath because DesactiveAllPanel kept it, and opens the quit panel otherwise.
    /// </summary>
    public void ClosePopUpGameServices()
    {
        if(gameServices.activeInHierarchy)
        {
            gameServices.SetActive(false);
        }
        else
        {
            myCurrentPanel = EnumManager.UiPanel.quit;
        }
    }
    public void ClosePopUpDnaBoutique()
    {
        // Hides only the shop overlay when it is open; otherwise goes back home.
        if (DnaBoutique.activeInHierarchy)
        {
            DnaBoutique.SetActive(false);
        }
        else
        {
            myCurrentPanel = EnumManager.UiPanel.home;
        }
    }
    public void BackToMyHome()
    {
        myCurrentPanel = EnumManager.UiPanel.home;
    }
    public void BackToMyCollec()
    {
        myCurrentPanel = EnumManager.UiPanel.collectionMonster;
    }
    public void BackToLevel()
    {
        myCurrentPanel = EnumManager.UiPanel.levelSelector;
    }
    public void ClosePause()
    {
        // There are three outcomes. With pause showing, the game returns to inGame. With no pause
        // and level index 0, it goes home. Otherwise it opens the pause screen, so one back action
        // both opens and closes pause.
        if (pausePanel.activeInHierarchy)
        {
            myCurrentPanel = EnumManager.UiPanel.inGame;
            pausePanel.SetActive(false);
            Game.Instance.EndPause();
        }
        else if(!pausePanel.activeInHierarchy && Game.Instance._curentLvl.index == 0)
        {
            myCurrentPanel = EnumManager.UiPanel.home;
        }
        else
        {
            myCurrentPanel = EnumManager.UiPanel.pause;
        }
    }

    public void CloseTrick()
    {
        // Does nothing unless the trick panel is showing; then it returns to inGame and ends the
        // pause that the trick case started.
        if (trickPanel.activeInHierarchy)
        {
            myCurrentPanel = EnumManager.UiPanel.inGame;
            trickPanel.SetActive(false);
            Game.Instance.EndPause();
        }
    }

    public void GiveMeADNByVideo()
    {
        // Grants 5 DNA, the same amount AdnVideoResult gives for a finished video.
        Data.I.totalAdn.val +=5;
    }

    public void InAppBtn(int index)
    {
        // Index 0 buys the 50 pack and 1 buys the 100 pack; any other index does nothing.
        if(index==0)
        {
            Data.I.inapp_50ADN.BuyFeature("50");
        }
        if(index ==1)
        {
            Data.I.inapp_100ADN.BuyFeature("100");
        }
    }

    public void PrendrePieceSound()
    {
        SoundEventManager.I.Play(prendreFlubySound);
    }
    public void PoserPieceSound()
    {
        SoundEventManager.I.Play(poserFlubySound);
    }
    public void PoserPieceConnectedSound()
    {
        SoundEventManager.I.Play(flubyConnectedSound);
    }
    public void TakeFlubyDeconnectedSound()
    {
        SoundEventManager.I.Play(flubyDeconnectedSound);
    }
    public void GoodJobSound()
    {
        SoundEventManager.I.Play(goodJobMusic, CollectionSound);
    }
    public void StoplastMove2Sound()
    {
        _musicHandle.PauseLoop();
    }

    public void InGameSound()
    {
        // Checks isPlaying first so that entering inGame again does not restart a loop that is
        // already running; MenuSound and CollectionSound use the same check.
        if(!SoundEventManager.I.findcfg(inGameBackGroundSound).isPlaying)
            SoundEventManager.I.PlayLoop(inGameBackGroundSound, 0, 0);

    }
    public void StopInGameSound()
    {
        SoundEventManager.I.StopLoopNow(inGameBackGroundSound);
    }
    public void MenuSound()
    {
        //main menu not in game
        if (!SoundEventManager.I.findcfg(menuSound).isPlaying)
            SoundEventManager.I.PlayLoop(menuSound, 0, 0);
    }
    public void StopCollectionSound()
    {
        SoundEventManager.I.StopLoopNow(collectionSound);

    }
    public void CollectionSound()
    {
        if (!SoundEventManager.I.findcfg(collectionSound).isPlaying)
            SoundEventManager.I.PlayLoop(collectionSound, 0, 0);
    }

    public void StopMenuSound()
    {
        SoundEventManager.I.StopLoopNow(menuSound);

    }
    public void MenuWaterFill()
    {
        SoundEventManager.I.Play(menuWaterFill);
    }
    public void MenuWaterEmpty(int delay)
    {
        SoundEventManager.I.Play(menuWaterEmpty,delay);
    }
    public void OpenJar()
    {
        SoundEventManager.I.Play(openBox);
    }
    public void CloseJar()
    {
        SoundEventManager.I.Play(closeBox);
    }
    public void LigthOnMonster()
    {
        SoundEventManager.I.Play(ligthOnMonster);
    }
    public void StopLigthOnMonster()
    {
        SoundEventManager.I.StopLoopNow(ligthOnMonster);

    }
    public void DropMonster()
    {
        SoundEventManager.I.Play(dropeMonster);
    }
    public void WinDna()
    {
        SoundEventManager.I.Play(winDna);
    }
    public void SpendDna()
    {
        SoundEventManager.I.Play(spendDna);
    }
    public void EndLevel()
    {
        SoundEventManager.I.Play(endLevel);
    }
    public void BlockedSound()
    {
        SoundEventManager.I.Play(block);
    }
    public void NextPageSound()
    {
        SoundEventManager.I.Play(nextPageSound);
    }

    public void InGameSound(int index)
    {

        // Only one of the three in-game tracks plays at a time: the call returns if any of them is
        // playing, and index values other than 0, 1 or 2 start nothing.
        if(SoundEventManager.I.findcfg(musicIngame1).isPlaying || SoundEventManager.I.findcfg(musicIngame2).isPlaying || SoundEventManager.I.findcfg(musicIngame3).isPlaying )
        {
            return;
            
        }
        if(index == 0)
        {
            SoundEventManager.I.Play(musicIngame1, Game.Instance.TimeForMusic);

        }
        else if(index == 1)
        {
            SoundEventManager.I.Play(musicIngame2, Game.Instance.TimeForMusic);
        }
        else if(index == 2)
        {
            SoundEventManager.I.Play(musicIngame3, Game.Instance.TimeForMusic);
        }

    }
    public void StopInGameMusic()
    {
            // Stops each of the three tracks that is playing, which ends whichever one
            // InGameSound(int) started.
            if (SoundEventManager.I.findcfg(musicIngame1).isPlaying)
            {
                SoundEventManager.I.findcfg(musicIngame1).Stop();
            }
            if (SoundEventManager.I.findcfg(musicIngame2).isPlaying)
            {
                SoundEventManager.I.findcfg(musicIngame2).Stop();
            }
            if (SoundEventManager.I.findcfg(musicIngame3).isPlaying)
            {  SoundEventManager.I.findcfg(musicIngame3).Stop();
            }
        

    }
    public void MakeAScream(int indexVoice)
    {
        // The index must lie within screamMonster. A voice that is already playing is not
        // restarted, but different voices can overlap.
        if(!SoundEventManager.I.findcfg(screamMonster[indexVoice]).isPlaying)
        SoundEventManager.I.Play(screamMonster[indexVoice]);
    }
    public void RiftNoise()
    {
        SoundEventManager.I.Play(riftNoise);
    }
    public void BackToGoodJobFromGallery()
    {
        // Clears all panels; FadeToBlack with a null panel and backGoodJob true then brings back
        // BgMachine and goodJobPanel after the half-second fade.
        DesactiveAllPanel();
        BlackWindows.SetActive(true);
        StartCoroutine(FadeToBlack(null, true));
    }

    private void HintVideoResult(ShowResult result)
    {
        // Only a finished ad plays the hint; Skipped or Failed results leave the video offer open.
        if (result == ShowResult.Finished)
        {
            Game.Instance.breakInTutoForSentence = false;
            Game.Instance.PlayHint();
            WatchVideo.SetActive(false);
        }
    }

    private static void AdnVideoResult(ShowResult result)
    {
        if (result == ShowResult.Finished)
        {
            // Only a Finished result adds 5 DNA; the method is static, so it uses only Data.I and
            // no instance fields.
            Data.I.totalAdn.val += 5;
        }
    }













    public class UIPanelObj
    {
        public GameObject ObPanel;

        public int IdPos;

        public Pan myPan;

    }
}
