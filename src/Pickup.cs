/*
 * Makes a spinning pickup. Awake lifts it half a unit and starts an endless linear spin of one
 * turn every 3 seconds; a player touching it plays the pickup sound and removes it.
 */
using UnityEngine;

public class Pickup : MonoBehaviour {

	// Use this for initialization
	void Awake () {
		transform.position = new Vector3 (transform.position.x, transform.position.y + 0.5f, transform.position.z);
		iTween.RotateBy(gameObject, iTween.Hash(
			"y", 1f,
			"time", 3f,
			"easetype", "linear",
			"looptype", iTween.LoopType.loop));
	}
	
	void OnTriggerEnter(Collider col){
		if(col.gameObject.tag == "Player1" || col.gameObject.tag == "Player2" ){
			Debug.Log ("HIT");
			AudioManager.themeHolder.PlayPickupPowerUP ();
			Destroy (this.gameObject);
		}
	}
}
