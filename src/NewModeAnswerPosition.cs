/*
 * Pairs a hint's position with the 1-based order of its answer.
 */
using UnityEngine;
using DG.Tweening;

public class NewModeAnswerPosition
{
    public NewModeAnswerPosition(Vector3 pos, int order)
    {
        Position = pos;
        Order = order;
    }
    public Vector3 Position { get; set; }
    public int Order { get; set; }
}
