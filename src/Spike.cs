/*
 * Raises a spawned spike from 5 units below its spawn point back up to that point, moving at the
 * spikeSpeed read from the GameManager.
 */
using UnityEngine;


public class Spike : MonoBehaviour {

    private GameManager gameManager;
    public float spikeSpeed;

    float startTime;
    Vector3 finalPos;
    Vector3 startPos;
    float journeyLength;

    void Awake()
    {
        // Awake runs before Start, so startPos is the sunken point and Start's finalPos, 5 units
        // above it, is the original spawn height.
        transform.position = new Vector3(transform.position.x, transform.position.y - 5, transform.position.z);
        startPos = transform.position;
    }

    // Use this for initialization
    void Start () {
        gameManager = GameObject.FindGameObjectWithTag("GameController").GetComponent<GameManager>();
        spikeSpeed = gameManager.getSpikeSpeed();
        startTime = Time.time;
        finalPos = new Vector3(transform.position.x, transform.position.y+5, transform.position.z);
        journeyLength = Vector3.Distance(startPos, finalPos);
    }
	
	// Update is called once per frame
	void Update () {
        float distCovered = (Time.time - startTime) * spikeSpeed;
        // Vector3.Lerp clamps this fraction to 1, so the spike stops at finalPos; with speed 10 it
        // covers the 5 units in 0.5 seconds.
        float fracJourney = distCovered / journeyLength;
        transform.position = Vector3.Lerp(startPos, finalPos, fracJourney);
    }
}
