/*
 * Turns the background animation's object and all its children on in Show and off in Hide.
 */
using UnityEngine;

public class UI_Common_Background : MonoBehaviour {

	public UI_AnimationCtrl backgroundAnimation;
	
	public void Show () 
	{
        backgroundAnimation.gameObject.SetActiveRecursively(true);
	}
	
	public void Hide () 
	{
        backgroundAnimation.gameObject.SetActiveRecursively(false);
	}
}
