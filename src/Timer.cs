using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Runs an action after a delay, on scaled or unscaled time. A hidden runner object, kept across
/// scene loads, checks the waiting actions each frame; an action whose owner was destroyed is
/// dropped without running.
/// </summary>
public class Timer : MonoBehaviour
{
    private class Entry
    {
        public float dueTime;
        public int frame;
        public bool realtime;
        public Action action;
        public MonoBehaviour owner;
    }

    private static Timer runner;

    private List<Entry> entries = new List<Entry>();

    /// <summary>
    /// Runs the action after the given seconds of scaled time, so it waits while timeScale is 0.
    /// </summary>
    public static void Schedule(float seconds, Action action, MonoBehaviour owner)
    {
        Add(new Entry { dueTime = Time.time + seconds, realtime = false, action = action, owner = owner });
    }

    /// <summary>
    /// Runs the action after the given seconds of real time, ignoring timeScale.
    /// </summary>
    public static void ScheduleRealtime(float seconds, Action action, MonoBehaviour owner)
    {
        Add(new Entry { dueTime = Time.realtimeSinceStartup + seconds, realtime = true, action = action, owner = owner });
    }

    private static void Add(Entry entry)
    {
        entry.frame = Time.frameCount;
        if (runner == null)
        {
            GameObject go = new GameObject("Timer");
            DontDestroyOnLoad(go);
            runner = go.AddComponent<Timer>();
        }
        runner.entries.Add(entry);
    }

    private void Update()
    {
        // Due actions are taken out first, so an action may schedule new ones while they run.
        List<Entry> due = new List<Entry>();
        for (int i = entries.Count - 1; i >= 0; i--)
        {
            Entry entry = entries[i];
            if (entry.owner == null)
            {
                entries.RemoveAt(i);
                continue;
            }
            float now = entry.realtime ? Time.realtimeSinceStartup : Time.time;
            // As in Unity, an action runs no earlier than the frame after it was scheduled.
            if (now >= entry.dueTime && Time.frameCount > entry.frame)
            {
                entries.RemoveAt(i);
                due.Insert(0, entry);
            }
        }

        // Each action fails alone, as a coroutine would: its exception is logged and the others run.
        foreach (Entry entry in due)
        {
            if (entry.owner == null)
            {
                continue;
            }
            try
            {
                entry.action();
            }
            catch (Exception e)
            {
                Debug.LogException(e);
            }
        }
    }
}
