/*
 * Stores coloring images as PNG files under Application.persistentDataPath: one last_coloring.png
 * for the page in progress, and a myworks_ file per saved work. Saving a work trims the folder to
 * the newest MAX_MY_WORKS_LENGTH files, using GetMyWorksFiles, which lists full paths newest first
 * by creation time. Loading and saving the last page log and swallow exceptions, while saving a
 * work lets them propagate.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using System.IO;

public class LocalFilesController {

	public LocalFilesController() {

	}

	public Texture2D LoadLastColoringPage() {
		return LoadImage("last_coloring.png");
	}

	public Texture2D LoadImage(string name) {
		try { 
			string filePath = Path.Combine(Application.persistentDataPath, name);
			Debug.Log("LoadImage(), path: " + filePath);
			FileStream fileStream = File.Open(filePath, FileMode.Open);
			BinaryReader binaryReader = new BinaryReader(fileStream);
			long dlugosc = fileStream.Length;
			// An empty file gives null instead of a texture.
			if (dlugosc == 0) {
				binaryReader.Close();
				fileStream.Close();
				return null;
			}

			// Reads the whole file; the cast limits it to int size.
			byte[] bytes = binaryReader.ReadBytes((int)binaryReader.BaseStream.Length);
			Texture2D tex = new Texture2D(1,1);
			// LoadImage resizes the 1x1 placeholder texture to the decoded image's size.
			tex.LoadImage(bytes);
			binaryReader.Close();
			fileStream.Close();
			return tex;
		} catch (System.Exception ex) {
			Debug.Log("LoadImage Exception: " + ex.Message + ex.Source + ex.StackTrace);
		}
		return null;		
	}

	public string ConvertFilenameToPageName(string filename) {
		// Keeps the text after the last myworks_ and strips that prefix and .png, so a path ending
		// myworks_cat.png gives cat; without myworks_ LastIndexOf gives -1 and Substring throws.
		string search = filename.Substring(filename.LastIndexOf("myworks_"));
		search = search.Replace("myworks_", string.Empty);
		search = search.Replace(".png", string.Empty);
		Debug.Log("ConvertFilenameToPageName: " + filename + " -> " + search);
		return search;
	}

	public void SaveLastColoringPage(Texture2D tex) {
		try {
			string filePath = Path.Combine(Application.persistentDataPath, "last_coloring.png");
			byte[] bytesToEncode = tex.EncodeToPNG();
			// File.Create overwrites the previous last page.
			FileStream fileStream = File.Create(filePath);
			BinaryWriter binaryWriter = new BinaryWriter(fileStream);
			binaryWriter.Write(bytesToEncode);
			binaryWriter.Close();
			fileStream.Close();
			Debug.Log("SaveLastColoringPage: " + tex.width + "x" + tex.height + "\tpath:" + filePath);
		} catch (System.Exception ex) {
			Debug.Log("SaveLastColoringPage Exception: " + ex.Message + ex.Source + ex.StackTrace);
		}
	}

	public void SaveMyWorksImage(Texture2D tex, string page_name) {
		Debug.Log ("SaveMyWorksImage:" + page_name);
		// Only an empty name skips saving and trimming; a null name is saved as myworks_.png.
		if(page_name != string.Empty) {
		
		
			string filePath = Path.Combine(Application.persistentDataPath, "myworks_" + page_name + ".png");
			byte[] bytesToEncode = tex.EncodeToPNG();
			FileStream fileStream = File.Create(filePath);
			BinaryWriter binaryWriter = new BinaryWriter(fileStream);
			binaryWriter.Write(bytesToEncode);
			binaryWriter.Close();
			fileStream.Close();
			Debug.Log("SaveMyWorksImage: " + tex.width + "x" + tex.height + "\tpath:" + filePath);
			// Trims after writing, so the new work counts toward the limit.
			TrimMyWorksStorage();
		} else {
			Debug.Log ("SaveMyWorksImage called without a filename?");
		}
	}

	public class MyWorksFileData {
		public string path;
		public System.DateTime creationDate;

		public MyWorksFileData(string _path, System.DateTime _creation) {
			path = _path;
			creationDate = _creation;
		}
	}

	public class MyWorksFileComparer : IComparer<MyWorksFileData> {
		public MyWorksFileComparer() {

		}

		int IComparer<MyWorksFileData>.Compare (MyWorksFileData  x, MyWorksFileData  y) {
			// The arguments are swapped so the sort is newest first.
			return y.creationDate.CompareTo(x.creationDate);		
		}
	}

	public List<string> GetMyWorksFiles() {
		List<MyWorksFileData> myWorksPages = new List<MyWorksFileData>();

		// The pattern matches any name starting with myworks, not only files written by
		// SaveMyWorksImage.
		string[] filelist = Directory.GetFiles(Application.persistentDataPath, "myworks*");
		foreach(string file in filelist) {
			System.DateTime fileCreationDate = System.IO.File.GetCreationTime(file);
			myWorksPages.Add(new MyWorksFileData(file, fileCreationDate));
		}				

		myWorksPages.Sort(new MyWorksFileComparer());

		List<string> sortedNames = new List<string>();
		foreach(MyWorksFileData myWorksPage in myWorksPages) {
			sortedNames.Add(myWorksPage.path);
		}
		return sortedNames;
	}

    public static int MAX_MY_WORKS_LENGTH = 15;

    public void TrimMyWorksStorage() {
		List<string> sortedMyWorksFiles = GetMyWorksFiles();
		if (sortedMyWorksFiles.Count > MAX_MY_WORKS_LENGTH) {
			// With 17 files, indices 15 and 16, the two oldest, are deleted.
			for (int i=MAX_MY_WORKS_LENGTH; i < sortedMyWorksFiles.Count; ++i) {
				Debug.Log("RemoveFile: " + sortedMyWorksFiles[i]);
				RemoveFile(sortedMyWorksFiles[i]);
			}
		}
	}

	public void RemoveFile(string name) {
		// Expects a path as returned by GetMyWorksFiles rather than a bare file name.
		File.Delete(name);
	}
}
