/*
 * Persistent singleton that initializes StartAppWrapper in Start and shows or hides a bottom
 * banner on request. Duplicates destroy themselves in OnEnable. Both methods check for an existing
 * bottom banner first. Repeated ShowBannerAD calls therefore add no second banner, and
 * HideBannerAD does nothing when no banner is shown.
 */
using UnityEngine;
using StartApp;

public class BannerADControl : MonoBehaviour
{

    public static BannerADControl Instance;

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

        DontDestroyOnLoad(this.gameObject);
    }

    // Start is called before the first frame update
    void Start()
    {
        StartAppWrapper.init("YOUR_STARTAPP_APP_ID", true);
        StartAppWrapper.loadAd();
    }

    public void ShowBannerAD()
    {
        if(!StartAppWrapper.checkIfBannerExists(StartAppWrapper.BannerPosition.BOTTOM))
            StartAppWrapper.addBanner(StartAppWrapper.BannerType.AUTOMATIC, StartAppWrapper.BannerPosition.BOTTOM);
    }

    public void HideBannerAD()
    {
        if(StartAppWrapper.checkIfBannerExists(StartAppWrapper.BannerPosition.BOTTOM))
            StartAppWrapper.removeBanner(StartAppWrapper.BannerPosition.BOTTOM);
    }

}
