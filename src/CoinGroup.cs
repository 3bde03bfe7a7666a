/*
 * Shows the coin balance and animates increases. A coin change event either sets the text at once,
 * when the balance drops or stays the same, or starts a 0.5s countdown that Update uses to step
 * the text toward the balance.
 */
using UnityEngine;
using UnityEngine.UI;

public class CoinGroup : MonoBehaviour {
	private const float AnimationDuration = 0.5f;
	public Image image;
	public Text text;
	public bool onClickEnabled;
	private float countDownTime;
	private float lastTime;
	private string mTag = null;

	// Use this for initialization
	void Start () {
		text.text = WalletManager.Instance.Coins.ToString ();
		GameEvents.CoinChangeEvent.AddListener (UpdateCoinCount);
	}

	void OnDestroy() {
		GameEvents.CoinChangeEvent.RemoveListener (UpdateCoinCount);
	}
	
	// Update is called once per frame
	void Update () {
		if (countDownTime > 0) {
			float delta = Time.realtimeSinceStartup - lastTime;
			float current = GetCurrentDisplayCount ();
			// Each frame covers the share delta/countDownTime of the remaining gap. Showing 100
			// with a target of 200, 0.5s left and a delta of 0.1s adds 20, giving 120.
			int changeValue = (int)(delta / countDownTime * (WalletManager.Instance.Coins - current));
			countDownTime -= delta;
			int showValue = (int)(current + changeValue);
			// The last frame snaps to the exact balance, which absorbs any rounding loss.
			if (countDownTime <= 0) {
				showValue = WalletManager.Instance.Coins;
			}
			text.text = showValue.ToString ();
		}
		// Updated every frame, so the first delta after an event covers just one frame.
		lastTime = Time.realtimeSinceStartup;
	}

	void UpdateCoinCount(int coins) {
		float current = GetCurrentDisplayCount ();
		if (current >= coins) {
			text.text = coins.ToString ();
		} else {
			countDownTime = AnimationDuration;
		}
	}

	int GetCurrentDisplayCount() {
		// The shown text is the source of the current value, and an empty text counts as 0.
		if (string.IsNullOrEmpty (text.text)) {
			return 0;
		} else {
			return int.Parse (text.text);
		}
	}

	public void OnClick() {
		// When clicks are disabled, nothing is logged and the shop is not opened.
		if (onClickEnabled) {
			if (!string.IsNullOrEmpty(mTag)) {
				FirebaseAnalyticsUtil.recordUserBehavior (mTag);
			}
			DialogUtil.ShowDialog ("ShopDialog");
		}
	}

	public void SetLogTag(string tag) {
		mTag = tag;
	}
}
