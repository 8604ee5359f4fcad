/*
 * Hides a UI Text at start by setting its alpha to zero; playText fades it in over one second
 * while iTween shakes the object, holds it for one second, then fades it out over one second.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class TextScript : MonoBehaviour {

    Text text;

	// Use this for initialization
	void Start () {
        text = GetComponent<Text>();
        text.color = new Color(text.color.r, text.color.g, text.color.b, 0);
	}

    public void playText()
    {
        StartCoroutine(FadeToShow(1f, GetComponent<Text>()));
        iTween.ShakePosition(gameObject, new Vector3(20f, 15f, 18f), 15f);
    }

    public IEnumerator FadeToShow(float t, Text i)
    {
        i.color = new Color(i.color.r, i.color.g, i.color.b, 0);
        while (i.color.a < 1.0f)
        {
            // Each frame adds deltaTime / t to alpha; with t = 1 at 60 frames per second that is
            // about 0.0167 per frame, reaching 1 after roughly a second.
            i.color = new Color(i.color.r, i.color.g, i.color.b, i.color.a + (Time.deltaTime / t));
            yield return null;
        }
        yield return new WaitForSeconds(1);
        StartCoroutine(FadeToHide(1f, GetComponent<Text>()));
    }

    public IEnumerator FadeToHide(float t, Text i)
    {
        // Alpha is forced to 1 first so the fade-out always starts from full opacity.
        i.color = new Color(i.color.r, i.color.g, i.color.b, 1);
        while (i.color.a > 0.0f)
        {
            i.color = new Color(i.color.r, i.color.g, i.color.b, i.color.a - (Time.deltaTime / t));
            yield return null;
        }
    }

}
