/*
 * Toggles a paused overview camera. The first click stores the main camera's pose in a helper
 * GameView object, moves the camera to topView and stops time. The next click restores the stored
 * pose and resumes time. Other code reads isViewEnabled to tell which state is active.
 */
using UnityEngine;
using UnityEngine.UI;

public class StageView : MonoBehaviour
{
    Transform cameraTransform;
    Transform gameViewTransform;
    [HideInInspector]
    public bool isViewEnabled = false;
    public Transform topView;
    public static StageView Instance { get; set; }

    private void OnEnable()
    {
        if (Instance == null)
        {
            Instance = this;
        }
    }

    private void Start()
    {
        cameraTransform = GameObject.FindGameObjectWithTag("MainCamera").GetComponent<Transform>();
        // This empty object only stores the camera pose, and it is created once and reused by
        // every toggle.
        gameViewTransform = new GameObject("GameView").transform;
    }

    public void OnStageViewClick()
    {
        if(isViewEnabled)
        {
            cameraTransform.position = gameViewTransform.position;
            cameraTransform.rotation = gameViewTransform.rotation;
            isViewEnabled = false;
            if (HUD.Instance != null)
                HUD.Instance.ShowHideHUD("StageView", true);
            Time.timeScale = 1;
        }
        else
        {
            isViewEnabled = true;
            if (HUD.Instance != null)
                HUD.Instance.ShowHideHUD("StageView", false);
            gameViewTransform.position = cameraTransform.position;
            gameViewTransform.rotation = cameraTransform.rotation;
            // Without topView, the flag is still set and the HUD is hidden, but the camera stays
            // put and time keeps running.
            if (topView == null)
                return;
            cameraTransform.position = topView.position;
            cameraTransform.rotation = topView.rotation;
            Time.timeScale = 0;
        }
    }
}
