/*
 * Holds one common-string row whose language array is indexed by the current language number to
 * pick the text.
 */
using UnityEngine;
using System.Xml.Serialization;

using Newtonsoft.Json;

using EVVONEX;


namespace EVVONEX
{
	public struct tbl_StringCommon {

		public int index ;
		public bool hasValue;
		
		public Language[] language ;
	}
}
