using UnityEngine;
using UnityEngine.UI;
using System.Collections;

public class AutoPlayText : MonoBehaviour {
    string content;
    string tmp;
    Text textDes;

	// Use this for initialization
	void Start () {
        textDes = GetComponent<Text>();
        content = textDes.text;
        textDes.text = string.Empty;
        tmp = string.Empty;
        StartCoroutine(CountText());
    }

    IEnumerator CountText()
    {
        while(tmp.Length < content.Length)
        {
            tmp += content[tmp.Length];
            textDes.text = tmp;

            yield return new WaitForSecondsRealtime(0.015f);
        }
    }
	
	// Update is called once per frame
	void Update () {
	    if(Input.GetMouseButtonDown(0))
        {
            textDes.text = content;
            tmp = content;
        }
	}
}
