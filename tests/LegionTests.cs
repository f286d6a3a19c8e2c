using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using static Play;

/// <summary>Job 9: the legion, hero info and buying heroes, with the server's buy states.</summary>
public class LegionTests
{
    const string Heros = "Canvas/Legion/Scroll View/Heros";

    static string[] IconSprites() => Find(Heros).transform.Cast<Transform>().Select(t => t.Find("Image").GetComponent<Image>().sprite.name).ToArray();

    static string Icon(int id) => Heros + "/HeroStoreImage(Clone)#" + System.Array.FindIndex(IconSprites(), s => s.EndsWith("_" + id));

    [Fact]
    public void LegionListsOwnedHeroesFirstAndBuysOneWithCoins()
    {
        Lobby();
        Run("click Canvas/MainPanel/Shop", "wait 0.2");
        int[] owned = { 0, 1, 2, 5, 9 };
        string[] expected = owned.Select(id => "hero_icon_have_" + id)
            .Concat(Enumerable.Range(0, 14).Except(owned).Select(id => "hero_icon_nohave_" + id)).ToArray();
        Assert.Equal(expected, IconSprites());
        Run("click " + Icon(3), "wait 0.1");
        Assert.Equal("使用旋风拳对周围内的敌方英雄产生伤害。", Text("Canvas/Legion/HeroInfo/Present"));
        Assert.Equal("猪猪", Text("Canvas/Legion/HeroInfo/HeroName"));
        Assert.Equal("1200", Text("Canvas/Legion/HeroInfo/Coins"));
        Assert.Equal("60", Text("Canvas/Legion/HeroInfo/Gem"));
        Assert.False(Get<Button>("Canvas/Legion/HeroInfo/Gem").interactable);
        Run("click Canvas/Legion/HeroInfo/Coins", "wait 0.2");
        Assert.Equal("300", Text("Canvas/MainPanel/Gold"));
        Assert.True(Active("Canvas/GetHero"));
        Assert.Equal("hero_icon_select_3", Get<GetHero>("Canvas/GetHero").heroImage.sprite.name);
        Assert.Equal("hero_icon_have_3", IconSprites()[3]);
        Run("click Canvas/GetHero/OK", "click " + Icon(0), "wait 0.1");
        Assert.False(Active("Canvas/Legion/HeroInfo/Coins"));
        Assert.False(Active("Canvas/Legion/HeroInfo/Gem"));
        NoErrors();
    }

    [Fact]
    public void BuyHeroServerStates()
    {
        Lobby();
        Run("click Canvas/MainPanel/Shop", "wait 0.2");
        Run("click " + Icon(6), "wait 0.1");
        // Before hero 10's prices arrive, the coin button is still enabled from hero 6.
        string output = Captured(() => Run("click " + Icon(10), "click Canvas/Legion/HeroInfo/Coins", "wait 0.1"));
        Assert.Contains("金币不足", output);
        output = Captured(() => Run("click " + Icon(13), "wait 0.1", "click Canvas/Legion/HeroInfo/Coins", "wait 0.1"));
        Assert.Contains("暂未开放！！！", output);
        Run("click " + Icon(3), "wait 0.1", "click Canvas/Legion/HeroInfo/Coins", "wait 0.03");
        // Bought, but the new hero list has not arrived yet: the icon still offers it.
        output = Captured(() => Run("click " + Icon(3), "click Canvas/Legion/HeroInfo/Coins", "wait 0.1"));
        Assert.Contains("已有此英雄", output);
        Assert.Equal(300u, AccountInfo.coins);
    }
}
