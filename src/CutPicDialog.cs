/*
 * Shows a picture from a URL and returns its texture. ShowDialog packs the URL and callback into a
 * context and opens the dialog through DialogUtil. Show starts the loading indicator, and Start
 * asks LoadAssetManager to load the picture into the RawImage. The load callback sizes the image
 * and ends loading, and Next closes the dialog and passes the texture on.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class CutPicDialogContext : DialogContext
{
    public string picUrl;
    public Action<Texture> onCompleted; 
}

public class CutPicDialog :Dialog<CutPicDialogContext>
{
    [SerializeField] private RawImage rawImage;
    [SerializeField] private Button nextBtn;
    
    public static void ShowDialog(string picUrl,Action<Texture> onCompleted)
    {
        var dialogName = nameof(CutPicDialog);
        CutPicDialogContext context = new CutPicDialogContext();
        context.picUrl = picUrl;
        context.onCompleted = onCompleted;
        DialogUtil.ShowDialogWithContext(dialogName, context);
    }

    private void Start()
    {
        // dialogContext is set by DialogUtil before Show runs, so it is filled by the time Start
        // reads it.
        LoadAssetManager.Instance.LoadPicAsset(rawImage, dialogContext.picUrl ,this,OnCompleted);
        nextBtn.onClick.AddListener(OnNextClick);
    }

    public override void Show()
    {
        base.Show();
        LoadingDialog.StartLoading();
    }

    

    private void OnNextClick()
    {
        // Close only starts the close animation, and the object is destroyed when it ends, so
        // rawImage.texture can still be read on the next line.
        Close();
        if (dialogContext.onCompleted != null)
        {
            dialogContext.onCompleted(rawImage.texture);
        }
        
    }

    private void OnCompleted( RawImage image)
    {
        image.SetNativeSize();
        PicSizeLimit(image);
        LoadingDialog.EndLoading(false);
    }

    /// <summary>
    /// Gives a lighter dim than the base value of 0.86.
    /// </summary>
    protected override float GetBackgroundAlpha()
    {
        return 0.5f;
    }

    /// <summary>
    /// Keeps the aspect ratio while clamping each side to the screen height and then growing it to
    /// at least ImageCrop.W by ImageCrop.H. Each step reads the size the previous step left. For
    /// example, with a screen height of 1000, a 2000x500 picture becomes 1000x250. The minimum
    /// checks run last, so they win over the screen limit.
    /// </summary>
    private void PicSizeLimit(RawImage image)
    {
        Vector2 picSize = image.rectTransform.sizeDelta;
        float maxSide = Screen.height;
        Vector2 minSize = new Vector2(ImageCrop.W, ImageCrop.H);
        if (picSize.x > maxSide)
        {
            image.rectTransform.sizeDelta = new Vector2(maxSide, picSize.y * maxSide / picSize.x);
            picSize = image.rectTransform.sizeDelta;
        }
        if(picSize.y > maxSide)
        {
            image.rectTransform.sizeDelta = new Vector2(picSize.x * maxSide / picSize.y,maxSide);
            picSize = image.rectTransform.sizeDelta;
        }
        if (picSize.x < minSize.x)
        {
            image.rectTransform.sizeDelta = new Vector2(minSize.x, picSize.y * minSize.x / picSize.x);
            picSize = image.rectTransform.sizeDelta;
        }
        if (picSize.y < minSize.y)
        {
            image.rectTransform.sizeDelta = new Vector2(picSize.x * minSize.y / picSize.y, minSize.y);
            picSize = image.rectTransform.sizeDelta;
        }
    }
}
