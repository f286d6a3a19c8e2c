using System;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using static Play;

/// <summary>Job 1: the start page logs in by itself and loads the lobby.</summary>
public class LoginTests
{
    [Fact]
    public void NewDeviceCreatesItsAccountLogsInAndLoadsTheLobby()
    {
        List<float> progress = new List<float>();
        string output = Captured(() =>
        {
            Launch();
            while (Engine.activeScene == "StartScenes" && progress.Count < 300)
            {
                progress.Add(Get<Slider>("Canvas/ProgressBar").value);
                Run("wait 0.03");
            }
        });
        Assert.Equal("MainScenes", Engine.activeScene);
        Assert.Single(Regex.Matches(output, "ERROR ERR_NOT_FOUND_ACCOUNT"));
        Assert.StartsWith("游客", AccountInfo.name);
        Assert.Equal(1500u, AccountInfo.coins);
        Assert.Equal(50u, AccountInfo.gem);
        Assert.Equal(5, AccountInfo.legion.Count);
        Assert.InRange(progress[^1], 98.3f, 100f); // one frame short of 100, then the load
        Assert.True(progress.Count > 30, "the bar fills at 50 a second");
        NoErrors();
    }

    [Fact]
    public void SavedPhoneThatFailsFallsBackToTheDeviceAccountOnce()
    {
        Launch();
        Run("wait 4");
        string guest = AccountInfo.name;
        PlayerPrefs.SetString("phoneNumber", NewPhone());
        string output = Captured(() =>
        {
            Launch(dataDir);
            Run("wait 3");
        });
        Assert.Equal("MainScenes", Engine.activeScene);
        Assert.Single(Regex.Matches(output, "ERROR "));
        Assert.Equal(guest, AccountInfo.name);
        NoErrors();
    }

    [Fact]
    public void ServerVersionMismatchWarnsAndStopsTheProgress()
    {
        Launch();
        KBEngine.KBEngineApp.app.serverVersion = "9.9.9";
        Run("wait 4");
        Assert.Equal("StartScenes", Engine.activeScene);
        Assert.Equal("客户端引擎版本不匹配,请下载最新版本", Text("Canvas/Warn"));
        Assert.Equal(0f, Get<Slider>("Canvas/ProgressBar").value);
    }
}
