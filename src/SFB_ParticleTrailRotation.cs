/*
 * Spins the object by rotationSpeed degrees per second on each axis, around its own axes when
 * local is true and around world axes otherwise.
 */
using UnityEngine;

public class SFB_ParticleTrailRotation : MonoBehaviour {

    public Vector3 rotationSpeed;
    public bool local = true;

    // Update is called once per frame
    void Update()
    {
        if (local == true)
        {
            transform.Rotate(rotationSpeed * Time.deltaTime);
        }
        else
        {
            transform.Rotate(rotationSpeed * Time.deltaTime, Space.World); 
        }
    }
}
