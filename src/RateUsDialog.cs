/*
 * Runs a star-rating prompt. Show wires the five star buttons, submit and back to their handlers.
 * Each star handler records its count and calls PlayedAnim, which expands the layout once, picks
 * the five-star or lower panel, and repaints and pulses the stars. number holds the current pick
 * and lastNumber the previous one, so PlayedAnim can tell a lower pick from a higher one. Submit
 * takes the contact route and closes; RateUsFiveStar, OnBackClick and OnCloseClick close with
 * their own analytics tags.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class RateUsDialog : Dialog
{
	public RectTransform rectContent;
	public RectTransform rectPanelBg;
	public RectTransform rectTop;
	public RectTransform rectStars;
	public RectTransform rectButtons;
	public GameObject fivePanel;
	public GameObject fourPanel;
	public Button submit;
	public Button back;
	public Button close;
	public Text rateText;
	public Button[] stars;
	public Sprite[] sprites;
    /// <summary>
    /// Star count of the current pick, 1 to 5, set by a star handler before PlayedAnim runs.
    /// </summary>
    private int number;
	private int lastNumber;
	/// <summary>
	/// Set after the first pick so the layout grows only once per dialog instance.
	/// </summary>
	private bool isPanelExpanded;

	public override void Show()
	{
		base.Show ();
		stars[0].onClick.AddListener(OnStarClick1);
		stars[1].onClick.AddListener(OnStarClick2);
		stars[2].onClick.AddListener(OnStarClick3);
		stars[3].onClick.AddListener(OnStarClick4);
		stars[4].onClick.AddListener(OnStarClick5);
        submit.onClick.AddListener(OnSubmitClick);
		back.onClick.AddListener(OnBackClick);
		rateText.text = "Rate 5 Stars in Google Play?";
	}

	/// <summary>
	/// Detaches the handlers that Show added.
	/// </summary>
	void OnDestroy()
	{
		stars[0].onClick.RemoveListener(OnStarClick1);
		stars[1].onClick.RemoveListener(OnStarClick2);
		stars[2].onClick.RemoveListener(OnStarClick3);
		stars[3].onClick.RemoveListener(OnStarClick4);
		stars[4].onClick.RemoveListener(OnStarClick5);
		submit.onClick.RemoveListener(OnSubmitClick);
		back.onClick.RemoveListener(OnBackClick);
	}

	void OnStarClick1()
	{
        number = 1;
		PlayedAnim();
		// Updated only after PlayedAnim, so during the animation lastNumber still holds the
		// earlier pick to compare against.
		lastNumber = 1;
	}

	void OnStarClick2()
	{
        number = 2;
		PlayedAnim();
		lastNumber = 2;
	}

	void OnStarClick3()
	{
        number = 3;
		PlayedAnim();
		lastNumber = 3;
	}

	void OnStarClick4()
	{
        number = 4;
		PlayedAnim();
		lastNumber = 4;
	}

	void OnStarClick5()
	{
        number = 5;
		PlayedAnim();
		lastNumber = 5;
	}
   
	 
	void PlayedAnim()
	{
		if (!isPanelExpanded)
		{
			Sequence seq = DOTween.Sequence();
			// The content and then the background each grow by 315 units. The Join calls run
			// alongside the background step: they move the top and stars up by half that (157.5),
			// and the buttons by 157.5 + 100 = 257.5.
			seq.Append(rectContent.DOSizeDelta(new Vector2(rectContent.sizeDelta.x, rectContent.sizeDelta.y + 315), 0.2f));
			seq.Append(rectPanelBg.DOSizeDelta(new Vector2(rectPanelBg.sizeDelta.x, rectPanelBg.sizeDelta.y + 315), 0.2f));
			seq.Join(rectTop.DOAnchorPosY(rectTop.anchoredPosition.y + (315 * 0.5f), 0.2f));
			seq.Join(rectStars.DOAnchorPosY(rectStars.anchoredPosition.y + (315 * 0.5f), 0.2f));
			seq.Join(rectButtons.DOAnchorPosY(rectButtons.anchoredPosition.y + (315 * 0.5f) + 100, 0.2f));

			isPanelExpanded = true;
		}
		// Five stars show the five-star panel; fewer show the four-star one.
		fivePanel.SetActive(number == 5);
		fourPanel.SetActive(number < 5);
			

		// Walks the stars up to the pick. When the pick dropped, e.g. 4 then 2, each pass resets
		// stars at index 2 to 4 to sprites[0], and stars 0 and 1 keep the lit sprite from the
		// earlier, higher pick. An equal or higher pick sets sprites[1] on each star up to the
		// pick.
		for (int i = 0; i < number; i++)
		{
			Image star = stars [i].GetComponent<Image> ();
			if (number < lastNumber)
			{
				for (int j = number; j < 5; j++)
				{
					stars[j].GetComponent<Image>().sprite = sprites[0];
				}
			}
			else
				star.sprite = sprites [1];
			// Resets the scale so a repeat click starts the pulse from 1. The pulse goes to 1.5
			// and back over 0.6 seconds.
			star.GetComponent<RectTransform>().localScale = new Vector3(1, 1, 1);
			Sequence animation = DOTween.Sequence();
			animation.Append(star.GetComponent<RectTransform>().DOScale(1.5f, 0.3f));
			animation.Append(star.GetComponent<RectTransform>().DOScale(1f, 0.3f));
		}
		Debug.Log (number + "   " + lastNumber);
	}

    void OnSubmitClick()
    {
        // Submit always takes the contact route, whatever star count was picked; RateUsFiveStar is
        // the method that calls PlatformUtils.RateUs.
        RateUsUnderFourStar();
		Close();
		FirebaseAnalyticsUtil.recordUserBehavior("Rate_us_submit");
    }

    public void RateUsUnderFourStar()
    {
        PlatformUtils.ContactUs();
    }

    /// <summary>
    /// Logs the same submit tag as OnSubmitClick, but after the rating call rather than the contact
    /// call.
    /// </summary>
    public void RateUsFiveStar()
    {
		PlatformUtils.RateUs();
		Close ();
		FirebaseAnalyticsUtil.recordUserBehavior("Rate_us_submit");
    }

    public void OnBackClick()
    {
		Close();
		FirebaseAnalyticsUtil.recordUserBehavior("Rate_us_no_thxs");
    }

	public void OnCloseClick()
	{
		FirebaseAnalyticsUtil.recordUserBehavior("Rate_us_close");
		Close ();
	}
}
