/*
 * Coin shop that pauses the game while open. Show sets time scale to 0, subscribes to the
 * free-coin video and payment events, sets the video button's spinner, and hides the remove-ad
 * cell for users who already have its benefits; OnDestroy drops the subscriptions. The video flow
 * runs from click, to reward flag, to a close event that grants the coins. Purchases go through
 * PaymentController and come back through OnPurchaseSuccess, which either applies the bundle or
 * plays the coin animation for the pack's amount.
 */
using System;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class ShopDialog : Dialog
{
    public RewardedAdButton adButton;
    public GameObject coinsGroup;
    /// <summary>
    /// Set by the reward event and cleared in OnVideoClosed, so coins are granted once per reward.
    /// </summary>
    private bool isRewarded;
    /// <summary>
    /// Blocks repeat ad clicks until the video closes.
    /// </summary>
    private bool isClickVideoBtn;
    private bool isClosing;

	public RectTransform content;
	public RectTransform costGroup;
	public RectTransform removeAdCell;
	/// <summary>
	/// Space freed when the remove-ad cell is hidden: its height plus 40. It is set in Show before
	/// InitScrollView uses it.
	/// </summary>
	float moveHeight;

	public override void Show()
    {
        base.Show();
        Time.timeScale = 0f;

		moveHeight = removeAdCell.sizeDelta.y + 40;
        Reg.EventDispatcher.AddEventListener<AppEvent<string>>("freeCoinVideoRewarded", OnVideoReward);
        Reg.EventDispatcher.AddEventListener<AppEvent>("freeCoinVideoLoaded", OnVideoLoaded);
        Reg.EventDispatcher.AddEventListener<AppEvent>("freeCoinVideoClosed", OnVideoClosed);

        Reg.EventDispatcher.AddEventListener<AppEvent<string>>("payment_successed", OnPurchaseSuccess);

        if (AppRewardAd.FreeCoin.IsLoadedWhenShow())
        {
            adButton.ShowLoading(false);
        }
        else
        {
            adButton.ShowLoading(true);
            AppRewardAd.FreeCoin.LoadAd();
        }

        FirebaseAnalyticsUtil.recordUserBehavior("Store_show");

        // Users who are already ad-free or have infinite hearts get the layout without the
        // remove-ad cell.
        if (PlatformUtils.IsAdFreeUser() || WalletManager.Instance.HeartsInfinite) {InitScrollView();}
    }

    protected override bool ShouldPauseGame()
    {
        return true;
    }

    public override void Close()
    {
        // Restores time and hides coinsGroup before the base close.
        Time.timeScale = 1f;
        coinsGroup.SetActive(false);
        base.Close();

        FirebaseAnalyticsUtil.recordUserBehavior("Store_close");
    }

    private void OnDestroy()
    {
        Reg.EventDispatcher.RemoveEventListener<AppEvent<string>>("freeCoinVideoRewarded", OnVideoReward);
        Reg.EventDispatcher.RemoveEventListener<AppEvent>("freeCoinVideoLoaded", OnVideoLoaded);
        Reg.EventDispatcher.RemoveEventListener<AppEvent>("freeCoinVideoClosed", OnVideoClosed);

        Reg.EventDispatcher.RemoveEventListener<AppEvent<string>>("payment_successed", OnPurchaseSuccess);
    }

    private void OnVideoReward(AppEvent<string> evt)
    {
        isRewarded = true;
    }

    private void OnVideoLoaded(AppEvent evt)
    {
        adButton.ShowLoading(false);
    }

    private void OnVideoClosed(AppEvent evt)
    {
        if (isRewarded)
        {
            isRewarded = false;
            // Coins fly from the ad button. The flag is cleared first, so a second close event
            // grants nothing.
            AddCoinsAnimation.AddCoins(ConfigController.CoinsOnShopVideoReward, adButton.transform.position);
        }

        isClickVideoBtn = false;

        // The spinner stays on until another ad is loaded.
        adButton.ShowLoading(!AppRewardAd.FreeCoin.IsLoaded());
    }

    public void OnVideoAdClicked()
    {
        if (isClickVideoBtn)
            return;

        // Also returns when no ad is ready, leaving isClickVideoBtn false so a later click can try
        // again.
        if (!AppRewardAd.FreeCoin.IsLoadedWhenShow())
            return;

        isClickVideoBtn = true;
        AppRewardAd.FreeCoin.ShowAd();

        FirebaseAnalyticsUtil.recordUserBehavior("Store_200_btn_click");
    }

    public void OnShopItemClicked(int index)
    {
        // Out-of-range indices are ignored.
        if (index < 0 || index >= ShopConfig.DefaultConfig.ShopItems.Length)
            return;

        string sku = ShopConfig.DefaultConfig.ShopItems[index].SKU;
        OnShopItemClicked(sku);
    }

    private void OnShopItemClicked(string sku)
    {
        PaymentController.Instance.PurchaseCoins(sku, Vector3.zero);
        string id = string.Empty;
        // Starts the purchase first, then maps the SKU suffix to an analytics tag; e.g. a SKU
        // ending in coin_5 logs Store_499. Unmatched SKUs log nothing.
        if (sku.EndsWith("coin_1"))
        {
            id = "Store_99";
        }
        else if (sku.EndsWith("coin_5"))
        {
            id = "Store_499";
        }
        else if (sku.EndsWith("coin_10"))
        {
            id = "Store_999";
        }
        else if (sku.EndsWith("coin_20"))
        {
            id = "Store_1999";
        }

        if (!string.IsNullOrEmpty(id))
            FirebaseAnalyticsUtil.recordUserBehavior(id);
    }

    public void OnRemoveAdAndUnlimitedClicked(string sku)
    {
        PaymentController.Instance.PurchaseItem(sku, Vector3.zero);

        FirebaseAnalyticsUtil.recordUserBehavior("Store_superbundle");
    }

    public void OnPurchaseSuccess(AppEvent<string> appEvent)
    {
        string sku = appEvent.data;
        // The bundle SKU sets infinite hearts, collapses the remove-ad cell, shows the daily
        // ad-free coin reward and records when it was granted. Any other SKU plays the coin
        // animation for the amount ShopConfig gives it.
        if (sku.Equals("no_ads_unlimited_lives"))
        {
            WalletManager.Instance.SetHeartsInfinite();
            RefreshScrollView();
            RewardDialog.ShowReward(ConfigController.AdFreeUserRewardEveryDay);
            UserStrategy.RecordVIPRewardCoinsGotTime();
        }
        else
        {
            AddCoinsAnimation.AddCoins(ShopConfig.DefaultConfig.GetCoins(sku), Vector3.zero, true);
        }
    }

	/// <summary>
	/// Instant layout change used by Show: shrinks the content by moveHeight and shifts costGroup
	/// up by the same amount. RefreshScrollView does the same but tweens the shift over one second.
	/// Each call subtracts moveHeight again from the current size.
	/// </summary>
	public void InitScrollView()
	{
		removeAdCell.gameObject.SetActive (false);
		content.sizeDelta = new Vector2(0, content.sizeDelta.y - moveHeight);
        costGroup.anchoredPosition = new Vector2(0, costGroup.anchoredPosition.y + moveHeight);
	}

	public void RefreshScrollView()
	{
		removeAdCell.gameObject.SetActive (false);
		content.sizeDelta = new Vector2(0, content.sizeDelta.y - moveHeight);
		costGroup.DOAnchorPos(new Vector2(0, costGroup.anchoredPosition.y + moveHeight), 1f);
	}

}
