/*
 * Drives the account jobs through Play's command strings (type, click, wait) and checks the texts
 * and account values that come back. Each test starts with Lobby(), opens a settings subpanel with
 * OpenSetUp and then reads either the panel's own fields, where refusals are shown, or AccountInfo
 * and PlayerPrefs. NewName and NewPhone give fresh values per run, so server-side checks such as
 * "name taken" or "phone already bound" are first set up by the same test that then hits them.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using static Play;

/// <summary>Jobs 5, 6 and 7: change name, bind a phone number, switch account; their server states.</summary>
public class AccountTests
{
    /// <summary>
    /// The name is typed into this field and refusals are read back from it too, so after a refused
    /// rename Text(NameField) holds the message and not the name.
    /// </summary>
    const string NameField = "Canvas/ChangeNamePanel/InputField";

    /// <summary>
    /// The "N" format gives 32 hex digits without hyphens; taking the first 8 after one fixed
    /// character gives a 9-character name that differs on each call.
    /// </summary>
    static string NewName() => "名" + Guid.NewGuid().ToString("N").Substring(0, 8);

    /// <summary>
    /// The 0.2 s wait lets the rename reply arrive before the caller reads the field or the
    /// nickname.
    /// </summary>
    static void Rename(string name) => Run("type " + NameField + " " + name, "click Canvas/ChangeNamePanel/Confirm", "wait 0.2");

    static void OpenSetUp(string panel) => Run("click Canvas/MainPanel/SetUp", "click Canvas/SetUpPanel/" + panel, "wait 0.1");

    /// <summary>
    /// The returned name is the bound account's name, which the switch test later expects to see
    /// after switching to the phone.
    /// </summary>
    static string Bind(string phone)
    {
        OpenSetUp("BindPhone");
        SendCode("BindPhonePanel", phone);
        Run("click Canvas/BindPhonePanel/Bind", "wait 0.2");
        return AccountInfo.name;
    }

    /// <summary>
    /// Gives a six-digit code other than the sent one: "111111", or "222222" when the sent code is
    /// itself "111111".
    /// </summary>
    static string WrongCode(string code) => code == "111111" ? "222222" : "111111";

    [Fact]
    public void ChangeNameRefusesAnEmptyNameThenRenames()
    {
        Lobby();
        OpenSetUp("ChangeName");
        Rename("");
        Assert.Equal("昵称不可为空", Text(NameField));
        string name = NewName();
        Rename(name);
        Assert.Equal(name, Text("Canvas/MainPanel/NickName"));
        NoErrors();
    }

    [Fact]
    public void ChangeNameServerStates()
    {
        Lobby();
        OpenSetUp("ChangeName");
        string taken = NewName();
        Rename(taken);
        Lobby();
        OpenSetUp("ChangeName");
        // The name the first Lobby() session took is tried again from the second one.
        Rename(taken);
        Assert.Equal("该名称已存在", Text(NameField));
        Rename("游客" + taken);
        Assert.Equal("更改名称不可以'游客'开头", Text(NameField));
        // The first rename here is accepted, so the next one is refused because no rename chance
        // is left.
        Rename(NewName());
        Rename(NewName());
        Assert.Equal("您已无改名机会", Text(NameField));
    }

    [Fact]
    public void BindPhoneRefusesAShortNumberThenBindsWithTheSentCode()
    {
        Lobby();
        OpenSetUp("BindPhone");
        // A ten-digit number is refused before any code is sent.
        Run("type Canvas/BindPhonePanel/PhoneNumber 1380013800", "click Canvas/BindPhonePanel/SendCode");
        Assert.Equal("手机号格式不正确！", Text("Canvas/BindPhonePanel/Error"));
        string phone = NewPhone();
        SendCode("BindPhonePanel", phone);
        Run("click Canvas/BindPhonePanel/Bind", "wait 0.2");
        Assert.False(Active("Canvas/BindPhonePanel"));
        Assert.Equal(phone, Text("Canvas/SetUpPanel/BindPhone"));
        Assert.False(Get<Button>("Canvas/SetUpPanel/BindPhone").interactable);
        NoErrors();
    }

    [Fact]
    public void BindPhoneServerStates()
    {
        string phone = NewPhone();
        Lobby();
        OpenSetUp("BindPhone");
        // Binding is refused while no code has been sent for the panel.
        Run("type Canvas/BindPhonePanel/Code 123456", "click Canvas/BindPhonePanel/Bind", "wait 0.2");
        Assert.Equal("请先验证手机号！", Text("Canvas/BindPhonePanel/Error"));
        // With false the code is typed here by hand, first a wrong one and then the right one; the
        // other SendCode calls go straight to Bind.
        string code = SendCode("BindPhonePanel", phone, false);
        Run("type Canvas/BindPhonePanel/Code " + WrongCode(code), "click Canvas/BindPhonePanel/Bind", "wait 0.2");
        Assert.Equal("验证码错误！", Text("Canvas/BindPhonePanel/Error"));
        Run("type Canvas/BindPhonePanel/Code " + code, "click Canvas/BindPhonePanel/Bind", "wait 0.2");
        Assert.Equal(phone, AccountInfo.phoneNumber);
        Lobby();
        OpenSetUp("BindPhone");
        // The phone bound in the first session is sent again from a second session, and binding it
        // fails as already bound.
        SendCode("BindPhonePanel", phone);
        Run("click Canvas/BindPhonePanel/Bind", "wait 0.2");
        Assert.Equal("绑定失败,此手机号已绑定！", Text("Canvas/BindPhonePanel/Error"));
    }

    [Fact]
    public void SwitchToABoundPhoneThenBackToTheDevice()
    {
        string phone = NewPhone();
        Lobby();
        string bound = Bind(phone);
        Lobby();
        string device = AccountInfo.name;
        OpenSetUp("SwitchAccount");
        string code = SendCode("SwitchAccountPanel", phone, false);
        // A five-digit code is refused by its format before the switch starts.
        Run("type Canvas/SwitchAccountPanel/Code 12345", "click Canvas/SwitchAccountPanel/Define");
        Assert.Equal("验证码格式不正确！", Text("Canvas/SwitchAccountPanel/Error"));
        // A correct code reloads StartScenes first; the 3 s wait then lets MainScenes load under
        // the bound account, with the phone stored in PlayerPrefs.
        Run("type Canvas/SwitchAccountPanel/Code " + code, "click Canvas/SwitchAccountPanel/Define", "wait 0.1");
        Assert.Equal("StartScenes", Engine.activeScene);
        Run("wait 3");
        Assert.Equal("MainScenes", Engine.activeScene);
        Assert.Equal(bound, AccountInfo.name);
        Assert.Equal(phone, PlayerPrefs.GetString("phoneNumber"));
        OpenSetUp("SwitchAccount");
        // LocalLanding goes back to the device account whose name was read before the switch.
        Run("click Canvas/SwitchAccountPanel/LocalLanding", "wait 3");
        Assert.Equal("MainScenes", Engine.activeScene);
        Assert.Equal(device, AccountInfo.name);
        NoErrors();
    }

    [Fact]
    public void SentCodeCountdownRunsOutsideThePanelsForSixtySeconds()
    {
        Lobby();
        OpenSetUp("BindPhone");
        SendCode("BindPhonePanel", NewPhone(), false);
        Run("wait 10");
        // Ten seconds into the sixty-second countdown the button shows 49 or 50, depending on
        // where the tick falls.
        Assert.InRange(int.Parse(Text("Canvas/BindPhonePanel/SendCode")), 49, 50);
        Assert.False(Get<Button>("Canvas/BindPhonePanel/SendCode").interactable);
        // The panel is closed for 20 s; the countdown keeps running meanwhile, and the switch
        // panel shows the same remaining time, so both panels read one shared countdown.
        Run("click Canvas/BindPhonePanel/Close", "wait 20", "click Canvas/SetUpPanel/BindPhone", "click Canvas/SetUpPanel/SwitchAccount", "wait 0.1");
        Assert.InRange(int.Parse(Text("Canvas/BindPhonePanel/SendCode")), 29, 30);
        Assert.InRange(int.Parse(Text("Canvas/SwitchAccountPanel/SendCode")), 29, 30);
        Assert.False(Get<Button>("Canvas/SwitchAccountPanel/SendCode").interactable);
        Run("wait 30");
        // After 10 + 20 + 0.1 + 30 s the countdown has passed sixty, so the label goes back to
        // "验证" and both buttons take clicks again.
        Assert.Equal("验证", Text("Canvas/BindPhonePanel/SendCode"));
        Assert.True(Get<Button>("Canvas/BindPhonePanel/SendCode").interactable);
        Assert.True(Get<Button>("Canvas/SwitchAccountPanel/SendCode").interactable);
    }
}
