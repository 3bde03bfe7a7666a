using System;
using Utils;

/// <summary>
/// 倒计时，创建并返回观察者
/// </summary>
public class CountDownTimer
{
    /// <summary>
    /// 目标时间
    /// </summary>
    /// <value>The target timestamp.</value>
    public int TargetTimestamp { get; private set; }

    /// <summary>
    /// 回执
    /// </summary>
    /// <value>The callback.</value>
    public Action<int> Callback { get; private set; }

    /// <summary>
    /// 上次时间
    /// </summary>
    private int calledSeconds;

    /// <summary>
    /// 构造方法
    /// </summary>
    /// <param name="seconds">Seconds.</param>
    /// <param name="callback">Callback.</param>
    public CountDownTimer(int seconds, Action<int> callback)
    {
        // Counts in whole Unix seconds, so the callback fires at most once per second and follows
        // wall-clock time, not timeScale.
        TargetTimestamp = TimeUtil.GetCurrentUnixTimeStamp() + seconds;
        Callback = callback;
        // Set one above seconds so the first NotifyObserver call always fires, reporting the full
        // count.
        calledSeconds = seconds + 1; //直接调用的时间
    }

    /// <summary>
    /// 通知观察者
    /// </summary>
    public void NotifyObserver(Action endCallback)
    {
        int nowSeconds = TargetTimestamp - TimeUtil.GetCurrentUnixTimeStamp();
        // Fires only when the remaining whole seconds drop, so updates within the same second are
        // skipped.
        if (nowSeconds < calledSeconds)
        {
            calledSeconds = nowSeconds;
            if (calledSeconds < 0)
            {
                // Clamped so late frames still report 0 exactly once, after which the timer is
                // removed.
                calledSeconds = 0;
            }
            if(calledSeconds ==0 && endCallback!=null)
            {
                // End runs before the final Callback(0), so the timer is already out of the centre
                // when the callback sees 0.
                endCallback();
            }
            if (Callback != null)
            {
                Callback(calledSeconds);
            }
        }
    }
}
