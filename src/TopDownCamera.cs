/*
 * Follows a target from a fixed height, distance and yaw angle, smoothing the movement while
 * always facing the target. It runs only once GameManager reports the game started. When a
 * StageView exists, it also runs only while the top view is off, so the two never move the camera
 * at once. Instance keeps a single camera, and duplicates destroy themselves.
 */
using UnityEngine;

public class TopDownCamera : MonoBehaviour
{
    public static TopDownCamera Instance;

    public Transform m_Target;
    public float m_Height = 18.0f;
    public float m_Distance = 18.0f;
    public float m_Angle;
    public float m_smoothSpeed = 2.0f;

    private Vector3 refVelocity;

    private void OnEnable()
    {
        if (Instance == null || Instance == this)
        {
            Instance = this;
        }
        else
        {
            Destroy(gameObject);
            return;
        }
    }
    void Update()
    {
        if (StageView.Instance == null)
        {
            if (GameManager.Instance.started)
            {
                HandleCamera();
            }
        }
        else
               
        if ((StageView.Instance != null && StageView.Instance.isViewEnabled == false) && GameManager.Instance.started)
            {
                 HandleCamera();         
             }
    }


    protected virtual void HandleCamera()
    {
        if (!m_Target) return;

        // With distance 18, height 18 and angle 0, the offset is (0,18,-18), behind and above the
        // target. An angle of 90 rotates it to (-18,18,0).
        Vector3 worldPosition = (Vector3.forward * -m_Distance) + (Vector3.up * m_Height);
        Vector3 rotatedVector = Quaternion.AngleAxis(m_Angle, Vector3.up) * worldPosition;
        Vector3 flatTargetPosition = m_Target.position;
        Vector3 finalPosition = flatTargetPosition + rotatedVector;
        // m_smoothSpeed is the SmoothDamp smooth time in seconds, so larger values make the camera
        // lag further behind.
        transform.position = Vector3.SmoothDamp(transform.position, finalPosition, ref refVelocity, m_smoothSpeed);
        transform.LookAt(m_Target.position);
    }

    private void OnDrawGizmos()
    {
        if (m_Target)
        {
            Gizmos.DrawLine(transform.position, m_Target.position);
            Gizmos.DrawSphere(m_Target.position, 0.5f);
        }
        // The larger sphere marks the camera, and the smaller one marks the target when one is
        // set.
        Gizmos.DrawSphere(transform.position, 1f);
    }
}
