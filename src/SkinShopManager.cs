/*
 * Keeps a static reference to the skin shop and, on Start, clears the skin grid and prepares the
 * buy panel through BuySkinUI.OnInstance.
 */
using UnityEngine;

public class SkinShopManager : MonoBehaviour
{
    /// <summary>
    /// 当前正在点击的皮肤UI
    /// </summary>
    [HideInInspector]
    public SkinUI currentSkin;

    public static SkinShopManager instance;

    public GameObject skinPrefab; 

    public RectTransform gridLayoutGroup;

    /// <summary>
    /// 购买皮肤UI
    /// </summary>
    public BuySkinUI buySkinUI;

    bool isGetUserInventory;

    string CatalogVersion = "SkinShop";

    private void Start()
    {
        instance = this;

        GetUserInventory();

        buySkinUI.OnInstance();
    }

    private void OnEnable()
    {
    }

    public void GetUserInventory()
    {
        // Destroy is deferred until the end of the frame, so childCount holds steady and every
        // child is removed.
        for (int i = 0; i < gridLayoutGroup.childCount; i++)
        {
            Destroy(gridLayoutGroup.GetChild(i).gameObject);
        }
    }
}
