/*
 * Shows imgStatus[0] while the boolean preference is true and imgStatus[1] while it is false. The
 * onchange subscription keeps the icon in sync, and Start applies it once.
 */
using UnityEngine;
using UnityEngine.UI;

public class GlobalSoundButton : MonoBehaviour {
    public ScriptFieldPlayerPreferenceBool preference;
    public Image img;
    public bool Setting;
    public Sprite[] imgStatus = new Sprite[2];

    // Use this for initialization
    void Start () {
        preference.f.onchange += onChange;
        onChange(preference.f.val);
    }
    private void onChange(bool val) {
        if (val) {
            img.sprite = imgStatus[0];
        }
        else {
            img.sprite = imgStatus[1];
        }
    }
    /// <summary>
    /// Flips the preference, then reports the new state. Settings buttons (Setting true) send the
    /// settings sound events, and any other button sends the pause sound events.
    /// </summary>
    public void OnClickButton()
    {
        preference.f.val = !preference.f.val;
        if (Setting)
        {
            if (preference.f.val) {
                CommonAnalytics.TrackSettingsSoundOn();
            }
            else
            {
                CommonAnalytics.TrackSettingsSoundOff();
            }
        } else if(preference.f.val) {
            CommonAnalytics.TrackPauseSoundOn();
        }
        else
        {
            CommonAnalytics.TrackPauseSoundOff();
        }
    }
}
