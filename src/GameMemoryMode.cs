/*
 * Runs a two-phase memory round. The player first studies a story picture for the level's
 * StoryDuration seconds. The picture then switches to the question, and four seconds later a
 * 30-second answer countdown with the animated clock begins. isBegin drives the study phase, while
 * isCountingDown together with first drives the answer phase. Only the answer phase broadcasts
 * countdown and fail events. Hints zoom the picture to the first unmatched answer.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using Utils;

public class GameMemoryMode : GameBaseMode
{

    public Text timeText;
    public Text topText;
    public RectTransform upContainer;

    private NewModePictureArea pictureArea;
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
        // At 1080x1620 the ratio 1.5 is below 1888/1080, about 1.75, so scale becomes
        // (1080/1888)*1.5, about 0.86.
        if ((float)Screen.height / (float)Screen.width < neededHeight / w)
        {
            float scale = (w / neededHeight) * Screen.height / Screen.width;
            transform.localScale = Vector3.one * scale;
        }

        GameEvents.ImageScaleEvent.AddListener(HandleImageScaleChange);
    }

    void OnDestroy()
    {
        // Removed here so the event keeps no reference to a destroyed component.
        GameEvents.ImageScaleEvent.RemoveListener(HandleImageScaleChange);
    }


    // Update is called once per frame
    void Update()
    {
        if (isBegin)
        {
            // Same carry as the answer phase: leftover fractions roll into the next second.
            timeToAdd += Time.deltaTime;
            if (timeToAdd >= 1)
            {
                timeToAdd -= 1;
                leftTime -= 1;
                timeText.text = leftTime.ToString();
                if (leftTime <= 0)
                {
                    isBegin = false;
                    // The display is preset to the answer time during the 4s pause, before the
                    // answer phase resets leftTime itself.
                    timeText.text = ANSWER_TIME.ToString();
                    topText.text = GameSession.RawLevel.LevelInfo.Question;
                    pictureArea.SwitchToQuestion();
                    Timer.Schedule(4, delegate {
                        isCountingDown = true;
                        first = true;
                    }, this);
                }

            }
        }
        if (isCountingDown)
        {
            // first is set only when the study phase ends, so the clock intro and the leftTime
            // reset run once per answer phase.
            if (first)
            {
                clock.gameObject.SetActive(true);
                leftTime = ANSWER_TIME;
                timeToAdd = 0f;
                clock.rectTransform.DOAnchorPosX(380, 0.6f).SetEase(Ease.OutBack);
                first = false;
                Timer.Schedule(0.8f, delegate
                {
                    clock.sprite = clockStart;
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
            if (timeToAdd >= 1)
            {
                timeToAdd -= 1;
                leftTime -= 1;
                timeText.text = leftTime.ToString();
                GameEvents.GameCountDownEvent.Invoke(leftTime);
                // Unlike the study phase, reaching zero here fails the level.
                if (leftTime <= 0)
                {
                    GameEvents.GameFailEvent.Invoke();
                    isCountingDown = false;
                }
            }
            
        }
    }


    public override void StartNewGameSession(NewModeGameSession session)
    {
        pictureArea = Instantiate(session.RawLevel.PicturePrefab, upContainer) as NewModePictureArea;
        // The prefab must be a NewModePictureArea, or the as-cast yields null and SetAnswers
        // throws.
        pictureArea.SetAnswers(session.RawLevel.Id, session.Answers, session.RawLevel.LevelInfo.Answer);
        topText.text = session.RawLevel.LevelInfo.Question;
        // The study phase uses the level's own duration; the answer phase later switches to
        // ANSWER_TIME.
        leftTime = session.RawLevel.LevelInfo.StoryDuration;
        timeText.text = leftTime.ToString();
    }

    public override void StartGame()
    {
        Timer.Schedule(0.5f, delegate ()
        {
            // Starts the study phase, not the answer countdown.
            isBegin = true;
        }, this);
    }

    private void HandleImageScaleChange(float scale)
    {
    }

    public void ResetPictureZoom()
    {
        pictureArea.ZoomOut();
    }

    public override NewModeAnswerPosition ShowHint()
    {
        NewModePictureAnswer thisAnswer = null;
        // index becomes the 1-based position of the first unmatched answer.
        var index = 0;
        foreach (var item in GameSession.Answers)
        {
            index += 1;
            if(!item.Matched)
            {
                thisAnswer = item;
                break;
            }
        }

        if (thisAnswer == null)
        {
            return null;
        }

        // The hint position comes from zooming the picture to the answer, not from the magnifier
        // as in the find mode.
        var worldPosition = pictureArea.ZoomIn(thisAnswer.Position);
        pictureArea.ShowHint(thisAnswer.Position);
        return new NewModeAnswerPosition(worldPosition, index);
    }

    public override void HideHint()
    {
        pictureArea.HideHintMagnifier();
    }

    public override void BlockClick(bool isBlock)
    {
        base.BlockClick(isBlock);
        pictureArea.BlockClick(isBlock);
    }
}
