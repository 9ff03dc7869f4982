/*
 * Holds one random-box group: its name, item type and the weighted item entries it can yield.
 */
namespace EVVONEX
{
    public struct tbl_RandomBox
    {
        public bool hasValue;

        public int groupID;
        public string name;
        public int itemType;

        public RandomItem[] RandomItem;

    }
}
