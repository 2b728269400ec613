/*
 * Fires the fade-in and fade-out triggers on the assigned animator.
 */
using UnityEngine;

public class Intro_Background: MonoBehaviour
{

	public Animator fade;

	public void FadeIn()
	{
		fade.SetTrigger ("Fade_In");
	}

	public void FadeOut()
	{
		fade.SetTrigger ("Fade_Out");
	}
}
