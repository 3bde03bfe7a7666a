/*
 * Holds the pair of spot-the-difference pictures, scales itself to fit the screen, and drives the
 * tutorial guides and hints over both pictures. SetGameSession instantiates the level's picture
 * prefab into the upper and lower containers with one shared random value and copies the answer
 * list for guiding. ShowGuide moves through a tap hand, a pinch hint and no guide, dropping
 * matched answers from the guide list. A scale event during the pinch step replaces the pinch hint
 * with a tap hand at the same spot. Hints always target the first unmatched answer.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class GameArea : MonoBehaviour
{

    public RectTransform upContainer;
    public RectTransform downContainer;

    public HandGuide handGuidePrefab;
    public RectTransform pinchGuidePrefab;

    protected PictureArea upArea;
    protected PictureArea downArea;

    protected GameSession gameSession;

    protected List<PictureAnswer> guideHandPos;

    private GameObject upHandObject;
    private GameObject downHandObject;
    private GameObject pinchObject;

    private int guideStep = -1;


    void Start()
    {

        // The reference layout is 1080×1476 with a 206-unit border above and below, scaled by
        // screen width. Example: a 1080×1920 screen leaves 1508, ratio 1.40 ≥ 1.37, so no scaling.
        // A 1080×1800 screen leaves 1388, giving a rate of 1388 / 1476 ≈ 0.94.
        var width = 1080f;
        var height = 1476f;
        var borderHeight = 206f;

        var w = Screen.width;
        var h = Screen.height;
        var border = borderHeight*w/width;
        var freeHeight = h - border * 2f;

        if (freeHeight / w < height / width)
        {
            var rate = width / height * freeHeight / w;
            transform.localScale = Vector3.one * rate;
        }

        GameEvents.ImageScaleEvent.AddListener(HandleImageScaleChange);
    }

    private void OnDestroy()
    {
        GameEvents.ImageScaleEvent.RemoveListener(HandleImageScaleChange);
    }

    public virtual void SetGameSession(GameSession session)
    {
        gameSession = session;

        upArea = Instantiate(session.RawLevel.PicturePrefab, upContainer);
        downArea = Instantiate(session.RawLevel.PicturePrefab, downContainer);

        // Both areas receive the same random value, and isDown tells them apart.
        var rand = UnityEngine.Random.Range(0, 65536);

        upArea.SetAnswers(levelId: gameSession.RawLevel.Id, answers: gameSession.Answers, random: rand, isDown: false);
        downArea.SetAnswers(levelId: gameSession.RawLevel.Id, answers: gameSession.Answers, random: rand, isDown: true);

        // This is a separate list, so removing guided answers leaves the session's array
        // unchanged.
        guideHandPos = gameSession.Answers.ToList<PictureAnswer>();
    }

    /// <summary>
    /// Guide phase 1: Click hand
    /// Guide phase 2: Zoom in/out
    /// Guide phase 3: None
    /// </summary>
    public void ShowGuide(int step, PictureAnswer matchedAnswer)
    {
        // A matched answer is dropped from the guide list even when step is 0 or less and nothing
        // else happens.
        if (matchedAnswer != null)
        {
            guideHandPos.Remove(matchedAnswer);
        }

        if (step <= 0)
        {
            return;
        }

        guideStep = step;
        if (step == 1)
        {
            PictureAnswer answer = null;
            // Step 1 targets the third remaining answer when more than two remain; otherwise
            // ShowHandGuide picks one at random.
            if (guideHandPos.Count > 2)
            {
                answer = guideHandPos[2];
            }

            ShowHandGuide(answer);
            return;
        }

        // Any step above 1 removes the tap hand. Step 2 then shows the pinch hint, and higher
        // steps remove that too.
        RemoveHandGuide();

        if (step == 2)
        {
            PictureAnswer answer = null;
            if (guideHandPos.Count > 2)
            {
                answer = guideHandPos[2];
            }

            ShowPinchGuide(answer);
            return;
        }

        RemovePinchGuide();
    }

    private void ShowHandGuide(PictureAnswer answer)
    {
        if (answer == null)
        {
            var i = Random.Range(0, guideHandPos.Count);
            answer = guideHandPos[i];
        }

        ShowHandGuide(answer.Position);
    }

    private void ShowHandGuide(Vector2 anchoredPosition)
    {
        // The upper copy gets SetHandActive(false), while the lower copy is left as instantiated.
        // Both copies share the same anchored position.
        var hand = Instantiate(handGuidePrefab, upArea.transform);
        hand.GetComponent<RectTransform>().anchoredPosition = anchoredPosition;
        hand.SetHandActive(false);
        upHandObject = hand.gameObject;

        hand = Instantiate(handGuidePrefab, downArea.transform);
        hand.GetComponent<RectTransform>().anchoredPosition = anchoredPosition;
        downHandObject = hand.gameObject;
    }

    private void RemoveHandGuide()
    {
        if (upHandObject != null)
        {
            Destroy(upHandObject);
            upHandObject = null;
        }
        if (downHandObject != null)
        {
            Destroy(downHandObject);
            downHandObject = null;
        }
    }

    private void ShowPinchGuide(PictureAnswer answer)
    {
        var pinch = Instantiate(pinchGuidePrefab, downArea.transform);
        if (answer == null)
        {
            var i = Random.Range(0, guideHandPos.Count);
            answer = guideHandPos[i];
        }
        pinch.anchoredPosition = answer.Position;
        pinchObject = pinch.gameObject;
    }

    private void RemovePinchGuide()
    {
        if (pinchObject != null)
        {
            Destroy(pinchObject);
            pinchObject = null;
        }
    }

    private void HandleImageScaleChange(float scale)
    {
        // During step 2, the first scale change swaps the pinch hint for a tap hand at the pinch
        // position. Later scale events find no pinch object.
        if (guideStep == 2 && pinchObject != null)
        {
            ShowHandGuide(pinchObject.GetComponent<RectTransform>().anchoredPosition);
        }

        RemovePinchGuide();
    }

    public void ResetPictureZoom()
    {
        upArea.ZoomOut();
        downArea.ZoomOut();
    }

    public virtual AnswerPosition ShowHint()
    {
        PictureAnswer answer = null;
        int order = 0;
        // The order counts answers up to and including the first unmatched one, so it is
        // one-based. Example: if the first two are matched, the third gives order 3.
        foreach (var diff in gameSession.Answers)
        {
            order++;

            if (!diff.Matched)
            {
                answer = diff;
                break;
            }
        }

        // When all answers are matched, the method returns null and leaves the zoom unchanged.
        if (answer == null)
        {
            return null;
        }

        // Both pictures zoom to the answer, but only one, chosen at random, shows the magnifier.
        // Its world position is returned for the flying hint.
        var upWorldPos = upArea.ZoomIn(answer.Position);
        var downWorldPos = downArea.ZoomIn(answer.Position);

        Vector3 worldPos;

        if (UnityEngine.Random.Range(0, 2) == 0)
        {
            upArea.ShowHint(answer.Position);
            worldPos = upWorldPos;
        }
        else
        {
            downArea.ShowHint(answer.Position);
            worldPos = downWorldPos;
        }

        return new AnswerPosition(worldPos, order);
    }

    public void HideHint()
    {
        upArea.HideHintMagnifier();
        downArea.HideHintMagnifier();
    }

    public void ShowAutoHint()
    {
        PictureAnswer answer = null;
        int order = 0;
        foreach (var diff in gameSession.Answers)
        {
            order++;

            if (!diff.Matched)
            {
                answer = diff;
                break;
            }
        }

        if (answer == null)
        {
            return;
        }

        // The auto hint resets the zoom on both pictures before marking the answer on each.
        upArea.ZoomOut();
        downArea.ZoomOut();

        upArea.ShowAutoHint(answer.Position);
        downArea.ShowAutoHint(answer.Position);
    }

    public void BlockClick(bool isBlock)
    {
        upArea.BlockClick(isBlock);
        downArea.BlockClick(isBlock);
    }
}
