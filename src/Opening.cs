using System;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// A chapter's opening page (its case title and story) laid over the game screen at the start of
/// the chapter's first level. Only chapters with an opening prefab
/// (Prefabs/Openings/Opening_NNN) have one.
/// </summary>
public class Opening : MonoBehaviour
{
    [SerializeField]
    private Text titleText;

    [SerializeField]
    private Text descriptionText;

    [SerializeField]
    private Button continueButton;

    private Action onCompleted;

    /// <summary>
    /// Returns whether an opening shows; when it does, onCompleted runs once the player continues.
    /// </summary>
    public static bool Show(Transform parent, int chapter, int level, Action onCompleted)
    {
        var prefab = Resources.Load<Opening>(string.Format("Prefabs/Openings/Opening_{0:000}", chapter));
        if (prefab == null)
        {
            return false;
        }

        Opening opening = Instantiate(prefab, parent);
        opening.onCompleted = onCompleted;
        ChapterInfo chapterInfo = LevelManager.Instance.GetChapter(chapter);
        opening.titleText.text = chapterInfo.Title;
        opening.descriptionText.text = chapterInfo.Description;
        return true;
    }

    private void Start()
    {
        continueButton.onClick.AddListener(OnContinueClick);
    }

    public void OnContinueClick()
    {
        SoundManager.ClickSound();
        Destroy(gameObject);
        if (onCompleted != null)
        {
            onCompleted();
        }
    }
}
