/*
 * Sets the attached Light to a random intensity from intensityMin to intensityMax, then waits a
 * random flickerMin to flickerMax seconds, counted down in flickerCount, before the next change.
 */
using UnityEngine;

public class SFB_LightFlicker : MonoBehaviour {

    public float flickerMin = 0.1f;
    public float flickerMax = 0.3f;
    public float flickerCount = 0.3f;

    public float intensityMin = 0.9f;
    public float intensityMax = 1.1f;

	// Update is called once per frame
	void Update () {
        flickerCount = Mathf.Clamp(flickerCount - Time.deltaTime, 0, flickerMax);
        if(flickerCount == 0)
        {
            GetComponent<Light>().intensity = Random.Range(intensityMin, intensityMax);
            flickerCount = Random.Range(flickerMin, flickerMax);
        }
    }
}
