/*
 * Receives animation events and forwards them. AnimationDone completes the trash removal in
 * myCollection, and the sound methods call UIManager audio hooks. The stop methods clear the move
 * bool parameters on two Animators.
 */
using UnityEngine;


public class myEvents : MonoBehaviour {
	public myCollection mC;
	public Animator ani;
	public Animator ani2;


	public void AnimationDone(){
		mC.EndTrash();
	}

	public void soundOpen(){
		UIManager.Instance.OpenJar ();
	}
	public void soundClose(){
		UIManager.Instance.CloseJar ();
	}

	public void SoundLight()
	{
		UIManager.Instance.LigthOnMonster ();
	}
	public void StopSoundLight()
	{
		UIManager.Instance.StopLigthOnMonster ();
	}
	public void SoundDrop()
	{
		UIManager.Instance.DropMonster ();
	}

	public void StopMove()
	{
		ani.SetBool ("move1", false);
		ani.SetBool ("move2", false);
		ani.SetBool ("move3", false);
		ani.SetBool ("move4", false);
		ani.SetBool ("move5", false);
	}

	public void StopMoveJar()
	{
		ani2.SetBool ("move1", false);
	}
}
