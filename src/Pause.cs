/*
 * Toggles pause from a button. A timeScale of 0 freezes time-scaled motion and shows the pause
 * text, and a timeScale of 1 resumes play. While paused, the HUD's Pause element is hidden
 * whenever a HUD instance exists.
 */
using UnityEngine;
using UnityEngine.UI;

public class Pause : MonoBehaviour
{
    bool isPaused;
    public GameObject gamePauseText;

    private void OnEnable()
    {
        gamePauseText.SetActive(false);
    }

    public void OnPauseClick()
    {
        if (isPaused)
        {
            
            Time.timeScale = 1;
            gamePauseText.SetActive(false);
            isPaused = false;

            if (HUD.Instance != null)
                HUD.Instance.ShowHideHUD("Pause", true);
        }
        else
        {
            Time.timeScale = 0;
            gamePauseText.SetActive(true);
            isPaused = true;

            if (HUD.Instance != null)
                HUD.Instance.ShowHideHUD("Pause", false);
        }
    }
}
