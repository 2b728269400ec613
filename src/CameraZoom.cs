/*
 * Steps the TopDownCamera's height and distance by fixed amounts, keeps each within its configured
 * range, and briefly shows a label when the height reaches a limit. Instance is set by the first
 * enabled copy, but later copies are not destroyed. ZoomIn and ZoomOut do nothing while
 * TopDownCamera.Instance is null.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class CameraZoom : MonoBehaviour
{
    public static CameraZoom Instance;
    public GameObject maxZoomText;
    public GameObject minZoomText;
    
    public float maxHeight = 50f;
    public float maxDistance = 48f;
    public float minHeight = 10f;
    public float minDistance = 8f;

    /// <summary>
    /// Each call changes the height by 5 and the distance by 1.
    /// </summary>
    static float incrementDecrementHeightValue = 5, incrementDecrementDistValue = 1;

    void OnEnable()
    {
        if (Instance == null) Instance = this;
    }

    void Start()
    {
        maxZoomText.SetActive(false);
        minZoomText.SetActive(false);
    }

    public void ZoomIn()
    {
        if (TopDownCamera.Instance == null) return;
        // Height and distance are clamped separately. From the defaults of 50 and 48, eight ZoomIn
        // calls bring the height to 10 while the distance is only at 40. A height of 12 minus 5
        // gives 7, which is clamped to 10.
        TopDownCamera.Instance.m_Height = Mathf.Clamp(TopDownCamera.Instance.m_Height - incrementDecrementHeightValue, minHeight, maxHeight);
        TopDownCamera.Instance.m_Distance = Mathf.Clamp(TopDownCamera.Instance.m_Distance - incrementDecrementDistValue, minDistance, maxDistance);
        
        // The equality holds exactly because Clamp returns minHeight itself when it caps the
        // value. At the lowest height maxZoomText is flashed.
        if(TopDownCamera.Instance.m_Height == minHeight)
        {
            StartCoroutine(TextEnableDisable(maxZoomText));
        }
    }

    public void ZoomOut()
    {
        if (TopDownCamera.Instance == null) return;
        TopDownCamera.Instance.m_Height = Mathf.Clamp(TopDownCamera.Instance.m_Height + incrementDecrementHeightValue, minHeight, maxHeight);
        TopDownCamera.Instance.m_Distance = Mathf.Clamp(TopDownCamera.Instance.m_Distance + incrementDecrementDistValue, minDistance, maxDistance);
        // At the highest height minZoomText is flashed.
        if(TopDownCamera.Instance.m_Height == maxHeight)
        {
            StartCoroutine(TextEnableDisable(minZoomText));
        }
        
    }
    
    /// <summary>
    /// Shows zoomText for 0.3 seconds of scaled time; while timeScale is 0 it stays visible.
    /// </summary>
    IEnumerator TextEnableDisable(GameObject zoomText)
    {
        zoomText.SetActive(true);
        yield return new WaitForSeconds(0.3f);
        zoomText.SetActive(false);
    }

}
