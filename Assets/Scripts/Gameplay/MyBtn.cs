/*
 * Ensures the object has an AdvancedButton, adding one with sound enabled if it is missing, and
 * routes its clicks to Click.
 */
using UnityEngine;
using UnityEngine.UI;

// - MyBtn() is to get actual button's panel
public class MyBtn : MonoBehaviour {
    public EnumManager.UiPanel myTypeOfPanel;
    public EnumManager.UiButton myTypeOfButton;
    UIManager Ui;

    void Start() {
        Ui = UIManager.Instance;
        AdvancedButton btn = transform.GetComponent<AdvancedButton>();

        if (btn == null) {
            btn = transform.gameObject.AddComponent<AdvancedButton>();
            btn.playSound = true;
        }

        if (btn) {
            btn.onClick.AddListener(Click);
        }
    }

    /// <summary>
    /// Only one of the two enums may be set. A panel alone updates UIManager.myCurrentPanel and a
    /// button alone updates myCurrentBtn. If both are set, or neither, the click does nothing.
    /// </summary>
    public void Click() {
        if (myTypeOfPanel != EnumManager.UiPanel.none && myTypeOfButton == EnumManager.UiButton.none){
            Ui.myCurrentPanel = myTypeOfPanel;
        }
        else if (myTypeOfButton != EnumManager.UiButton.none && myTypeOfPanel == EnumManager.UiPanel.none) {
            Ui.myCurrentBtn = myTypeOfButton;
        }
    }
}
