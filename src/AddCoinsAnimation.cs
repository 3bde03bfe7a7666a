using UnityEngine;
using DG.Tweening;

/// <summary>
/// Adds coins to the wallet and flies a few coin icons from where they were won to the coin group.
/// </summary>
public class AddCoinsAnimation : MonoBehaviour
{
    public GameObject coinImagePrefab;

    public Transform coinAnimContainer;

    public Transform coinGroupImage;

    /// <summary>
    /// The wallet gets the coins at once; the flight only shows them arriving, and the object goes
    /// when the last icon lands.
    /// </summary>
    public static void AddCoins(int coins, Vector3 from, bool calcCoinNum = true)
    {
        WalletManager.Instance.AddCoins(coins);

        AddCoinsAnimation animRc = Resources.Load<AddCoinsAnimation>("Dialogs/AddCoinsAnimation");
        AddCoinsAnimation anim = Instantiate(animRc);
        anim.GetComponent<Canvas>().worldCamera = Camera.main;
        // With calcCoinNum false, one icon flies per coin.
        int numAnimCoins = calcCoinNum ? CalculateAnimCoins(coins) : coins;
        anim.PlayCoinsAnimation(from, numAnimCoins);
    }

    void PlayCoinsAnimation(Vector3 from, int numAnimCoins)
    {
        Sequence sequence = DOTween.Sequence();
        // Keeps the sequence non-empty, so with zero icons it still completes.
        sequence.AppendInterval(0.01f);
        for (int i = 0; i < numAnimCoins; i++)
        {
            GameObject coinAnimObj = Instantiate(coinImagePrefab);
            coinAnimObj.transform.SetParent(coinAnimContainer);
            // Spreads icons horizontally by up to 0.6 world units either side of the start point.
            coinAnimObj.transform.position = new Vector3(from.x + Random.Range(-0.6f, 0.6f), from.y, from.z);
            coinAnimObj.SetActive(true);
            coinAnimObj.transform.localScale = Vector3.one * 0.05f;

            Sequence seq = DOTween.Sequence();
            seq.Append(coinAnimObj.transform.DOScale(Vector3.one, 0.3f));
            seq.Join(coinAnimObj.transform.DOPath(new Vector3[] { coinGroupImage.position }, 0.8f, PathType.Linear, PathMode.Full3D));
            seq.OnComplete(() =>
            {
                Destroy(coinAnimObj);
            });
            // Each icon starts 0.05s after the previous one.
            sequence.Join(seq.SetDelay(i * 0.05f));
        }
        sequence.OnComplete(() =>
        {
            Destroy(gameObject);
        });
        // Unscaled time, so the flight goes on while a dialog has the game paused.
        sequence.SetUpdate(true);
    }

    static int CalculateAnimCoins(int coins)
    {
        // coins/50 clamped to 3..20, e.g. 100 gives 3, 500 gives 10, 2000 gives 20.
        return Mathf.Max(Mathf.Min(coins / 50, 20), 3);
    }
}
