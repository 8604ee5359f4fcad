/*
 * Drives scene flow and a three-item menu. Start reads the active scene name and then does one of
 * three things: chains a splash screen to its next scene, sets up the menu highlight, or turns
 * menu input off. A splash waits until the fade image is fully clear with FadeIn set, holds for
 * screenTime, clears FadeIn and loads nextScene once the image is fully opaque. In menu scenes,
 * Update moves the yellow highlight with player one's stick and acts on Submit; GameOVer lets
 * GameManager jump straight to the match-over scene.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using UnityEngine;

public class LevelManager : MonoBehaviour {


	//Scene Stuff
	string currentScene;
	/// <summary>
	/// Overwritten by SceneRunner or menuSelected before a fade coroutine loads it.
	/// </summary>
	public string nextScene;
	/// <summary>
	/// The coroutines poll this image's alpha with exact comparisons to 0 and 1, so the fade
	/// animation must end on those values.
	/// </summary>
	public Image fadeOutTex;
	public Animator fadeAni;
	public float screenTime = 2f;

	//Main Menu Stuff
	string menuSelection;
	/// <summary>
	/// True by default, so any scene that SceneRunner does not switch off keeps menu input active.
	/// </summary>
	public bool menuActive = true;
	public Text mmPLAY;
	public Text mmCREDITS;
	public Text mmQUIT;

	/// <summary>
	/// Set after each stick step and cleared by the pause coroutine.
	/// </summary>
	bool pauseSelection = false;

	// Use this for initialization
	void Start () {
		SceneRunner ();
	}
	
	// Update is called once per frame
	void Update () {
		if (Input.GetAxis ("Vertical_P1") >0.8f) {
			Debug.Log ("Up");
		}
		if (Input.GetAxis ("Submit_P1") != 0) {
			Debug.Log ("A Pressed");
		}
		// Stick moves are locked for 0.2 seconds after each step so one push doesn't skip several
		// items. A choice that fades out turns the menu off, so holding Submit chooses only once.
		if (menuActive && !pauseSelection) {
			if (Input.GetAxis ("Vertical_P1") > 0.8f) {
				moveSelectionUp ();
				pauseSelection = true;
			} else if (Input.GetAxis ("Vertical_P1") < -0.8f) {
				moveSelectionDown ();
				pauseSelection = true;
			} else if (Input.GetAxis ("Submit_P1") != 0f) {
				menuSelected ();
			}
		}

	}

	void menuSelected(){
		AudioManager.themeHolder.PlayMenuSelect ();
		Debug.Log ("SELECTED: " + menuSelection);
		// These strings must match the ones set in SceneRunner and the move methods exactly;
		// CREDITS loads INTROa, which chains through INTROb back to MAINMENU.
		if(menuSelection == "START"){
			nextScene = "TUTORIAL";
			StartCoroutine (MMSelector ());
		}else if(menuSelection == "CREDITS"){
			nextScene = "INTROa";
			StartCoroutine (MMSelector ());
		}else if(menuSelection == "QUIT"){
			// Application.Quit does nothing inside the Editor.
			Application.Quit ();
		}
	}

	void SceneRunner(){
		Scene current = SceneManager.GetActiveScene ();
		currentScene = current.name;
		Debug.Log (currentScene);
		// The splash chains are INTROa to INTROb to MAINMENU, and TUTORIAL to InGame.
		if (currentScene == "INTROa") {
			menuActive = false;
			nextScene = "INTROb";
			StartCoroutine (SplashChanger ());
		} else if (currentScene == "INTROb") {
			menuActive = false;
			nextScene = "MAINMENU";
			StartCoroutine (SplashChanger ());
		} else if (currentScene == "MAINMENU") {
			menuSelection = "START";
			mmPLAY.color = Color.yellow;
			mmCREDITS.color = Color.grey;
			mmQUIT.color = Color.grey;
		} else if (currentScene == "TUTORIAL") {
			menuActive = false;
			nextScene = "InGame";
			StartCoroutine (SplashChanger ());
		} else if (currentScene == "MATCHOVER") {
			menuSelection = "START";
			mmPLAY.color = Color.yellow;
			mmCREDITS.color = Color.grey;
			mmQUIT.color = Color.grey;
			// MATCHOVER sets this explicitly, while MAINMENU relies on the field default.
			menuActive = true;
		} else if (currentScene == "InGame") {
			menuActive = false;
		}
	}

	/// <summary>
	/// Loads immediately, with no fade.
	/// </summary>
	public void GameOVer(){
		nextScene = "MATCHOVER";
		SceneManager.LoadScene (nextScene);
	}

	void moveSelectionUp(){
		AudioManager.themeHolder.PlayMenuMove ();

		// Up wraps from START to QUIT and down wraps from QUIT to START; each step recolours only
		// the two affected texts, since the third is already grey.
		if (menuSelection == "START") {
			menuSelection = "QUIT";

			mmQUIT.color = Color.yellow;
			mmPLAY.color = Color.grey;

		} else if (menuSelection == "CREDITS") {
			menuSelection = "START";

			mmPLAY.color = Color.yellow;
			mmCREDITS.color = Color.grey;

		} else if (menuSelection == "QUIT") {
			menuSelection = "CREDITS";

			mmCREDITS.color = Color.yellow;
			mmQUIT.color = Color.grey;
		}
		StartCoroutine (pause ());
	}

	void moveSelectionDown(){
		AudioManager.themeHolder.PlayMenuMove ();

		if (menuSelection == "START") {
			menuSelection = "CREDITS";

			mmPLAY.color = Color.grey;
			mmCREDITS.color = Color.yellow;

		} else if (menuSelection == "CREDITS") {
			menuSelection = "QUIT";

			mmQUIT.color = Color.yellow;
			mmCREDITS.color = Color.grey;

		} else if (menuSelection == "QUIT") {
			menuSelection = "START";

			mmPLAY.color = Color.yellow;
			mmQUIT.color = Color.grey;
			}
		StartCoroutine (pause ());
	}

	IEnumerator pause(){
		yield return new WaitForSeconds (0.2f);
		pauseSelection = false;
	}

	//Scene SPlash Stuff
	IEnumerator SplashChanger(){
		// If FadeIn is false when the image becomes clear, nothing further happens and the scene
		// stays.
		yield return new WaitUntil(() => fadeOutTex.color.a == 0);
		if (fadeAni.GetBool ("FadeIn") == true) {
			StartCoroutine (SplashWait ());
		}

	}
	//Change Splash Screen After 
	IEnumerator SplashWait(){
		yield return new WaitForSeconds (screenTime);
		fadeAni.SetBool ("FadeIn", false);
		StartCoroutine (SplashEnder ());
	}

	//End of Splash Screen
	IEnumerator SplashEnder(){
		yield return new WaitUntil (() => fadeOutTex.color.a == 1);
		SceneManager.LoadScene (nextScene);
	}

	IEnumerator MMSelector(){
		menuActive = false;
		// Clearing FadeIn starts the fade-out; the next scene loads only when the image is fully
		// opaque.
		fadeAni.SetBool ("FadeIn", false);
		yield return new WaitUntil(() => fadeOutTex.color.a == 1);
		Debug.Log ("FARTING");
		SceneManager.LoadScene (nextScene);
	}

}
