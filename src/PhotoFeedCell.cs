/*
 * Shows one feed entry (preview, avatar, author, like and play counts, like state) and forwards
 * clicks, share and like actions for the model it holds.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class PhotoFeedCell : MonoBehaviour {

#pragma warning disable 0649

    public WebRawImage previewImage;
    public WebRawImage avatarImage;

    public Text authorText;
    public GameObject hotTag;
    public Text likeText;
    public Text playersText;

    [Space(20)]
    public Image likeImage;
    public Sprite likeSprite;
    public Sprite unlikeSprite;

#pragma warning restore 0649

    /// <summary>
    /// Starts as a default struct, so the first SetFeedModel always differs from it unless it is
    /// given an all-default model.
    /// </summary>
    private PhotoFeedModel feedModel = new PhotoFeedModel();

    private Action<PhotoFeedModel> onClickAction;

    public void SetFeedModel(PhotoFeedModel model)
    {
        // Struct equality compares field values, so setting the same entry again skips redoing the
        // text and reloading the images. This matters because AdjustCurrentCells re-initialises
        // every visible cell on each range change.
        if (feedModel.Equals(model))
        {
            return;
        }
        feedModel = model;
        authorText.text = model.AuthorName;
        likeText.text = string.Format("{0} LIKES", model.LikeCount);
        playersText.text = string.Format("{0} PLAYERS", model.PlayCount);

        // A level already liked shows the liked sprite and disables the Button on likeImage's
        // parent, which prevents a second like.
        if (UserFav.Instance.IsLike(model.LevelID))
        {
            likeImage.sprite = likeSprite;
            likeImage.transform.parent.GetComponent<Button>().enabled = false;
        }
        else
        {
            likeImage.sprite = unlikeSprite;
            likeImage.transform.parent.GetComponent<Button>().enabled = true;
        }

        previewImage.SetWebSprite(model.PreviewImage1URL);
        avatarImage.SetWebSprite(model.AvatarImageURL);
    }

    public void SetIsHot(bool isHot)
    {
        hotTag.SetActive(isHot);
    }  

    public void SetCellClickListener(Action<PhotoFeedModel> onCellClicked)
    {
        onClickAction = onCellClicked;
    }

    public void OnClick()
    {
        if(onClickAction!=null){
            onClickAction(feedModel);
        }
    }

    public void OnShareClick()
    {
        PlatformUtils.ShareLevel(feedModel.LevelID);
    }

    public void OnLikeClick()
    {
        Liking();
        // Only the label shows the extra like: LikeCount 41 displays "42 LIKES", and the stored
        // model keeps 41.
        likeText.text = string.Format("{0} LIKES", feedModel.LikeCount + 1);
    }

    public void Liking()
    {
        likeImage.sprite = likeSprite;
        likeImage.transform.parent.GetComponent<Button>().enabled = false;
        UserFav.Instance.SaveLikesAndUpload(feedModel.LevelID, this.gameObject);
    }

    public void HighlightLike()
    {
        likeText.color = Color.red;
    }
}
