using System;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The pop-up of a clue picked up with a difference: the clue's picture and text grow in, stay a
/// moment and shrink away, then the caller's action runs.
/// </summary>
public class ClueCollection : MonoBehaviour
{
    [SerializeField]
    private Image clueImage;

    [SerializeField]
    private Text clueText;

    public static void Collect(Transform parent, int storyId, Sprite clueSprite, Clue clue, Action onCollected)
    {
        var prefab = Resources.Load<ClueCollection>("Prefabs/Effects/ClueCollection");
        ClueCollection collection = Instantiate(prefab, parent);
        collection.Play(clueSprite, clue, onCollected);
    }

    private void Play(Sprite clueSprite, Clue clue, Action onCollected)
    {
        clueImage.sprite = clueSprite;
        clueText.text = clue.Text;
        transform.localScale = Vector3.zero;
        // Grows in 0.4 s, stays 1 s, shrinks in 0.3 s.
        DOTween.Sequence()
            .Append(transform.DOScale(1f, 0.4f).SetEase(Ease.OutBack))
            .AppendInterval(1f)
            .Append(transform.DOScale(0f, 0.3f))
            .OnComplete(() =>
            {
                Destroy(gameObject);
                if (onCollected != null)
                {
                    onCollected();
                }
            });
    }
}
