/*
 * Spins the object around its y axis at a steady 30 degrees per second.
 */
using UnityEngine;

public class Rotate : MonoBehaviour
{
    void Update()
    {
        transform.Rotate(0, Time.deltaTime * 30, 0);
    }
}
