using UnityEngine;

namespace EVVONEX
{
	/// <summary>
	/// A component whose Instance is the scene's T, found the first time it is asked for.
	/// </summary>
	public class BF_Singleton_MonoBehaviour<T> : MonoBehaviour where T : MonoBehaviour
	{
		private static T _instance;

		public static T Instance
		{
			get
			{
				// A destroyed instance compares equal to null, so the scene is searched again.
				if (_instance == null)
				{
					_instance = GameObject.FindObjectOfType<T>();
				}

				return _instance;
			}
		}
	}
}
