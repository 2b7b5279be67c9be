using UnityEngine;
using System;

/// <summary>
/// What the share buttons send: the artwork's link, the message around it, and the last photo or
/// clip, kept relative to persistentDataPath.
/// </summary>
public class PelbenixHooksUnity {

	public static string url = string.Empty;
	// The title goes in as {0} and the link as {1}.
	public static string messageToShareLink = "{0} {1}";
	public static string screenshotPath = string.Empty;

	/// <summary>
	/// Opens the phone's share sheet as InfosTargetScript.ShareLink does, with the picture attached.
	/// </summary>
	public static void ShareLinkAndPhoto(string title, string urlToShare, string screenshotPath){
		AndroidJavaClass intentClass = new AndroidJavaClass ("android.content.Intent");
		AndroidJavaObject intentObject = new AndroidJavaObject ("android.content.Intent");
		intentObject.Call<AndroidJavaObject>("setAction", intentClass.GetStatic<string>("ACTION_SEND"));
		intentObject.Call<AndroidJavaObject>("putExtra", intentClass.GetStatic<string>("EXTRA_TEXT"), String.Format(messageToShareLink, title, urlToShare));
		AndroidJavaClass uriClass = new AndroidJavaClass("android.net.Uri");
		AndroidJavaObject uriObject = uriClass.CallStatic<AndroidJavaObject>("parse", "file://" + Application.persistentDataPath + screenshotPath);
		intentObject.Call<AndroidJavaObject>("putExtra", intentClass.GetStatic<string>("EXTRA_STREAM"), uriObject);
		intentObject.Call<AndroidJavaObject>("setType", "image/jpeg");

		AndroidJavaClass unity = new AndroidJavaClass ("com.unity3d.player.UnityPlayer");
		AndroidJavaObject currentActivity = unity.GetStatic<AndroidJavaObject> ("currentActivity");

		AndroidJavaObject jobject = intentClass.CallStatic<AndroidJavaObject> ("createChooser", intentObject, "Share");
		currentActivity.Call("startActivity", jobject);
	}
}
