/*
 * Moves an object back and forth along patrolPoints at moveSpeed, starting at the first point.
 * Once the current target is reached exactly, Update chooses the next one, walking up to the last
 * point and back down to the first. FreezeEnemy, run as a coroutine, stops movement for five
 * scaled seconds and sets FreezeBar's isFrozen for the same span.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class EnemyPatrol : MonoBehaviour
{
    public Transform[] patrolPoints;
    public float moveSpeed;
    [HideInInspector]
    public bool isFreezed;
    int currentPoint;
    /// <summary>
    /// direction 0 walks forward through the points, 1 walks back; reaching point 0 resets it to 0.
    /// </summary>
    int direction;

    void Start()
    {
        transform.position = patrolPoints[0].position;
    }

    void Update()
    {
        if (!isFreezed)
        {            
            if(currentPoint == 0)
            {
                direction = 0;
            }
            // A point counts as reached only on exact equality. MoveTowards returns the target
            // position itself once the remaining distance fits within one step.
            if (transform.position == patrolPoints[currentPoint].position && direction == 0)
            {
                currentPoint++;
            }
            else if(direction == 1 && currentPoint>0)
            {
                if(transform.position == patrolPoints[currentPoint].position)
                {
                    currentPoint = currentPoint - 1;
                }
            }
            // With three points, reaching index 2 pushes the counter to 3. It is pulled back to 2
            // and direction becomes 1. Later frames target index 1 and then 0, where direction
            // returns to 0.
            if (currentPoint >= patrolPoints.Length)
            {
                currentPoint = currentPoint - 1;
                direction = 1;
            }

            transform.position = Vector3.MoveTowards(transform.position, patrolPoints[currentPoint].position,
                moveSpeed * Time.deltaTime);
        }
    }

    public IEnumerator FreezeEnemy()
    {
        FreezeBar.Instance.isFrozen = true;
        isFreezed = true;
        yield return new WaitForSeconds(5.0f);
        isFreezed = false;
        FreezeBar.Instance.isFrozen = false;
    }
}
