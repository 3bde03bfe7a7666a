/*
 * Runs a zoomable, draggable picture on which the player taps to find answer spots. Update turns
 * one-finger touches into drags and two-finger touches into pinches. A pinch does not change the
 * image directly: it raises GameEvents pivot, scale and anchor events, which this component's own
 * handlers then apply. A tap is converted to an image point measured from the image centre and
 * matched against the answers within 80 units. A hit raises ClickMatchedEvent, whose handler adds
 * the correct mark, while a miss adds a wrong mark. AdjustImageAnchorPosition clamps every move so
 * the scaled image still covers its unscaled rectangle.
 */
using System.Collections.Generic;
using System.Linq;
using DG.Tweening;
using DG.Tweening.Plugins.Options;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class PictureArea : MonoBehaviour, IPointerClickHandler
{
    public RawImage rawImage;
    public Image correctMarkPrefab;
    public Image wrongMarkPrefab;
    public DiffItem[] diffItems;
    /// <summary>
    /// Scale change per pixel of change in finger distance; fingers spreading by 100 pixels raise
    /// the scale by 0.1.
    /// </summary>
    float zoomSpeed = 0.001f;
    protected PictureAnswer[] answers;
    Camera imageCamera;
    /// <summary>
    /// Zoom level used by the gestures: OnPinch keeps it within 1..2, ZoomIn sets it to 2 and
    /// ZoomOut sets it to 1.
    /// </summary>
    float scale = 1;
    private bool isPinching = false;
    private bool isDragging = false;
    /// <summary>
    /// Set when a pinch starts or a drag moves more than 10 units, cleared when a new one-finger
    /// touch begins; OnPointerClick ignores taps while it and isDragging are both set.
    /// </summary>
    private bool blocksClick = false;
    private Vector2 dragStartPos;
    private HintMagnifier hintMagnifier;
    /// <summary>
    /// Marks a match that came from this component's own tap, so only those matches report the
    /// mark's world position.
    /// </summary>
    private bool isSelfClicked;
    /// <summary>
    /// Holds the correct-mark objects in the order they were created; GetCorrects hands out this
    /// same list.
    /// </summary>
    private List<GameObject> corrects;

    private void Awake()
    {
        imageCamera = Camera.main;
        corrects = new List<GameObject>();
    }

    void Start()
    {
        GameEvents.ClickMatchedEvent.AddListener(OnAnswerMatched);
        GameEvents.ImagePivotEvent.AddListener(HandleImagePivotChange);
        GameEvents.ImageScaleEvent.AddListener(HandleImageScaleChange);
        GameEvents.ImageAnchorEvent.AddListener(HandleImageAnchorChange);
    }

    private void OnDestroy()
    {
        GameEvents.ClickMatchedEvent.RemoveListener(OnAnswerMatched);
        GameEvents.ImagePivotEvent.RemoveListener(HandleImagePivotChange);
        GameEvents.ImageScaleEvent.RemoveListener(HandleImageScaleChange);
        GameEvents.ImageAnchorEvent.RemoveListener(HandleImageAnchorChange);
    }

    // Update is called once per frame
    void Update()
    {
        // On the first frame with two touches OnPinchStart runs, and it runs again every frame
        // until it succeeds. Changing the touch count resets the flag of the other gesture, so
        // each gesture restarts cleanly.
        if(Input.touchCount == 2)
        {
            isDragging = false;
            if(!isPinching)
            {
                OnPinchStart();
            }
            else if(isPinching)
            {
                OnPinch();
            }
        }
        else if(Input.touchCount == 1)
        {
            isPinching = false;
            if(!isDragging)
            {
                OnDragStart();
            }
            else
            {
                OnDrag();
            }
        }
        else
        {
            isPinching = false;
            isDragging = false;
        }
    }

    public void BlockClick(bool isBlock)
    {
        this.blocksClick = isBlock;
    }

    private void OnPinchStart()
    {
        Vector2 pos1 = Input.GetTouch(0).position;
        Vector2 pos2 = Input.GetTouch(1).position;

        // Only the first touch has to be on the image; the second touch may lie outside it.
        if (!IsScreenPointInsideImage(pos1))
        {
            return;
        }

        Vector2 pinchCenter = (pos1 + pos2) / 2;
        Vector2 localPos;
        RectTransformUtility.ScreenPointToLocalPointInRectangle(rawImage.rectTransform, pinchCenter, imageCamera, out localPos);

        // These steps turn the pivot-relative local point into a fraction of the rectangle
        // measured from its bottom-left corner. For example, with width 1000, pivot 0.5 and local
        // x 200: 500 + 200 = 700, giving pivot.x 0.7.
        Vector2 pivotOffset = rawImage.rectTransform.pivot * rawImage.rectTransform.rect.size;
        Vector2 localPosFromBottomLeft = pivotOffset + localPos;
        Vector2 pivot = new Vector2(localPosFromBottomLeft.x / rawImage.rectTransform.rect.width, localPosFromBottomLeft.y / rawImage.rectTransform.rect.height);
        // A pivot outside 0..1 would move the zoom centre off the image.
        if (pivot.x > 0 && pivot.x < 1 && pivot.y > 0 && pivot.y < 1)
        {
            isPinching = true;
            blocksClick = true;
            // The pivot moves under the pinch centre so the zoom grows from there; SetPivot
            // compensates the position so the image does not jump.
            GameEvents.ImagePivotEvent.Invoke(pivot);
        }
    }

    private void OnPinch()
    {
        var touch0 = Input.GetTouch(0);
        var touch1 = Input.GetTouch(1);

        var touch0PrevPos = touch0.position - touch0.deltaPosition;
        var touch1PrevPos = touch1.position - touch1.deltaPosition;

        var prevMagnitude = (touch0PrevPos - touch1PrevPos).magnitude;
        var currentMagnitude = (touch0.position - touch1.position).magnitude;

        // The difference is positive when the fingers close. For example, going from 300 to 400
        // pixels apart gives -100, so the scale rises by 0.1.
        var difference = prevMagnitude - currentMagnitude;
        scale -= difference * zoomSpeed;
        scale = Mathf.Min(2, Mathf.Max(1, scale));

        var pinchDeltaPosition = (touch0.deltaPosition + touch1.deltaPosition) / 2; 
        Vector2 localDragFromStart;
        RectTransformUtility.ScreenPointToLocalPointInRectangle(rawImage.rectTransform, pinchDeltaPosition, imageCamera, out localDragFromStart);

        GameEvents.ImageScaleEvent.Invoke(scale);
        // The anchor moves by the average finger movement in screen pixels;
        // HandleImageAnchorChange then clamps it to the boundary.
        GameEvents.ImageAnchorEvent.Invoke(rawImage.rectTransform.anchoredPosition + pinchDeltaPosition);
    }

    private void OnDragStart()
    {
        Vector2 pos = Input.GetTouch(0).position;
        // dragStartPos is in the image's own local space, and that space moves as anchoredPosition
        // changes during the drag.
        RectTransformUtility.ScreenPointToLocalPointInRectangle(rawImage.rectTransform, pos, imageCamera, out dragStartPos);
        isDragging = true;
        blocksClick = false;
    }

    private void OnDrag()
    {
        var touch = Input.GetTouch(0);
        Vector2 localDragFromStart;
        RectTransformUtility.ScreenPointToLocalPointInRectangle(rawImage.rectTransform, touch.position, imageCamera, out localDragFromStart);
        var dragOffset = localDragFromStart - dragStartPos;
        // An offset above 10 local units counts as a real drag, so the tap that ends it is not
        // treated as a click.
        if(dragOffset.magnitude > 10)
        {
            blocksClick = true;
        }
        rawImage.rectTransform.anchoredPosition += dragOffset;

        LimitToBoundary();
    }

    private bool IsScreenPointInsideImage(Vector2 screenPoint)
    {
        Vector2 imageInnerPoint;
        RectTransformUtility.ScreenPointToLocalPointInRectangle(rawImage.rectTransform, screenPoint, imageCamera, out imageInnerPoint);

        Vector2 imageSize = rawImage.rectTransform.rect.size;
        Vector2 imagePivotOffset = rawImage.rectTransform.pivot * imageSize;
        Vector2 fromBottomLeft = imagePivotOffset + imageInnerPoint;

        // The comparisons are strict, so a point exactly on an edge counts as outside.
        return fromBottomLeft.x > 0 && fromBottomLeft.x < imageSize.x && fromBottomLeft.y > 0 && fromBottomLeft.y < imageSize.y;
    }

    private void LimitToBoundary()
    {
        var pivot = rawImage.rectTransform.pivot;
        var anchorPos = rawImage.rectTransform.anchoredPosition;
        var scale = rawImage.rectTransform.localScale.x;
        rawImage.rectTransform.anchoredPosition = AdjustImageAnchorPosition(anchorPos, scale, pivot);
    }

    /// <summary>
    /// Assumes the anchored position is measured from the centre of the unscaled rectangle. For
    /// example, with size 1000, scale 2 and pivot 0.5, a target x of 600 leaves the left edge at
    /// 100, so x is clamped to 500. A target x of -600 leaves the right edge at 900, so x is
    /// clamped to -500. At scale 1 every offset clamps back to 0.
    /// </summary>
    private Vector2 AdjustImageAnchorPosition(Vector2 targetPos, float targetScale, Vector2 pivot)
    {
        var size = rawImage.rectTransform.rect.size;

        var scaledSize = size * targetScale;
        var imagePivotOffset = new Vector2(pivot.x * scaledSize.x, pivot.y * scaledSize.y);
        var fromBottomLeft = targetPos + size / 2 - imagePivotOffset;

        if (fromBottomLeft.x > 0)
        {
            targetPos.x = imagePivotOffset.x - size.x / 2;
        }
        else if (fromBottomLeft.x + scaledSize.x < size.x)
        {
            targetPos.x = imagePivotOffset.x - size.x / 2 + size.x - scaledSize.x;
        }

        if (fromBottomLeft.y > 0)
        {
            targetPos.y = imagePivotOffset.y - size.y / 2;
        }
        else if (fromBottomLeft.y + scaledSize.y < size.y)
        {
            targetPos.y = imagePivotOffset.y - size.y / 2 + size.y - scaledSize.y;
        }

        return targetPos;
    }

    /// <summary>
    /// Changing the pivot alone would shift the image, so the position is moved back by the same
    /// amount. For example, with size 1000, scale 2 and a pivot change from 0.5 to 0.7,
    /// localPosition grows by 400. The x scale is used for both axes.
    /// </summary>
    private static void SetPivot(RectTransform rectTransform, Vector2 pivot) 
    {
        if (rectTransform == null) 
        {
            return;
        }

        var size = rectTransform.rect.size;
        var deltaPivot = rectTransform.pivot - pivot;
        var deltaPosition = new Vector3(deltaPivot.x * size.x, deltaPivot.y * size.y) * rectTransform.localScale.x;
        rectTransform.pivot = pivot;
        rectTransform.localPosition -= deltaPosition;
    }

    private void OnAnswerMatched(int answerOrder)
    {
        HideHintMagnifier();
        // answerOrder counts from 1, matching i + 1 in MatchAnswer.
        var answer = answers[answerOrder - 1];
        answer.Matched = true;
        Vector2 position = answer.Position;
        Image mark = Instantiate(correctMarkPrefab, rawImage.transform);
        mark.rectTransform.anchoredPosition = position;
        mark.fillAmount = 0;
        corrects.Add(mark.gameObject);
        // The world position is reported only when the match came from this component's tap, and
        // the flag is cleared so a later match raised elsewhere does not report it.
        if(isSelfClicked)
        {
            isSelfClicked = false;
            GameEvents.ClickMatchedPositionEvent.Invoke(new AnswerPosition(mark.transform.position, answerOrder));
        }
    }

    private void HandleImagePivotChange(Vector2 pivot)
    {
        SetPivot(rawImage.rectTransform, pivot);
    }

    private void HandleImageScaleChange(float scale)
    {
        rawImage.rectTransform.localScale = scale * Vector3.one;
    }

    private void HandleImageAnchorChange(Vector2 anchorPos)
    {
        rawImage.rectTransform.anchoredPosition = anchorPos;
        LimitToBoundary();
    }

    public virtual void SetAnswers(int levelId, PictureAnswer[] answers, int random, bool isDown = false)
    {
        this.answers = answers;
        for (int i = 0; i < diffItems.Length; i++)
        {
            var diffItem = diffItems[i];
            // Bit i of random chooses variant i, and isDown flips every choice. For example, with
            // random 5 (binary 101) and isDown false, items 0 and 2 get true and item 1 gets
            // false.
            var itemIsHigh = (random & (1 << i)) == 0;
            diffItem.SetIsAnother(isDown == itemIsHigh);
        }
        rawImage.texture = StoryAssetsManager.Instance.GetLevelPicture(levelId);
    }

    public void ShowAutoHint(Vector2 hintPosition)
    {
        var autoHintAnim = Resources.Load<AutoHintAnim>("Prefabs/Effects/AutoHint");
        AutoHintAnim hint = Instantiate(autoHintAnim, rawImage.transform);
        hint.GetComponent<RectTransform>().anchoredPosition = hintPosition;
    }

    public HintMagnifier ShowHint(Vector2 hintPosition)
    {
        hintMagnifier = HintMagnifier.Zoom(rawImage.transform, hintPosition);
        return hintMagnifier;
    }

    public void ZoomOut()
    {
        // The pivot is always reset to the centre, but the tween back runs only when zoomed in.
        SetPivot(rawImage.rectTransform, new Vector2(0.5f, 0.5f));
        if (scale > 1)
        {
            rawImage.rectTransform.DOAnchorPos(Vector2.zero, 0.4f);
            rawImage.rectTransform.DOScale(Vector3.one, 0.4f);
            scale = 1.0f;
        }
    }

    /// <summary>
    /// Returns the world position the given centre-relative point will have after zooming. It gets
    /// this by briefly applying the final scale and a position, reading the result, and then
    /// restoring the old values before tweening. For example, position (100, 50) at scale 2 targets
    /// (-200, -100) before clamping.
    /// </summary>
    public Vector3 ZoomIn(Vector2 position)
    {
        var targetPivot = new Vector2(0.5f, 0.5f);
        SetPivot(rawImage.rectTransform, targetPivot);
        scale = 2.0f;
        Vector2 targetAnchorPos = position * -scale;
        targetAnchorPos = AdjustImageAnchorPosition(targetAnchorPos, scale, targetPivot);
        var initialScale = rawImage.rectTransform.localScale;
        var initialAnchorPos = rawImage.rectTransform.anchoredPosition;
        rawImage.rectTransform.localScale = scale * Vector3.one;
        // With a centre pivot, a point at position ends up at anchor + position * scale, so the
        // pivot's world position read here is where that point will be.
        rawImage.rectTransform.anchoredPosition = targetAnchorPos + position * scale;
        var worldPosition = rawImage.rectTransform.position;
        rawImage.rectTransform.localScale = initialScale;
        rawImage.rectTransform.anchoredPosition = initialAnchorPos;

        float tweenTimeSecond = 0.5f;
        rawImage.rectTransform.DOScale(scale * Vector3.one, tweenTimeSecond);
        rawImage.rectTransform.DOAnchorPos(targetAnchorPos, tweenTimeSecond);
        return worldPosition;
    }

    public void OnPointerClick(PointerEventData eventData)
    {
        // eventData.dragging is the event system's own drag flag; it is checked in addition to
        // this component's gesture state.
        if((isDragging && blocksClick) || isPinching || eventData.dragging)
        {
            return;
        }
        var maxClickOffset = 20;
        // 拖动过一定距离就不算点击
        var delta = eventData.position - eventData.pressPosition;
        if(delta.magnitude > maxClickOffset)
        {
            return;
        }
        Vector2 imagePoint;
        RectTransformUtility.ScreenPointToLocalPointInRectangle(rawImage.rectTransform, eventData.position, imageCamera, out imagePoint);
        // Shifts the point so it is measured from the image centre whatever the pivot is; answer
        // positions use that origin. For example, with pivot 0.7 and width 1000, 200 is added to
        // x.
        var pivotCoordinate = rawImage.rectTransform.pivot - Vector2.one / 2;
        Vector2 imageSize = rawImage.rectTransform.rect.size;
        imagePoint = imagePoint + new Vector2(pivotCoordinate.x * imageSize.x, pivotCoordinate.y * imageSize.y);

        MatchResult matchResult = MatchAnswer(imagePoint);
        if (matchResult == MatchResult.Correct)
        {
            CheckIfWin();
        } 
        else if (matchResult == MatchResult.Wrong)
        {
            Image mark = Instantiate(wrongMarkPrefab, rawImage.transform);
            mark.rectTransform.anchoredPosition = imagePoint;
            GameEvents.ClickWrongEvent.Invoke();
        }
    }

    private MatchResult MatchAnswer(Vector2 position)
    {
        MatchResult matchResult = MatchResult.Wrong;
        // A hit on an already matched answer sets AlreadyMatched but the scan continues, so a
        // nearby unmatched answer still wins. The result is Wrong only when no answer lies within
        // 80 units, and AlreadyMatched places no mark.
        for (var i = 0; i < answers.Length; i++)
        {
            var answer = answers[i];
            if (Vector2.Distance(position, answer.Position) < 80)
            {
                if (answer.Matched)
                {
                    matchResult = MatchResult.AlreadyMatched;
                } 
                else 
                {
                    answer.Matched = true;
                    var answerOrder = i + 1;
                    // Set before the event is raised so that OnAnswerMatched, when it handles this
                    // event, sees the tap as its own.
                    isSelfClicked = true;
                    GameEvents.ClickMatchedEvent.Invoke(answerOrder);
                    matchResult = MatchResult.Correct;
                    break;
                }
            }
        }
        return matchResult;
    }

    protected virtual void CheckIfWin()
    {
        // Called only after a Correct tap; the win event fires once every answer is matched.
        if (answers.All(x => x.Matched))
        {
            GameEvents.GameWinEvent.Invoke();
        }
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
    /// Loads the correct-answer particle prefab from Resources and creates it under the given
    /// parent.
    /// </summary>
    private void AddEffects(Transform parentTransform)
    {
        var correctParticle = Resources.Load<GameObject>("Prefabs/CorrectParticle");
        Instantiate(correctParticle, parentTransform);
    }

    /// <summary>
    /// Returns the live list, so later correct marks also appear in a list the caller already
    /// holds.
    /// </summary>
    public List<GameObject> GetCorrects() 
    {
        return corrects;
    }
}

/// <summary>
/// An answer spot given in image units measured from the image centre, with a Matched flag that
/// both MatchAnswer and OnAnswerMatched set.
/// </summary>
public class PictureAnswer
{
    public PictureAnswer(Vector2 position)
    {
        Position = position;
        Matched = false;
    }

    public PictureAnswer(float x, float y)
    {
        Position = new Vector2(x, y);
        Matched = false;
    }

    public Vector2 Position { get; private set; }
    public bool Matched { get; set; }
}
