/*
 * Adds a click listener to the button that passes this component's level ID to
 * ItemManager.ItemUse.
 */
using UnityEngine;
using UnityEngine.UI;

public class BuyLevel : MonoBehaviour
{
    public int _levelID;
    public GameObject _selectedLevel;
    public Button _buyBtn;
    public int _shopID;

    void Awake()
    {
        _buyBtn.onClick.AddListener(UnlockLevel);
    }

    public void UnlockLevel()
    {
        ItemManager.ItemUse(_levelID);
    }
}
