using UnityEngine;

public class SFB_ParticleGrowOverTime : MonoBehaviour {
    public Vector3 growth;

	// Update is called once per frame
	void Update () {
        // Growth is added per second, e.g. (1,1,1) for 2 s adds 2 on each axis. A negative growth
        // can pass zero and flip the scale.
        transform.localScale = transform.localScale + (growth * Time.deltaTime);
	}
}
