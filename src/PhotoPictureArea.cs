using UnityEngine;
using UnityEngine.UI;

public class PhotoPictureArea : PictureArea
{
    /// <summary>
    /// Shows the texture and keeps the answers used for matching on this half.
    /// </summary>
    public void SetPicture(Texture picture, PictureAnswer[] answers)
    {
        rawImage.texture = picture;
        SetProportion(rawImage);
        this.answers = answers;
    }

    /// <summary>
    /// Fits a wide image to this area's height and a tall one to its width, keeping the texture's
    /// aspect ratio.
    /// </summary>
    private void SetProportion(RawImage rawImage)
    {
        Vector2 originVec = GetComponent<RectTransform>().sizeDelta;
        rawImage.SetNativeSize();

        RectTransform rt = rawImage.GetComponent<RectTransform>();
        Vector2 nativeSize = rt.sizeDelta;

        // nativeSize holds the same value as rt.sizeDelta here, so this compares native width with
        // native height.
        if (nativeSize.x > rt.sizeDelta.y)
        {
            rt.sizeDelta = new Vector2(originVec.y / (nativeSize.y / nativeSize.x), originVec.y);
        }
        else
        {
            rt.sizeDelta = new Vector2(originVec.x, rt.sizeDelta.y / rt.sizeDelta.x * originVec.x);
        }
    }
}
