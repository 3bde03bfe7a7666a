using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The game screen's bottom bar: the level countdown and the list of differences found so far.
/// The clock runs in Update on scaled time; pause, win and fail stop it, resume and reset start it
/// again.
/// </summary>
public class BottomBar : MonoBehaviour
{
    [SerializeField]
    private Text timeText;

    [SerializeField]
    private Text countText;

    [SerializeField]
    private Transform listContainer;

    [SerializeField]
    private DifferencesListItem itemPrefab;

    /// <summary>
    /// Covers the bar while the game is paused.
    /// </summary>
    [SerializeField]
    private GameObject mask;

    /// <summary>
    /// Called once when the countdown reaches zero.
    /// </summary>
    public Action OnTimeoutAction;

    private float totalTime;
    private float timeLeft;
    private float elapsedTime;
    private float punishTime;
    private bool isRunning;

    private List<DifferencesListItem> items = new List<DifferencesListItem>();
    private int foundCount;

    /// <summary>
    /// The level time is read here, before any Start, so a SetTotalTime from a controller's Start
    /// is not overwritten.
    /// </summary>
    private void Awake()
    {
        totalTime = ConfigController.GetLevelTime();
        timeLeft = totalTime;
        punishTime = UserStrategy.GetPunishTime();
        isRunning = true;
        mask.SetActive(false);
        ShowTime();
        ShowCount();
    }

    private void Update()
    {
        if (!isRunning)
        {
            return;
        }

        elapsedTime += Time.deltaTime;
        timeLeft -= Time.deltaTime;
        if (timeLeft <= 0)
        {
            // The clock stops at zero, so the timeout fires once until time is added or reset.
            timeLeft = 0;
            isRunning = false;
            ShowTime();
            if (OnTimeoutAction != null)
            {
                OnTimeoutAction();
            }
            return;
        }
        ShowTime();
    }

    public void SetTotalTime(float seconds)
    {
        totalTime = seconds;
        timeLeft = seconds;
        ShowTime();
    }

    /// <summary>
    /// A wrong tap takes the punish time off the clock, down to zero at most.
    /// </summary>
    public void Wrong()
    {
        timeLeft = Mathf.Max(0, timeLeft - punishTime);
        ShowTime();
    }

    public void Pause()
    {
        isRunning = false;
        mask.SetActive(true);
    }

    public void Resume()
    {
        isRunning = true;
        mask.SetActive(false);
    }

    public void HideMask()
    {
        mask.SetActive(false);
    }

    /// <summary>
    /// Starts the clock again from the full level time; the found list and elapsed time are kept.
    /// </summary>
    public void Reset()
    {
        timeLeft = totalTime;
        isRunning = true;
        mask.SetActive(false);
        ShowTime();
    }

    public void OnWin()
    {
        isRunning = false;
    }

    public void OnFail()
    {
        isRunning = false;
    }

    public float GetTimeLeft()
    {
        return timeLeft;
    }

    /// <summary>
    /// Whole seconds the clock has run, not counting pauses; penalties and added time do not
    /// change it.
    /// </summary>
    public int GetElapsedTime()
    {
        return Mathf.FloorToInt(elapsedTime);
    }

    /// <summary>
    /// Plays the "+Ns" pop-up over the clock; with addToClock the seconds are added at once, so a
    /// resume right after cannot time out again.
    /// </summary>
    public void PlayAddTimeAnim(bool addToClock, float extraTime)
    {
        if (addToClock)
        {
            timeLeft += extraTime;
            ShowTime();
        }
        AddTimeAnim.Show(timeText.transform, extraTime, null);
    }

    public void SetDifferencesCount(int count)
    {
        for (int i = 0; i < count; i++)
        {
            DifferencesListItem item = Instantiate(itemPrefab, listContainer);
            items.Add(item);
        }
        ShowCount();
    }

    /// <summary>
    /// Marks the next unfound item of the list, with the clue's sprite when there is one, and
    /// returns it.
    /// </summary>
    public DifferencesListItem Bingo(Sprite clueSprite = null)
    {
        DifferencesListItem item = items[foundCount];
        item.Bingo(clueSprite);
        foundCount++;
        ShowCount();
        return item;
    }

    /// <summary>
    /// Removes the found list, for the next level on the same screen.
    /// </summary>
    public void Clear()
    {
        foreach (var item in items)
        {
            Destroy(item.gameObject);
        }
        items.Clear();
        foundCount = 0;
        ShowCount();
    }

    private void ShowTime()
    {
        int seconds = Mathf.CeilToInt(timeLeft);
        timeText.text = string.Format("{0}:{1:00}", seconds / 60, seconds % 60);
    }

    private void ShowCount()
    {
        countText.text = string.Format("{0}/{1}", foundCount, items.Count);
    }
}
