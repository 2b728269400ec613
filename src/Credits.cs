/*
 * On start, hides the bottom banner if a BannerADControl exists. QuitCredits closes the
 * application.
 */
using UnityEngine;

public class Credits : MonoBehaviour {

	void Start () {
		if(BannerADControl.Instance != null)
			BannerADControl.Instance.HideBannerAD();
		

    }
	
	public void QuitCredits()
	{
		Application.Quit();
	}

}
