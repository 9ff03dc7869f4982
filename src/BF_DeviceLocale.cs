/*
 * Finds the device's country code by asking an Android Java plugin class for the SIM country and
 * the OS country. If the SIM value is empty it falls back to the OS value only on request, and
 * otherwise to "kr". Language and country codes are also kept as constants and enums here.
 */
using System.Runtime.InteropServices;
using UnityEngine;

/// <summary>
/// 기기에서 사용하는 언어, 국가 정보를 불러옵니다.
/// </summary>
public class BF_DeviceLocale : MonoBehaviour
{
	private const string AndroidLocaleKr = "ko";// KR 한국
	private const string AndroidLocaleJp = "ja";// JP 일본
	private const string AndroidLocaleUs = "en";// US 미국
	private const string AndroidLocaleTw = "zh";// TW 대만
    private const string AndroidLocaleTh = "th";// TH 태국
    
	
	
	private const string iOSLocaleKo = "ko"; // 한국어
	private const string iOSLocaleJa = "ja"; // 일본어
	private const string iOSLocaleEn = "en"; // 영어
	private const string iOSLocaleZhHans = "zh-Hans"; //대중국어
	private const string iOSLocaleZhHant = "zh-Hant"; //대만어
    private const string iOSLocaleTh = "th"; // 태국어

	
	#region [ Functions ]
	/// <summary>
	/// "__Internal" binds to native functions linked into the app binary, as iOS plugins are.
	/// </summary>
	[DllImport ("__Internal")]
	public static extern string UnityLocale_GetISOLanguage ();

	[DllImport ("__Internal")]
	public static extern string UnityLocale_GetSimISOCountry ();

	[DllImport ("__Internal")]
	public static extern string UnityLocale_GetISOCountry ();

	public enum Language
    {
        KO, EN, JA, CN, TW, TH, Unknow,
    }

    public enum Country
    {
        KR, US, JP, CN, TW, TH, Unknow,
    }

	/// <summary>
	/// Always calls GetCountryCode with osDeep false, so only the SIM country or "kr" comes back.
	/// </summary>
	public static string GetCountry ()
	{
        return  GetCountryCode().ToString();
	}

	/// <summary>
	/// The SIM country wins whenever it is non-empty. For example, with an empty SIM value and OS
	/// country "jp", this returns "jp" with osDeep true and "kr" with osDeep false. The code is
	/// returned exactly as the plugin gives it.
	/// </summary>
	public static string GetCountryCode (bool osDeep = false) 
    {
        string retString = "kr"; // Default;
        string simCountryIso = string.Empty;
        string country = string.Empty;
	
        AndroidJavaClass jc = new AndroidJavaClass("com.StarFish.UnityAndroidPlugin.UnityLocale");
		simCountryIso = jc.CallStatic<string>("getSimCountryIso");
		country = jc.CallStatic<string>("getCountry");

		if (string.IsNullOrEmpty(simCountryIso) && osDeep) 
        {
			simCountryIso = country;
		}

		if(!string.IsNullOrEmpty(simCountryIso))
        {
			try 
            {
				retString = simCountryIso;
			} 
            catch 
            {
				retString = "kr"; // Default;
			}
		}
		return retString;
	}
	
	#endregion
}
