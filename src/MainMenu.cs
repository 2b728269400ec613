 /*
  * Runs the main menu. Awake starts Play Games sign-in and gives a first-time player three lives.
  * The play and continue buttons set a mode, and a coroutine then plays the exit effect, waits and
  * loads a scene.
  */
 using System.Collections;
using UnityEngine;
using UnityEngine.SocialPlatforms;
using UnityEngine.SceneManagement;
using GooglePlayGames;
public class MainMenu : MonoBehaviour
{
	public GameObject player, deathParticles,wallParticles,wall;
	public GameObject continueButton;
	public Animator fadeAnim;
	public GameObject levelChanger;
	private int Option;

	void Awake()
	{ 
		PlayGamesPlatform.Activate ();
		PlayGamesPlatform.DebugLogEnabled = true; 
		// HasKey keeps a stored 0 from being reset to full lives.
		if (!PlayerPrefs.HasKey ("RetryCount")) { 
			PlayerPrefs.SetInt ("RetryCount", 3);
		}
		if (!Social.localUser.authenticated) {
			PlayGamesPlatform.Instance.Authenticate ((bool success) => { }, true);
		}
	}

	void OnEnable()
	{ 
		Time.timeScale = 1f;

		if(BannerADControl.Instance != null){
			BannerADControl.Instance.HideBannerAD();	
		}
	}

	private IEnumerator WaitForAnimationTime()
	{
		// Option 1 goes to the level list after 2 s; option 2 reloads the scene saved in
		// LastLoadedLevel after 3 s. Other values do nothing.
		switch (Option) { 
		case 1: 
			wall.GetComponent<MeshRenderer > ().enabled = false;
			Instantiate (wallParticles, wall.transform.position, Quaternion.Euler (270f,0,0));
			fadeAnim.SetTrigger ("Fade_Out");
			yield return new WaitForSeconds (2f);
			SceneManager.LoadScene("LevelScene");
			break;
		case 2: 
			fadeAnim.SetTrigger ("Fade_Out");
			yield return new WaitForSeconds (3f);
			SceneManager.LoadScene (PlayerPrefs.GetInt ("LastLoadedLevel"));
			break;
		} 
	}

	public void ContinueGame()
	{
		Option = 2;
		// WaitForSeconds runs on scaled time, so a paused timeScale of 0 would keep the coroutine
		// from ever resuming.
		Time.timeScale = 1f;
		PlayerPrefs.SetInt("ButtonClicked",-1);
		PlayerPrefs.SetInt("NextLevelMethod",3);
		PlayerPrefs.SetInt ("CurrentLevelToLoad", PlayerPrefs.GetInt ("CurrentLevelValue"));
		StartCoroutine (WaitForAnimationTime ());
	}

	public void PlayGame()
	{
		Option = 1;
		StartCoroutine (WaitForAnimationTime ());
	}

	public void QuitApplication()
	{
		Application.Quit(); 
	}

	public void ShowAchievements()
	{ 
		PlayGamesPlatform.Instance.ShowAchievementsUI ();
	}


	public void ShowLeaderBoard()
	{ 
		PlayGamesPlatform.Instance.ShowLeaderboardUI ();
	}
}
