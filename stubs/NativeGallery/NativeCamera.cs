// Stand-in for NativeCamera (the phone's camera): a taken photo is a fresh copy of the image file NativeGallery.PickedPath / GAME_PICK_PHOTO names.
using System;
using System.IO;
using UnityEngine;

public static class NativeCamera
{
    public enum Permission
    {
        Denied = 0,
        Granted = 1,
        ShouldAsk = 2
    }

    public delegate void CameraCallback(string path);

    // The camera saves each photo as a new file in a temporary folder, which the game may move.
    public static Permission TakePicture(CameraCallback callback, int maxSize = -1)
    {
        string source = NativeGallery.ChosenPath();
        string path = null;
        if (source != null)
        {
            string folder = Path.Combine(Path.GetTempPath(), "NativeCamera");
            Directory.CreateDirectory(folder);
            path = Path.Combine(folder, "IMG_" + DateTime.Now.Ticks + Path.GetExtension(source));
            File.Copy(source, path);
        }
        callback(path);
        return Permission.Granted;
    }

    // The image file as a texture, or null when it cannot be read.
    public static Texture2D LoadImageAtPath(string imagePath)
    {
        if (!File.Exists(imagePath))
        {
            return null;
        }
        var texture = new Texture2D(2, 2);
        return texture.LoadImage(File.ReadAllBytes(imagePath)) ? texture : null;
    }
}
