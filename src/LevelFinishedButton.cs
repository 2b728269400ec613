/*
 * Drives the finish panel's buttons and the rewarded ad that restores lives. Start sets up ads and
 * sends a ping. The connection check reports whether that ping completed within five seconds, and
 * the ad is only shown once it has. EnableAd swaps Replay for the ad and timer when no lives are
 * left, and Update swaps them back once the life wait is over.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Advertisements;

public class LevelFinishedButton : MonoBehaviour 
{
	public Text highScore; 
	public Text score; 
	public Text TimeTaken;
	public Text coins;
	public Animator LevelFinishAnim;
	public GameObject star1,star2,star3; 
	public Button nextLevel;
	public GameObject Ad, Replay, Timer;
	public Text ConnectionResultMessage,ADResultMessage;
	public string pingAddress = "8.8.8.8";
	[HideInInspector]
	public bool adShowResult; 
	bool adButtonEnabled; 
	Ping pingMasterServer; 

	void Start()
	{
		Advertisement.Initialize ("YOUR_UNITY_ADS_GAME_ID");
		pingMasterServer = new Ping (pingAddress);
	}

	void Update () 
	{
		if (adButtonEnabled && LifeRechargeTime.Instance.CheckIfWaitOver ()) { 
			DisbaleAd();
			adButtonEnabled = false;
		}
		// Each frame starts another check on the same single ping, so the message settles once
		// that ping completes or five seconds pass.
		StartCoroutine ("CheckConnectionToMasterServer");
	}

	public void OnAdButtonClick()
	{
		ShowOptions options = new ShowOptions ();
		options.resultCallback = HandleShowResult;
		if (pingMasterServer.isDone) { 
			if (Advertisement.IsReady ("rewardedVideo")) { 
				Advertisement.Show ("rewardedVideo", options);
			} else {
				ADResultMessage.text = "AD INITIALIZING...WAIT AND TRY AGAIN IN A MOMENT";
			}
		}else{ 
			ADResultMessage.text = "NO INTERNET!! AD WON'T SHOW!!";
		}
	}

	void HandleShowResult(ShowResult result)
	{ 
		// Only a fully watched ad sets RetryCount back to 3; skipped or failed results change
		// nothing.
		if (result == ShowResult.Finished) { 
			PlayerPrefs.SetInt ("RetryCount", 3);
			DisbaleAd ();
		}
	}

	public void EnableAd()
	{
		int retryCounter = PlayerPrefs.GetInt ("RetryCount");
		// The ad is offered only at exactly 0 lives, the floor that DecreaseRetryCount clamps to.
		if (retryCounter == 0) {
			adButtonEnabled = true;
			Ad.SetActive (true);
			Replay.SetActive (false);
			Timer.SetActive (true);
		}
	}

	public void DisbaleAd()
	{
		Ad.SetActive (false); 
		Replay.SetActive(true);
		Timer.SetActive (false);
	}

	private IEnumerator CheckConnectionToMasterServer()
	{  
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
} 
