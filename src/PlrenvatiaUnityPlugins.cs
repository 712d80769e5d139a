/*
 * Wraps calls to a native Android plugin class for gallery storage: checking storage permission,
 * asking for it, and saving encoded image bytes to the gallery. Each method fetches the current
 * Unity activity and its application context, creates a fresh plugin object, calls init with both,
 * then makes one call, so no plugin object is kept between calls. All of this goes through the
 * AndroidJavaClass bridge, which works only on Android.
 */
using UnityEngine;


public class PlrenvatiaUnityPlugins {

	public PlrenvatiaUnityPlugins() {

	}

	public static bool IsStoragePermissionGranted() {
		AndroidJavaClass playerClass = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
		AndroidJavaObject activity = playerClass.GetStatic<AndroidJavaObject>("currentActivity");
		AndroidJavaObject context = activity.Call<AndroidJavaObject> ("getApplicationContext");
		AndroidJavaObject obj = new AndroidJavaObject ("pl.renvatia.unityplugins.AddToGalleryPlugin");

		obj.Call ("init", context, activity);
		// Returns the plugin's answer, read again on every call.
		return obj.Call<bool>("isStoragePermissionGranted");
	}

	public static void RequestStoragePermission(string rationale) {
		AndroidJavaClass playerClass = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
		AndroidJavaObject activity = playerClass.GetStatic<AndroidJavaObject>("currentActivity");
		AndroidJavaObject context = activity.Call<AndroidJavaObject> ("getApplicationContext");
		AndroidJavaObject obj = new AndroidJavaObject ("pl.renvatia.unityplugins.AddToGalleryPlugin");

		obj.Call ("init", context, activity);
		// Only starts the request and returns nothing, so callers must check
		// IsStoragePermissionGranted again later.
		obj.Call("requestStoragePermission", rationale);
	}

	public static bool SaveTexture(string rationale, string tryLaterNote, byte[] data, string title, string description) {
		AndroidJavaClass playerClass = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
		AndroidJavaObject activity = playerClass.GetStatic<AndroidJavaObject>("currentActivity");
		AndroidJavaObject context = activity.Call<AndroidJavaObject> ("getApplicationContext");
		AndroidJavaObject obj = new AndroidJavaObject ("pl.renvatia.unityplugins.AddToGalleryPlugin");

		obj.Call ("init", context, activity);
		// Hands the bytes, title and description to the plugin together with both permission
		// texts; the bool is the plugin's own result.
		return obj.Call<bool>("saveTextureToGallery", rationale, tryLaterNote, data, title, description);
	}
}
