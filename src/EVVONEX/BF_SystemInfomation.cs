using UnityEngine;

namespace EVVONEX
{
	public static class BF_SystemInfomation
	{
		/// <summary>
		/// The device's language.
		/// </summary>
		public static SystemLanguage Language
		{
			get { return Application.systemLanguage; }
		}
	}
}
