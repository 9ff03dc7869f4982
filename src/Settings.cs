/*
 * Keeps a static reference to the store settings and builds the Android store page link from the
 * package name.
 */
using UnityEngine;

public class Settings : MonoBehaviour
{
	public static Settings instance;
	public string androidPackageName = string.Empty;
	public string iosAppID = string.Empty;
	private void Awake ()
	{
		// Each Awake overwrites the reference, so it points at the most recently awakened
		// instance.
		instance = this;
	}

    public string GetStoreLink() {
        return "https://play.google.com/store/apps/details?id=" + androidPackageName.Trim();
	}
}
