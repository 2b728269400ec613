/*
 * Moves several platforms one at a time, using parallel arrays indexed by currentPlatformIndex.
 * The active platform waits pauseDuration at its origin, moves to its destination, waits again,
 * and then returns. Once it is back at its origin, control passes to the next index, and the index
 * wraps to the first platform after the last one.
 */
using UnityEngine;

public class MultiPlatformMovement : MonoBehaviour
{
    public GameObject[] movingPlatforms;
    public Transform[] originSpot;
    public Transform[] destinationSpot;
    public float speed = 5;
    public float pauseDuration = 5;
    private float platformTimer;
    private bool returning;
    private int totalPlatform;
    private int currentPlatformIndex;
    private bool returnStarted;
   

    // Start is called before the first frame update
    void Start()
    {
        // The count comes from destinationSpot, so movingPlatforms and originSpot need at least
        // this many entries at matching indices.
        totalPlatform = destinationSpot.Length;
        
    }

    void FixedUpdate()
    {
        // Exact equality is reliable here because MoveTowards lands exactly on the target once it
        // is within one step. Arriving at the destination switches to the return leg and restarts
        // the pause timer.
        if (movingPlatforms[currentPlatformIndex].transform.position == destinationSpot[currentPlatformIndex].position && returning == false)
        {
            returning = true;
            platformTimer = 0;
        }

        if (movingPlatforms[currentPlatformIndex].transform.position == originSpot[currentPlatformIndex].position && returning == true)
        {
            returning = false;
            platformTimer = 0;
        }
           
        // While returning, the platform waits at the destination, then heads back to its origin.
        if (returning == true)
        {
            if (platformTimer >= pauseDuration)
            {
                // Inside FixedUpdate, Time.deltaTime gives the fixed step, so with speed 5 and
                // 0.02 s steps the platform moves 0.1 units per step.
                movingPlatforms[currentPlatformIndex].transform.position = Vector3.MoveTowards(movingPlatforms[currentPlatformIndex].transform.position, originSpot[currentPlatformIndex].position, speed * Time.deltaTime);
                // This flag lets only a completed return advance the index, so a platform that
                // begins at its origin does not skip its outbound trip.
                returnStarted = true;
            }
            else
            {
                platformTimer += Time.deltaTime;
            }
        }
        else
        {
            if (platformTimer >= pauseDuration)
            {
                movingPlatforms[currentPlatformIndex].transform.position = Vector3.MoveTowards(movingPlatforms[currentPlatformIndex].transform.position, destinationSpot[currentPlatformIndex].position, speed * Time.deltaTime);

            }
            else
            {
                platformTimer += Time.deltaTime;
            }
        }
        
        if (returnStarted && movingPlatforms[currentPlatformIndex].transform.position == originSpot[currentPlatformIndex].position)
        {
            // On the next step the new platform is at its origin with returning true, so it resets
            // and waits pauseDuration before leaving.
            currentPlatformIndex ++ ;
            returnStarted = false;
        }
        // Wraps the index, so with three platforms the index goes from 3 back to 0.
        if (currentPlatformIndex >= totalPlatform)
        {
            currentPlatformIndex = 0;
        }
       
    }
}
