/*
 * Flies a hint sprite from a start point to an answer position and then removes it. Each static
 * Show overload loads the prefab onto the canvas at the start point and passes the target to
 * PlayAnim. PlayAnim moves along a diamond-shaped path while shrinking, pauses, fades out,
 * destroys the object and then calls the completion callback.
 */
using DG.Tweening;
using System;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Holds the world position of a hinted answer and its one-based order in the session's answer
/// list.
/// </summary>
public class AnswerPosition
{
    public AnswerPosition(Vector3 pos, int order)
    {
        Position = pos;
        Order = order;
    }

    public Vector3 Position { get; set; }

    public int Order { get; set; }
}

public class FloatHint : MonoBehaviour
{
    public static void Show(Canvas canvas, Vector2 from, AnswerPosition answerPosition, Action onComplete)
    {
        var obj = Resources.Load<GameObject>("Prefabs/Hint/FloatHint");
        obj = GameObject.Instantiate<GameObject>(obj, canvas.transform);

        obj.transform.position = from;

        var hint = obj.GetComponent<FloatHint>();
        // If the prefab lacks a FloatHint component, the object stays on the canvas and onComplete
        // is never called.
        if (hint)
        {
            hint.PlayAnim(answerPosition.Position, onComplete);
        }
    }

    public static void Show(Canvas canvas, Vector2 from, NewModeAnswerPosition answerPosition, Action onComplete)
    {
        var obj = Resources.Load<GameObject>("Prefabs/Hint/FloatHint");
        obj = GameObject.Instantiate<GameObject>(obj, canvas.transform);

        obj.transform.position = from;

        var hint = obj.GetComponent<FloatHint>();
        if (hint)
        {
            hint.PlayAnim(answerPosition.Position, onComplete);
        }
    }

    public void PlayAnim(Vector2 to, Action onComplete)
    {
        var targets = GetMovePath.GetDiamondMovePath(transform.position, to, ParticleMoveType.LeftUpSmall).ToArray();

        var image = GetComponent<Image>();
        var seq = DOTween.Sequence();

        // The move and the scale run together for 1.5 seconds, followed by a 0.15 second pause and
        // a 0.35 second fade, about 2 seconds in total.
        seq.Append(transform.DOPath(targets, 1.5f).SetEase(Ease.OutCubic))
            .Join(transform.DOScale(0.8f, 1.5f).SetEase(Ease.OutCubic))
            .AppendInterval(0.15f)
            .Append(image.DOFade(0f, 0.35f))
            .OnComplete(() => 
            {
                // Destroy takes effect at the end of the frame, so the callback below still runs.
                Destroy(gameObject);
                if(onComplete!= null)
                {
                    onComplete.Invoke();
                }
           });
    }
}
