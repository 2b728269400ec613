/// <summary>
/// The saved ControlType values: 1 steers with the on-screen stick, 2 with tilt.
/// </summary>
public enum ControlNumber
{
    JoyStick = 1,
    Tilt = 2
}
