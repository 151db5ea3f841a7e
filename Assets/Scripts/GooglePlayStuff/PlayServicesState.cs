/*
 * Shows the signedInGo objects when game services report a signed-in player and the signedOutGo
 * objects otherwise. On Amazon builds Start returns before subscribing, so nothing is toggled.
 * Otherwise checkState is subscribed to the succeeded, canceled and failed sign-in events and also
 * runs once right away. OnDestroy removes the same three handlers.
 */
using UnityEngine;
using AndroidPlugin;

public class PlayServicesState : MonoBehaviour {
	public GameObject[] signedInGo;
	public GameObject[] signedOutGo;

	// Use this for initialization
	void Start () {
		if (Core.IsAmazon()) {
			return;
		}
		CollectionEventManager.eventGameServices_onSignInSucceeded += checkState;
		CollectionEventManager.eventGameServices_onSignInCanceled += checkState;
		CollectionEventManager.eventGameServices_onSignInFailed += checkState;

		checkState();
	}

	void OnDestroy () {
		CollectionEventManager.eventGameServices_onSignInSucceeded -= checkState;
		CollectionEventManager.eventGameServices_onSignInCanceled -= checkState;
		CollectionEventManager.eventGameServices_onSignInFailed -= checkState;
	}

	void checkState(){
		bool isIn = GameServices.isSignedIn();
		foreach (GameObject go in signedInGo){
			go.SetActive(isIn);
		}
		foreach (GameObject go in signedOutGo){
			go.SetActive(!isIn);
		}
	}
}
