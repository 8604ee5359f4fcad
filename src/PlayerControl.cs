/*
 * Drives one of two player cars from per-player input axes, taking its tuning values and effect
 * prefabs from the GameManager found by tag in Start. Update reads input only while the car is low
 * enough to count as grounded. It plays drive or idle sounds, fires a boost limited by a cooldown
 * and drops a held spike, and FixedUpdate turns the stored axis values into force and torque. A
 * fall below y -6 plays death effects, parks the car off-stage and starts SpawnTimer, which after
 * half a second returns it to its side's start point and reports a point to the GameManager.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

#pragma warning disable CS0169
public class PlayerControl : MonoBehaviour
{
    /// <summary>
    /// Default axis names are player one's; each instance can override them.
    /// </summary>
    public string horizontalCtrl = "Horizontal_P1";
    public string verticalCtrl = "Vertical_P1";
    public string boostCtrl = "Fire1_P1";
    public string pickupCtrl = "Fire2_P1";

    public float moveSpeed;
    public float turnSpeed;

    private GameManager gameManager;
    private bool isGrounded;
    public GameObject death;
    public GameObject death2;
    private bool isAlive;

    private float moveForce;
    private float turnForce;

    private Rigidbody carRigidbody;

    private float timer;
    /// <summary>
    /// Holds the timer value after which the next boost is accepted; starting at 0 lets the first
    /// boost fire at once.
    /// </summary>
    private float nextBoost;

    public float boostSpeed;
    public float boostCoolDown;

    private float nextPickupUse;
    public GameObject spike;
    public bool hasSpike = false;

    /// <summary>
    /// Set to P1 or P2 from the object's tag in Start; for any other tag it stays null, so the car
    /// takes the P2 sound branches and is never repositioned by SpawnTimer.
    /// </summary>
    private string player;
    // Use this for initialization
    void Start()
    {
        gameManager = GameObject.FindGameObjectWithTag("GameController").GetComponent<GameManager>();
        carRigidbody = GetComponent<Rigidbody>();
        // These calls overwrite whatever values the public fields held before Start.
        moveSpeed = gameManager.getMoveForce();
        turnSpeed = gameManager.getTurnForce();
        boostSpeed = gameManager.getBoostSpeed();
        death = gameManager.getDeath();
        death2 = gameManager.getDeath2();
        spike = gameManager.getSpike();
        isAlive = true;

        boostCoolDown = gameManager.getBoostCoolDown();
        nextBoost = 0;

        if(gameObject.tag == "Player1")
        {
            player = "P1";
        }
        else if(gameObject.tag == "Player2")
        {
            player = "P2";
        }
    }

    // Update is called once per frame
    void Update()
    {
        timer += Time.deltaTime;
        // At exactly 0.1 neither branch runs, so isGrounded keeps last frame's value.
        if (transform.position.y > 0.1f)
        {
            isGrounded = false;
        }
        else if (transform.position.y < 0.1f)
        {
            isGrounded = true;
        }

        // Airborne cars skip this block, so moveForce and turnForce keep their last grounded
        // values and FixedUpdate keeps applying them.
        if (isGrounded)
        {
            moveForce = Input.GetAxis(verticalCtrl);
            turnForce = Input.GetAxis(horizontalCtrl);
            if (moveForce != 0)
            {
                if(player == "P1"){
                    AudioManager.themeHolder.PlayDrive1();
                }
                else{
                    AudioManager.themeHolder.PlayDrive2();
                }
            }
            else
            {
                if(player == "P1"){
                    AudioManager.themeHolder.PlayIdle1();
                }
                else{
                    AudioManager.themeHolder.PlayIdle2();
                }
            }
            if(Input.GetAxis(boostCtrl) != 0)
            {
                // Example: with a cooldown of 2 and a boost at timer 3.0, the next boost is
                // accepted once timer passes 5.0; the impulse scales with moveForce, so with the
                // vertical axis at 0 it adds no force but still starts the cooldown.
                if (timer > nextBoost)
                {
                    carRigidbody.AddRelativeForce(0, 0, moveForce * moveSpeed * boostSpeed);
                    nextBoost = timer + boostCoolDown;
                }
            }
            if(Input.GetAxis(pickupCtrl) != 0)
            {
                if(hasSpike == true)
                {
                    // The spike appears 6 units ahead of the car with world-aligned rotation, and
                    // clearing hasSpike allows one drop per pickup.
                    Instantiate(spike, transform.position + (transform.forward*6), Quaternion.identity);
                    AudioManager.themeHolder.PlayPowerUp();
                    hasSpike = false;
                }
            }
        }

        // The isAlive guard and the immediate move to (190, 0, 0) make this run once per fall.
        if (transform.position.y < -6 && isAlive == true)
        {
            Instantiate(death, transform.position, Quaternion.LookRotation(new Vector3(0, 1, 0)));
            Instantiate(death2, transform.position, Quaternion.LookRotation(new Vector3(0, 1, 0)));
            StartCoroutine(SpawnTimer());
            AudioManager.themeHolder.PlayPlayerDeath();
            transform.position = new Vector3(190, 0, 0);
            isAlive = false;
        }

        // This runs after the input block, so it cancels axis values read this frame; parked at y
        // 0 the car still counts as grounded and reads input.
        if (isAlive == false)
        {
            moveForce = 0;
            turnForce = 0;
        }

        // Mass is recomputed every frame: 0.8 below y 5 unless a bounds check below sets 100, and
        // at exactly y 5 the previous mass stays.
        if(transform.position.y > 5)
        {
            carRigidbody.mass = 100;
        }
        if(transform.position.y < 5)
        {
            carRigidbody.mass = 0.8f;
        }

        // While parked at x 190 after a death the first clause holds, so the car stays at mass 100
        // until it respawns.
        if(transform.position.x > 25 || transform.position.x < -25 && isAlive == true)
        {
            carRigidbody.mass = 100;
        }

        if(transform.position.z > 25 && isAlive == true)
        {
            carRigidbody.mass = 100;
        }
    }

    public IEnumerator SpawnTimer()
    {
        yield return new WaitForSeconds(0.5f);

        if(player == "P1")
        {
            transform.rotation = Quaternion.LookRotation(new Vector3(-1, 0, 0));
            transform.position = new Vector3(19, 0, 0);
            gameManager.addScore("P1");
        }
        else if(player == "P2")
        {
            transform.rotation = Quaternion.LookRotation(new Vector3(1, 0, 0));
            transform.position = new Vector3(-19, 0, 0);
            gameManager.addScore("P2");
        }
        // Clears the speed gained while falling so it is not carried into the respawn.
        carRigidbody.velocity = Vector3.zero;
        enabled = true;
        isAlive = true;
    }

    void FixedUpdate()
    {
        // The forward force reads GameManager.getMoveForce every physics step, while the moveSpeed
        // cached in Start is used only by the boost.
        carRigidbody.AddRelativeForce(0, 0, moveForce * gameManager.getMoveForce());
        carRigidbody.AddRelativeTorque(0, turnForce * turnSpeed, 0);
    }

    void OnTriggerEnter(Collider col)
    {
        if (col.gameObject.tag == "Pickup_Spike")
        {
            Debug.Log("HIT");
            itemSwitcher("spike");
        }
    }

    void OnCollisionEnter(Collision col)
    {
        // Only the P1 car plays the sound, so a crash between the two cars is heard once rather
        // than once per car.
        if (player == "P1")
        {
            if (col.gameObject.tag == "Player2")
            {
                AudioManager.themeHolder.PlayCollision();
            }
        }
    }

    void itemSwitcher(string item)
    {
        // Unknown item names match no case and change nothing.
        switch (item)
        {
            case "spike":
                Debug.Log("Item Switched to Spike!");
                hasSpike = true;
            break;
        }
    }
}
