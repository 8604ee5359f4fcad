/*
 * Waits fadeLimit seconds, then lowers the attached Light's intensity by fadeSpeed per second each
 * frame and destroys the whole GameObject once intensity reaches zero.
 */
using UnityEngine;

public class SFB_LightAutoOff : MonoBehaviour {

    public float fadeLimit = 1;
    public float fadePassed = 0;
    public float fadeSpeed = 1;
	
	// Update is called once per frame
	void Update () {
        fadePassed += Time.deltaTime;
        if(fadePassed >= fadeLimit)
        {
            FadeOut();
        }
	}

    void FadeOut()
    {
        GetComponent<Light>().intensity = GetComponent<Light>().intensity - (Time.deltaTime * fadeSpeed);
        if(GetComponent<Light>().intensity <= 0)
        {
            Destroy(gameObject);
        }
    }
}
