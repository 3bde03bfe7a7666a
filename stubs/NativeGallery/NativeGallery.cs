// Stand-in for NativeGallery (the phone's photo gallery): the picked photo is the image file a setting names.
using System;

public static class NativeGallery
{
    public enum Permission
    {
        Denied = 0,
        Granted = 1,
        ShouldAsk = 2
    }

    public delegate void MediaPickCallback(string path);

    // The photo the player picks (and the camera takes): this path if set, else the environment
    // variable GAME_PICK_PHOTO; with neither, the player cancels and the callback gets null.
    public static string PickedPath { get; set; }

    internal static string ChosenPath()
    {
        string path = PickedPath ?? Environment.GetEnvironmentVariable("GAME_PICK_PHOTO");
        return string.IsNullOrEmpty(path) ? null : path;
    }

    public static Permission GetImageFromGallery(MediaPickCallback callback, string title = "", string mime = "image/*", int maxSize = -1)
    {
        callback(ChosenPath());
        return Permission.Granted;
    }
}
