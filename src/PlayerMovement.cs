/*
 * Drives the player ball with either joystick force or accelerometer tilt, using the mode stored
 * in PlayerPrefs. It reacts to enemies, water, tokens, freeze pickups, keys and the goal by
 * reporting to GameManager and AudioManager. Only the first enabled player becomes the static
 * Instance, and any later one destroys itself.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class PlayerMovement : MonoBehaviour
{
    public GameObject deathParticles;
    public GameObject wallParticles;

    public GameObject gateWall;
    public GameObject invisibleWall;

    public CanvasGroup freezeCanvas;
    public GameManager manager;
    public float moveSpeed;
    public int currentScore;
    public bool isInvisibleWallPresent;
    Vector3 input;
    public float drag;
    public VirtualJoyStick joyStick;
    /// <summary>
    /// Read from PlayerPrefs in OnEnable, and forced back to tilt in Update whenever no joystick is
    /// assigned.
    /// </summary>
    int controlTypeSelected = (int)ControlNumber.Tilt;
    float JoyStickBallSpeedIncrease = 5f;

    public static PlayerMovement Instance { get; set; }

    Vector3 spawn;
    Rigidbody rb;
    EnemyPatrol[] enemy;

    Vector3 tilt;
    bool currentPlatformAndroid;
    public float terminalRotationSpeed = 25.0f;
    public Vector3 MoveVector { get; set; }

    private void Awake()
    {
        currentPlatformAndroid = true;
    }

    private void OnEnable()
    {
        if (Instance == null)
        {
            Instance = this;
        }
        else
        {
            Destroy(gameObject);
            // A duplicate returns before reading the control type, since it is being destroyed.
            return;
        }

        controlTypeSelected = PlayerPrefs.GetInt("ControlType", (int)ControlNumber.Tilt);
    }

    void Start()
    {
        rb = GetComponent<Rigidbody>();
        // Raises the spin cap to terminalRotationSpeed, which is 25 by default, so the rolling
        // ball can turn faster.
        rb.maxAngularVelocity = terminalRotationSpeed;
        rb.drag = drag;
        // Refer to the EnemyPatrol.cs and Enemy.cs
        enemy = FindObjectsOfType(typeof(EnemyPatrol)) as EnemyPatrol[];

        spawn = transform.position;
        // Replaces the inspector reference with its own GameManager component, so manager must
        // already be assigned or this throws.
        manager = manager.GetComponent<GameManager>();
        manager.HideCanvas(freezeCanvas);
        Screen.sleepTimeout = SleepTimeout.NeverSleep;

        if (controlTypeSelected == (int)ControlNumber.JoyStick)
        {
            // Joystick mode adds 5 once, so a moveSpeed of 10 becomes 15 for force-based steering.
            moveSpeed += JoyStickBallSpeedIncrease;
        }
    }

    void Update()
    {
        if (joyStick == null)
        {
            controlTypeSelected = (int)ControlNumber.Tilt;
        }

        if (controlTypeSelected == (int)ControlNumber.JoyStick)
        {
            //  New Control mode
            MoveVector = PollInput();
            Move();
        }
        else
        {
            // Accelerometer control mode
            input = new Vector3(Input.acceleration.x , 0f , Input.acceleration.y);
            // Tilt mode sets velocity directly each frame: an x acceleration of 0.2 with moveSpeed
            // 10 gives 2 units per second sideways. AccelerometerMove then adds a small force on
            // top.
            GetComponent<Rigidbody>().velocity = input * moveSpeed;
            AccelerometerMove();
        }

       
    }

    void Move()
    {
        // The force is at most moveSpeed, because PollInput caps the direction at length 1.
        rb.AddForce(MoveVector * moveSpeed);
    }

    Vector3 PollInput()
    {
        Vector3 dir = Vector3.zero;
        dir.x = joyStick.Horizontal();
        dir.z = joyStick.Vertical();

        // Only lengths above 1 are normalized, so partial deflections stay proportional while a
        // diagonal of (1,1) becomes about (0.71,0.71).
        if (dir.magnitude > 1)
            dir.Normalize();

        return dir;
    }

    void AccelerometerMove()
    {
        tilt.z = Input.acceleration.y;
        tilt.x = Input.acceleration.x;
        // Device x maps to world x and device y maps to world z, so tilting pushes the ball across
        // the ground plane.
        rb.AddForce(tilt * moveSpeed * Time.deltaTime);
    }


    void OnCollisionEnter(Collision other)
    {
        if (other.transform.tag == "Enemy")
        {
            Die();
        }
    }

    void OnTriggerEnter(Collider other)
    {
        if (other.transform.tag == "Water")
        {
            Die();
        }


        // A token plays the collect animation, adds one token and one score point, and then
        // removes the pickup.
        if (other.transform.tag == "Token")
        {
            manager.collectAnim.SetTrigger("Collect");
            manager.AddToken();
            manager.CalculateScore(1);

            if (AudioManager.Instance != null)
                AudioManager.Instance.Play("Collect_token");

            Destroy(other.gameObject);
        }

        if (other.transform.tag == "Freeze")
        {
            if (AudioManager.Instance != null)
                AudioManager.Instance.Play("Freeze");

            // The freeze canvas stays up for the FreezeBar duration. Each enemy found in Start
            // runs its own freeze coroutine.
            StartCoroutine(ShowFreezeCanvas());

            

            for (int x = 0; x < enemy.Length; x++)
            {
                StartCoroutine(enemy[x].FreezeEnemy());
            }
            manager.CalculateScore(1);
            Destroy(other.gameObject);
            

        }

        if (other.transform.tag == "Key")
        {
            if (AudioManager.Instance != null)
                AudioManager.Instance.Play("Collect_key");
            Destroy(other.gameObject);
            // The key removes the gate and optionally enables the invisible wall. It then spawns
            // particles at the gate's position, which is still readable because Destroy takes
            // effect at the end of the frame.
            Destroy(gateWall.gameObject);
            if (isInvisibleWallPresent == true)
                invisibleWall.gameObject.SetActive(true);
            Instantiate(wallParticles, gateWall.transform.position, Quaternion.Euler(270, 0, 0));

        }

        if (other.transform.tag == "Goal")
        {
            manager.HideCanvas(freezeCanvas);

            if (AudioManager.Instance != null)
                AudioManager.Instance.Play("Goal");
            // The goal is worth two score points, and the freeze canvas is hidden before the level
            // is completed.
            manager.CalculateScore(2);
            manager.CompleteLevel();

            Destroy(other.gameObject);
        }
    }

    public void Die()
    {
                
        // A death after the level starts plays effects, costs a retry unless the level is already
        // completed, and resets startTime. In either case the player object is destroyed.
        if (manager.started)
        {
            if (AudioManager.Instance != null)
                AudioManager.Instance.Play("Die");

            manager.HideCanvas(freezeCanvas);
            GetComponent<MeshRenderer>().enabled = false;
            Instantiate(deathParticles, transform.position, Quaternion.Euler(270, 0, 0));

            if (!manager.completed)
            {
                manager.DecreaseRetryCount();
            }

            manager.startTime = 0f;
            Destroy(gameObject);
        }
        else
        {
            Destroy(gameObject);
        }
    }

    IEnumerator ShowFreezeCanvas()
   {
        manager.ShowCanvas(freezeCanvas);
        // Without a FreezeBar there is no wait, so the canvas is shown and hidden within the same
        // frame.
        if (FreezeBar.Instance != null)
            yield return new WaitForSeconds(FreezeBar.Instance.freezeDuration);
        manager.HideCanvas(freezeCanvas);
   }

    /// <summary>
    /// Waits two seconds and then resets startTime and destroys the player, like the started branch
    /// of Die but delayed.
    /// </summary>
    IEnumerator Wait()
    {
        Debug.Log("Waiting 2 seconds after Player is Dead");
        yield return new WaitForSeconds(2);
        manager.startTime = 0f;
        Destroy(this.gameObject);
    }
}
