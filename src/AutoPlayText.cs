/*
 * Types out a Text's starting content one character every 0.015 real seconds, unaffected by time
 * scale, e.g. 200 characters take at least 3 seconds. A mouse press shows the full text at once.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;

public class AutoPlayText : MonoBehaviour {
    string content;
    string shownText;
    Text textDes;

	// Use this for initialization
	void Start () {
        textDes = GetComponent<Text>();
        content = textDes.text;
        textDes.text = string.Empty;
        shownText = string.Empty;
        StartCoroutine(CountText());
    }

    IEnumerator CountText()
    {
        while(shownText.Length < content.Length)
        {
            shownText += content[shownText.Length];
            textDes.text = shownText;

            yield return new WaitForSecondsRealtime(0.015f);
        }
    }
	
	// Update is called once per frame
	void Update () {
	    if(Input.GetMouseButtonDown(0))
        {
            textDes.text = content;
            // Setting shownText to the full content ends the coroutine's loop at its next check.
            shownText = content;
        }
	}
}
