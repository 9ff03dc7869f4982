using UnityEngine;

namespace EVVONEX
{
	/// <summary>
	/// PlayerPrefs with every write saved at once, so a crash loses nothing already set.
	/// </summary>
	public static class BF_PlayerPrefs
	{
		public static void SetInt(string key, int value)
		{
			PlayerPrefs.SetInt(key, value);
			PlayerPrefs.Save();
		}

		public static int GetInt(string key, int defaultValue)
		{
			return PlayerPrefs.GetInt(key, defaultValue);
		}

		public static void SetString(string key, string value)
		{
			PlayerPrefs.SetString(key, value);
			PlayerPrefs.Save();
		}

		public static string GetString(string key, string defaultValue)
		{
			return PlayerPrefs.GetString(key, defaultValue);
		}

		public static void DeleteKey(string key)
		{
			PlayerPrefs.DeleteKey(key);
			PlayerPrefs.Save();
		}
	}
}
