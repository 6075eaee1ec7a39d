/*
 * Shares an image with a title and message through an Android Java plugin. A given Texture2D is
 * first written to a PNG in the temporary cache. The Java class handles are created lazily on the
 * first share and kept in static fields for later calls.
 */
using UnityEngine;
using System.IO;

public class NativeShare
{
    private static AndroidJavaClass _sharePluginClass = null;

    private static AndroidJavaClass _unityClass = null;

    private static void InitAndroidObjects()
    {
        _unityClass = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
        _sharePluginClass = new AndroidJavaClass("com.valdemex.nativeshare.Sharing");
    }

    public static void ShareImageAndText(string title, string message, Texture2D image, string url = null)
    {
        byte[] bytes = image.EncodeToPNG();
        // Every call reuses the same file name, so each share overwrites the previous image.
        string path = Path.Combine(Application.temporaryCachePath, "temp_share_image.png");
        File.WriteAllBytes(path, bytes);
        ShareImageAndText(title, message, path, url);
    }

    public static void ShareImageAndText(string title, string message, string imagePath, string url = null)
    {
        if (_unityClass == null)
        {
            InitAndroidObjects();
        }

        // The current Unity activity goes first, followed by the title, the message and the image
        // path.
        _sharePluginClass.CallStatic("shareImageAndText", new object[]
        {
            _unityClass.GetStatic<AndroidJavaObject>("currentActivity"),
            title,
            message,
            imagePath
        });
    }
}
