using System;
using UnityEngine;
using System.Xml.Serialization;

using Newtonsoft.Json;

using EVVONEX; 



namespace EVVONEX
{
    // 색상 타입 
    public enum ItemType : int
    {
        /// <summary>
        /// ItemType values start at 11, so a zeroed itemType matches no member.
        /// </summary>
        Hint = 11,
        Level = 12,
        RandomBox = 21,
        Pakage = 22,
        ADREMOVE = 41,
    }

    // 재화 
    public enum Currency : int
    {
        /// <summary>
        /// Currency starts at 1, so a default 0 matches no member.
        /// </summary>
        ByCash = 1,
        ByAD = 2,
        ByGold = 3,
    }

    // 상점 
    public struct tbl_Shop
    {
        public bool hasValue;

        public Int32 index;
        public String name;
        public Int32 stringID_Name;
        public String desc;
        public Int32 stringID_Desc;
        public Int32 itemID;
        public bool isShow; // 상점에 표시되는 아이템이냐?
        public Int32 actionType; // 0 : 일반적인 아이템 업데이트, 1 : 인앱상품 업데이트. 
        public String productID;
    }



    public struct tbl_Item
    {

        public bool hasValue;

        public Int32 index;
        public String name;
        public Int32 stringID_Name;
        public String desc;
        public Int32 stringID_Desc;

        public Int32 resourceID;

        /// <summary>
        /// Holds an ItemType value as a plain int; cast it before comparing with the enum.
        /// </summary>
        public Int32 itemType;// ItemType 캐스팅

        public Int32 value1; // 보조값 1
        public Int32 value2; // 보조값 2
        public Int32 value3; // 보조값 3
        public Int32 value4; // 보조값 4
        public Int32 value5; // 보조값 5

        public Int32 nextID; // 부여되는 타겟 아이템 인덱스 ( value1에 타입에 따른 인덱스가 들어감 종류 추가 가능성 존재 )

        /// <summary>
        /// An int flag rather than a bool, so table values other than 0 and 1 still load.
        /// </summary>
        public Int32 notify; // 팝업창 띄더라도(구매창) 0인 것은 콘솔찍기

        public Int32 priceType; // 0 : 캐시  , 1 : AD , 2 : 보석  ( 캐스팅 변환 필요 )
        public Int32 price; // 가격

        public String prefabName;

    }
}
