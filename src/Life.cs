/*
 * Turns on one life icon per remaining retry, from index 0, so Lives needs at least RetryCount
 * entries.
 */
using UnityEngine;

public class Life : MonoBehaviour 
{
	private int numLifeRemaining;
	public GameObject[] Lives;

	void Start()
	{
		int numofLifeRemaining = PlayerPrefs.GetInt ("RetryCount");
		for (int i = 0; i < numofLifeRemaining; i++) { 
			Lives [i].SetActive (true);
		}
	}
} 
