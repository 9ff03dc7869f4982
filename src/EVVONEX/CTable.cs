/*
 * Defines small value types for the tables: a two-integer address, a language list, a localized
 * string holder, a probability range mapped to an item, and a weighted random item.
 */
using System;

namespace EVVONEX {
	public struct  tableAddress
	{
		public Int32 x;
		public Int32 y;
	}

	public enum eLanguage
	{
		Korean  ,
		English ,
		Spanish  ,
		None ,
		/// <summary>
		/// MAX is 4, one past None, so it equals the number of entries declared before it.
		/// </summary>
		MAX,
	}


	public struct Language
	{
		public String str;
	}

	// 능력치 테이블 
	public struct probTable
	{
		public int probMin;
		public int probMax;
		public int itemID;
	}


	public struct RandomItem {
		public Int32 prob ;
		public Int32 itemID ;
	}
	
}
