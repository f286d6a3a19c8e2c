/*
 * Shows a skin's sprite with its gold and purple-coin prices. While shown, it listens to
 * CanvasController.eventPanel and hides itself when a click lands on anything except this panel or
 * its image.
 */
using UnityEngine;
using UnityEngine.UI;

public class BuySkinUI : MonoBehaviour
{
    public static BuySkinUI instance;

    public Image childImage;
    public Text goldText, purpleCoinText;
    public Button goldBtn, purpleBtn;

    string id;
    int gold;
    int purpleCoin;

    /// <summary>
    /// Must be called before the buttons do anything, because the listeners and the static instance
    /// are set here rather than in Awake.
    /// </summary>
    public void OnInstance()
    {
        instance = this;
        goldBtn.onClick.AddListener(() => { BuySkin("GC"); });
        purpleBtn.onClick.AddListener(() => { BuySkin("PC"); });
    }

    public void UIShow(string id, int gold, int purpleCoin)
    {
        gameObject.SetActive(true);
        // Each UIShow adds one subscription and each close removes one.
        CanvasController.eventPanel += OnEventPanel;
        // Throws if the id is missing from MappingTable.skinIdMapping.
        childImage.sprite = MappingTable.skinIdMapping[id].sprite;
        goldText.text = gold.ToString();
        purpleCoinText.text = purpleCoin.ToString();
        this.id = id;
        this.gold = gold;
        this.purpleCoin = purpleCoin;
    }

    public void BuySkin(string currency)
    {
    }

    void OnEventPanel(GameObject panel)
    {
        if (panel != this.gameObject && panel != childImage.gameObject)
        {
            gameObject.SetActive(false);
            CanvasController.eventPanel -= OnEventPanel;
        }
    }

}
