/*
 * Crops a RawImage's current texture to a target size and saves it as a PNG file. Crop starts a
 * coroutine that waits one frame and then copies the texture into a CPU-readable one through a
 * render texture. It then center-crops and bilinearly resamples that copy to width × height, which
 * is 1024 × 700 unless the four-argument Crop set other values. Finally it writes the PNG to the
 * given path and passes that path to the callback. Start must have run first so that rawImage is
 * set.
 */
using System;
using System.IO;
using UnityEngine;
using UnityEngine.UI;

public class ImageCrop : MonoBehaviour {

    public const int W = 1024;
    public const int H = 700;

    private RawImage rawImage;

    /// <summary>
    /// These values persist between calls, so once the sized overload sets them, later two-argument
    /// Crop calls reuse them.
    /// </summary>
    private int width = W;
    private int height = H;
    
    // Use this for initialization
    void Start () {
        rawImage = GetComponent<RawImage>();
    }

    public void Crop(string savePath, Action<string> onCropComplete) {
        StartCoroutine(CropAndSave(savePath, onCropComplete));
    }
    
    public void Crop(string savePath, int width , int height, Action<string> onCropComplete) {
        this.width = width;
        this.height = height;
        StartCoroutine(CropAndSave(savePath, onCropComplete));
    }

    /// <summary>
    /// The loop body runs only once: it waits a frame, does all the work, then sets done.
    /// </summary>
    System.Collections.IEnumerator CropAndSave(string savePath ,Action<string> onCropComplete) {
        Debug.Log("CropAndSave staring...");
        var done = false;
        while (!done) {
            Debug.Log("CropAndSave yield return null ------- ");
            yield return null;

            var tex = rawImage.texture as Texture2D;
            var textureReadable = MakeTextureReadable(tex);
            var newPicTexture =  ResampleAndCrop(textureReadable, width, height);
            var png = newPicTexture.EncodeToPNG();
            // Both intermediate textures are destroyed once encoded, since only the PNG bytes are
            // still needed.
            UnityEngine.Object.Destroy(textureReadable);
            UnityEngine.Object.Destroy(newPicTexture);
            File.WriteAllBytes(savePath, png);
            Debug.Log("CropAndSave Complete!");
            onCropComplete?.Invoke(savePath);
            done = true;
        }
    }

    /// <summary>
    /// Scales the source until it fills the target, then trims the excess equally from both ends of
    /// the longer side. For example, with 1920 × 1080 into 1024 × 700, the source aspect of 1.78
    /// exceeds the target's 1.46. So factor = 700/1080 ≈ 0.648 and xOffset = (1920 − 1080 × 1.463)
    /// / 2 ≈ 170, which samples source columns 170 to about 1748.
    /// </summary>
    public static Texture2D ResampleAndCrop(Texture2D source, int targetWidth, int targetHeight) {
        int sourceWidth = source.width;
        int sourceHeight = source.height;
        float sourceAspect = (float) sourceWidth/sourceHeight;
        float targetAspect = (float) targetWidth/targetHeight;
        int xOffset = 0;
        int yOffset = 0;
        float factor = 1;
        if (sourceAspect > targetAspect)
        { // crop width
            factor = (float)targetHeight/sourceHeight;
            xOffset = (int)((sourceWidth - sourceHeight * targetAspect) * 0.5f);
        }
        else
        { // crop height
            factor = (float)targetWidth/sourceWidth;
            yOffset = (int)((sourceHeight - sourceWidth / targetAspect) * 0.5f);
        }
        Color32[] sourcePixels = source.GetPixels32();
        Color32[] targetPixels = new Color32[targetWidth * targetHeight];
        for (int y = 0; y < targetHeight; y++)
        {
            for (int x = 0; x < targetWidth; x++)
            {
                // Maps the target pixel back into source space and clamps it, so Ceil of the
                // coordinate never passes the last row or column.
                var p = new Vector2(
                    Mathf.Clamp(xOffset + x/factor, 0, sourceWidth - 1), 
                    Mathf.Clamp(yOffset + y/factor, 0, sourceHeight - 1));
                // BiLinear filter
                var c1 = sourcePixels[Mathf.FloorToInt(p.x) + sourceWidth*Mathf.FloorToInt(p.y)];
                var c2 = sourcePixels[Mathf.FloorToInt(p.x) + sourceWidth*Mathf.CeilToInt(p.y)];
                var c3 = sourcePixels[Mathf.CeilToInt(p.x) + sourceWidth*Mathf.FloorToInt(p.y)];
                var c4 = sourcePixels[Mathf.CeilToInt(p.x) + sourceWidth*Mathf.CeilToInt(p.y)];
                // The fractional parts weight the four neighbours: first along y within each
                // column pair, then along x between the pairs.
                var f = new Vector2(Mathf.Repeat(p.x, 1f), Mathf.Repeat(p.y, 1f));
                targetPixels[x + y*targetWidth] = Color.Lerp(Color.Lerp(c1, c2, f.y), Color.Lerp(c3, c4, f.y), f.x);
            }
        }
        var output = new Texture2D(targetWidth, targetHeight);
        output.SetPixels32(targetPixels);
        output.Apply(true);
        return output;    
    }
      
    /// <summary>
    /// Blits the texture into a temporary render texture, then reads it back with ReadPixels, which
    /// reads from RenderTexture.active. Afterwards it restores the previous active target and
    /// releases the temporary. The caller owns the returned Texture2D.
    /// </summary>
    public static Texture2D MakeTextureReadable(Texture2D texture) 
    {
        RenderTexture renderTexture = RenderTexture.GetTemporary(
            texture.width,
            texture.height,
            0,
            RenderTextureFormat.Default,
            RenderTextureReadWrite.Linear);

        Graphics.Blit(texture, renderTexture);
        RenderTexture previous = RenderTexture.active;
        RenderTexture.active = renderTexture;
        Texture2D readable = new Texture2D(texture.width, texture.height);
        readable.ReadPixels( new Rect(0, 0, renderTexture.width, renderTexture.height), 0, 0);
        readable.Apply();
        RenderTexture.active = previous;
        RenderTexture.ReleaseTemporary(renderTexture);
        return readable;
    }
}
