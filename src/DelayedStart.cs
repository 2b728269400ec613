/*
 * Each time the object is enabled, pauses the game for a four-second countdown. It then hides the
 * countdown, resumes time, marks GameManager as started and shows the HUD.
 */
using UnityEngine;
using System.Collections;
 
public class DelayedStart : MonoBehaviour
{
	public GameObject countDown;
	public GameObject HUD;
	
	private float countDownAnimDuration = 4.0f;

	void OnEnable()
	{
		StartCoroutine("StartDelay");
	}
	
	IEnumerator StartDelay()
	{
		Time.timeScale = 0f;
		// Real time is measured because scaled time does not advance while timeScale is 0.
		float pauseTime = Time.realtimeSinceStartup + countDownAnimDuration;
		while (Time.realtimeSinceStartup < pauseTime)
			yield return 0;
		countDown.gameObject.SetActive(false);
		Time.timeScale = 1f;
		GameManager.Instance.started = true;
		HUD.SetActive(true);
	}
}
