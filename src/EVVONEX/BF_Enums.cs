/*
 * An empty class with only a parameterless constructor.
 */
using UnityEngine;

namespace EVVONEX
{
	public class BF_Enums 
	{
		#region [ Functions ]
		public BF_Enums()
		{
		}
		#endregion
	}
}
