using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;

// The game's button: a click on it runs onClick while it is interactable (and plays clickSound if playSound).
public class AdvancedButton : MonoBehaviour, IPointerClickHandler
{
	public UnityEvent onClick = new UnityEvent();
	public bool interactable = true;
	public bool playSound;
	public RefAudioClip clickSound;

	public void OnPointerClick(PointerEventData eventData)
	{
		if (!interactable)
			return;
		// The click sound needs playSound, a clip with a non-empty username and a live
		// SoundEventManager; onClick runs even when any of these is missing.
		if (playSound && clickSound != null && !string.IsNullOrEmpty(clickSound.username) && SoundEventManager.I)
			SoundEventManager.I.Play(clickSound);
		onClick.Invoke();
	}
}
