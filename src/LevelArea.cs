/*
 * Holds a level's choice rectangles; Unity ensures the object has a RectTransform.
 */
using UnityEngine;

[RequireComponent(typeof(RectTransform))]
public class LevelArea : MonoBehaviour {

    public RectTransform[] choices;
}
