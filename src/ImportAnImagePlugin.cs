/*
 * Asks a native Android plugin to open the image picker and passes the chosen path back to a
 * callback the caller supplies. The plugin is given this GameObject's name and the method name
 * ResponseHandler to call back with the path, which is then handed to OnResponse.
 */
using UnityEngine;
using System;
using System.Runtime.InteropServices;

public class ImportAnImagePlugin : MonoBehaviour {

	public System.Action<String> OnResponse = null;

	#region
	[DllImport("__Internal")]
	private static extern void PickAnImageIOS(string filename, string gameObject, string handlerName);
	#endregion

	public bool RequestAnImage(string filename, System.Action<string> responseHandler) {
		// Stored before the permission check, so the handler is replaced even when this request
		// ends in the permission prompt.
		OnResponse = responseHandler;
		if (PlrenvatiaUnityPlugins.IsStoragePermissionGranted()) {
			AndroidJavaClass playerClass = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
			AndroidJavaObject activity = playerClass.GetStatic<AndroidJavaObject>("currentActivity");
			AndroidJavaObject context = activity.Call<AndroidJavaObject> ("getApplicationContext");
			AndroidJavaObject obj = new AndroidJavaObject ("pl.renvatia.unityplugins.AddToGalleryPlugin");

			obj.Call ("init", context, activity);
			// The result arrives later through ResponseHandler, so true only means the picker was
			// requested.
			obj.Call("RequestImagePicker", gameObject.name, "ResponseHandler");
			return true;
		} else {
			PaperPlaneTools.Alert alert = new PaperPlaneTools.Alert("Storage access needed", "Please grant necessary access first.");
			alert.SetPositiveButton("Ok", null);
			alert.Show();
			PlrenvatiaUnityPlugins.RequestStoragePermission("Permission required to access your photo gallery.");
			return false;
		}
	}

	/// <summary>
	/// Private, but reachable by its name as the callback target; skipped when no callback is set.
	/// </summary>
	private void ResponseHandler(string path) {
		if(OnResponse != null) {
			OnResponse(path);
		}
	}

}
