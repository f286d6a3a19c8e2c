/*
 * Drives the running game through the static Play helpers to check several small components in one
 * session: the file logger, a delayed callback, a timed self-destroy, a turret's turning, the skin
 * shop's tile and buy popup, and the touch spawner. Each scene is built inside Engine.Build, and
 * then Run advances time or sends clicks before each assertion. The checks depend on their order,
 * because game time adds up across the waits and Launch moves the game to a new scene.
 */
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using static Play;

/// <summary>Job 16: the small public calls, on tiny objects built in the running game.</summary>
public class SmallCallTests
{
    [Fact]
    public void SmallPublicCallsDoWhatTheySay()
    {
        Lobby();
        // Each entry is expected on its own line as a count, a tab and the text, after one header
        // line, so two calls give "1\t一" and "2\t二".
        FileLog.log("一");
        FileLog.log("二");
        string[] log = File.ReadAllLines(Application.dataPath + "/ LogFile.txt");
        Assert.StartsWith("日志文件创建的时间", log[0]);
        Assert.Equal(new[] { "1\t一", "2\t二" }, log.Skip(1));

        bool ran = false;
        GameObject doomed = null, turret = null;
        SkinUI tile = null;
        // References are kept outside the lambda so that later steps can reach the objects
        // Engine.Build creates.
        Engine.Build(() =>
        {
            doomed = new GameObject("Doomed");
            doomed.AddComponent<Destroy>().lifetime = 1;
            turret = new GameObject("Turret");
            Test test = turret.AddComponent<Test>();
            test.target = new GameObject("Target").transform;
            test.target.position = new Vector3(10, 0, 0);
            Transform canvas = Find("Canvas").transform;
            // The table maps ItemId "skin_1" to the sprite named "skin_1", which is how the popup
            // image is checked below.
            MappingTable table = new GameObject("MappingTable").AddComponent<MappingTable>();
            table.skinMappings = new[] { new SkinMapping { ItemId = "skin_1", sprite = Kit.Sprite("skin_1") } };
            SkinShopManager shop = Kit.Ui("SkinShop", canvas).AddComponent<SkinShopManager>();
            shop.gridLayoutGroup = (RectTransform)Kit.Ui("Grid", shop.transform).transform;
            Image popup = Kit.Img("BuySkin", shop.transform, 0, 0, 400, 300, false);
            shop.buySkinUI = popup.gameObject.AddComponent<BuySkinUI>();
            shop.buySkinUI.childImage = Kit.Img("Image", popup.transform);
            shop.buySkinUI.goldText = Kit.Label("Gold", popup.transform);
            shop.buySkinUI.purpleCoinText = Kit.Label("PurpleCoin", popup.transform);
            shop.buySkinUI.goldBtn = Kit.Btn("GoldBuy", popup.transform, "金币");
            shop.buySkinUI.purpleBtn = Kit.Btn("PurpleBuy", popup.transform, "宝石");
            Button button = Kit.Btn("Skin", shop.transform, "");
            tile = button.gameObject.AddComponent<SkinUI>();
            tile.childImage = Kit.Img("Image", button.transform);
            tile.goldText = Kit.Label("Gold", button.transform);
            tile.purpleCoinText = Kit.Label("PurpleCoin", button.transform);
            tile.skinBackgroundSprite = new[] { Kit.Sprite("bg0"), Kit.Sprite("bg1"), Kit.Sprite("bg2") };
        });
        // The callback is due at 0.5 s, so the assertions just after the 0.4 s wait and the 0.6 s
        // wait (0.4 plus 0.2) fall on either side of it.
        turret.AddComponent<DelayToInvoke>().StartCoroutine(DelayToInvoke.DelayToInvokeDo(() => ran = true, 0.5f));
        Run("wait 0.4");
        Assert.False(ran);
        // The target lies at (10,0,0), straight along +x from the turret, so its full yaw is 90°;
        // 0.4 s in, the turret should be only part of the way round.
        Assert.InRange(turret.transform.eulerAngles.y, 30f, 45f);
        Run("wait 0.2");
        Assert.True(ran);
        // At about 0.6 s the lifetime of 1 has not run out; after 1.1 s it has.
        Assert.True(doomed != null);
        Run("wait 0.5");
        Assert.True(doomed == null);
        Assert.Equal(90f, turret.transform.eulerAngles.y, 1);

        tile.UpdateStyle("skin_1", 100, 10);
        Run("click Canvas/SkinShop/Skin");
        Assert.Equal("100", Text("Canvas/SkinShop/BuySkin/Gold"));
        Assert.Equal("skin_1", Get<Image>("Canvas/SkinShop/BuySkin/Image").sprite.name);
        Run("click Canvas/SkinShop/BuySkin/Image");
        // Clicking the popup's own image leaves it open, while clicking elsewhere on the canvas
        // closes it.
        Assert.True(Active("Canvas/SkinShop/BuySkin"));
        Run("click Canvas/MainPanel/Level");
        Assert.False(Active("Canvas/SkinShop/BuySkin"));

        Launch();
        Run("wait 4");
        Assert.Equal("TrainingCourse", Engine.activeScene);
        Engine.Build(() => new GameObject("Spawner").AddComponent<GameController>().skeletonPrefab = Engine.MakeAsset(new GameObject("Skeleton")));
        Vector2 point = Camera.main.WorldToScreenPoint(new Vector3(5, 0, 5));
        Run("wait 0.5");
        Input.QueueTouches(new Touch { position = point, phase = TouchPhase.Began });
        Run("wait 0.1");
        // A single Began touch is expected to spawn nothing.
        Assert.Null(GameObject.Find("Skeleton(Clone)"));
        Input.QueueTouches(new Touch { position = point, phase = TouchPhase.Began });
        // An empty frame between two Began touches should make them count as separate taps, and
        // together they spawn a Skeleton at the tapped point (5,0,5).
        Input.QueueTouches();
        Input.QueueTouches(new Touch { position = point, phase = TouchPhase.Began });
        Run("wait 0.1");
        Vector3 spawned = GameObject.Find("Skeleton(Clone)").transform.position;
        Assert.Equal(5f, spawned.x, 2);
        Assert.Equal(5f, spawned.z, 2);
        NoErrors();
    }
}
