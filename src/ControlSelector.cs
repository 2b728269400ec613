/*
 * Keeps two UI toggles in step with the "ControlType" preference and writes the preference back
 * when a toggle is turned on. OnEnable reads the stored value, defaulting to Tilt, and switches on
 * the matching toggle if it is off. OnJoystickSelect and OnTiltSelect save only while their own
 * toggle is on, so turning a toggle off writes nothing.
 */
using UnityEngine;
using UnityEngine.UI;

public class ControlSelector : MonoBehaviour
{

    public Toggle virtualJoystick;
    public Toggle tiltControl;

    void OnEnable()
    {
        // A stored value that is neither JoyStick nor Tilt leaves both toggles as they are.
        int controlNum = PlayerPrefs.GetInt("ControlType", (int)ControlNumber.Tilt);
        if (controlNum == (int)ControlNumber.JoyStick)
        {
            if (!virtualJoystick.isOn)
            {
                virtualJoystick.isOn = true;
                PlayerPrefs.SetInt("ControlType", (int)ControlNumber.JoyStick);
                return;
            }
        }
        else if (controlNum == (int)ControlNumber.Tilt)
        {
            if (!tiltControl.isOn)
            {
                tiltControl.isOn = true;
                PlayerPrefs.SetInt("ControlType", (int)ControlNumber.Tilt);
            }
        }
    }

    public void OnJoystickSelect()
    {
        if (virtualJoystick.isOn)
            PlayerPrefs.SetInt("ControlType", (int)ControlNumber.JoyStick);
    }

    public void OnTiltSelect()
    {
        if (tiltControl.isOn)
            PlayerPrefs.SetInt("ControlType", (int)ControlNumber.Tilt);
    }

}
