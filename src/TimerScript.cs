using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class TimerScript : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {
        // WaitForSeconds uses scaled time, so a time scale of 0 holds this wait.
        StartCoroutine(Wait());
    }

    IEnumerator Wait()
    {
       
        yield return new WaitForSeconds(2);
       
    }
}
