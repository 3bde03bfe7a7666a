using UnityEngine.UI;

/// <summary>
/// Shows the game's own ad picture over the win page.
/// </summary>
public class InHouseAdDialog : Dialog
{
    public RawImage adImage;

    public static void ShowAd(InHouseAdLargeImg ad)
    {
        InHouseAdDialog dialog = (InHouseAdDialog)DialogUtil.ShowDialog(nameof(InHouseAdDialog));
        dialog.adImage.texture = ad.Texture;
        PlatformUtils.ReportEvent("inhouse_ad", "show", "large");
    }
}
