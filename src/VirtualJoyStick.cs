using UnityEngine;
using UnityEngine.EventSystems;

/// <summary>
/// On-screen stick: a drag deflects it from its centre, up to unit length at range; letting go
/// centres it.
/// </summary>
public class VirtualJoyStick : MonoBehaviour, IDragHandler, IPointerUpHandler
{
    public float range = 50f;
    Vector3 inputVector;

    public void OnDrag(PointerEventData ped)
    {
        Vector3 offset = (Vector3)ped.position - transform.position;
        inputVector = Vector3.ClampMagnitude(offset / range, 1f);
    }

    public void OnPointerUp(PointerEventData ped)
    {
        inputVector = Vector3.zero;
    }

    public float Horizontal()
    {
        return inputVector.x;
    }

    public float Vertical()
    {
        return inputVector.y;
    }
}
