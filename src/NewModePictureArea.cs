using DG.Tweening;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

/// <summary>
/// A hidden level's picture with its choices. In memory mode the picture is shown to be
/// remembered, then switches to the question, and the player picks the choice the level's answer
/// names: the right one wins, a wrong one fails.
/// </summary>
public class NewModePictureArea : LevelArea, IPointerClickHandler
{
    public RawImage rawImage;
    public Image wrongMarkPrefab;
    public NewModeCorrectAnim correctAnimPrefab;

    protected NewModePictureAnswer[] answers;
    protected bool blocksClick;
    private int levelId;
    private int answer;
    private bool isQuestion;
    private HintMagnifier hintMagnifier;

    /// <summary>
    /// answer is the 1-based order of the right choice.
    /// </summary>
    public void SetAnswers(int levelId, NewModePictureAnswer[] answers, int answer)
    {
        this.levelId = levelId;
        this.answers = answers;
        this.answer = answer;
    }

    /// <summary>
    /// The remembered picture gives way to the question picture, and the choices can be picked.
    /// </summary>
    public void SwitchToQuestion()
    {
        rawImage.texture = StoryAssetsManager.Instance.GetQuestionPicture(levelId);
        isQuestion = true;
    }

    public void BlockClick(bool isBlock)
    {
        blocksClick = isBlock;
    }

    public HintMagnifier ShowHint(Vector2 hintPosition)
    {
        hintMagnifier = HintMagnifier.Zoom(rawImage.transform, hintPosition);
        return hintMagnifier;
    }

    public void HideHintMagnifier()
    {
        if (hintMagnifier != null)
        {
            Destroy(hintMagnifier.gameObject);
            hintMagnifier = null;
        }
    }

    /// <summary>
    /// At twice the size, anchoring the picture at -2p brings its point p to the area's centre,
    /// which is returned as the point's world position.
    /// </summary>
    public Vector3 ZoomIn(Vector2 position)
    {
        rawImage.rectTransform.DOScale(Vector3.one * 2, 0.5f);
        rawImage.rectTransform.DOAnchorPos(position * -2, 0.5f);
        return transform.position;
    }

    public void ZoomOut()
    {
        rawImage.rectTransform.DOScale(Vector3.one, 0.4f);
        rawImage.rectTransform.DOAnchorPos(Vector2.zero, 0.4f);
    }

    public void OnPointerClick(PointerEventData eventData)
    {
        if (blocksClick)
        {
            return;
        }
        // The choices are children of the picture, so the tap is taken in the picture's frame.
        Vector2 point;
        RectTransformUtility.ScreenPointToLocalPointInRectangle(rawImage.rectTransform, eventData.position, Camera.main, out point);
        OnPictureClick(point);
    }

    protected virtual void OnPictureClick(Vector2 point)
    {
        if (!isQuestion)
        {
            return;
        }
        int index = FindChoice(point);
        // A tap outside every choice picks nothing.
        if (index < 0)
        {
            return;
        }
        blocksClick = true;
        if (index + 1 == answer)
        {
            answers[index].Matched = true;
            ShowCorrect(index);
            GameEvents.ClickMatchedEvent.Invoke(index + 1);
            GameEvents.GameWinEvent.Invoke();
        }
        else
        {
            ShowWrong(point);
            GameEvents.ClickWrongEvent.Invoke();
            GameEvents.GameFailEvent.Invoke();
        }
    }

    /// <summary>
    /// The index of the choice whose rect holds the point, or -1.
    /// </summary>
    protected int FindChoice(Vector2 point)
    {
        for (int i = 0; i < choices.Length; i++)
        {
            Vector2 offset = point - choices[i].anchoredPosition;
            Vector2 size = choices[i].sizeDelta;
            if (Mathf.Abs(offset.x) <= size.x / 2 && Mathf.Abs(offset.y) <= size.y / 2)
            {
                return i;
            }
        }
        return -1;
    }

    protected void ShowCorrect(int index)
    {
        NewModeCorrectAnim correct = Instantiate(correctAnimPrefab, rawImage.transform);
        correct.GetComponent<RectTransform>().anchoredPosition = choices[index].anchoredPosition;
    }

    protected void ShowWrong(Vector2 point)
    {
        Image mark = Instantiate(wrongMarkPrefab, rawImage.transform);
        mark.rectTransform.anchoredPosition = point;
    }
}
