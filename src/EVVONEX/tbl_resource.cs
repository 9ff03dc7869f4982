/*
 * Holds one resource row that maps an index and a name to a resource string.
 */
namespace EVVONEX
{
	public struct tbl_resource
	{
		public bool hasValue;
		public int index;
		public string name;
		public string resource;
	}

}
