/*
 * Shows the heart count and refill timer. It redraws on every energy change event and once per
 * second from Update. RefreshEnergyCount picks one of three displays: permanent infinite lives,
 * timed infinite lives with a red countdown, or the normal count with time until the next heart.
 */
using UnityEngine;
using UnityEngine.UI;
using Utils;

public class EnergyGroup : MonoBehaviour {
	public Text energyCount;
	public Text energyTime;

	public Image infinteLiveBgImage;
	public Image infinteLiveImage;
	public Sprite infinteLivesBg;
	public Sprite normalLives;
	private float timeCount;
	private string mTag = null;

	// Use this for initialization
	void Start () {
		RefreshEnergyCount();
		GameEvents.EnergyChangeEvent.AddListener (UpdateEnergyCount);
	}
	
	// Update is called once per frame
	void Update () {
		// Time.deltaTime is scaled, so the once-per-second refresh pauses while Time.timeScale is
		// 0.
		timeCount += Time.deltaTime;
		if (timeCount >= 1) {
			RefreshEnergyCount ();
			timeCount = 0;
		}
	}

	void OnDestroy() {
		GameEvents.EnergyChangeEvent.RemoveListener (UpdateEnergyCount);
	}

	void UpdateEnergyCount(int energy) {
		RefreshEnergyCount ();
	}

	void RefreshEnergyCount() {
		// With permanent infinite lives, both texts are cleared and only the infinite icon shows.
		if (WalletManager.Instance.HeartsInfinite) {
			infinteLiveBgImage.sprite = infinteLivesBg;
			infinteLiveImage.gameObject.SetActive (true);
			energyCount.text = string.Empty;
			energyTime.text = string.Empty;
			energyTime.fontSize = 20;
			energyTime.SetColor ("#ffffff", 1f);
		} else if (UserStrategy.IsInfiniteLifeTime ()) {
			infinteLiveBgImage.sprite = infinteLivesBg;
			infinteLiveImage.gameObject.SetActive (true);
			energyCount.text = string.Empty;
			// Remaining seconds are the end stamp minus the current Unix time. An end of 1000 at
			// time 880 leaves 120 seconds.
			int infiniteTime = UserStrategy.GetInfiniteLifeEndTime () - TimeUtil.GetCurrentUnixTimeStamp ();
			energyTime.text = TimeUtil.TimeFormatInMinSec (infiniteTime);
			energyTime.SetColor ("#ff2b00", 1f);
		} else {
			infinteLiveBgImage.sprite = normalLives;
			infinteLiveImage.gameObject.SetActive (false);
			energyCount.text = WalletManager.Instance.Hearts.ToString ();
			// A count of 5 or more shows "Full" instead of a timer.
			if (WalletManager.Instance.Hearts >= 5) {
				energyTime.text = "Full";
			} else {
				int timeLeft = WalletManager.Instance.GetHeartCountingTimeLeft ();
				// A remaining time of zero or less leaves the timer text blank.
				energyTime.text = timeLeft <= 0 ? string.Empty : TimeUtil.TimeFormatInMinSec (timeLeft);
			}
			energyTime.SetColor ("#ffffff", 1f);
		}
	}

	public void OnClick() {
		if (!string.IsNullOrEmpty(mTag)) {
			FirebaseAnalyticsUtil.recordUserBehavior (mTag);
		}
		DialogUtil.ShowDialog ("EnergyDialog");
	}

	public void SetLogTag(string tag) {
		mTag = tag;
	}
}
