/*
 * Times the wait before lives refill. SetEnergyRefillTimer stores a moment five minutes ahead as
 * text. CheckIfWaitOver compares that moment with now and sets RetryCount back to 3 once it has
 * passed, updating timeRemaining while waiting.
 */
using System;
using UnityEngine;

public class LifeRechargeTime : MonoBehaviour 
{
	public static LifeRechargeTime Instance{ get; set; }

	public TimeSpan timeRemaining; 
	DateTime recordedTimeOfDeath;

	void OnEnable()
	{ 
		Instance = this;
	}

	void Start()
	{ 
		 
	}

	void Update () 
	{
		if (PlayerPrefs.GetInt ("RetryCount") == 0) {
			CheckIfWaitOver ();
		}
	}

	public void SetEnergyRefillTimer()
	{ 
		PlayerPrefs.SetString ("PlayerTimeofDeath", DateTime.Now.AddMinutes (5).ToString ());
	}

	public bool CheckIfWaitOver()
	{ 
		try {
			// If the stored text fails to parse, the value becomes DateTime.MinValue, so the wait
			// counts as over and lives refill.
			DateTime.TryParse (PlayerPrefs.GetString ("PlayerTimeofDeath"), out recordedTimeOfDeath);
			if (System.DateTime.Now < recordedTimeOfDeath) {
				timeRemaining = recordedTimeOfDeath - System.DateTime.Now;
				return false;
			} else {
				PlayerPrefs.SetInt ("RetryCount", 3);
				Debug.Log ("Life is recharged, return true to disable AD unit");
				return true;
			}
		} catch (Exception) {
			PlayerPrefs.SetInt ("RetryCount", 3);
			return true;
		}
	}
} 
