/*
 * Plays the menu voice line through the shared AudioManager 0.55 seconds after starting.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class MainMenu : MonoBehaviour {



	// Use this for initialization
	void Start () {
		StartCoroutine (pause());
	}

	IEnumerator pause(){
		yield return new WaitForSeconds (0.55f);
		AudioManager.themeHolder.VO_TasteOfMetal ();
	}

}
