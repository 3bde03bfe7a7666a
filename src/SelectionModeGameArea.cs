using System;
using DG.Tweening;
using UnityEngine;

/// <summary>
/// A hidden level's options in selection mode: each option is brought forward in turn while its
/// text shows, then all go back and the player picks one; the right one wins, a wrong one fails.
/// </summary>
public class SelectionModeGameArea : NewModePictureArea
{
    private int answer;
    private GameObject correctPrefab;
    private GameObject wrongPrefab;

    void Awake()
    {
        // Picking waits until the options have been shown.
        blocksClick = true;
    }

    /// <summary>
    /// answer is the 1-based order of the right option.
    /// </summary>
    public void SetAnswer(int answer)
    {
        this.answer = answer;
    }

    public void SetPrefabs(GameObject correctPrefab, GameObject wrongPrefab)
    {
        this.correctPrefab = correctPrefab;
        this.wrongPrefab = wrongPrefab;
    }

    public void SetBlock(bool isBlock)
    {
        blocksClick = isBlock;
    }

    /// <summary>
    /// The option before goes back as this one comes forward.
    /// </summary>
    public void IntroOption(int index, Action onComplete)
    {
        if (index > 0)
        {
            choices[index - 1].DOScale(Vector3.one, 0.5f);
        }
        choices[index].DOScale(Vector3.one * 1.5f, 0.5f).OnComplete(() =>
        {
            onComplete();
        });
    }

    public void CloseAll(Action onComplete)
    {
        Sequence seq = DOTween.Sequence();
        foreach (var choice in choices)
        {
            seq.Join(choice.DOScale(Vector3.one, 0.5f));
        }
        seq.OnComplete(() =>
        {
            onComplete();
        });
    }

    protected override void OnPictureClick(Vector2 point)
    {
        int index = FindChoice(point);
        if (index < 0)
        {
            return;
        }
        blocksClick = true;
        if (index + 1 == answer)
        {
            Instantiate(correctPrefab, choices[index]);
            GameEvents.GameWinEvent.Invoke();
        }
        else
        {
            Instantiate(wrongPrefab, choices[index]);
            GameEvents.GameFailEvent.Invoke();
        }
    }
}
