/*
 * Runs a timed find-the-answers round. A new session instantiates the level's picture area and
 * resets the 30-second clock, and StartGame arms the countdown after half a second. Update then
 * animates a clock in and ticks one second at a time, broadcasting each remaining count. At zero
 * it restores the question and raises the fail event. Hints point the picture area at the first
 * unmatched answer.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class GameFindMode : GameBaseMode {

    public Text timeText;
    public Text topText;
    public RectTransform pictureContainer;

    private PictureFindArea pictureArea;
    private static int ANSWER_TIME = 30;

	private float timeToAdd = 0f;
    private int leftTime = 0;

    public Image clock;
    public Sprite clockInit;
    public Sprite clockStart;
    private bool isBegin;
    private bool first;

    // Use this for initialization
    void Start()
    {
        float w = 1080; //参考宽度
        float h = 1476; //参考高度屏幕可用高度
				float characterWidth = 206;
				float scaledCharacterWidth = characterWidth * Screen.width / w;
				float neededHeight = h + scaledCharacterWidth * 2;
        // When the screen is shorter relative to its width than the reference area plus two
        // character widths, the whole mode is shrunk to fit. For example, at 1080x1920
        // scaledCharacterWidth is 206, neededHeight is 1888, and 1920/1080 is about 1.78, which is
        // not below 1888/1080, about 1.75, so no scaling happens.
        if ((float)Screen.height / (float)Screen.width < neededHeight / w)
        {
            float scale = (w / neededHeight) * Screen.height / Screen.width;
            transform.localScale = Vector3.one * scale;
        }
    }


    // Update is called once per frame
    void Update()
    {
        // isCountingDown is set by StartGame or BlockClick(false), and cleared by BlockClick(true)
        // or when time runs out.
        if (isCountingDown)
        {
            // isBegin is never reset here, so the clock intro plays only on the first frame the
            // countdown runs.
            if (!isBegin)
            {
                clock.gameObject.SetActive(true);
                timeToAdd = 0f;
                // The clock slides in to x 380 with overshoot over 0.6s. At 0.8s it flashes the
                // start sprite for 0.1s, and at 0.92s it slides on to x 500. From 1.12s it bobs
                // between y 732 and 716 forever.
                clock.rectTransform.DOAnchorPosX(380, 0.6f).SetEase(Ease.OutBack);
                isBegin = true;
                Timer.Schedule(0.8f, delegate
                {
                    clock.sprite= clockStart;
                    Timer.Schedule(0.1f, delegate
                    {
                        clock.sprite = clockInit;
                    }, this);
                    Timer.Schedule(0.12f, delegate
                    {
                        clock.rectTransform.DOAnchorPosX(500, 0.3f);
                    }, this);
                }, this);
                Timer.Schedule(1.12f, delegate
               {
                   Sequence seq = DOTween.Sequence();
                   seq.Append(clock.rectTransform.DOAnchorPosY(722 + 10, 1))
                   .Append(clock.rectTransform.DOAnchorPosY(722 - 6, 1.5f)).AppendInterval(1).SetLoops(-1);
               }, this);
            }
            timeToAdd += Time.deltaTime;
            // Carry the fraction so ticks do not drift: 1.03s accumulated ticks once and keeps
            // 0.03.
            if(timeToAdd >= 1)
            {
                timeToAdd -= 1;
                leftTime -= 1;
                timeText.text = leftTime.ToString();
                GameEvents.GameCountDownEvent.Invoke(leftTime);
                // Clearing isCountingDown stops further ticks, so the fail event is not raised
                // again on later frames.
                if(leftTime <= 0)
                {
                    clock.gameObject.SetActive(false);
                    isCountingDown = false;
                    timeText.text = string.Empty;
                    topText.text = GameSession.RawLevel.LevelInfo.Question;
                    GameEvents.GameFailEvent.Invoke();
                }
            }
        }
    }


    public override void StartNewGameSession(NewModeGameSession session)
    {
        // The level prefab must be a PictureFindArea; otherwise the as-cast gives null and
        // SetAnswers throws.
        pictureArea = Instantiate(session.RawLevel.PicturePrefab, pictureContainer) as PictureFindArea;
        pictureArea.SetAnswers(session.RawLevel.Id, session.Answers);
        topText.text = session.RawLevel.LevelInfo.Question;
        leftTime = ANSWER_TIME;
        timeText.text = leftTime.ToString();
    }

    public override void StartGame()
    {
        Timer.Schedule(0.5f, delegate ()
        {
            isCountingDown = true;
        }, this);
    }

    public override NewModeAnswerPosition ShowHint()
    {
        NewModePictureAnswer thisAnswer = null;
        // index ends as the 1-based position of the first unmatched answer: with the first matched
        // and the second not, it is 2.
        var index = 0;
        foreach (var item in GameSession.Answers)
        {
            index += 1;
            if (!item.Matched)
            {
                thisAnswer = item;
                break;
            }
        }

        // All answers are matched, so no hint is shown.
        if (thisAnswer == null)
        {
            return null;
        }

        var hintMagnifier = pictureArea.ShowHint(thisAnswer.Position);
        var worldPosition = hintMagnifier.transform.position;
        return new NewModeAnswerPosition(worldPosition, index);
    }

    public override void HideHint()
    {
        pictureArea.HideHintMagnifier();
    }

    public override void BlockClick(bool isBlock)
    {
        base.BlockClick(isBlock);
        // Blocks the picture area's input as well as pausing the countdown in the base class.
        pictureArea.BlockClick(isBlock);
    }

}
