/*
 * A countdown clock for a challenge round. Update adds frame time to timeCount; once timeCount
 * passes timeCountingInterval, UpdateTimer turns the elapsed time into digits and two pointer
 * rotations, and fires ChallengeFailEvent when time runs out. ChallengeFailEvent also pauses this
 * timer, and ChallengeTimeLimitEvent replaces the limit, which starts at 20 seconds. Because time
 * is counted upward, AddTime and Reset work by lowering timeCount.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class ChallengeTimer : MonoBehaviour
{
    private float CHALLENGE_TIME_LIMIT = 20;

    [SerializeField]
    private Text title;

    [SerializeField]
    
    private Image clock;

    [SerializeField]
    
    private Image clockPointer;

    [SerializeField]
    private RotationPivot clockPointerPivot;

    [SerializeField]
    private RotationPivot clockPointerPivotMin;

    public Text digitTime;

    private int timeState = 0;

    private bool isPaused;

    private float timeCount;
    private float timeCountingInterval;

    private void Awake()
    {
        GameEvents.ChallengeFailEvent.AddListener(Pause);
        GameEvents.ChallengeTimeLimitEvent.AddListener(SetCHALLENGE_TIME_LIMIT);
    }

    private void OnDestroy()
    {
        GameEvents.ChallengeFailEvent.RemoveListener(Pause);
        GameEvents.ChallengeTimeLimitEvent.RemoveListener(SetCHALLENGE_TIME_LIMIT);
    }

    private void SetCHALLENGE_TIME_LIMIT(float value)
    {
        CHALLENGE_TIME_LIMIT = value;
    }

    void Update()
    {
        if (isPaused)
        {
            return;
        }
        timeCount += Time.deltaTime;
        if (timeCount < timeCountingInterval)
        {
            return;
        }
        UpdateTimer();
    }

    public void OnTimeOut()
    {
        GameEvents.ChallengeFailEvent.Invoke();
    }
    public void TimeLeft()
    {
        // Listeners of ChallengeTimeLeftEvent get the remaining time clamped at 0.
        float timeLeft = CHALLENGE_TIME_LIMIT - timeCount;
        digitTime.text = Mathf.RoundToInt(timeLeft).ToString();
        GameEvents.ChallengeTimeLeftEvent.Invoke(timeLeft > 0 ? timeLeft : 0);
    }

    public void Reset()
    {
        timeCount = 0;
    }

    public void Pause()
    {
        isPaused = true;
    }

    public void Resume()
    {
        isPaused = false;
    }

    public void AddTime(float time, System.Action onComplete )
    {
        var addTimeAnim = AddTimeAnim.Show(transform, 2,
            () =>
            {
                // Subtracting from elapsed time extends the time left; this happens only when the
                // animation's callback runs.
                timeCount -= time;
                TimeLeft();
                if (onComplete != null)
                {
                    onComplete();
                }

            });
        addTimeAnim.ShowInit(clock.transform.position + Vector3.up * 3, 1);
    }

    public void UpdateTimer()
    {
        if (isPaused)
        {
            return;
        }
        // rate is the fraction of the limit that is left: a limit of 20 and a timeCount of 5 give
        // 0.75. The minute pointer then sits at 270 degrees, and rate times the limit is the 15
        // seconds left.
        float rate = 1 - timeCount / CHALLENGE_TIME_LIMIT;
        if (rate <= 0)
        {
            digitTime.text = 0.ToString();
            OnTimeOut();
        }
        else
        {
            TimeLeft();

            // With under 60 seconds left, the main pointer turns 360 degrees per second left;
            // otherwise it turns 360 degrees per minute left.
            if (CHALLENGE_TIME_LIMIT - timeCount < 60)
            {
                clockPointerPivot.SetRotation(Quaternion.Euler(0, 0, 360 * rate * CHALLENGE_TIME_LIMIT));                
            }
            else
            {
                clockPointerPivot.SetRotation(Quaternion.Euler(0, 0, 360 * rate * CHALLENGE_TIME_LIMIT / 60));        
            }
            clockPointerPivotMin.SetRotation(Quaternion.Euler(0, 0, 360 * rate));        
        }       
    }

    public void SetTitle(string value)
    {
        title.text = value;
    }
}
