using UnityEngine;

namespace EVVONEX
{
	/// <summary>
	/// A component whose Instance is the scene's T, found as Singleton finds it.
	/// </summary>
	public class BF_Singleton_MonoBehaviour<T> : Singleton<T> where T : MonoBehaviour
	{
	}
}
