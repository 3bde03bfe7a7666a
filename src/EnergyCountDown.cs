/*
 * Shows the next-energy countdown in a Text, driven by GameEvents. Each countdown tick writes
 * "NEXT IN mm:ss" (125 seconds shows "NEXT IN 02:05"), and a count of zero or less clears it. An
 * energy change clears the text only when hearts are full and otherwise leaves it as it is.
 */
using UnityEngine;
using UnityEngine.UI;

[RequireComponent(typeof(Text))]
public class EnergyCountDown : MonoBehaviour
{
    private Text text;

    private void Start()
    {
        text = GetComponent<Text>();
        GameEvents.EnergyChangeEvent.AddListener(UpdateEnergyCount);
        GameEvents.EnergyCountDownChangeEvent.AddListener(UpdateEnergyCountDown);
        UpdateEnergyCount(WalletManager.Instance.Hearts);
    }

    private void OnDestroy()
    {
        GameEvents.EnergyChangeEvent.RemoveListener(UpdateEnergyCount);
        GameEvents.EnergyCountDownChangeEvent.RemoveListener(UpdateEnergyCountDown);
    }

    private void UpdateEnergyCount(int energy)
    {
        if (!WalletManager.Instance.IsHeartsFull())
        {
            return;
        }
        text.text = string.Empty;
    }

    private void UpdateEnergyCountDown(int seconds)
    {
        if (seconds <= 0)
        {
            text.text = string.Empty;
            return;
        }
        text.text = string.Format("NEXT IN {0:00}:{1:00}", seconds/60, seconds%60);
    }

}
