using System.Collections.Generic;
using System.Linq;
using UnityEngine;

/// <summary>
/// 倒计时中心类
/// </summary>
public class CountDownCenter : MonoBehaviour
{
    /// <summary>
    /// 默认倒计时器
    /// </summary>
    public static CountDownCenter DefaultCenter { get; private set; }

    /// <summary>
    /// 观察者字典
    /// </summary>
    private Dictionary<string, CountDownTimer> countdownDic;

    private void Awake()
    {
        // The last instance to wake becomes DefaultCenter.
        DefaultCenter = this;
        countdownDic = new Dictionary<string, CountDownTimer>();
    }

    private void Update()
    {
        if (countdownDic == null || countdownDic.Count == 0) return;
        // Iterates over a copy of the keys because timers remove themselves, or each other, from
        // the dictionary during the loop; a key removed meanwhile is skipped.
        foreach (string key in countdownDic.Keys.ToList())
        {
            if (!countdownDic.TryGetValue(key, out CountDownTimer observer)) continue;
            observer.NotifyObserver(() => 
            {
                countdownDic.Remove(key);
            });
        }
    }

    /// <summary>
    /// 启动定时器
    /// </summary>
    /// <param name="seconds">Seconds.</param>
    /// <param name="key">Key.</param>
    /// <param name="callback">Callback.</param>
    public void StartCountDown(int seconds, string key, System.Action<int> callback)
    {
        // Starting again with the same key replaces the running timer, and the old callback stops.
        countdownDic[key] = new CountDownTimer(seconds, callback);
    }

    /// <summary>
    /// 停止定时器
    /// </summary>
    /// <param name="key">Key.</param>
    public void StopCountDown(string key)
    {
        if (countdownDic.ContainsKey(key))
        {
            countdownDic.Remove(key);
        }
    }
}
