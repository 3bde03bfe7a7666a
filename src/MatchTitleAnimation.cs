/*
 * Animates a Text's original string with a cycling dot suffix, advancing every tiemr seconds until
 * the object is disabled.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class MatchTitleAnimation : MonoBehaviour {
    private Text titleInfo;

    public float tiemr = 0.4f;
    private int index;
    private string title;
    private string[] suffixes;
    private string[] titleText;
    // Use this for initialization
    void Start () {
        titleInfo = GetComponent<Text> ();
        title = titleInfo.text;
        suffixes = new string[] { ".", "..", "...", "" };
        StartCoroutine ("Timer");
    }
    IEnumerator Timer () {
        while (true) {
            yield return new WaitForSeconds (tiemr);
            // index is incremented before use, so the suffixes shown are "..", "...", "", "." in
            // turn, then repeat.
            titleInfo.text = title + suffixes[++index % suffixes.Length];
        }
    }
    
    private void OnDisable () {
        StopCoroutine ("Timer");
    }


}
