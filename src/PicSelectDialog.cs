/*
 * Lets the player take a photo or pick one from the gallery, then raises PicSelectionEvent with
 * the file path and closes. Both sources call back asynchronously, and a null path leaves the
 * dialog open.
 */
using System.IO;
using UnityEngine;
using Utils;

public class PicSelectDialog : Dialog<PicSelectDialogContext>
{
    string TEST_PIC = "1.png";
    string TEST_PIC2 = "2.png";


    public static void ShowDialog()
    {
        DialogUtil.ShowDialogWithContext<PicSelectDialogContext>(nameof(PicSelectDialog), new PicSelectDialogContext { });
    }

    public static void ShowDialog(int test)
    {
        DialogUtil.ShowDialogWithContext(nameof(PicSelectDialog), new PicSelectDialogContext { Test = test });
    }

    void Awake()
    {
        // Paths are made absolute under the persistent data folder once, when the object awakes.
        TEST_PIC = Application.persistentDataPath + "/" + TEST_PIC;
        TEST_PIC2 = Application.persistentDataPath + "/" + TEST_PIC2;

    }

    public override void Show()
    {
        base.Show();
    }

    void OnDestroy()
    {

    }

    /// <summary>
    /// Sets this dialog's background alpha to 0.6.
    /// </summary>
    protected override float GetBackgroundAlpha()
    {
        return 0.6f;
    }

    public void OnCloseClick()
    {
        Close(() => { });
    }

    public void OnCamBtnClick()
    {

        TakePicture();
    }

    public void OnGalleryBtnClick()
    {
        PickImage();
    }

    private void OnPicSelected(string path)
    {
        Debug.Log("SelectPic>>>>>>>>>>>>: OnPicSelected");
        GameEvents.PicSelectionEvent.Invoke(path);
        // The path is published before the dialog closes.
        Close();
    }

    private void TakePicture(int maxSize = -1)
    {
        // maxSize -1 is passed through unchanged to the plugin.
        NativeCamera.Permission permission = NativeCamera.TakePicture((path) =>
        {
            Debug.Log("SelectPic>>>>>>>>>>>>: TakePicture return");
            Debug.Log("Image path: " + path);
            if (path != null)
            {
                FileInfo fi = new FileInfo(path);
                int movetime = TimeUtil.GetCurrentUnixTimeStamp();
                // Appends the current Unix timestamp before the extension and keeps only the name
                // up to the first dot. For example, "/d/a.b.jpg" at 1234 becomes "/d/a1234.jpg".
                string newPath = fi.DirectoryName + "/" + fi.Name.Split('.')[0] + TimeUtil.GetCurrentUnixTimeStamp() + fi.Extension;
                fi.MoveTo(newPath);
                // Logs how many seconds the move took.
                Debug.Log($"Move file time:{TimeUtil.GetCurrentUnixTimeStamp() - movetime}");

                OnPicSelected(newPath);
            }
        },maxSize);

        Debug.Log("Permission result: " + permission);
    }

    private void PickImage(int maxSize = -1)
    {
        NativeGallery.Permission permission = NativeGallery.GetImageFromGallery((path) =>
        {
            Debug.Log("Image path: " + path);
            if (path != null)
            {
                OnPicSelected(path);
            }
        }, "Select an image", "image/*", maxSize);

        Debug.Log("Permission result: " + permission);
    }
}

public class PicSelectDialogContext : DialogContext
{
    public int Test { get; set; }
}
