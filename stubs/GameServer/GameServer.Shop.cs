// Stand-in for the game server: the hero and gem-pack tables, buying heroes, payment orders and
// the apple receipt check.
using System.Collections.Generic;

public partial class GameServer
{
    // Hero ids 0..13 in the client's order, with prices; 瓢虫 has none: not open yet
    static readonly string[] HeroNames =
    {
        "小明", "小蜜蜂", "小黄牛", "猪猪", "独眼狗", "炮手", "双枪",
        "导弹员", "童子", "猫头鹰", "小和尚", "单刀", "幻影", "瓢虫",
    };
    static readonly uint[] HeroCoins = { 800, 1000, 800, 1200, 1200, 1000, 1500, 1500, 1800, 1800, 2000, 2500, 2500, 0 };
    static readonly uint[] HeroGems = { 40, 50, 40, 60, 60, 50, 75, 75, 90, 90, 100, 120, 120, 0 };

    // Gem packs 0..3: store product id "gem_" + pack, price in yuan, gems given
    static readonly int[] PackPrices = { 6, 30, 98, 328 };
    static readonly uint[] PackGems = { 60, 320, 1100, 3800 };

    int orderCount;

    void ReqHeros()
    {
        List<object> owned = new List<object>();
        List<object> notOwned = new List<object>();
        for (int id = 0; id < HeroNames.Length; id++)
        {
            if (player.Owned.Contains(id))
                owned.Add(id);
            else
                notOwned.Add(id);
        }
        KBEngine.Event.fireOut("onHeros", owned, notOwned);
    }

    void ReqHeroInfo(int id)
    {
        if (id < 0 || id >= HeroNames.Length)
            return;
        Dictionary<string, object> info = new Dictionary<string, object>
        {
            { "id", id },
            { "name", HeroNames[id] },
            { "coins", (int)HeroCoins[id] },
            { "gem", (int)HeroGems[id] },
        };
        KBEngine.Event.fireOut("onHeroInfo", info);
    }

    void ReqBuyHero(int id, int payWith)
    {
        // 0 bought, 1 not enough coins/gems, 2 no such hero, 3 already owned, 4 not open yet
        int state;
        bool withGem = payWith == 1;
        if (id < 0 || id >= HeroNames.Length)
            state = 2;
        else if (player.Owned.Contains(id))
            state = 3;
        else if (HeroCoins[id] == 0 && HeroGems[id] == 0)
            state = 4;
        else if (withGem ? player.Gem < HeroGems[id] : player.Coins < HeroCoins[id])
            state = 1;
        else
        {
            if (withGem)
                player.Gem -= HeroGems[id];
            else
                player.Coins -= HeroCoins[id];
            player.Owned.Add(id);
            player.Owned.Sort();
            state = 0;
        }
        KBEngine.Event.fireOut("onBuyHero", state, player.Coins, player.Gem);
    }

    void ReqOrderInfo(int payType, int pack)
    {
        if (pack < 0 || pack >= PackPrices.Length || (payType != 0 && payType != 1))
            return;
        orderCount++;
        string order = "orderNo=" + player.EntityId.ToString("D6") + orderCount.ToString("D8")
            + "&account=" + player.User
            + "&pack=" + pack
            + "&productId=gem_" + pack
            + "&gems=" + PackGems[pack]
            + "&amount=" + PackPrices[pack] + ".00"
            + "&channel=" + (payType == 0 ? "alipay" : "wxpay");
        KBEngine.Event.fireOut(payType == 0 ? "onOrderInfo" : "wxPayOrderInfo", order);
    }

    void AppleOrderVerify(string chunk)
    {
        if (chunk != "END")
        {
            receipt.Append(chunk);
            KBEngine.Event.fireOut("receiptBatches");
            return;
        }

        string text = receipt.ToString();
        receipt.Clear();
        for (int i = 0; i < PackPrices.Length; i++)
        {
            if (text.Contains("gem_" + i))
            {
                player.Gem += PackGems[i];
                KBEngine.Event.fireOut("onPayCallback", i, player.Gem);
                return;
            }
        }
    }
}
