/*
 * Removes its game object 1.5 seconds after it starts, using a coroutine.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Death : MonoBehaviour {

	// Use this for initialization
	void Start () {
		StartCoroutine ("Kill");
	}

	IEnumerator Kill(){
		yield return new WaitForSeconds (1.5f);
		Destroy (this.gameObject);
	}
}
