/*
 * Runs the gem shop over three payment paths. Alipay and WeChat go through Android activity
 * objects fetched in Start. A gem button records the pack index, the pay-type panel fires
 * "reqOrderInfo", and the returned order string is passed to the activity's "pay". The Apple path
 * initializes Unity IAP with one consumable per PayInfo. Each purchase leaves its receipt pending
 * and queues it. ReceiptBatches sends a queued receipt to the server as "appleOrderVerify" chunks
 * of up to 1000 characters, then "END".
 */
using System.Collections.Generic;
using UnityEngine.Purchasing;
using UnityEngine.Purchasing.Security;
using UnityEngine;
using UnityEngine.UI;
using System;

[Serializable]
public class PayInfo
{
    public float money;
    public string title;
}

public class BuyGem : MonoBehaviour, IStoreListener
{
    public static BuyGem instance;

    // 内购 
    public static IStoreController m_StoreController;

    // 4个按钮
    public List<Button> buttons;
    // 支付列表
    public List<PayInfo> payInfos;

    // 支付选择界面
    public GameObject payStatePanel;

    // 微信
    public Button wxBtn;

    // 支付宝
    public Button AliBtn;

    AndroidJavaObject aliCurrentActivity, wxCurrentActivity;

    int gemId;

    /// <summary>
    /// Android classes whose static GetInstance is called in Start with this GameObject's name.
    /// </summary>
    string aliClassName = "com.pelrelor.miniArmy.AliPayActivity";
    string wxClassName = "com.pelrelor.miniArmy.WXPayEntryActivity";

    /// <summary>
    /// Receipts waiting to be sent. Only element 0 is in transit, and startIndex is the offset
    /// already sent from it.
    /// </summary>
    List<string> receiptList = new List<string>();

    int startIndex;

    void Awake()
    {
        instance = this;
        KBEngine.Event.registerOut("receiptBatches", this, "ReceiptBatches");
        KBEngine.Event.registerOut("wxPayOrderInfo", this, "WXPayOrderInfo");

    }

    void Start()
    {
        KBEngine.Event.registerOut("onOrderInfo", this, "OnOrderInfo");
        for (int i = 0; i < buttons.Count; i++)
        {
            // Copied into a local so each listener keeps its own index instead of the loop
            // variable's final value.
            int index = i;
            buttons[i].onClick.AddListener(() => { BuyId(index); });
        }

        // 支付宝支付通道
        AliBtn.onClick.AddListener(() => { ReqOrderInfo(0); });
        // 微信支付通道
        wxBtn.onClick.AddListener(() => { ReqOrderInfo(1); });

        aliCurrentActivity = new AndroidJavaClass(aliClassName).CallStatic<AndroidJavaObject>("GetInstance", new object[] { this.gameObject.name });
        wxCurrentActivity = new AndroidJavaClass(wxClassName).CallStatic<AndroidJavaObject>("GetInstance", new object[] { this.gameObject.name });

        // 内购初始化 once per shop, which is the store's listener, with one product per gem pack.
        ConfigurationBuilder builder = ConfigurationBuilder.Instance(StandardPurchasingModule.Instance());
        // Product ids are "gem_" plus the list index, so three PayInfo entries give gem_0, gem_1
        // and gem_2.
        for (int i = 0; i < payInfos.Count; i++)
        {
            builder.AddProduct("gem_" + i, ProductType.Consumable);
        }
        UnityPurchasing.Initialize(this, builder);
    }

    /// <summary>
    /// 按钮id
    /// </summary>
    /// <param name="id"></param>
    public void BuyId(int id)
    {
        // 购买的id
        gemId = id;

        payStatePanel.SetActive(true);
    }

    /// <summary>
    /// 预支付单
    /// </summary>
    /// <param name="payType">支付方式：0支付宝   1微信</param>
    public void ReqOrderInfo(byte payType)
    {
        KBEngine.Event.fireIn("reqOrderInfo", payType, gemId);
    }

    /// <summary>
    /// 依据预支付单支付
    /// </summary>
    /// <param name="orderInfo"></param>
    public void OnOrderInfo(string orderInfo)
    {
        payStatePanel.SetActive(false);

        // Every order reaching OnOrderInfo goes to the Alipay activity. WeChat orders arrive
        // through WXPayOrderInfo instead.
        aliCurrentActivity.Call("pay", orderInfo);
    }



    public void Toast(string state)
    {
        // int.Parse throws if the string is not a number. Values other than 0 and 1 print nothing.
        int num = int.Parse(state);
        if (num == 0)
        {
            print("支付成功！");
        }
        else if (num == 1)
        {
            print("支付失败!");
        }
    }

    public void WXPayOrderInfo(string orderInfo)
    {
        wxCurrentActivity.Call("pay", orderInfo);
    }




    public void Log(string str)
    {

    }
    //----------------------------- 苹果 -----------------------------

    public void OnInitializeFailed(InitializationFailureReason error)
    {
        Debug.LogError("初始化失败！");
    }

    public PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs e)
    {
        receiptList.Add(e.purchasedProduct.receipt);
        // Sending starts only when the queue goes from empty to one entry. Later receipts wait
        // until the one ahead of them finishes.
        if (receiptList.Count == 1)
        {
            startIndex = 0;
            ReceiptBatches();
        }
        // Pending leaves the transaction unconfirmed after this call.
        return PurchaseProcessingResult.Pending;
    }

    #region 收据验证
    public void ReceiptBatches()
    {
        // A fully sent receipt is closed with "END" and dequeued, and the next one starts at
        // offset 0. An empty receipt sends "END" at once.
        if (startIndex == receiptList[0].Length)
        {
            KBEngine.Event.fireIn("appleOrderVerify", "END");
            receiptList.RemoveAt(0);
            if (receiptList.Count == 0)
            {
                return;
            }
            else
            {
                startIndex = 0;
                ReceiptBatches();
            }
        }
        else
        {
            // The chunk is 1000 characters or whatever remains. A 2500-character receipt sends
            // [0,1000), [1000,2000), [2000,2500), and the following call sends "END".
            int length = receiptList[0].Length > startIndex + 1000 ? 1000 : receiptList[0].Length - startIndex;
            string str = receiptList[0].Substring(startIndex, length);
            KBEngine.Event.fireIn("appleOrderVerify", str);
            startIndex += length;
        }
    }
    #endregion

    public void OnPurchaseFailed(Product i, PurchaseFailureReason p)
    {
        print("支付失败!");
    }

    public void OnInitialized(IStoreController controller, IExtensionProvider extensions)
    {
        m_StoreController = controller;
    }

    public void OnPurchaseClicked(string productId)
    {
        if (m_StoreController != null)
        {
            // 开启购买验证  禁用按钮
            for (int i = 0; i < buttons.Count; i++)
            {
                buttons[i].interactable = false;

            }
            // 支付
            m_StoreController.InitiatePurchase(productId);

            // The shop buttons are re-enabled after 10 seconds whatever the purchase outcome.
            Invoke("ApplePayCallback", 10.0f);
        }
    }

    /// <summary>
    /// 苹果支付超时回调
    /// </summary>
    public void ApplePayCallback()
    {
        for (int i = 0; i < buttons.Count; i++)
        {
            buttons[i].interactable = true;

        }
    }
}
