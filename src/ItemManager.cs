/*
 * Applies item effects from the item table. ItemUse looks up an item's type and then adds hints,
 * unlocks a level, rolls a random box, opens a package or turns off ads. Random boxes and packages
 * expand into further ItemUse calls for the item IDs they contain, so one purchase can grant
 * several items, and a box inside a box recurses. Table rows come from BF_Table, player state from
 * BF_DataManager, and changes are announced through EventManager.
 */
using UnityEngine;
using System;
using EVVONEX;

public class ItemManager : MonoBehaviour 
{
    static double _duration;
    static P3_GameManager gm;

    void Awake()
    {
        _lang = BF_Singleton_MonoBehaviour<BF_App>.Instance.LoadLanguage();
    }

    /// <summary>
    /// Entry point for IAP_manager and for box contents. Each call first records itemID as the last
    /// used item, including every item granted from inside a box. An item type outside the handled
    /// cases changes nothing further.
    /// </summary>
    public static void ItemUse(int itemID)
    {
        EventManager.SetUsedItemID(itemID);

        switch ((ItemType)BF_Singleton<BF_Table>.Instance.GetTblItem(itemID).itemType)
        {
            case ItemType.Hint:
                {
                    // value1 and value2 bound the random hint count, which is truncated to int
                    // when added; when both bounds are equal, that exact amount is added.
                    double rndNum = UnityEngine.Random.RandomRange(
                        BF_Singleton<BF_Table>.Instance.GetTblItem(itemID).value1, BF_Singleton<BF_Table>.Instance.GetTblItem(itemID).value2);
                    BF_Singleton<BF_DataManager>.Instance.playerData._hintsNum += (int)rndNum;

                    EventManager.SetChangedHint();
                    BF_Singleton<BF_DataManager>.Instance.SavePlayerLocalData();
                }
                break;
            case ItemType.Level:
                {
                    // value1 is used directly as an index into _levelInfo, so it must be a valid
                    // position in the player's level list.
                    int levelID = BF_Singleton<BF_Table>.Instance.GetTblItem(itemID).value1;
                    BF_Singleton<BF_DataManager>.Instance.playerData._levelInfo[levelID].islock = false;
                    BF_Singleton<BF_DataManager>.Instance.SavePlayerLocalData();
                    EventManager.SetLevelUnlocked();
                }
                break;

            case ItemType.RandomBox:
                {
                    // For a box, value1 selects the random box row (read inside OpenRandomBox) and
                    // value2 is the number of draws.
                    int dropnum = BF_Singleton<BF_Table>.Instance.GetTblItem(itemID).value2;
                    OpenRandomBox(itemID, dropnum);
                }
                break;
            case ItemType.Pakage:
                {
                    OpenPackageBox(itemID);
                }
                break;
            case ItemType.ADREMOVE:
                {
                    // The flag is saved so it persists, and the banner is hidden at once for the
                    // current session.
                    BF_Singleton<BF_DataManager>.Instance.playerData._noADs = true;
                    AdMobManager.instance.HideBannerAd();
                    BF_Singleton<BF_DataManager>.Instance.SavePlayerLocalData();
                }
                break;
            default:
                break;
        }
    }

