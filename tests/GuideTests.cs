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
        PickHeroes(2, 4, 5, 10, 12);
        Assert.True(Battle.Fight());
        Run("click Canvas/Victory/Back", "wait 1");
        Assert.Equal("MainScenes", Engine.activeScene);
        Assert.True(Active("Canvas/GetHero"));
    }
}
