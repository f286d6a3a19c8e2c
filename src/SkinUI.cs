/*
 * Shows one skin tile: its sprite, taken from MappingTable.skinIdMapping, and optionally its gold
 * and gem prices with a click that opens BuySkinUI.
 */
using UnityEngine;
using UnityEngine.UI;

public class SkinUI : MonoBehaviour
{
    public Image childImage;

    public Text goldText;

    public Text purpleCoinText;

    public Sprite[] skinBackgroundSprite;

    private string id;

    private int gold;

    private int purpleCoin;

    Image currentImage;

    /// <summary>
    /// 更改皮肤样式（包过Gold与PurpleCoin）
    /// </summary>
    /// <param name="id"></param>
    /// <param name="gold"></param>
    /// <param name="purpleCoin"></param>
    public void UpdateStyle(string id,int gold,int purpleCoin)
    {
        this.id = id;

        this.gold = gold;

        this.purpleCoin = purpleCoin;

        currentImage = transform.GetComponent<Image>();

        // The lookup throws KeyNotFoundException if id was never registered by MappingTable.
        childImage.sprite = MappingTable.skinIdMapping[id].sprite;

        goldText.gameObject.SetActive(true);

        purpleCoinText.gameObject.SetActive(true);

        // Background index 2 is used for priced tiles, so skinBackgroundSprite needs at least
        // three entries.
        currentImage.sprite = skinBackgroundSprite[2];

        goldText.text = gold.ToString();

        purpleCoinText.text = purpleCoin.ToString();

        // A listener is added on every call, so calling this twice on one tile makes a single
        // click run ClickJumpToBuy twice.
        transform.GetComponent<Button>().onClick.AddListener(ClickJumpToBuy);
    }

    /// <summary>
    /// 更改皮肤样式（不包过Gold与PurpleCoin）
    /// </summary>
    /// <param name="id"></param>
    public void UpdateStyle(string id)
    {
        // This variant hides both prices, adds no click listener and leaves the background as it
        // is.
        this.id = id;

        currentImage = transform.GetComponent<Image>();

        goldText.gameObject.SetActive(false);

        purpleCoinText.gameObject.SetActive(false);

        childImage.sprite = MappingTable.skinIdMapping[id].sprite;
    }

    /// <summary>
    /// 点击跳转到Buy面板
    /// </summary>
    void ClickJumpToBuy()
    {
        AudioClipManager.Play(AudioClipManager.Instance.clickClip);

        // The values passed are the ones stored by the priced UpdateStyle. Before that call they
        // are null and 0.
        BuySkinUI.instance.UIShow(id, gold, purpleCoin);
    }
}
