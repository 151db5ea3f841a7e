/*
 * Shows tutorial lines from a translated string split on newlines, typing each one out character
 * by character. The TxtScroll iterator is stepped by hand in Update rather than run as a
 * coroutine, so assigning myIE replaces any line still being typed. Button handlers move between
 * lines, hand control back to the game at the line given by indexNomberOfLine, or close the box.
 * Game.Instance.BlockMove is set while reading and cleared on close.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class TextTuto : MonoBehaviour {
	[default_translation_key("res_tuto")]
	public TranslatedString txtToastUnlockPackTemplate;
	
	public Image RayCastImg;
	public Text BoxTxt;

	public GameObject btnNextStep;
	public GameObject btnEndStep;

	public GameObject back;

	public AnimCurve AdoptBtnAnim;

	public int currentLine;
	private bool _oneTxt;

	/// <summary>
	/// Swaps which of the two buttons is visible. PlayTxt writes the backing field directly, so it
	/// leaves the buttons unchanged.
	/// </summary>
	public bool oneTxt{
		get { return _oneTxt;}
		set {
			_oneTxt = value;
			if(!_oneTxt)
			{
				btnNextStep.SetActive(true);
				btnEndStep.SetActive(false);
			}
			else
			{
				btnNextStep.SetActive(false);
				btnEndStep.SetActive(true);
			}
		}
	}

	private string[] _textlines;
	private int _endLine;
	private float _txtSpeed;
    public int indexNomberOfLine;
    public bool lastMsg;
	IEnumerator myIE;
	public bool noHint = true;

	void Init()
	{
		RayCastImg.raycastTarget = true;

		 
		// _textlines is set only when the template exists, and the next line depends on it.
		if(txtToastUnlockPackTemplate!=null)
			_textlines= txtToastUnlockPackTemplate.str.Split('\n');
        
		_endLine = _textlines.Length-1;
        
		Game.Instance.BlockMove=true;
	}
	public void PlayTxt()
	{
		if(_textlines==null)
		{
			Init();
		}
		_oneTxt	=false;
		myIE=TxtScroll(_textlines[currentLine]);
	}

	public void ReadTxt()
	{
		myIE=TxtScroll(_textlines[currentLine]);
	}
	public void NextLine()
	{
		RayCastImg.raycastTarget=true;
		
			currentLine++;

		myIE = TxtScroll(_textlines[currentLine]);

	}
	/// <summary>
	/// When the next line is the one at indexNomberOfLine, the tutorial either closes the box
	/// (noHint) or shows that line, unblocks movement and makes the hint button current. Otherwise
	/// it simply advances.
	/// </summary>
	public void NextStep()
	{
		if(_textlines.Length>currentLine && currentLine +1 == indexNomberOfLine && noHint)
		{
			CloseBox();
		}
        else if (_textlines.Length > (currentLine + 1) && currentLine + 1 == indexNomberOfLine && !noHint)
        {
            currentLine++;
            btnNextStep.SetActive(false);
            Game.Instance.BlockMove = false;
            Game.Instance.breakInTutoForSentence = false;
            UIManager.Instance.myCurrentBtn = EnumManager.UiButton.hintTuto;
            myIE = TxtScroll(_textlines[currentLine]);
        }
        else
		{
			NextLine();
		}
	}

	public void EndStep()
	{
		ReadTxt();
		btnEndStep.SetActive(true);
		btnNextStep.SetActive(false);
        Game.Instance.BlockMove = true;
    }

	public void CloseBox()
	{
		UIManager.Instance.BoxTxtTop.SetActive(false);
        Game.Instance.BlockMove = false;
        if (_oneTxt)
			Game.Instance.PlayGoodJob();
		else
			Game.Instance.tutoIsPlaying = false;
		
	}

	/// <summary>
	/// Applies only to the current line, because TxtScroll resets the speed to 0.025 at its start.
	/// </summary>
	public void increaseTheSpeed()
	{
		_txtSpeed=0.01f;
	}

	public void Next()
	{
		if(btnNextStep.activeSelf)
		{
			NextStep();
		}
		else if(btnEndStep.activeSelf)
		{
			CloseBox();
		}

	}

	/// <summary>
	/// Advances the text iterator once per frame. The checks below fire on every frame that
	/// currentLine equals one of these indexes.
	/// </summary>
	void Update()
	{
		if(myIE !=null)
		myIE.MoveNext();
		if(currentLine == 17)
		{
			AdoptBtnAnim.enabled=true;
		}
		else if(currentLine == 20)
		{
			UIManager.Instance.Btntrick.SetActive(true);
			UIManager.Instance.Btntrick.GetComponent<AnimCurve>().enabled=true;
			back.SetActive(true);
		}
		else if(currentLine == 21)
		{
			UIManager.Instance.ActivedOrDesactivedBtnMenuInGame(true);
			UIManager.Instance.Btntrick.GetComponent<AnimCurve>().enabled=false;
			back.SetActive(false);
		}
	}
	
	/// <summary>
	/// Each pass reveals one more character and wraps the rest in a white colour tag, so the full
	/// line keeps its layout. The loop runs Length+1 times, ending with the whole line outside the
	/// tag. While waiting between characters, raycasts on RayCastImg are turned off.
	/// </summary>
	IEnumerator TxtScroll(string newLine)
	{
		var letter = 0;
		_txtSpeed = 0.025f;
		BoxTxt.text=string.Empty;
		while(letter<=newLine.Length)
		{
			

			BoxTxt.supportRichText = true;
			
		BoxTxt.text=newLine.Substring(0, letter)+"<color=white>"+newLine.Substring(letter)+"</color>";

			letter++;
			float timer=Time.time;
			while((Time.time-timer)<_txtSpeed)
			{
				RayCastImg.raycastTarget=false;
				yield return false;
			}
		}	
	}


}
