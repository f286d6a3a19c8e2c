using System.Linq;
using UnityEngine;
using Xunit;
using static Play;

public class GuideTests
{
    [Fact]
    public void NewPlayerTrainsThenTheGuideGoesOnInTheLobby()
    {
        Launch();
        Run("wait 4");
        Assert.Equal("TrainingCourse", Engine.activeScene);
        // No knocking-back hero: it can push enemies beyond the camera's reach.
        PickHeroes(2, 4, 5, 11, 12);
        Battle.Fight(60);
        // The guide goes on whichever way the battle against the random legion ends, also when
        // the lobby has yet to load the hero list.
        AccountInfo.heros = null;
        Run("click Canvas/" + (Active("Canvas/Victory") ? "Victory" : "Defeat") + "/Back", "wait 1");
        Assert.Equal("MainScenes", Engine.activeScene);
        Assert.True(Active("Canvas/GetHero"));
        foreach (int id in AccountInfo.heros.Cast<int>())
        {
            Assert.Equal("hero_icon_select_" + id, Get<GetHero>("Canvas/GetHero").heroImage.sprite.name);
            Run("click Canvas/GetHero/OK", "wait 0.1");
        }
        Assert.False(Active("Canvas/GetHero"));
        Assert.Equal("0", Text("Canvas/MainPanel/Gold"));
        Run("wait 1.1");
        Assert.Equal(AccountInfo.coins.ToString(), Text("Canvas/MainPanel/Gold"));
        Run("wait 1");
        GuideMask mask = Get<GuideMask>("Canvas/UIMask(Clone)");
        Assert.Equal("Shop", mask.target.name);
        Run("click Canvas/MainPanel/Shop", "wait 0.3");
        Assert.True(Active("Canvas/Legion"));
        Assert.Same(Find("Canvas/Legion/Scroll View/Heros").transform.GetChild(8).gameObject, mask.target.gameObject);
        Run("click Canvas/Legion/Scroll View/Heros/HeroStoreImage(Clone)#8", "wait 0.1");
        Assert.Equal(0, PlayerPrefs.GetInt("Guide"));
        Assert.False(Active("Canvas/UIMask(Clone)"));
        // The guide dropped only its own listeners: Shop still opens the legion, OK still closes a bought hero's show.
        Run("click Canvas/Legion/HeroInfo/Close", "click Canvas/Legion/Close", "click Canvas/MainPanel/Shop", "wait 0.2");
        Assert.True(Active("Canvas/Legion"));
        Run("click Canvas/Legion/Scroll View/Heros/HeroStoreImage(Clone)#5", "wait 0.1", "click Canvas/Legion/HeroInfo/Coins", "wait 0.2");
        Assert.Equal("hero_icon_select_3", Get<GetHero>("Canvas/GetHero").heroImage.sprite.name);
        Run("click Canvas/GetHero/OK");
        Assert.False(Active("Canvas/GetHero"));
        NoErrors();
    }
}
