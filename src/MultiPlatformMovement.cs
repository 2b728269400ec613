using UnityEngine;

/// <summary>
/// Moves one platform at a time from origin to destination and back, then hands over to the next
/// platform and wraps at the end.
/// </summary>
public class MultiPlatformMovement : MonoBehaviour
{
    public GameObject[] movingPlatforms;
    public Transform[] originSpot;
    public Transform[] destinationSpot;
    public float speed = 5;
    public float pauseDuration = 5;
    private float platformTimer;
    private bool Switch;
    private int totalPlatform;
    private int startPlatfromIndex;
    private bool roundAbout;
   

    // Start is called before the first frame update
    void Start()
    {
        // All three arrays are indexed together and must each hold at least this many entries.
        totalPlatform = destinationSpot.Length;
        
    }

    void FixedUpdate()
    {
        // Vector3 == compares within a small tolerance, and MoveTowards lands exactly on the
        // target once it is within one step.
        if (movingPlatforms[startPlatfromIndex].transform.position == destinationSpot[startPlatfromIndex].position && Switch == false)
        {
            Switch = true;
            platformTimer = 0;
        }

        if (movingPlatforms[startPlatfromIndex].transform.position == originSpot[startPlatfromIndex].position && Switch == true)
        {
            Switch = false;
            platformTimer = 0;
        }
           
        // Switch true means the platform waits at the destination, then heads back to its origin.
        if (Switch == true)
        {
            if (platformTimer >= pauseDuration)
            {
                movingPlatforms[startPlatfromIndex].transform.position = Vector3.MoveTowards(movingPlatforms[startPlatfromIndex].transform.position, originSpot[startPlatfromIndex].position, speed * Time.deltaTime);
                // Marks that the return trip began, so the platform sitting at its origin before
                // leaving doesn't advance the index.
                roundAbout = true;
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
                // At speed 5 and the default 0.02 s physics step, this moves 0.1 units per step.
                movingPlatforms[startPlatfromIndex].transform.position = Vector3.MoveTowards(movingPlatforms[startPlatfromIndex].transform.position, destinationSpot[startPlatfromIndex].position, speed * Time.deltaTime);

            }
            else
            {
                platformTimer += Time.deltaTime;
            }
        }
        
        if (roundAbout && movingPlatforms[startPlatfromIndex].transform.position == originSpot[startPlatfromIndex].position)
        {
            // On the next step the new platform is at its origin with Switch true, so it resets
            // and waits pauseDuration before leaving.
            startPlatfromIndex ++ ;
            roundAbout = false;
        }
        if (startPlatfromIndex >= totalPlatform)
        {
            startPlatfromIndex = 0;
        }
       
    }
}
