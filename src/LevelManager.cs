/*
 * Builds the level-select grid from levelList and turns saved PlayerPrefs keys into button state.
 * FillList makes one button per entry, unlocks those whose "Level"+label key is 1 and shows the
 * saved stars. It then writes every unlock state back through SaveAll. A click records how the
 * level was chosen and loads the scene named "Level" plus the label.
 */
using System.Collections.Generic;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using UnityEngine;

public class LevelManager : MonoBehaviour
{
	[System.Serializable] 
	public class Level
	{ 
		public string LevelText; 
		public int UnLocked; 
		public bool isInteractable;
	}

	public List<Level> levelList; 
	public GameObject levelButton;
	public Transform spacer;
	bool isFilled;

	void Start()
	{  
		FillList ();
		if(BannerADControl.Instance != null){
			BannerADControl.Instance.HideBannerAD();	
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

	private void DeleteAll()
	{
		PlayerPrefs.DeleteAll ();
	}

	private void LoadLevels(string value)
	{
		// ButtonClicked 1 makes GameManager.Start read LevelViaManagerValue, and there label 1
		// becomes internal level 0.
		if (int.Parse (value) == 1) { 
			PlayerPrefs.SetInt ("LevelManager", 1);
		}
		PlayerPrefs.SetInt ("ButtonClicked",1);
		PlayerPrefs.SetInt("LevelViaManagerValue",int.Parse (value));
		value = "Level" + value;
		SceneManager.LoadScene (value);
	}

	public void FillList()
	{ 
		PlayerPrefs.SetInt ("ButtonClicked",-1);
		PlayerPrefs.SetInt ("LevelViaManagerValue",-1);
		isFilled = true; 
		foreach (Level level in levelList) { 
			GameObject newButton = Instantiate (levelButton);
			LevelButton button = newButton.GetComponent<LevelButton>();  

			button.levelText.text = level.LevelText;
			// Labels must parse as integers. An unlocked label "4" records 4 under LevelManager
			// and sets TimesPlayed3 to 2, which GameManager checks before refilling the list.
			if (PlayerPrefs.GetInt ("Level" + button.levelText.text) == 1) {
				level.UnLocked = 1;
				level.isInteractable = true;
				PlayerPrefs.SetInt ("LevelManager",int.Parse(button.levelText.text));
				int previousLevel = int.Parse (button.levelText.text);
				previousLevel--;
				PlayerPrefs.SetInt ("TimesPlayed"+previousLevel, 2);
			}
			button.unLocked = level.UnLocked; 
			button.GetComponent<Button> ().interactable = level.isInteractable;
			// The lambda captures this pass's button, so each click loads its own label.
			button.GetComponent<Button> ().onClick.AddListener (() => {
				LoadLevels (button.levelText.text); 
			});
			newButton.transform.SetParent(spacer, false);
			newButton.transform.localScale = Vector3.one;
			if (PlayerPrefs.GetInt ("StarsEarnedAtLevel" + button.levelText.text) == 3) {
				button.star1.SetActive (true);
				button.star2.SetActive (true);
				button.star3.SetActive (true);
			}else if(PlayerPrefs.GetInt("StarsEarnedAtLevel" + button.levelText.text) == 2){
				button.star2.SetActive (true);
				button.star1.SetActive (true);
			}else if(PlayerPrefs.GetInt("StarsEarnedAtLevel" + button.levelText.text) == 1){
				button.star1.SetActive (true);
			}
		}
		SaveAll ();
	} 
} 
