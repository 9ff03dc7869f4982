/*
 * Loads eight tab-separated text tables from Resources into dictionaries keyed by their first
 * column, and answers lookups by key. Init calls each loader once. Each loader clears its
 * dictionary, skips two header rows, reads every row's columns in a fixed order and then lowers
 * tableCount by one. tableCount starts at 999 and Init sets it to 8 first, so IsTableComplete
 * becomes true only after all eight loaders finish. Later Init calls then return at once. Lookups
 * return the stored record, or a newly built record when the key is unknown.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;

namespace EVVONEX
{
    public class BF_Table : BF_Singleton<BF_Table>
    {
        /// <summary>
        /// 999 keeps IsTableComplete false until Init sets the real table count. A loader called on
        /// its own only lowers it from 999.
        /// </summary>
        int tableCount = 999;

        Dictionary<int, tbl_resource> m_tblResource = new Dictionary<int, tbl_resource>();
        Dictionary<int, tbl_StringCommon> m_tblStringCommon = new Dictionary<int, tbl_StringCommon>();
        Dictionary<int, tbl_Item> m_tblItem = new Dictionary<int, tbl_Item>();
        Dictionary<int, tbl_RandomBox> m_tblRandomBox = new Dictionary<int, tbl_RandomBox>();
        Dictionary<int, tbl_Shop> m_tblShop = new Dictionary<int, tbl_Shop>();
        Dictionary<int, tbl_Dots> m_tblDots = new Dictionary<int, tbl_Dots>();
        Dictionary<int, tbl_GPGS> m_tblGPGS = new Dictionary<int, tbl_GPGS>();
        Dictionary<int, tbl_Level> m_tblLevel = new Dictionary<int, tbl_Level>();

        public void Init()
        {
            if (IsTableComplete() == true)
                return;

            string root = "TableData/";
            // This must equal the number of loaders called below. Each one subtracts 1, so a
            // different number would leave IsTableComplete wrong.
            tableCount = 8;
            // The "?time" suffix never reaches Resources.Load. GetStringArray cuts the path at the
            // first '.', so "TableData/tbl_Resource.txt?..." loads "TableData/tbl_Resource".
            InitTblResource(root + "tbl_Resource" + ".txt?" + DateTime.Now);
            InitTblStringCommon(root + "tbl_StringCommon" + ".txt?" + DateTime.Now);
            InitTblItem(root + "tbl_Item" + ".txt?" + DateTime.Now);
            InitTblRandomBox(root + "tbl_RandomBox" + ".txt?" + DateTime.Now);
            InitTblShop(root + "tbl_Shop" + ".txt?" + DateTime.Now);
            InitTblDots(root + "tbl_Dots" + ".txt?" + DateTime.Now);
            InitTblLevel(root + "tbl_Level" + ".txt?" + DateTime.Now);
            InitTblGPGS(root + "tbl_GPGS" + ".txt?" + DateTime.Now);
        }

        public bool IsTableComplete()
        {
            // Any count at or below zero counts as complete, so extra loader calls after Init keep
            // it true.
            if (tableCount <= 0)
                return true;
            else
                return false;
        }

        public void InitTblResource(string szPath)
        {
            // Clearing first makes a reload replace the old rows instead of merging with them.
            m_tblResource.Clear();

            int nID = 0;
            string[] szArray = GetStringArray(szPath);

            // Rows 0 and 1 are headers, and data starts at row 2.
            for (int i = 2; i < szArray.Length; ++i)
            {
                string[] szSplit = szArray[i].Split('\t');
                // A row with an empty first field is skipped. A first field that is not an integer
                // ends the whole table, so no row after it is read.
                if (0 < szSplit.Length && 0 < szSplit[0].Length)
                {
                    // Splitting on '\n' leaves a trailing '\r' on lines from CRLF files. Without
                    // this step it would stay attached to the last column.
                    szSplit[szSplit.Length - 1] = szSplit[szSplit.Length - 1].Replace("\r", string.Empty);
                    if (int.TryParse(szSplit[0], out nID) == false)
                    {
                        break;
                    }

                    tbl_resource tbl = new tbl_resource();
                    tbl.hasValue = true;
                    int n = 0;

                    // n moves one column per read. A missing column throws
                    // IndexOutOfRangeException and a bad number throws FormatException. Either one
                    // stops the load before tableCount is lowered, so Init never completes.
                    tbl.index = int.Parse(szSplit[n++]);
                    tbl.name = szSplit[n++];
                    tbl.resource = szSplit[n++];

                    // Writing through the indexer lets a row with a duplicate key replace the
                    // earlier one instead of throwing.
                    m_tblResource[tbl.index] = tbl;
                }
            }
            --tableCount;
        }
        /// <summary>
        /// An unknown key returns a record from the parameterless constructor, never null. Loaded
        /// records can be told apart by hasValue being true.
        /// </summary>
        public tbl_resource GetTblResource(int index)
        {
            if (m_tblResource.ContainsKey(index))
                return m_tblResource[index];
            return new tbl_resource();
        }

        /// <summary>
        /// Keeps the text before the first '.', loads it as a TextAsset and splits it into lines on
        /// '\n'. If no such asset exists, Resources.Load returns null, the cast gives null and
        /// data.text throws.
        /// </summary>
        string[] GetStringArray(string szPath)
        {
            string[] szArray = null;
            string[] path = szPath.Split('.');
            TextAsset data = Resources.Load(path[0]) as TextAsset;
            szArray = data.text.Split('\n');

            return szArray;
        }
        public void InitTblStringCommon(string szPath)
        {
            m_tblStringCommon.Clear();

            int nID = 0;
            string[] szArray = GetStringArray(szPath);

            for (int i = 2; i < szArray.Length; ++i)
            {
                string[] szSplit = szArray[i].Split('\t');
                if (0 < szSplit.Length && 0 < szSplit[0].Length)
                {
                    szSplit[szSplit.Length - 1] = szSplit[szSplit.Length - 1].Replace("\r", string.Empty);
                    if (int.TryParse(szSplit[0], out nID) == false)
                    {
                        break;
                    }

                    tbl_StringCommon tbl = new tbl_StringCommon();
                    tbl.hasValue = true;
                    int n = 0;

                    tbl.index = int.Parse(szSplit[n++]);
                    // Each row holds exactly three strings after the index. A backslash followed
                    // by n in the file becomes a real line break.
                    tbl.language = new Language[3];
                    for (int j = 0; j < 3; ++j)
                    {
                        tbl.language[j] = new Language();
                        tbl.language[j].str = szSplit[n++].Replace("\\n", "\n");
                    }

                    m_tblStringCommon[tbl.index] = tbl;
                }
            }
            --tableCount;
        }
        public tbl_StringCommon GetTblStringCommon(int index)
        {
            if (m_tblStringCommon.ContainsKey(index))
                return m_tblStringCommon[index];

            return new tbl_StringCommon();
        }

        public void InitTblItem(string szPath)
        {
            m_tblItem.Clear();

            int nID = 0;
            string[] szArray = GetStringArray(szPath);

            for (int i = 2; i < szArray.Length; ++i)
            {
                string[] szSplit = szArray[i].Split('\t');
                if (0 < szSplit.Length && 0 < szSplit[0].Length)
                {
                    szSplit[szSplit.Length - 1] = szSplit[szSplit.Length - 1].Replace("\r", string.Empty);
                    if (int.TryParse(szSplit[0], out nID) == false)
                    {
                        break;
                    }

                    tbl_Item tbl = new tbl_Item();
                    tbl.hasValue = true;
                    int n = 0;

                    // Reads 17 columns in this order: 14 integers, plus name, desc and prefabName
                    // kept as raw text.
                    tbl.index = int.Parse(szSplit[n++]);
                    tbl.name = szSplit[n++];
                    tbl.stringID_Name = int.Parse(szSplit[n++]);
                    tbl.desc = szSplit[n++];
                    tbl.stringID_Desc = int.Parse(szSplit[n++]);
                    tbl.resourceID = int.Parse(szSplit[n++]);
                    tbl.itemType = int.Parse(szSplit[n++]);
                    tbl.value1 = int.Parse(szSplit[n++]);
                    tbl.value2 = int.Parse(szSplit[n++]);
                    tbl.value3 = int.Parse(szSplit[n++]);
                    tbl.value4 = int.Parse(szSplit[n++]);
                    tbl.value5 = int.Parse(szSplit[n++]);
                    tbl.nextID = int.Parse(szSplit[n++]);
                    tbl.notify = int.Parse(szSplit[n++]);
                    tbl.priceType = int.Parse(szSplit[n++]);
                    tbl.price = int.Parse(szSplit[n++]);
                    tbl.prefabName = szSplit[n++];

                    m_tblItem[tbl.index] = tbl;
                }
            }
            --tableCount;
        }
        /// <summary>
        /// Item lookups use the index from the first column.
        /// </summary>
        public tbl_Item GetTblItem(int index)
        {
            if (m_tblItem.ContainsKey(index))
                return m_tblItem[index];
            return new tbl_Item();
        }

        public void InitTblShop(string szPath)
        {
            m_tblShop.Clear();

            int nID = 0;
            string[] szArray = GetStringArray(szPath);

            for (int i = 2; i < szArray.Length; ++i)
            {
                string[] szSplit = szArray[i].Split('\t');
                if (0 < szSplit.Length && 0 < szSplit[0].Length)
                {
                    szSplit[szSplit.Length - 1] = szSplit[szSplit.Length - 1].Replace("\r", string.Empty);
                    if (int.TryParse(szSplit[0], out nID) == false)
                    {
                        break;
                    }

                    tbl_Shop tbl = new tbl_Shop();
                    tbl.hasValue = true;
                    int n = 0;

                    tbl.index = int.Parse(szSplit[n++]);
                    tbl.name = szSplit[n++];
                    tbl.stringID_Name = int.Parse(szSplit[n++]);
                    tbl.desc = szSplit[n++];
                    tbl.stringID_Desc = int.Parse(szSplit[n++]);
                    tbl.itemID = int.Parse(szSplit[n++]);
                    // bool.Parse accepts only "True" or "False" in any letter case. A value such
                    // as 1 or 0 throws FormatException and stops the load.
                    tbl.isShow = bool.Parse(szSplit[n++]);
                    tbl.actionType = int.Parse(szSplit[n++]);
                    tbl.productID = szSplit[n++];

                    m_tblShop[tbl.index] = tbl;
                }
            }
            --tableCount;
        }
        public tbl_Shop GetTblShop(int index)
        {
            if (m_tblShop.ContainsKey(index))
                return m_tblShop[index];

            return new tbl_Shop();
        }

        public void InitTblRandomBox(string szPath)
        {
            m_tblRandomBox.Clear();

            int nID = 0;
            string[] szArray = GetStringArray(szPath);

            for (int i = 2; i < szArray.Length; ++i)
            {
                string[] szSplit = szArray[i].Split('\t');
                if (0 < szSplit.Length && 0 < szSplit[0].Length)
                {
                    szSplit[szSplit.Length - 1] = szSplit[szSplit.Length - 1].Replace("\r", string.Empty);
                    if (int.TryParse(szSplit[0], out nID) == false)
                    {
                        break;
                    }

                    tbl_RandomBox tbl = new tbl_RandomBox();
                    tbl.hasValue = true;
                    int n = 0;

                    // This table is keyed by groupID from the first column.
                    tbl.groupID = int.Parse(szSplit[n++]);
                    tbl.name = szSplit[n++];
                    tbl.itemType = int.Parse(szSplit[n++]);

                    // The count column says how many prob/itemID pairs follow. For example, a
                    // count of 3 reads six more columns, and a count of 0 gives an empty array.
                    int nCount = int.Parse(szSplit[n++]);
                    tbl.RandomItem = new RandomItem[nCount];

                    for (int j = 0; j < nCount; ++j)
                    {
                        tbl.RandomItem[j] = new RandomItem();
                        tbl.RandomItem[j].prob = int.Parse(szSplit[n++]);
                        tbl.RandomItem[j].itemID = int.Parse(szSplit[n++]);
                    }

                    m_tblRandomBox[tbl.groupID] = tbl;
                }
            }
            --tableCount;
        }
        public tbl_RandomBox GetTblRandomBox(int index)
        {
            if (m_tblRandomBox.ContainsKey(index))
                return m_tblRandomBox[index];

            return new tbl_RandomBox();
        }

        
        public void InitTblDots(string szPath)
        {
            m_tblDots.Clear();

            int nID = 0;
            string[] szArray = GetStringArray(szPath);

            for (int i = 2; i < szArray.Length; ++i)
            {
                string[] szSplit = szArray[i].Split('\t');
                if (0 < szSplit.Length && 0 < szSplit[0].Length)
                {
                    szSplit[szSplit.Length - 1] = szSplit[szSplit.Length - 1].Replace("\r", string.Empty);
                    if (int.TryParse(szSplit[0], out nID) == false)
                    {
                        break;
                    }

                    tbl_Dots tbl = new tbl_Dots();
                    tbl.hasValue = true;
                    int n = 0;

                    tbl.groupID = int.Parse(szSplit[n++]);
                    tbl.name = szSplit[n++];
                    tbl.lineType = int.Parse(szSplit[n++]);
                    // Dot columns form a fixed block of 50 x/y pairs. Only the first nDotCount
                    // pairs are read, and each point gets z 0.5.
                    int nDotCount = int.Parse(szSplit[n++]);
                    tbl.DotPositions = new Vector3[nDotCount];
                    for (int j = 0; j < nDotCount; ++j)
                    {
                        tbl.DotPositions[j] = new Vector3();
                        // InvariantCulture makes '.' the decimal separator whatever the device
                        // locale, so "1.5" reads the same everywhere.
                        tbl.DotPositions[j].x = float.Parse(szSplit[n++], CultureInfo.InvariantCulture);
                        tbl.DotPositions[j].y = float.Parse(szSplit[n++], CultureInfo.InvariantCulture);
						tbl.DotPositions[j].z = 0.5f;
					}
                    // Skips the unused dot slots. With 12 dots, (50 - 12) * 2 = 76 columns are
                    // jumped to reach the one-way count.
                    n = n + ((50 - nDotCount) * 2);
                    tbl.numOneways = int.Parse(szSplit[n++]);
                    int nOneways = tbl.numOneways;
                    // When there are no one-ways, Oneways is not assigned here.
                    if (nOneways > 0)
                    {
                        tbl.Oneways = new OneWay[nOneways];
                        for (int j = 0; j < nOneways; ++j)
                        {
                            tbl.Oneways[j] = new OneWay();
                            tbl.Oneways[j].start = int.Parse(szSplit[n++]);
                            tbl.Oneways[j].end = int.Parse(szSplit[n++]);
                        }
                    }
                    // One-ways fill a fixed block of 5 pairs. With 2 one-ways, (5 - 2) * 2 = 6
                    // columns are skipped before the two-way count.
                    n = n + ((5 - nOneways) * 2);

                    // Two-ways are the last block, so no columns are skipped after them.
                    tbl.numTwoways = int.Parse(szSplit[n++]);
                    int nTwoways = tbl.numTwoways;
                    if (nTwoways > 0)
                    {
                        tbl.TwoWays = new TwoWay[nTwoways];
                        for (int j = 0; j < nTwoways; ++j)
                        {
                            tbl.TwoWays[j] = new TwoWay();
                            tbl.TwoWays[j].start = int.Parse(szSplit[n++]);
                            tbl.TwoWays[j].end = int.Parse(szSplit[n++]);
                        }
                    }

                    m_tblDots[tbl.groupID] = tbl;
                }
            }
            --tableCount;
        }
        /// <summary>
        /// Dot lookups use the groupID key.
        /// </summary>
        public tbl_Dots GetTblDots(int index)
        {
            if (m_tblDots.ContainsKey(index))
                return m_tblDots[index];
            return new tbl_Dots();
        }


        public void InitTblLevel(string szPath)
        {
            m_tblLevel.Clear();

            int nID = 0;
            string[] szArray = GetStringArray(szPath);

            for (int i = 2; i < szArray.Length; ++i)
            {
                string[] szSplit = szArray[i].Split('\t');
                if (0 < szSplit.Length && 0 < szSplit[0].Length)
                {
                    szSplit[szSplit.Length - 1] = szSplit[szSplit.Length - 1].Replace("\r", string.Empty);
                    if (int.TryParse(szSplit[0], out nID) == false)
                    {
                        break;
                    }

                    tbl_Level tbl = new tbl_Level();
                    tbl.hasValue = true;
                    int n = 0;

                    tbl.index = int.Parse(szSplit[n++]);
                    tbl.name = szSplit[n++];
                    tbl.stringID_Name = int.Parse(szSplit[n++]);
                    // The three colour columns must be 0 to 255, or byte.Parse throws
                    // OverflowException. Alpha is always 255.
                    tbl.bgColor = new Color32(byte.Parse(szSplit[n++]), byte.Parse(szSplit[n++]), byte.Parse(szSplit[n++]), 255);
                    tbl.numofStage = int.Parse(szSplit[n++]);
                    // numofStage sets how many stage IDs are read next. Any column after them
                    // shifts with this count.
                    tbl.stage = new int[tbl.numofStage];
                    for (int j = 0; j < tbl.numofStage; ++j)
                    {
                        tbl.stage[j] = 0;
                        tbl.stage[j] = int.Parse(szSplit[n++]);
                    }

                    // Exactly five rewards follow the stage list, each with stage, itemID1 and
                    // itemID2. With 4 stages in columns 7 to 10, the rewards take the 15 columns
                    // starting at column 11.
                    tbl.stageReward = new StageReward[5];
                    for (int j = 0; j < 5; ++j)
                    {
                        tbl.stageReward[j] = new StageReward();
                        tbl.stageReward[j].stage = int.Parse(szSplit[n++]);
                        tbl.stageReward[j].itemID1 = int.Parse(szSplit[n++]);
                        tbl.stageReward[j].itemID2 = int.Parse(szSplit[n++]);
                    }

                    m_tblLevel[tbl.index] = tbl;
                }
            }
            --tableCount;
        }
        public tbl_Level GetTblLevel(int index)
        {
            if (m_tblLevel.ContainsKey(index))
                return m_tblLevel[index];

            return new tbl_Level();
        }

        
        public void InitTblGPGS(string szPath)
        {
            m_tblGPGS.Clear();

            int nID = 0;
            string[] szArray = GetStringArray(szPath);

            for (int i = 2; i < szArray.Length; ++i)
            {
                string[] szSplit = szArray[i].Split('\t');
                if (0 < szSplit.Length && 0 < szSplit[0].Length)
                {
                    szSplit[szSplit.Length - 1] = szSplit[szSplit.Length - 1].Replace("\r", string.Empty);
                    if (int.TryParse(szSplit[0], out nID) == false)
                    {
                        break;
                    }

                    tbl_GPGS tbl = new tbl_GPGS();
                    int n = 0;

                    tbl.hasValue = true;
                    tbl.index = int.Parse(szSplit[n++]);
                    // Only the index and gpgsID are read. gpgsID is kept as raw text.
                    tbl.gpgsID = szSplit[n++];

                    m_tblGPGS[tbl.index] = tbl;
                }
            }
            --tableCount;
        }
        public tbl_GPGS GetTblGPGS(int index)
        {
            if (m_tblGPGS.ContainsKey(index))
                return m_tblGPGS[index];

            return new tbl_GPGS();
        }
    }
}
