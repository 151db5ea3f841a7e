/*
 * Forwards a pointer press to Game.ClickOnCartridge with this object's index, and recolors its
 * body parts from one color set.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class PopFluby : MonoBehaviour, IPointerDownHandler {
    public int index;
    public colorArray[] FlubyColor;
    public Image[] BodyPart;
    public Image img;

    public void OnPointerDown(PointerEventData pointerEventData) {
        Game.Instance.ClickOnCartridge(index);
    }

    public void ChangeColorOfFluby(int indexColor) {
        // Body part i takes color i of the chosen set, so each set needs at least as many colors
        // as there are BodyPart entries.
        for (int i = 0; i < BodyPart.Length; i++) {
            BodyPart[i].color = FlubyColor[indexColor].colorArrayValue[i];
        }
    }
}
