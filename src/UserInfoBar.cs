/*
 * Switches a profile page between two tabs, each a BasePhotoList: the player's posted levels and
 * their play history. A tab click goes through StateIconReset, which ignores a click on the
 * current tab and otherwise clears the loading, retry and empty indicators. The chosen list is
 * then shown and asked to load, and the two tab buttons swap looks. Retry refreshes whichever list
 * is current.
 */
using UnityEngine;
using UnityEngine.UI;

public class UserInfoBar : MonoBehaviour {

	[SerializeField]
	private GameObject loading;
	[SerializeField]
	private GameObject nullHint;
	[SerializeField]
	private Button myLevelBtn;
	[SerializeField]
	private Button playedBtn;
	[SerializeField]
	private Button retry;


    [SerializeField]
	private BasePhotoList postsList;
    [SerializeField]
    private BasePhotoList playedList;

	/// <summary>
	/// The tab shown, set by InitPage and by a tab click.
	/// </summary>
	private ListType listType;

	// Use this for initialization
	void Start () {
		myLevelBtn.onClick.AddListener (OnPostClick);
		playedBtn.onClick.AddListener (OnHistoryClick);
		retry.onClick.AddListener (OnRetryClick);
    }

	private void OnPostClick(){
		if (StateIconReset (ListType.Post)) {
			PostSelected ();
		}
	}

	private void OnHistoryClick(){
		if (StateIconReset (ListType.PlayedHistory)) {
			HistorySelected ();
		}
	}

	private void PostSelected()
    {
        postsList.gameObject.SetActive(true);
        playedList.gameObject.SetActive(false);
		postsList.CheckLoad ();
		ChangeBtnSprite ();
    }

    private void HistorySelected()
    {
        postsList.gameObject.SetActive(false);
        playedList.gameObject.SetActive(true);
		playedList.CheckLoad ();
		ChangeBtnSprite ();
    }

	private void OnRetryClick(){
		switch (listType) {
		case ListType.Post:
            postsList.RefreshData();
			break;
		case ListType.PlayedHistory:
            playedList.RefreshData();
			break;
		}
	}

	/// <summary>
	/// Returns false for the tab already current, so repeat clicks neither reload the list nor swap
	/// the sprites again.
	/// </summary>
	private bool StateIconReset(ListType type){
		if (listType == type) {
			return false;
		}
		listType = type;
		loading.gameObject.SetActive (false);
		retry.gameObject.SetActive (false);
		nullHint.gameObject.SetActive (false);
		return true;
	}

	/// <summary>
	/// Swaps the two buttons' sprites and sizes instead of setting them from the tab. The highlight
	/// only stays on the current tab if this runs once per real tab change.
	/// </summary>
	private void ChangeBtnSprite()
	{
		var spriteTemp = myLevelBtn.image.sprite;
		myLevelBtn.image.sprite = playedBtn.image.sprite;
		playedBtn.image.sprite = spriteTemp;
		// The height difference is taken before the sizes are swapped, and each button moves by
		// half of it. For example, heights of 80 and 60 move myLevelBtn down 10 and playedBtn up
		// 10.
		float heightOffset = myLevelBtn.image.rectTransform.sizeDelta.y - playedBtn.image.rectTransform.sizeDelta.y;
        {
            var sizeTemp = myLevelBtn.image.rectTransform.sizeDelta;
            myLevelBtn.image.rectTransform.sizeDelta = playedBtn.image.rectTransform.sizeDelta;
            playedBtn.image.rectTransform.sizeDelta = sizeTemp;
            myLevelBtn.image.rectTransform.anchoredPosition -= Vector2.up * heightOffset / 2;
            playedBtn.image.rectTransform.anchoredPosition += Vector2.up * heightOffset / 2;
        }
    }

	/// <summary>
	/// Sets listType directly and always shows the tab, even if it is already current. It leaves
	/// the loading, retry and empty indicators as they are, and it swaps the button looks each time
	/// it is called.
	/// </summary>
	public void InitPage(ListType type){
		listType = type;
		switch (type) {
		case ListType.Post:
			PostSelected ();
			break;
		case ListType.PlayedHistory:
			HistorySelected ();
			break;
		}
	}
}
