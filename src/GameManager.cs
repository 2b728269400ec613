/*
 * Runs a level's countdown, score and finish panel, and passes progress between scenes through
 * PlayerPrefs. Start works out which level number this scene stands for, using keys written by the
 * level list, NextLevel, Replay and Menu. Update counts down and opens the finish panel once: as
 * game over when time runs out, or as a win after CompleteLevel. The panel then awards stars,
 * saves scores and unlocks the next level.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class GameManager : MonoBehaviour
{
	public static GameManager Instance{ get; set; }
	public CanvasGroup canvasGroup;
	public Text timer;
	public Text scoreText;
	public GameObject levManager, levelButton;
	public Transform canvasParent;
	public Animator collectAnim,timeFlashAnim,imageFlashAnim;
	public GUISkin skin;
	public Rect timerRect;
	public int totalTokenCount;
	public float startTime;
	public bool started;
	[HideInInspector]
	public int currentScore; 
	[HideInInspector] 
	public int totalScoreCurrentLevel;
	[HideInInspector] 
	public int highScore;
	[HideInInspector] 
	public int currentLevel; 
	[HideInInspector]
	public bool completed;


	GameObject newButton;
	LevelFinishedButton finishedButton;
	LevelButton levelButtons;
	/// <summary>
	/// Lets DecreaseRetryCount take at most one life per GameManager instance, even if the finish
	/// panel opens more than once.
	/// </summary>
	private bool hasCountDecreasedOnce = false; 
	/// <summary>
	/// Bonus for reaching the goal. Each token adds singleTokenValue, and both values feed the star
	/// thresholds.
	/// </summary>
	private int GoalValue = 60;
	private int singleTokenValue = 50;
	const int totalLevels = 22; 
	private int starsEarned;
	private int tokenCount;
	private bool panelVisible;
	private bool GoalAchieved;
	private bool isFlashStarted;
	private int nextLevel;
	private float TotalLevelTime;
	/// <summary>
	/// Copy of the "NextLevelMethod" key: 1 after Replay, 2 after NextLevel, 3 after Menu or the
	/// menu's continue button.
	/// </summary>
	private static int nextLevelValue = 0;


	private void OnEnable()
	{
		if (Instance == null){ 
			Instance = this; 
		}else{ 
			Destroy(gameObject); 
			return; 
		}

		if(BannerADControl.Instance != null){
			BannerADControl.Instance.ShowBannerAD();	
		}
	}

	private void Start()
	{
		TotalLevelTime = startTime;
		// Highest score the level allows, used for the stars: with 4 tokens and startTime 90 it is
		// 4*50 + 90 + 60 = 350.
		totalScoreCurrentLevel = totalTokenCount* singleTokenValue + (int)startTime;
		totalScoreCurrentLevel += GoalValue;
		PlayerPrefs.SetInt("LastLoadedLevel",SceneManager.GetActiveScene().buildIndex);
		nextLevelValue = PlayerPrefs.GetInt("NextLevelMethod");
		int buttonClicked = PlayerPrefs.GetInt("ButtonClicked");
		Debug.Log ("Level Manager Level number = " + buttonClicked);
		Debug.Log ("Next Level Method is = " + nextLevelValue);
		PlayerPrefs.SetInt ("LevelViaManager",1);
		// A level-list click wins; otherwise NextLevelMethod picks which key to read, and with no
		// match currentLevel stays 0. Level 1 is held as 0.
		if (buttonClicked == 1) { 
			currentLevel = PlayerPrefs.GetInt("LevelViaManagerValue");
			if (currentLevel == 1) { 
				currentLevel = 0;
			}
		}else if (nextLevelValue == 2) { 
			currentLevel = PlayerPrefs.GetInt("NextLevelToLoad");
		}else if (nextLevelValue == 1 || nextLevelValue == 3) { 
			currentLevel = PlayerPrefs.GetInt("CurrentLevelToLoad");
		}
		Debug.Log ("Current level value on level load is = " + currentLevel);
		// Stored so Replay and the menu's continue button can pass the same number back through
		// CurrentLevelToLoad.
		PlayerPrefs.SetInt ("CurrentLevelValue", currentLevel);
		if (currentLevel != 0) {
			PlayerPrefs.SetInt ("Level" + currentLevel, 1);
		} 
		
	}

	private void Update()
	{
		if (started) { 
			if (!completed) { 
				// startTime doubles as the time remaining, while TotalLevelTime keeps the starting
				// value for the results text.
				startTime -= Time.deltaTime;
				timer.text = string.Format ("{0:0.0}", startTime);
				scoreText.text = currentScore.ToString ();
				if (startTime <= 10f && !isFlashStarted) {
					timeFlashAnim.SetTrigger ("Flash");
					imageFlashAnim.SetTrigger ("Flash");
					isFlashStarted = true;
				}
				// Running out of time opens the panel with flag 1, the game-over path;
				// panelVisible stops a second panel.
				if (startTime <= 0) { 
					timer.text = string.Empty;
					scoreText.text = string.Empty;
					HideCanvas (canvasGroup);
					started = false;
					if(!panelVisible)
						LevelFinishedPanel (1);
				}
			}else{ 
				if (!panelVisible) { 
					timer.text = string.Empty;
					timer.enabled = false;
					scoreText.text = string.Empty;
					scoreText.enabled = false;
					HideCanvas (canvasGroup);
					started = false;
					LevelFinishedPanel (2);
				}
					
			}
		}

	}

	private void OnGUI()
	{
		GUI.skin = skin;
		GUI.Label (timerRect, startTime.ToString());
	}

	private void SaveGame()
	{
		// Level 0 writes the "HighScore1" and "StarsEarnedAtLevel1" keys. In both branches a
		// stored value is replaced only by a higher one.
		if (currentLevel == 0) { 
			Debug.Log("Level1 stars = " + starsEarned);
			if (PlayerPrefs.GetInt ("HighScore1") < currentScore) { 
				PlayerPrefs.SetInt ("HighScore1", currentScore);
			}

			if (PlayerPrefs.GetInt ("StarsEarnedAtLevel1") < starsEarned) { 
				PlayerPrefs.SetInt ("StarsEarnedAtLevel1", starsEarned);
			}
		}else{ 
			Debug.Log("Level"+currentLevel+" stars = " + starsEarned);
			if (PlayerPrefs.GetInt ("HighScore"+currentLevel) < currentScore) { 
				PlayerPrefs.SetInt ("HighScore"+currentLevel, currentScore);
			}

			if (PlayerPrefs.GetInt ("StarsEarnedAtLevel"+currentLevel) < starsEarned) { 
				PlayerPrefs.SetInt ("StarsEarnedAtLevel"+currentLevel, starsEarned);
			}
		}
		if (PlayerPrefs.GetInt ("Level" + currentLevel.ToString () + " HighScore") < currentScore) {
			PlayerPrefs.SetInt("Level"+ currentLevel.ToString() + " HighScore",currentScore);
		}
	}

	private void SaveAll()
	{
		GameObject[] levelButtons = GameObject.FindGameObjectsWithTag ("LevelButton");
		foreach (GameObject button in levelButtons) {
			LevelButton temp = button.GetComponent<LevelButton> ();
			PlayerPrefs.SetInt ("Level" + temp.levelText.text, temp.unLocked);
		}
	}

	public void CalculateScore(int flag)
	{ 
		// Flag 1 adds a token's 50 points. Flag 2 adds the whole seconds left plus the goal bonus,
		// then saves: 12.7 s left gives 12 + 60.
		if (flag == 1) { 
			currentScore += singleTokenValue;
		}else if (flag == 2) { 
			currentScore += (int)startTime;
			currentScore += GoalValue;
			GoalAchieved = true;
			SaveGame ();
		}
	}

	public void CompleteLevel()
	{
		completed = true;
	}

	public void AddToken()
	{
		tokenCount++;
	}

	public void LevelFinishedPanel(int flag)
	{
		panelVisible = true;
		canvasParent.gameObject.SetActive (true);
		newButton = Instantiate (levelButton);
		finishedButton = newButton.GetComponent<LevelFinishedButton>();
		newButton.transform.localPosition = new Vector3 (0,0,0);
		if (isFlashStarted) { 
			timeFlashAnim.SetTrigger ("StopFlash");
			imageFlashAnim.SetTrigger ("StopFlash");
			isFlashStarted = false;
		}
		if (BannerADControl.Instance != null) {
			BannerADControl.Instance.HideBannerAD ();	
		}

		finishedButton.score.text = currentScore.ToString ();
		finishedButton.coins.text = tokenCount.ToString()+" / "+totalTokenCount.ToString();
		// Shows elapsed time over total time: 90 s total with 23.4 s left gives "66.6 / 90".
		finishedButton.TimeTaken.text = (TotalLevelTime-startTime).ToString("0.0")+" / "+TotalLevelTime.ToString();
		if (currentLevel == 0) { 
			finishedButton.highScore.text = PlayerPrefs.GetInt ("HighScore1").ToString ();
		}else{ 
			finishedButton.highScore.text = PlayerPrefs.GetInt ("HighScore" + currentLevel).ToString ();
		}

		if (flag == 2) { 
			if (PlayerPrefs.GetInt ("Level Completed") < currentLevel) { 
				PlayerPrefs.SetInt ("Level Completed", currentLevel);
			}
			// Level 0 stands for level 1, so its next level is 2; any other level advances by one,
			// so 5 gives 6.
			if (currentLevel == 0) { 
				nextLevel = currentLevel + 2;
			}else{ 
				nextLevel = currentLevel + 1;
			}
			PlayerPrefs.SetInt("Level"+nextLevel,1);
			Debug.Log ("Level"+nextLevel+" unlocked on level finish function where next level value is = "+nextLevel);
			PlayerPrefs.SetInt ("NextLevelToLoad",nextLevel);
			Debug.Log ("Next Level Value on next button click = " + nextLevel);
			// Each check overwrites starsEarned, so the highest threshold met decides. With a 350
			// maximum, 210 earns two stars and 280 earns three.
			if (GoalAchieved) { 
				finishedButton.star1.SetActive (true);
				starsEarned = 1;
			}
			if (currentScore >= 0.6*totalScoreCurrentLevel) { 
				finishedButton.star2.SetActive (true);
				starsEarned = 2;
			}
			if (currentScore >= 0.8*totalScoreCurrentLevel) { 
				finishedButton.star3.SetActive (true);
				starsEarned = 3;
			}
			newButton.GetComponent<Animator> ().SetTrigger ("Level_Complete");
		}else{ 
			// Game-over path: one life is taken, the ad offer appears if no lives remain, and the
			// next-level button is hidden.
			DecreaseRetryCount ();
			finishedButton.EnableAd ();
			finishedButton.nextLevel.gameObject.SetActive (false);
			newButton.GetComponent<Animator> ().SetTrigger ("Game_Over");
		}
		newButton.transform.SetParent(canvasParent, false);
		// Saving after the star checks records starsEarned; the save in CalculateScore ran before
		// the stars were known.
		SaveGame ();
		// FillList sets TimesPlayed(n-1) to 2 once level n is unlocked, so the list is rebuilt
		// unless the next level is already open.
		if (currentLevel == 0 || PlayerPrefs.GetInt ("TimesPlayed" + currentLevel) != 2) { 
			LevelManager levelMan = levManager.GetComponent<LevelManager> ();
			levelMan.FillList ();
		}
	}


	public void DecreaseRetryCount()
	{ 
		if (!hasCountDecreasedOnce) { 
			// The count never drops below 0, and reaching 0 starts the five-minute refill timer.
			int retryCount = PlayerPrefs.GetInt ("RetryCount"); 
			retryCount--;
			if (retryCount < 0) { 
				retryCount = 0;
			}
			PlayerPrefs.SetInt ("RetryCount", retryCount);
			if (PlayerPrefs.GetInt ("RetryCount") == 0) { 
				LifeRechargeTime.Instance.SetEnergyRefillTimer ();
			}
			hasCountDecreasedOnce = true;
		}
	} 

	public void NextLevel()
	{
		PlayerPrefs.SetInt("NextLevelMethod",2);
		PlayerPrefs.SetInt("ButtonClicked",-1);
		Time.timeScale = 1f; 
		if (currentLevel < 23) { 
			SceneManager.LoadScene (SceneManager.GetActiveScene().buildIndex+1);
		}else{ 
			if (BannerADControl.Instance != null) {
				BannerADControl.Instance.HideBannerAD ();	
			}
			SceneManager.LoadScene (SceneManager.GetActiveScene().buildIndex+1);
		}
	} 

	public void Menu()
	{
		PlayerPrefs.SetInt("NextLevelMethod",3);
		PlayerPrefs.SetInt("ButtonClicked",-1);
		SaveAll ();
		SceneManager.LoadScene ("Main_Menu");
	}

	public void Replay()
	{
		PlayerPrefs.SetInt("NextLevelMethod",1);
		PlayerPrefs.SetInt("ButtonClicked",-1);
		// Copies this level's number into CurrentLevelToLoad, so that Start, seeing method 1,
		// restores it after the reload.
		PlayerPrefs.SetInt ("CurrentLevelToLoad", PlayerPrefs.GetInt ("CurrentLevelValue"));
		Time.timeScale = 1f;
		SceneManager.LoadScene (SceneManager.GetActiveScene().buildIndex);
	}

	public void HideCanvas(CanvasGroup c)
	{ 
		c.alpha = 0;
		c.blocksRaycasts = false;
	}

	public void ShowCanvas(CanvasGroup c)
	{ 
		c.alpha = 1;
		c.blocksRaycasts = true;
	}
} 
