using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using static Play;

/// <summary>Jobs 2, 3, 4 and 8: the lobby, its switches, picture quality and the ranking.</summary>
public class LobbyTests
{
    static void Relaunch()
    {
        Launch(dataDir);
        Run("wait 3");
        Assert.Equal("MainScenes", Engine.activeScene);
    }

    [Fact]
    public void LobbyShowsTheAccountAndReconnectsAfterADisconnect()
    {
        Lobby();
        Assert.Equal("1", Text("Canvas/MainPanel/Level"));
        Assert.Equal(AccountInfo.name, Text("Canvas/MainPanel/NickName"));
        Assert.Equal("1500", Text("Canvas/MainPanel/Gold"));
        Assert.Equal("50", Text("Canvas/MainPanel/Gem"));
        string name = AccountInfo.name;
        Run("disconnect", "wait 0.1");
        Assert.True(Active("Canvas/MainPanel/Disconnected"));
        Run("click Canvas/MainPanel/Disconnected/Reconnected", "wait 0.1");
        Assert.Equal("StartScenes", Engine.activeScene);
        Run("wait 3");
        Assert.Equal("MainScenes", Engine.activeScene);
        Assert.Equal(name, Text("Canvas/MainPanel/NickName"));
        NoErrors();
    }

    [Fact]
    public void EscapeQuitsOnlyWhenPressedTwiceWithinAFifthOfASecond()
    {
        Lobby();
        Run("key escape", "wait 0.5", "key escape", "wait 0.5");
        Assert.False(Engine.quitRequested);
        Run("key escape", "wait 0.1", "key escape", "wait 0.1");
        Assert.True(Engine.quitRequested);
    }

    [Fact]
    public void ServerNoticeShowsAtLoginAndWhenPushed()
    {
        try
        {
            Launch();
            Run("notice 维护 | 今晚维护 | 0", "wait 4");
            Launch(dataDir);
            Run("wait 3");
            Assert.Equal("今晚维护", Text("Canvas/MainPanel/Notice"));
            Assert.False(Active("Canvas/MainPanel/Cover"));
            Run("click Canvas/MainPanel/Notice/Close", "notice 停服 | 服务器已关闭 | 1", "wait 0.1");
            Assert.Equal("服务器已关闭", Text("Canvas/MainPanel/Notice"));
            Assert.True(Active("Canvas/MainPanel/Cover"));
        }
        finally
        {
            Run("notice");
        }
    }

    [Fact]
    public void SoundAndMusicSwitchesToggleAndPersist()
    {
        Lobby();
        Run("click Canvas/MainPanel/SetUp");
        Assert.Equal("开启", Text("Canvas/SetUpPanel/Sound"));
        Assert.Equal("开启", Text("Canvas/SetUpPanel/Music"));
        Run("click Canvas/SetUpPanel/Sound", "click Canvas/SetUpPanel/Music");
        Assert.Equal("关闭", Text("Canvas/SetUpPanel/Sound"));
        Assert.Equal("关闭", Text("Canvas/SetUpPanel/Music"));
        Relaunch();
        Run("click Canvas/MainPanel/SetUp");
        Assert.Equal("关闭", Text("Canvas/SetUpPanel/Sound"));
        Assert.Equal("关闭", Text("Canvas/SetUpPanel/Music"));
        Assert.True(AudioClipManager._audio.mute);
        Assert.True(Get<AudioSource>("Canvas").mute);
    }

    [Fact]
    public void PictureQualityTogglesAndPersistsAndTheCanvasMatchesHeight()
    {
        Lobby();
        Assert.Equal(1f, Get<CanvasScaler>("Canvas").matchWidthOrHeight);
        Run("click Canvas/MainPanel/SetUp");
        Assert.Equal("高", Text("Canvas/SetUpPanel/Quality"));
        Run("click Canvas/SetUpPanel/Quality");
        Assert.Equal("低", Text("Canvas/SetUpPanel/Quality"));
        Assert.Equal(ShadowQuality.Disable, QualitySettings.shadows);
        QualitySettings.shadows = ShadowQuality.All;
        Relaunch();
        Assert.Equal(ShadowQuality.Disable, QualitySettings.shadows);
        Run("click Canvas/MainPanel/SetUp");
        Assert.Equal("低", Text("Canvas/SetUpPanel/Quality"));
        Run("click Canvas/SetUpPanel/Quality");
        Assert.Equal(ShadowQuality.All, QualitySettings.shadows);
    }

    [Fact]
    public void RankingRowsShowNamesAndLevelsInOrder()
    {
        Lobby();
        Run("click Canvas/MainPanel/Ranking", "wait 0.2");
        RankingInfo[] rows = Get<RankingManager>("Canvas/RankingPanel").ranking.Cast<Transform>().Select(t => t.GetComponent<RankingInfo>()).ToArray();
        Assert.InRange(rows.Length, 1, 20);
        Assert.Equal(Enumerable.Range(1, rows.Length).Select(i => i.ToString()), rows.Select(r => r.row.text));
        Assert.All(rows, r => Assert.NotEmpty(r.nickName.text));
        uint[] levels = rows.Select(r => uint.Parse(r.level.text)).ToArray();
        Assert.Equal(levels.OrderByDescending(l => l), levels);
        Assert.Equal(rows.Length, rows.Select(r => r.nickName.text).Distinct().Count());
        NoErrors();
    }
}
