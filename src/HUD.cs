/*
 * Switches groups of HUD elements on or off together. "StageView" toggles the in-play controls,
 * and "Pause" toggles the stage-view button and zoom. Any other string changes nothing.
 */
using UnityEngine;

public class HUD: MonoBehaviour
{
	public GameObject StageViewOption;
	public GameObject PauseOption;
	public GameObject JoystickOption;
	public GameObject TimeLeftOption;
	public GameObject TokenCollectedOption;
	public GameObject LifeRemainingOption;
	public GameObject ZoomOption;

	public static HUD Instance{ get; set; }

	private void OnEnable()
	{ 
		if (Instance == null || Instance == this) { 
			Instance = this; 
		}else{ 
			Destroy(gameObject); 
			return; 
		}
	}

	public void ShowHideHUD(string HUDOption, bool Show)
	{
		if (HUDOption == "StageView") { 
			PauseOption.SetActive (Show);
			// ControlType defaults to tilt when it is unset, so the joystick is only toggled once
			// a joystick setting has been saved.
			if (PlayerPrefs.GetInt ("ControlType", (int)ControlNumber.Tilt) == (int)ControlNumber.JoyStick) { 
				JoystickOption.SetActive (Show);
			}
			TimeLeftOption.SetActive(Show);
			TokenCollectedOption.SetActive (Show);
			LifeRemainingOption.SetActive (Show);
			ZoomOption.SetActive(Show);
		}else if (HUDOption == "Pause") { 
			StageViewOption.SetActive (Show);
			if(PlayerPrefs.GetInt("ControlType",(int)ControlNumber.Tilt) == (int)ControlNumber.JoyStick){ 
				JoystickOption.SetActive(Show);
			}
			ZoomOption.SetActive(Show);
		}
	}
} 
