/*
 * Moves the object along travelDirection at speed times its length per second once delay seconds
 * have passed; local moves localPosition, relative to the parent, instead of world position.
 */
using UnityEngine;

public class SFB_MoveOverTime : MonoBehaviour {
    public Vector3 travelDirection;
    public bool local = false;

    public float speed = 1;
    public float delay = 0;

    public bool isMoving = false;

	// Use this for initialization
	void Start () {
        // Invoke finds StartMoving by its name, so renaming that method stops movement without a
        // compile error.
        Invoke("StartMoving", delay);
	}

    public void StartMoving()
    {
        isMoving = true;
    }

    // Update is called once per frame
    void Update () {
        if(isMoving == true)
        {
            if(local == true)
            {
                gameObject.transform.localPosition = gameObject.transform.localPosition + (travelDirection * Time.deltaTime *speed);
            }
            else
            {
                gameObject.transform.position = gameObject.transform.position + (travelDirection * Time.deltaTime * speed);
            }
        }
    }
}
