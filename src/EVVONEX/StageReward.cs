using System;
using UnityEngine;

namespace EVVONEX {

    /// <summary>
    /// One row per rewarded stage, giving two item ids for that stage.
    /// </summary>
    public struct StageReward
    {
        public Int32 stage;         // 스테이지
        public Int32 itemID1;       // 아이템 ID 첫번째 
        public Int32 itemID2;       // 아이템 ID 두번째 
    }

}
