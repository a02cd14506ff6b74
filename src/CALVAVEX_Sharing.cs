/*
 * Static sharing facade: hands a share or an e-mail, with the image saved as a PNG file, to the
 * Android side.
 */
using UnityEngine;
using System.IO;

public class CALVAVEX_Sharing
{
    public static void ShareSocial(string title, string text, Texture2D image)
    {
        Activity().Call("share", title, text, SaveImage(image));
    }

    public static void ShareViaEmail(string address, string subject, string body, Texture2D image)
    {
        Activity().Call("sendEmail", address, subject, body, SaveImage(image));
    }

    static AndroidJavaObject Activity()
    {
        return new AndroidJavaClass("com.unity3d.player.UnityPlayer").GetStatic<AndroidJavaObject>("currentActivity");
    }

    /// <summary>
    /// No image (nothing captured yet) shares the text alone.
    /// </summary>
    static string SaveImage(Texture2D image)
    {
        if (image == null)
        {
            return string.Empty;
        }
        string path = Path.Combine(Application.persistentDataPath, image.name + ".png");
        File.WriteAllBytes(path, image.EncodeToPNG());
        return path;
    }
}
