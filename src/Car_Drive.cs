/*
 * Drives a car sprite that turns constantly while alive. Each press of the steer input flips the
 * turn direction, and holding the throttle builds speed along the car's local x axis; playerFour
 * swaps named keys for mouse buttons. FixedUpdate wraps the car across fixed world bounds. Hitting
 * a Spikes-tagged object runs DeathSequence, which costs one health, respawns the car and clears
 * power-up effects. Hitting a PowerUp-tagged object applies the effect for its Mode, and healthBar
 * mirrors every health change.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Car_Drive : MonoBehaviour
{
    public float turnSpeed;
    public float velocity;
    public string Leftbtn;
    public string Rightbtn;
    private bool goingLeft;
    public float accelerationRt;
    public Transform CamraCtr;
    private float RightCons;
    private float LeftCons;
    private float TopCons;
    private float BottomCons;
    public healthBar healthBar;
    public int Maxhealth;
    public int currentHealth;
    public Animator animator;
    private bool dieing;
    public GameObject explosion;
    public Vector3 SpawnPoint;
    public bool playerFour;
    public GameObject RearSpikes;

    void Start()
    {

        // FixedUpdate wraps the car at these bounds; the vertical range is -1000 to 900.
        LeftCons = -1000;
        RightCons = 1000;
        TopCons = 900;
        BottomCons = -1000;
        healthBar.MaxHealth(Maxhealth);
        currentHealth = Maxhealth;
        // The car starts at SpawnPoint, where DeathSequence also returns it.
        transform.position = SpawnPoint;
        RearSpikes.SetActive(false);

    }

    void Update()
    {
        if (playerFour)
        {
            // GetMouseButtonDown is true only on the press frame, so holding the button flips
            // direction once.
            if (Input.GetMouseButtonDown(0))
            {
                if (goingLeft)
                {
                    goingLeft = false;
                }
                else
                {
                    goingLeft = true;
                }
            }
            // While dieing, rotation and movement stop, but velocity still changes below.
            if (!dieing)
            {
                if (goingLeft)
                {
                    gameObject.transform.Rotate(new Vector3(0, 0, turnSpeed) * Time.deltaTime);
                }
                else
                {
                    gameObject.transform.Rotate(new Vector3(0, 0, -turnSpeed) * Time.deltaTime);
                }
            }
            
            // This decay runs per frame and is not scaled by time; it pulls a doubled turnSpeed
            // back to 100, so 200 takes 10000 frames.
            if (turnSpeed > 100f)
            {
                turnSpeed = Mathf.Max(turnSpeed - 0.01f, 100f);
            }
            
            if (Input.GetMouseButton(1))
            {
                // Adds one step per frame while below 30 × accelerationRt; with accelerationRt 2
                // the cap is 60.
                if (velocity < accelerationRt * 30f)
                    velocity += accelerationRt;
            }
            else if (velocity > accelerationRt * -1)
            {
                // Without throttle, speed drops by accelerationRt/25 per frame until it reaches
                // -accelerationRt, so the car ends up drifting slowly backwards; with
                // accelerationRt 2 that is 0.08 per frame down to -2.
                velocity -= accelerationRt / 25f;
            }
        }
        else
        {
            // Same logic as the mouse branch, using the key names in Leftbtn and Rightbtn.
            if (Input.GetKeyDown(Leftbtn))
            {
                if (goingLeft)
                {
                    goingLeft = false;
                }
                else
                {
                    goingLeft = true;
                }
            }
            if (!dieing)
            {
                if (goingLeft)
                {
                    gameObject.transform.Rotate(new Vector3(0, 0, turnSpeed) * Time.deltaTime);
                }
                else
                {
                    gameObject.transform.Rotate(new Vector3(0, 0, -turnSpeed) * Time.deltaTime);
                }
            }
            
            if (turnSpeed > 100f)
            {
                turnSpeed = Mathf.Max(turnSpeed - 0.01f, 100f);
            }
            
            if (Input.GetKey(Rightbtn))
            {
                if (velocity < accelerationRt * 30f)
                    velocity += accelerationRt;
            }
            else if (velocity > accelerationRt * -1)
            {
                velocity -= accelerationRt / 25f;
            }
        }
        if (!dieing)
        {
            // Heading comes from the accumulated rotation, and velocity is in units per second.
            gameObject.transform.Translate(new Vector3(velocity, 0, 0) * Time.deltaTime, Space.Self);
        }
    }

    void OnCollisionEnter2D(Collision2D collision)
    {
        if (collision.gameObject.CompareTag("Spikes"))
        {
            StartCoroutine(DeathSequence());
        }
        else if (collision.gameObject.CompareTag("PowerUp"))
        {
            // Modes outside 1–6 match no branch and have no effect.
            int PowerUpMode = collision.gameObject.GetComponent<PowerUp>().Mode;
            if (PowerUpMode == 1)
            {
                Accelerate();
            }
            if (PowerUpMode == 2)
            {
                turnshrp();
            }
            if (PowerUpMode == 3)
            {
                OneUp();
            }
            if (PowerUpMode == 4)
            {
                small();
            }
            if (PowerUpMode == 5)
            {
                big();
            }
            if (PowerUpMode == 6)
            {
                back();
            }
        }
    }

    void FixedUpdate()
    {
        // Crossing a bound teleports the car to the opposite one, so x = -1001 becomes x = 1000.
        if (transform.position.x < LeftCons)
        {
            transform.position = new Vector3(RightCons, transform.position.y, transform.position.z);
        }
        if (transform.position.x > RightCons)
        {
            transform.position = new Vector3(LeftCons, transform.position.y, transform.position.z);
        }
        if (transform.position.y < BottomCons)
        {
            transform.position = new Vector3(transform.position.x, TopCons, transform.position.z);
        }
        if (transform.position.y > TopCons)
        {
            transform.position = new Vector3(transform.position.x, BottomCons, transform.position.z);
        }
    }
    void Die()
    {
        gameObject.SetActive(false);
    }
    /// <summary>
    /// The explosion is spawned where the car died, before it moves to SpawnPoint, and the sprite
    /// is hidden for about one frame. Die deactivates the object only after the respawn, once
    /// health is below 1.
    /// </summary>
    IEnumerator DeathSequence()
    {
        dieing = true;
        currentHealth -= 1;
        healthBar.SetHealth(currentHealth);
        Instantiate(explosion, transform.position, transform.rotation);
        gameObject.transform.position = SpawnPoint;
        gameObject.GetComponent<SpriteRenderer>().enabled = false;
        yield return new WaitForSeconds(.01f);
        gameObject.GetComponent<SpriteRenderer>().enabled = true;
        // Clears size, rear spikes and the back flag but leaves turnSpeed and velocity unchanged.
        ResetPU();
        dieing = false;
        if (currentHealth < 1)
        {
            Die();
        }
    }
    void Accelerate()
    {
        // Twice the throttle cap, so throttle adds nothing until speed decays below 30 ×
        // accelerationRt; with accelerationRt 2, 120 falls to 60 in 750 frames.
        velocity = accelerationRt * 60f;
    }
    void turnshrp()
    {
        turnSpeed = turnSpeed *2;
    }
    void OneUp()
    {
        currentHealth = Maxhealth;
        healthBar.SetHealth(currentHealth);
    }
    void small()
    {
        // small, big and ResetPU set x/y scale to 50, 200 and 100.
        gameObject.transform.localScale= new Vector3(50,50,transform.localScale.z);
    }
    void big()
    {
        gameObject.transform.localScale = new Vector3(200, 200, transform.localScale.z);
    }
    void back()
    {

        // Stays on until the next DeathSequence calls ResetPU.
        animator.SetBool("back", true);
        RearSpikes.SetActive(true);
    }
    void ResetPU()
    {
        Debug.Log(animator.GetBool("back"));
        Debug.Log("it works");
        gameObject.transform.localScale = new Vector3(100, 100, transform.localScale.z);
        RearSpikes.SetActive(false);
        animator.SetBool("back", false);
    }
}
