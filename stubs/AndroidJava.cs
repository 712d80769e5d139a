// Stand-in for the phone's Java side (AndroidJavaClass / AndroidJavaObject) and its gallery plugin
// pl.renvatia.unityplugins.AddToGalleryPlugin, with the calls that the colouring book makes.
using System;
using System.IO;

namespace UnityEngine
{
    public class AndroidJavaObject
    {
        /// <summary>Granted unless the host or a test says not; requestStoragePermission grants it.</summary>
        public static bool storagePermissionGranted = true;
        /// <summary>The picture that the gallery picker hands back next, chosen by the host.</summary>
        public static string pickedImagePath;
        readonly string className;

        public AndroidJavaObject(string className, params object[] args)
        {
            this.className = className;
        }

        public void Call(string methodName, params object[] args) => Call<object>(methodName, args);

        public T Call<T>(string methodName, params object[] args)
        {
            switch (methodName)
            {
                case "getApplicationContext":
                    return (T)(object)new AndroidJavaObject("android.content.Context");
                case "init":
                    return default;
                case "isStoragePermissionGranted":
                    return (T)(object)storagePermissionGranted;
                case "requestStoragePermission":
                    Debug.Log("Storage permission asked: " + args[0]);
                    storagePermissionGranted = true;
                    return default;
                case "saveTextureToGallery":
                    return (T)(object)SaveToGallery((byte[])args[2], (string)args[3]);
                case "RequestImagePicker":
                    // The phone answers by calling the named method on the GameObject of that name.
                    GameObject.Find((string)args[0]).SendMessage((string)args[1], pickedImagePath ?? "");
                    return default;
            }
            throw new InvalidOperationException(className + " has no method " + methodName);
        }

        static bool SaveToGallery(byte[] png, string title)
        {
            string folder = Path.Combine(Application.persistentDataPath, "Gallery");
            Directory.CreateDirectory(folder);
            string path = Path.Combine(folder, title + "_" + (Directory.GetFiles(folder).Length + 1) + ".png");
            File.WriteAllBytes(path, png);
            Debug.Log("Saved to the gallery: " + path);
            return true;
        }
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className) : base(className) { }

        public T GetStatic<T>(string fieldName) => (T)(object)new AndroidJavaObject("android.app.Activity");
    }
}
