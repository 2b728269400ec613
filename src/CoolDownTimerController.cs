/*
 * Shows the wait until a life recharges, both as mm:ss text and as a radial image draining toward
 * zero. It acts only while the "RetryCount" preference is 0 and LifeRechargeTime reports that the
 * wait is not over. OnEnable sets the starting fill to the remaining seconds divided by 300.
 * Update refreshes the text and shrinks the fill every frame.
 */
using UnityEngine;
using UnityEngine.UI;

public class CoolDownTimerController : MonoBehaviour
{

    public Image coolDownImage;
    public Text timerCountdownText;

    [HideInInspector]
    public float coolDown;
    bool isCoolDown = true;

    void OnEnable()
    {
        if (PlayerPrefs.GetInt("RetryCount") == 0 && !LifeRechargeTime.Instance.CheckIfWaitOver())
        {
            // Only Minutes and Seconds are read, so any hours in timeRemaining are dropped. For
            // example, 2:30 left gives 150 seconds and a fill of 150 / 300 = 0.5.
            coolDown = LifeRechargeTime.Instance.timeRemaining.Minutes * 60 +
                                       LifeRechargeTime.Instance.timeRemaining.Seconds;
            coolDownImage.fillAmount = coolDown / 300;
            if (coolDownImage.fillAmount <= 0)
            {
                coolDownImage.fillAmount = 0;
            }
        }
    }


    // Update is called once per frame
    void Update()
    {
        if (PlayerPrefs.GetInt("RetryCount") == 0 && !LifeRechargeTime.Instance.CheckIfWaitOver())
        {
            timerCountdownText.text = string.Format("{0:D2}:{1:D2}",
                LifeRechargeTime.Instance.timeRemaining.Minutes,
                LifeRechargeTime.Instance.timeRemaining.Seconds);
            coolDown = LifeRechargeTime.Instance.timeRemaining.Minutes * 60 +
                                       LifeRechargeTime.Instance.timeRemaining.Seconds;
            // The fill loses fill/coolDown per second, so it reaches zero when the time does. A
            // fill of 0.5 with 150 s left drops by about 0.0033 per second. A coolDown of 0 makes
            // the result non-finite, and the check below then sets the fill to 0.
            coolDownImage.fillAmount -= (coolDownImage.fillAmount / coolDown) * Time.deltaTime;
            if (coolDownImage.fillAmount <= 0 || float.IsNaN(coolDownImage.fillAmount))
            {
                coolDownImage.fillAmount = 0;
            }
        }
    }
}
