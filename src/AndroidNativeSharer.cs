/*
 * Builds an Android send intent through Unity's Java bridge and starts it from the current
 * activity inside a system chooser. The intent carries the image at Info.ImagePath as a file URI
 * stream typed image/png and Info.Message as extra text, and Info.Subject is the chooser title;
 * Info.URL is not used.
 */
using UnityEngine;
using System;

/// <summary>
/// Android native sharing.
/// </summary>
public class AndroidNativeSharer : AbtractNativeSharer
{
    public AndroidNativeSharer(SharingInfo _info) : base(_info) {}

    public override void Share()
    {
        AndroidJavaClass intentClass = new AndroidJavaClass("android.content.Intent");
        AndroidJavaObject intentObject = new AndroidJavaObject("android.content.Intent");
        intentObject.Call<AndroidJavaObject>("setAction", intentClass.GetStatic<string>("ACTION_SEND"));

        AndroidJavaClass uriClass = new AndroidJavaClass ("android.net.Uri");
        AndroidJavaObject uriObject = uriClass.CallStatic<AndroidJavaObject> ("parse", "file://" + Info.ImagePath);
        intentObject.Call<AndroidJavaObject> (
            "putExtra",
            intentClass.GetStatic<string> ("EXTRA_STREAM"),
            uriObject
        );
        intentObject.Call<AndroidJavaObject> ("setType", "image/png");
        intentObject.Call<AndroidJavaObject> (
            "putExtra",
            intentClass.GetStatic<string> ("EXTRA_TEXT"),
            Info.Message 
        );

        AndroidJavaClass unity = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
        AndroidJavaObject currentActivity = unity.GetStatic<AndroidJavaObject>("currentActivity");
        AndroidJavaObject chosenIntent = intentClass.CallStatic<AndroidJavaObject>("createChooser", intentObject, Info.Subject);
        currentActivity.Call("startActivity", chosenIntent);
    }
}
