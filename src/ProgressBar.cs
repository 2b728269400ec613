using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Radial progress bar: currentPercent, from 0 to 100, is shown as the image's fill.
/// </summary>
public class ProgressBar : MonoBehaviour
{
    [Range(0, 100)]
    public float currentPercent;
    public Image loadingBar;

    void Update()
    {
        loadingBar.fillAmount = currentPercent / 100;
    }
}
