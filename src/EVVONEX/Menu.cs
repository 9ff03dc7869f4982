/*
 * Numbers the menu depths from 0 for home up to 3 for the game screen.
 */
using UnityEngine;

namespace EVVONEX {
	public enum Menu:int
	{
		Depth0_home = 0,
		Depth1_level ,
		Depth2_stage ,
		Depth3_game ,
	}
}
