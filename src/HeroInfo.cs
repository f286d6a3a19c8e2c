/*
 * Hero detail panel. HeroInit fills the text from the local HeroTotal.presentList and asks the
 * server for live data; OnHeroInfo overwrites the name and sets the prices. A purchase fires
 * "reqBuyHero" with the stored id. On success, OnBuyHero updates balances, hides the buy buttons,
 * re-requests the hero list, refreshes the main panel and plays the GetHero effect.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

[System.Serializable]
public class HeroInfo : MonoBehaviour
{
    int id;

    // 武将名
    public Text heroName;

    // 武将
    public Image heroImage;

    // 左--金币   右--宝石
    public Button coins, gem;

    // 关闭
    public Button close;

    // 购买到武将后的动画效果
    public GetHero getHero;

    // 介绍
    public Text present, hp, attack, speed, attackDistance, position, restoreHp, interval, activeSpeed;


    #region OnBtnClick

    private void Awake()
    {
        KBEngine.Event.registerOut("onHeroInfo", this, "OnHeroInfo");
        KBEngine.Event.registerOut("onBuyHero", this, "OnBuyHero");
    }

    void Start()
    {
        coins.onClick.AddListener(() => { BuyHero(0); });
        gem.onClick.AddListener(() => { BuyHero(1); });
        close.onClick.AddListener(() => { Close(); });
    }

    // 购买
    public void BuyHero(int buyState)
    {
        // buyState 0 pays with coins and 1 with gems, matching the two buttons.
        KBEngine.Event.fireIn("reqBuyHero", id, buyState);
    }

    #endregion

    //  ItemClick按钮传过来的参数
    public void HeroInit(int id, bool isBuy, Sprite heroSprite)
    {
        this.id = id;

        heroImage.sprite = heroSprite;

        // Owned heroes get no buy buttons.
        coins.gameObject.SetActive(!isBuy);
        gem.gameObject.SetActive(!isBuy);

        KBEngine.Event.fireIn("reqHeroInfo", id);

        AudioClipManager.Play(AudioClipManager.Instance.clickClip);

        List<HeroPresent> temp = HeroTotal.instance.presentList;

        // The id is used directly as an index into presentList, so the list must follow hero-id
        // order.
        heroName.text = temp[id].name;
        present.text = temp[id].present;
        hp.text = temp[id].hp;
        attack.text = temp[id].attack;
        speed.text = temp[id].speed;
        attackDistance.text = temp[id].attackDistance;
        position.text = temp[id].position;
        restoreHp.text = temp[id].restoreHp;
        interval.text = temp[id].interval;
        activeSpeed.text = temp[id].activeSpeed;

    }

    // 武将信息回调
    public void OnHeroInfo(object heroInfo)
    {
        Dictionary<string, object> info = (Dictionary<string, object>)heroInfo;

        heroName.text = info["name"].ToString();
        // 按钮买武将
        coins.GetComponentInChildren<Text>().text = info["coins"].ToString();
        gem.GetComponentInChildren<Text>().text = info["gem"].ToString();
        // 按钮可用
        gem.interactable = AccountInfo.gem >= int.Parse(info["gem"].ToString());
        coins.interactable = AccountInfo.coins >= int.Parse(info["coins"].ToString());

    }


    /// <summary>
    /// 按钮购买英雄回调
    /// </summary>
    /// <param name="state"></param>
    /// <param name="coins"></param>
    /// <param name="gem"></param>
    public void OnBuyHero(int state, uint coins, uint gem)
    {
        if (state == 0)
        {
            AccountInfo.coins = coins;
            AccountInfo.gem = gem;

            // 更新可招武将
            this.coins.gameObject.SetActive(false);
            this.gem.gameObject.SetActive(false);

            // Asks for the hero list again so Legion redraws owned and unowned icons.
            KBEngine.Event.fireIn("reqHeros");

            // 购买成功需要刷新MainPanel数据
            MainPanelController.instance.OnEventHandler();

            getHero.GetHeroShow(id);
        }
        else if (state == 1)
            print("金币不足");
        else if (state == 2)
            print("没有该英雄");
        else if (state == 3)
            print("已有此英雄");
        else if (state == 4)
            print("暂未开放！！！");



    }

    void Close()
    {
        gameObject.SetActive(false);
        AudioClipManager.Play(AudioClipManager.Instance.clickClip);
    }

    private void OnDestroy()
    {
        KBEngine.Event.deregisterOut(this);
    }
}
