using Newtonsoft.Json;

namespace EVVONEX
{
	/// <summary>
	/// Keeps objects on the device as JSON strings in BF_PlayerPrefs.
	/// </summary>
	public static class BF_Save
	{
		public static void SaveStringLocalData(string key, object data)
		{
			BF_PlayerPrefs.SetString(key, JsonConvert.SerializeObject(data));
		}

		/// <summary>
		/// The stored JSON, or string.Empty (never null) when nothing is stored under key.
		/// </summary>
		public static string LoadStringLocalData(string key)
		{
			return BF_PlayerPrefs.GetString(key, string.Empty);
		}
	}
}
