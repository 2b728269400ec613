using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Ping-pongs through platformPoints: direction 0 walks forward and direction 1 walks back.
/// </summary>
public class PlatformMove : MonoBehaviour
{
    public Transform[] platformPoints;
    public float startingDelay;
    public float movementSpeed;
    private int currentPoint;
    private int direction;
    public int stopPlatformIndex = -1;
    public float platformStopDuration;
    private bool Switch;

    // Start is called before the first frame update
    void Start()
    {

        // Needs at least one point; the platform starts snapped to the first.
        transform.position = platformPoints[0].position;
    }
    // Update is called once per frame
    void Update()
    {
        StartCoroutine("MovePlatform");
    }
    IEnumerator MovePlatform()
    {
        if (currentPoint == 0)
        {
            direction = 0;
        }
        if (transform.position == platformPoints[currentPoint].position && direction == 0)
        {
            currentPoint += 1;
        }
        else
        if (direction == 1 && currentPoint > 0 && transform.position == platformPoints[currentPoint].position)
        {
            currentPoint -= 1;
        }
        // Stepping past the last point turns back. With 3 points, index 3 becomes 2 and direction
        // becomes 1.
        if (currentPoint >= platformPoints.Length)
        {
            currentPoint -= 1;
            direction = 1;
        }
        yield return StartCoroutine("WaitAtThisPosition");
    }
    IEnumerator WaitAtThisPosition()
    {

        Debug.Log("Now Waiting at position");
        yield return new WaitForSeconds(platformStopDuration);

        // A single MoveTowards step after the wait, covering at most movementSpeed * deltaTime.
        transform.position = Vector3.MoveTowards(transform.position, platformPoints[currentPoint].position, movementSpeed * Time.deltaTime);
    }

}
