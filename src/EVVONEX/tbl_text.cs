/*
 * Holds one text row that maps an index and a key to a text string.
 */
namespace EVVONEX
{
	public struct tbl_text
	{
		public bool hasValue;
		public int index;
		public string key;
		public string text;
	}
	
}
