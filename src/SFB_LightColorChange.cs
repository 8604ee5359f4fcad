/*
 * Sets the attached Light to a random entry of colors, then waits a random time from minTime to
 * maxTime before the next change; everyFrame changes colors every frame instead.
 */
using UnityEngine;

#pragma warning disable CS0169
public class SFB_LightColorChange : MonoBehaviour {

    public Color[] colors;
    private Color curColor;

    public float minTime = 0.1f;
    public float maxTime = 0.25f;

    private float curTime = 0;
    public bool everyFrame = false;
	
	// Update is called once per frame
	void Update () {
        if(colors.Length > 0)
        {
            // Clamping lets the countdown land exactly on 0, so the equality test fires.
            curTime = Mathf.Clamp(curTime - Time.deltaTime, 0, maxTime);
            if (curTime == 0 || everyFrame == true)
            {
                curTime = Random.Range(minTime, maxTime);
                GetComponent<Light>().color = colors[Random.Range(0, colors.Length)];
            }
        }
	}
}
