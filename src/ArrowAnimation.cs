/*
 * Cycles a highlight through the child Images. All of them start dimmed to alpha 0.5. Every
 * `tiemr` seconds, the lit arrow is dimmed and the next one is fully lit.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
public class ArrowAnimation : MonoBehaviour
{
    [SerializeField] private float tiemr;
    private Image[] arrows;
    private Image currenSprite;
    private int index = 0;
    private float darkAlpha = 0.5f;

    void Start()
    {
        arrows = transform.GetComponentsInChildren<Image>();
        foreach (Image image in arrows)
        {
            image.SetAlpha(darkAlpha);
        }
        StartCoroutine("Timer");
    }

    IEnumerator Timer()
    {
        while (true)
        {
            yield return new WaitForSeconds(tiemr);
            arrows[index % arrows.Length].SetAlpha(darkAlpha);
            // Index is pre-incremented before the modulo. With 3 arrows and index 2, arrow 2 is
            // dimmed and arrow 0 is lit.
            arrows[++index % arrows.Length].SetAlpha(1);
        }

    }

    void OnDisable()
    {
        // Start runs only once, so re-enabling the object does not restart the cycle.
        StopCoroutine("Timer");
    }
}
