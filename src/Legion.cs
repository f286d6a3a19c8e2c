/*
 * Builds the hero roster grid: one icon per sprite in HeroTotal. OnHeros paints owned heroes
 * first, then unowned ones, so grid order follows that split rather than id order. Clicking an
 * icon reads the hero id from its sprite name and opens the HeroInfo panel with that id and its
 * ownership.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

[System.Serializable]
public class HeroImage
{

    /// <summary>
    /// have is shown for owned heroes and noHave for unowned ones. The heroImage array is indexed
    /// by hero id.
    /// </summary>
    public Sprite have;
    public Sprite noHave;
}

/// <summary>
/// 英雄军团展示
/// </summary>
public class Legion : MonoBehaviour
{
    public GameObject heroStoreImage;

    public Transform heroParent;

    public HeroImage[] heroImage;

    public Image[] combination;

    // 面板上展示的--->英雄组
    public Image[] heros;
    public Image[] heros_background;

    // 英雄属性预制
    public GameObject heroInfo;


    private ScrollRect scrollRect;

    

    // 拖拽物品--需展示的英雄
    Transform dragTran;
    // 拖拽的类型
    public DragType dragType;

    // 是否第一次拖拽
    bool firstDrag = true;

    private void Awake()
    {
        KBEngine.Event.registerOut("onHeros", this, "OnHeros");
        scrollRect = GetComponentInChildren<ScrollRect>();
        // 创建武将列表--遍历武将sprite的个数
        for (int i = 0; i < HeroTotal.instance.heroSprites.Length; i++)
        {
            // 实例化出武将图片元素
            GameObject go = Instantiate(heroStoreImage, heroParent);
            // 为武将图片添加点击事件
            go.GetComponent<Button>().onClick.AddListener(() => { HeroClick(go); });
        }
    }

    void Start()
    {

        KBEngine.Event.fireIn("reqHeros");

        //军团默认不显示。
        gameObject.SetActive(false);
    }

    /// <summary>
    /// 英雄列表回调
    /// </summary>
    /// <param name="haveHeros"></param>
    /// <param name="noHaveHeros"></param>
    public void OnHeros(List<object> haveHeros, List<object> noHaveHeros)
    {
        // The boxed ids are kept so HeroClick can test ownership later.
        AccountInfo.heros = haveHeros;

        for (int i = 0; i < haveHeros.Count; i++)
        {
            Transform childTran = heroParent.GetChild(i);

            // 找到已有英雄图片
            childTran.Find("Image").GetComponent<Image>().sprite = heroImage[(int)haveHeros[i]].have;

        }
        // Unowned icons fill the slots right after the owned ones. The grid must have at least
        // haveHeros.Count + noHaveHeros.Count children, or GetChild throws.
        int heroTotalCount = haveHeros.Count;
        for (int i = 0; i < noHaveHeros.Count; i++)
        {
            Transform childTran = heroParent.GetChild(heroTotalCount + i);

            // 找到未拥有英雄图片

            childTran.Find("Image").GetComponent<Image>().sprite = heroImage[(int)noHaveHeros[i]].noHave;

        }
    }

    /// <summary>
    /// 单个英雄图标点击
    /// </summary>
    /// <param name="heroIcon"></param>
    public void HeroClick(GameObject heroIcon)
    {
        //由sprite的name得到id
        int id = int.Parse(heroIcon.transform.GetChild(0).GetComponent<Image>().sprite.name.Split('_')[3]);

        // 显示英雄属性面板
        heroInfo.SetActive(true);

        // 参数1.英雄id 参数2.是否拥有 参数3.面板显示的英雄图片
        heroInfo.GetComponent<HeroInfo>().HeroInit(id, AccountInfo.heros.IndexOf(id) != -1, heroImage[id].have);
    }


    /// <summary>
    ///注销
    /// </summary>
    private void OnDestroy()
    {
        KBEngine.Event.deregisterOut(this);
    }
}
