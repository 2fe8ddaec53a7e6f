// Stand-in for Ultimate Mobile's and the Android native plug-in's sharing and package checks: written from the scripts' calls, not from the vendor's source.
using System;
using System.Collections.Generic;
using UnityEngine;

public static class UM_ShareUtility {
	public static void ShareMedia(string title, string message, Texture2D texture) { Share.Log("media", message, texture); }
	public static void FacebookShare(string message) { Share.Log("facebook", message, null); }
	public static void FacebookShare(string message, Texture2D texture) { Share.Log("facebook", message, texture); }
	public static void TwitterShare(string message, Texture2D texture) { Share.Log("twitter", message, texture); }
}

public static class AndroidSocialGate {
	public static void StartShareIntent(string title, string message, Texture2D texture, string packageName) { Share.Log(packageName, message, texture); }
}

static class Share {
	// Writes the image to <persistentDataPath>/shared/<target>.png and logs the target and text.
	public static void Log(string target, string message, Texture2D texture) {
		string file = "";
		if (texture != null) {
			string dir = System.IO.Path.Combine(Application.persistentDataPath, "shared");
			System.IO.Directory.CreateDirectory(dir);
			file = System.IO.Path.Combine(dir, target + ".png");
			System.IO.File.WriteAllBytes(file, texture.EncodeToPNG());
		}
		Debug.Log("Share to " + target + ": " + message + (file != "" ? " [" + file + "]" : ""));
	}
}

public class AN_PackageCheckResult {
	public string packageName;
	public bool IsSucceeded;
	public bool IsFailed { get { return !IsSucceeded; } }
}

// The apps installed here are the package names in COLORING_APPS (comma-separated; unset: none); the answer comes on the next frame.
public class AndroidNativeUtility : SA_Singleton<AndroidNativeUtility> {
	public static event Action<AN_PackageCheckResult> OnPackageCheckResult;

	public void CheckIsPackageInstalled(string packageName) {
		Host.NextFrame(() => {
			bool installed = Array.IndexOf((Environment.GetEnvironmentVariable("COLORING_APPS") ?? "").Split(','), packageName) >= 0;
			AN_PackageCheckResult res = new AN_PackageCheckResult { packageName = packageName, IsSucceeded = installed };
			Debug.Log("Package check: " + packageName + (installed ? " installed" : " not installed"));
			if (OnPackageCheckResult != null) OnPackageCheckResult(res);
		});
	}
}
