/*
 * Holds one challenge round's scale, time and reward score; InvokeAction runs timerAction and then
 * nextAction, skipping any that is null.
 */
using UnityEngine;
using UnityEngine.UI;

public class ChallengeConfig
{
    public float scale;
    public float time;
    public int rewardScore;

    public System.Action timerAction;
    public System.Action nextAction;

    public void InvokeAction()
    {
        if (timerAction != null)
        {
            timerAction();
        }

        if (nextAction != null)
        {
            nextAction();
        }
    }
}
