/*
 * Holds one level row: its name and string ID, background color, stage count, stage list and
 * per-stage rewards.
 */
using System;
using UnityEngine;

namespace EVVONEX {

	// 추가 
	public struct tbl_Level {

		public int index ;
		public String name;
		public int stringID_Name ;

		public bool hasValue;
		
		public Color32 bgColor;

		public int numofStage ;
		public int[] stage ;

        public StageReward[] stageReward; // 스테이지 보상
	}
}
