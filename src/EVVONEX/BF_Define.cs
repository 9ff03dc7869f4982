/*
 * Holds shared static settings. These are two language lists, leaderboard and achievement IDs,
 * player and stage limits, a list of bone names, a player image file name and the key strings for
 * sound, vibration, push and language settings. All of these fields are static, so every part of
 * the program reads the same values. The arrays and counts are not readonly and can be reassigned
 * at run time; the file name and key strings cannot.
 */
using System;

namespace EVVONEX
{
	[Serializable]
	public class BF_Define
	{
		/// <summary>
		/// aLanguage and aLanguageName list the same 16 languages in the same order, so entry i of
		/// each names one language.
		/// </summary>
		public static string[] aLanguage = new string[] {
					"Korean", 
					"English", 
					"Spanish",
					"Chinese (Simplified)",
					"Chinese (Traditional)",
					"Japanese",
					"Russian",
					"French (France)",
					"German",
					"Portuguese",
					"Italian",
					"Turkish",
					"Hindi",
					"Thai",
					"Indonesian",
					"Vietnamese",
		};

		public static string[] aLanguageName = new string[] {
					"한국어", 
					"English", 
					"Español",
					"简体字",
					"繁體字",
					"日本語",
					"русский язык",
					"français",
					"Deutsch",
					"Portugués",
					"italiano",
					"Türkçe",
					"हिंदी",
					"ภาษาไทย",
					"Bahasa Indonesia",
					"tiếng Việt",
		};

		
		
		//-------------------------------------------------------

		public static string[] aLeaderBoardID = new string[] {
			"leaderBoard1", "leaderBoard2",
		};
		
		/// <summary>
		/// There are five achievement IDs and two leaderboard IDs, so valid indexes are 0 to 4 and
		/// 0 to 1.
		/// </summary>
		public static string[] aAchievementID = new string[] {
			"achievement1", "achievement2", "achievement3", "achievement4", "achievement5"
		};
		
		//-------------------------------------------------------
		public static int MIN_MULTI_PLAYER_COUNT = 2;
		/// <summary>
		/// Both multiplayer limits are 2, so the only allowed count is two.
		/// </summary>
		public static int MAX_MULTI_PLAYER_COUNT = 2;

		public static int MAX_TEMA_COUNT = 4;
		/// <summary>
		/// These are plain counts: 4 for MAX_TEMA_COUNT and 16 for MAX_STAGE_COUNT.
		/// </summary>
		public static int MAX_STAGE_COUNT = 16;
		
		//-------------------------------------------------------
		public static string[] aAccessoriesBoneName = new string[] {
			"Bip001 HeadNub",
			"Bip001 Neck",
			"Bip001 Spine1",
			"Bip001 L Hand",
			"Bip001 R Hand",
			"Bip001 L Foot",
			"Bip001 R Foot",
		};
		//-------------------------------------------------------

		public static readonly string PLAYER_IMAGE_FILE_NAME = "playerImage.png";
		
		//-------------------------------------------------------
		// 设定
		
		//-------------------------------------------------------
		public static readonly string KEY_SETTING_SOUND = "KEY_SETTING_SOUND";
		/// <summary>
		/// Each key string is spelled the same as its field name.
		/// </summary>
		public static readonly string KEY_SETTING_SOUND_BGM = "KEY_SETTING_SOUND_BGM";
		public static readonly string KEY_SETTING_SOUND_EFFECT = "KEY_SETTING_SOUND_EFFECT";
		public static readonly string KEY_SETTING_VIBRATION = "KEY_SETTING_VIBRATION";
		public static readonly string KEY_SETTING_PUSH = "KEY_SETTING_PUSH";
		public static readonly string KEY_SETTING_LANGUAGE = "KEY_SETTING_LANGUAGE";
		
	}
}
