using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// One chapter in the chapter list: cover, title and lock. A chapter is open once every chapter
/// before it is passed; clicking an open one opens its level list.
/// </summary>
public class ChapterCell : MonoBehaviour
{
    [SerializeField]
    private RawImage coverImage;

    [SerializeField]
    private Text titleText;

    [SerializeField]
    private Image frameImage;

    [SerializeField]
    private GameObject lockObject;

    [SerializeField]
    private Button button;

    private ChapterInfo chapterInfo;
    private bool isLocked;

    private void Start()
    {
        button.onClick.AddListener(OnCellClicked);
    }

    public void SetChapterInfo(ChapterInfo chapter, Texture2D cover)
    {
        chapterInfo = chapter;
        // Named after the chapter, so each cell's button can be told apart by name.
        button.gameObject.name = "Chapter_" + chapter.Id;
        titleText.text = chapter.Title;
        coverImage.texture = cover;
        isLocked = chapter.Id > LevelManager.Instance.PassedChapter + 1;
        ShowLock();
    }

    public void SetChapterFrame(Sprite frame)
    {
        frameImage.sprite = frame;
    }

    /// <summary>
    /// Shows the cell locked, ahead of its unlock animation.
    /// </summary>
    public void Lock()
    {
        isLocked = true;
        lockObject.transform.localScale = Vector3.one;
        ShowLock();
    }

    public void PlayUnlockAnimation()
    {
        lockObject.transform.DOScale(0f, 0.5f).SetEase(Ease.InBack).OnComplete(() =>
        {
            isLocked = false;
            ShowLock();
        });
    }

    private void ShowLock()
    {
        lockObject.SetActive(isLocked);
        button.interactable = !isLocked;
    }

    public void OnCellClicked()
    {
        SoundManager.ClickSound();
        if (isLocked)
        {
            return;
        }
        SceneNavigator.GotoLevelList(chapterInfo.Id);
    }
}
