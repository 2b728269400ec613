/*
 * Replaces the main menu with an ad panel while the player has no lives and the refill wait is
 * still running. Each frame with RetryCount at 0, it either shows the ad canvas and checks the
 * connection or, once the wait is over, brings the menu back. A finished rewarded ad sets
 * RetryCount to 3, and the adButtonEnable check then restores the menu. An ad is only shown after
 * the ping sent in OnEnable completes.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.Advertisements;
using UnityEngine.UI;

public class MainMenuAD : MonoBehaviour 
{
	public Text ConnectionResultMessage,ADResultMessage;
	public CanvasGroup canvasAD, canvasMenu;
	public string pingAddress = "8.8.8.8";
	bool adButtonEnable;
	Ping pingMasterServer; 

	void OnEnable()
	{
		canvasAD.alpha = 0;
		canvasAD.blocksRaycasts = false;
		Advertisement.Initialize ("YOUR_UNITY_ADS_GAME_ID");
		pingMasterServer = new Ping (pingAddress);  
	}


	void Update () 
	{
		if (PlayerPrefs.GetInt ("RetryCount") == 0) { 
			// CheckIfWaitOver also refills lives when the wait has passed, so later frames skip
			// this branch.
			if (!LifeRechargeTime.Instance.CheckIfWaitOver ()) {
				ShowADCanvas ();
				StartCoroutine ("CheckConnectionToMasterServer"); 
			} else {
				HideADCanvas ();
			}
		}
		// Covers the ad reward, which sets RetryCount to 3 without CheckIfWaitOver ever returning
		// true here.
		if (adButtonEnable) { 
			if (PlayerPrefs.GetInt ("RetryCount") == 3) { 
				HideADCanvas ();
				adButtonEnable = false;
			}
		}
	}

	private IEnumerator CheckConnectionToMasterServer()
	{  
		Debug.Log (pingMasterServer.ip);
		float startTime = Time.time; 
		while (!pingMasterServer.isDone && Time.time < startTime + 5f) { 
			yield return new WaitForSeconds (0.1f);
		}

		if (pingMasterServer.isDone) { 
			ConnectionResultMessage.text = "CONNECTED TO INTERNET!!";
			if (!Advertisement.isInitialized) {
				Advertisement.Initialize ("YOUR_UNITY_ADS_GAME_ID");
			}
		}
		else{ 
			ConnectionResultMessage.text = "NOT CONNECTED TO INTERNET!!";
		}
	}

	void HideADCanvas()
	{ 
		canvasAD.alpha = 0;
		canvasAD.blocksRaycasts = false;
		canvasMenu.alpha = 1;
		canvasMenu.blocksRaycasts = true;
	}

	void ShowADCanvas()
	{ 
		adButtonEnable = true;
		canvasMenu.alpha = 0;
		canvasMenu.blocksRaycasts = false;
		canvasAD.alpha = 1;
		canvasAD.blocksRaycasts = true;
	}

	public void OnAdButtonClick()
	{
		ShowOptions options = new ShowOptions ();
		options.resultCallback = HandleShowResult;
		if (pingMasterServer.isDone) { 
			if (Advertisement.IsReady ("rewardedVideo")) { 
				Advertisement.Show ("rewardedVideo", options);
			} else {
				ADResultMessage.text = "AD INITIALIZING...WAIT AND TRY AGAIN IN A MOMENT!!";
			}
		}else{ 
			ADResultMessage.text = "NO INTERNET!! AD WON'T SHOW!!";
		}
	}

	void HandleShowResult(ShowResult result)
	{ 
		// A skipped ad leaves the message unchanged.
		if (result == ShowResult.Finished) { 
			PlayerPrefs.SetInt ("RetryCount", 3);
			ADResultMessage.text = "YOU HAVE GAINED FULL LIFE";
		}else if (result == ShowResult.Failed) { 
			ADResultMessage.text = "SOMETHING WENT WRONG WITH THE AD, WAIT AND TRY AGAIN!!";
		}
	}
}
