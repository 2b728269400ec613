/*
 * Persistent Escape-key handler that pauses the game and shows a quit confirmation canvas. The
 * first instance claims Instance, hides the canvas, survives scene loads and starts the
 * StartAppWrapper ad setup. Duplicates destroy themselves. In scene 0, YesButton quits unless the
 * wrapper reports that it handled the back press. In any other scene it unpauses and loads scene
 * 0.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using StartApp;

public class BackButton : MonoBehaviour
{
    public static BackButton Instance;

    public CanvasGroup canvasQuit;

    void OnEnable()
    {
        if(Instance == null)
        {
            Instance = this;
        }
        else
        {
            Destroy(gameObject);
            return;
        }

        canvasQuit.alpha = 0;
        canvasQuit.blocksRaycasts = false;

        DontDestroyOnLoad(this.gameObject);
        StartAppWrapper.init("YOUR_STARTAPP_APP_ID", true);
        StartAppWrapper.loadAd();

    }

    void Update()
    {
        if(Input.GetKeyDown(KeyCode.Escape))
        {
            ShowQuitCanvas();
        }
    }

    void ShowQuitCanvas()
    {
        // A timeScale of 0 freezes scaled-time gameplay until HideQuitCanvas sets it back to 1.
        Time.timeScale = 0f;
        canvasQuit.alpha = 1;
        canvasQuit.blocksRaycasts = true;
    }

    void exit()
    {
        Application.Quit();
    }

    public void YesButton()
    {
        PlayerPrefs.SetInt("NextLevelMethod", 3);
        if(SceneManager.GetActiveScene().buildIndex == 0)
        {
            // exit runs only when onBackPressed returns false.
            if(!StartAppWrapper.onBackPressed(gameObject.name))
                exit();
        }
        else
        {
            // Time is resumed before scene 0 loads, so the new scene does not start with timeScale
            // at 0.
            HideQuitCanvas();
            SceneManager.LoadScene(0);
        }
    }

    public void HideQuitCanvas()
    {
        Time.timeScale = 1f;
        canvasQuit.alpha = 0;
        canvasQuit.blocksRaycasts = false;
    }

}
