using UnityEngine;

public class KillScript : MonoBehaviour {

	/// <summary>
	/// Removes its object once more than four seconds have built up, counted frame by frame in
	/// Update.
	/// </summary>
	float timer;
	float killTime;
	// Use this for initialization
	void Start () {
		killTime = 4f;
	}
	
	// Update is called once per frame
	void Update () {
		timer += Time.deltaTime;

		if(timer > killTime){
			Destroy(this.gameObject);
		}
	}
}
