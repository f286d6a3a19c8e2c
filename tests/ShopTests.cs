using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.Purchasing;
using UnityEngine.UI;
using Xunit;
using static Play;

/// <summary>Job 10: the gem shop, through the Android pay activities and the App Store.</summary>
public class ShopTests
{
    static bool PacksInteractable() => Enumerable.Range(0, 4).All(i => Get<Button>("Canvas/PurpleCoinPanel/Pack" + i).interactable);

    static void OpenShop()
    {
        Lobby();
        Run("click Canvas/MainPanel/Gem", "wait 0.1");
    }

    [Fact]
    public void AlipayAndWeChatOrdersGoToThePayActivityWhichAnswersUnpaid()
    {
        OpenShop();
        Run("click Canvas/PurpleCoinPanel/Pack1");
        Assert.True(Active("Canvas/PurpleCoinPanel/PayState"));
        string output = Captured(() => Run("click Canvas/PurpleCoinPanel/PayState/Alipay", "wait 0.2"));
        Assert.Contains("&pack=1&", output);
        Assert.Contains("channel=alipay", output);
        Assert.Contains("支付失败!", output);
        Assert.False(Active("Canvas/PurpleCoinPanel/PayState"));
        output = Captured(() => Run("click Canvas/PurpleCoinPanel/Pack2", "click Canvas/PurpleCoinPanel/PayState/WeChat", "wait 0.2"));
        Assert.Contains("&pack=2&", output);
        Assert.Contains("channel=wxpay", output);
        Assert.Contains("支付失败!", output);
        NoErrors();
    }

    [Fact]
    public void AppStorePurchaseDisablesThePacksForTenSecondsWhenUnpaid()
    {
        OpenShop();
        string output = Captured(() => Run("click Canvas/PurpleCoinPanel/AppStore0"));
        Assert.False(PacksInteractable());
        output += Captured(() => Run("wait 0.2"));
        Assert.Contains("支付失败!", output);
        Run("wait 9.5");
        Assert.False(PacksInteractable());
        Run("wait 0.4");
        Assert.True(PacksInteractable());
    }

    /// <summary>Registered before the shop, so it sees each receiptBatches answer before the shop sends the next chunk.</summary>
    public class ChunkRecorder
    {
        public BuyGem shop;
        public List<int> sent = new List<int> { 0 };
        public void Batch() => sent.Add(Field<int>(shop, "startIndex"));
    }

    [Fact]
    public void PaidAppStoreReceiptGoesInChunksAndTheGemLabelUpdates()
    {
        ChunkRecorder recorder = new ChunkRecorder();
        KBEngine.Event.registerOut("receiptBatches", recorder, "Batch");
        UnityPurchasing.paid = true;
        try
        {
            OpenShop();
            recorder.shop = Get<BuyGem>("Canvas/PurpleCoinPanel");
            Run("click Canvas/PurpleCoinPanel/AppStore0", "wait 0.5");
            int[] chunks = recorder.sent.Zip(recorder.sent.Skip(1), (a, b) => b - a).ToArray();
            Assert.True(chunks.Length >= 3, "a receipt of over 2000 characters: " + string.Join(",", recorder.sent));
            Assert.All(chunks.Take(chunks.Length - 1), c => Assert.Equal(1000, c));
            Assert.InRange(chunks[^1], 1, 1000);
            Assert.Empty(Field<List<string>>(recorder.shop, "receiptList"));
            Assert.Equal("110", Text("Canvas/MainPanel/Gem"));
            Assert.True(PacksInteractable());
        }
        finally
        {
            UnityPurchasing.paid = false;
            KBEngine.Event.deregisterOut(recorder);
        }
        NoErrors();
    }

    [Fact]
    public void PaidAppStorePurchaseWorksAfterTheLobbyIsLoadedAgain()
    {
        OpenShop();
        Run("disconnect", "wait 0.1", "click Canvas/MainPanel/Disconnected/Reconnected", "wait 3", "click Canvas/MainPanel/Gem", "wait 0.1");
        UnityPurchasing.paid = true;
        try
        {
            Run("click Canvas/PurpleCoinPanel/AppStore0", "wait 0.5");
        }
        finally
        {
            UnityPurchasing.paid = false;
        }
        Assert.Equal("110", Text("Canvas/MainPanel/Gem"));
    }
}