    /// <summary>
    /// Builds cumulative ranges from the prob weights. For example, probs 10, 20, 30 give 0..9,
    /// 10..29, 30..59, with probSum 60.
    /// </summary>
    static void OpenRandomBox(int itemID, int dropnum)
    {
        int maxlength = BF_Singleton<BF_Table>.Instance.GetTblRandomBox(BF_Singleton<BF_Table>.Instance.GetTblItem(itemID).value1).RandomItem.Length;

        int probSum = 0;

        RandomItem[] randomItem = BF_Singleton<BF_Table>.Instance.GetTblRandomBox(BF_Singleton<BF_Table>.Instance.GetTblItem(itemID).value1).RandomItem;
        probTable[] probTables = new probTable[maxlength];

        for (int i = 0; i < maxlength; i++)
        {
            if (i == 0)
            {
                probTables[i].probMin = 0;
                probTables[i].probMax = randomItem[i].prob - 1;
            }
            else
            {
                probTables[i].probMin = probTables[i - 1].probMax + 1;
                probTables[i].probMax = probTables[i - 1].probMax + randomItem[i].prob;
            }
            probTables[i].itemID = randomItem[i].itemID;
            probSum += randomItem[i].prob;
        }

        for (int i = 0; i < dropnum; i++)
        {
            // Random.Range with int arguments excludes the upper bound, so rnd runs from 0 to
            // probSum - 1, the span the bands cover. With probs 10, 20, 30, a roll of 25 falls in
            // the second band and grants its item.
            int rnd = UnityEngine.Random.Range(0, probSum);
            for (int j = 0; j < maxlength; j++)
            {
                // Each range ends one below the running total, so a draw only grants when rnd lands
                // inside some band; the inner loop does not break.
                if (rnd >= probTables[j].probMin && rnd <= probTables[j].probMax)
                {
                    ItemUse(probTables[j].itemID);
                }
            }
        }
    }

    /// <summary>
    /// Runs the same draw as OpenRandomBox but grants nothing; it returns the item ID hit by the
    /// last of dropnum draws, or 0 when dropnum is 0 or less.
    /// </summary>
    public static int GetRandomBoxItemID(int itemID, int dropnum)
    {
        int maxlength = BF_Singleton< BF_Table>.Instance.GetTblRandomBox(BF_Singleton< BF_Table>.Instance.GetTblItem(itemID).value1).RandomItem.Length;

        int probSum = 0;

        int _randomItemID = 0;

        RandomItem[] randomItem =BF_Singleton< BF_Table>.Instance.GetTblRandomBox(BF_Singleton< BF_Table>.Instance.GetTblItem(itemID).value1).RandomItem;
        probTable[] probTables = new probTable[maxlength];

        for (int i = 0; i < maxlength; i++)
        {
            if (i == 0)
            {
                probTables[i].probMin = 0;
                probTables[i].probMax = randomItem[i].prob - 1;
            }
            else
            {
                probTables[i].probMin = probTables[i - 1].probMax + 1;
                probTables[i].probMax = probTables[i - 1].probMax + randomItem[i].prob;
            }
            probTables[i].itemID = randomItem[i].itemID;
            probSum += randomItem[i].prob;
        }

        for (int i = 0; i < dropnum; i++)
        {
            int rnd = UnityEngine.Random.Range(0, probSum);
            for (int j = 0; j < maxlength; j++)
            {
                if (rnd >= probTables[j].probMin && rnd <= probTables[j].probMax)
                {
                    _randomItemID = probTables[j].itemID;
                }
            }
        }
        return _randomItemID;
    }

    /// <summary>
    /// Grants every item listed in the box row once, in table order, with no random draw.
    /// </summary>
    static void OpenPackageBox(int itemID)
    {
        int maxlength = BF_Singleton<BF_Table>.Instance.GetTblRandomBox(BF_Singleton<BF_Table>.Instance.GetTblItem(itemID).value1).RandomItem.Length;

        int probSum = 0;

        RandomItem[] randomItem = BF_Singleton<BF_Table>.Instance.GetTblRandomBox(BF_Singleton<BF_Table>.Instance.GetTblItem(itemID).value1).RandomItem;
        probTable[] probTables = new probTable[maxlength];

        ItemType dropType = (ItemType)BF_Singleton<BF_Table>.Instance.GetTblRandomBox(BF_Singleton<BF_Table>.Instance.GetTblItem(itemID).value1).itemType;

        for (int i = 0; i < maxlength; i++)
        {
            if (i == 0)
            {
                probTables[i].probMin = 0;
                probTables[i].probMax = randomItem[i].prob;
            }
            else
            {
                probTables[i].probMin = probTables[i - 1].probMax + 1;
                probTables[i].probMax = probTables[i - 1].probMax + randomItem[i].prob;
            }
            probTables[i].itemID = randomItem[i].itemID;
            probSum += randomItem[i].prob;
        }

        for (int i = 0; i < maxlength; i++)
        {
            ItemUse(probTables[i].itemID);
        }
    }

    static int _lang = 0;
}
