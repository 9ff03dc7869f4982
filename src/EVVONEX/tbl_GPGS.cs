/*
 * Holds one Play Games ID row, with its table index and a flag saying whether the row was filled.
 */
using System;
using UnityEngine;

namespace EVVONEX {

    // GPGS 관련 아이디들
    public struct tbl_GPGS
    {
        public int index ;
        public String gpgsID;

        public bool hasValue;
    }


}
