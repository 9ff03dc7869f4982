using UnityEngine;
using UnityEngine.UI;
using EVVONEX;

/// <summary>
/// Shop popup for one locked level. Level.BuyLevel sets _levelID, _ShopID and _selectedLevel
/// before it shows the popup. Unlocking any level closes it.
/// </summary>
public class P3_Shop : MonoBehaviour
{
    public int _levelID;
    public int _ShopID;
    public GameObject _selectedLevel;

    public Text _price;
    public Button _btnBuy;
    public Button _btnClose;

    void Awake()
    {
        _btnBuy.onClick.AddListener(Buy);
        _btnClose.onClick.AddListener(Close);
    }

    /// <summary>
    /// The price is empty while the store is not ready.
    /// </summary>
    void OnEnable()
    {
        _price.text = IAP_manager.GetLocalPrice(BF_Table.Instance.GetTblShop(_ShopID).productID);

        EventManager.OnLevelUnlocked += Close;
    }

    void OnDisable()
    {
        EventManager.OnLevelUnlocked -= Close;
    }

    /// <summary>
    /// A store row (actionType 1) is granted later by IAP_manager.ProcessPurchase; any other row
    /// grants its item at once.
    /// </summary>
    void Buy()
    {
        tbl_Shop shop = BF_Table.Instance.GetTblShop(_ShopID);

        if (shop.actionType == 1)
        {
            IAP_manager.BuyProductID(shop.productID);
        }
        else
        {
            ItemManager.ItemUse(shop.itemID);
        }
    }

    void Close()
    {
        Dradetix_Popup.instance.HideSub(gameObject);
    }
}
