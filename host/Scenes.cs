/*
 * Registers four scene builders with the Engine by name. "BattleScenes" and "TrainingCourse" share
 * Battle and differ only in isNetwork. Each builder creates a canvas and the named objects the
 * scripts expect, fills their public fields, and binds button listeners through Kit. Shared
 * prefabs come from Assets, so Assets.Build must already have run when a scene loads. The Launcher
 * object is created at most once and survives scene changes. Most lobby panels start hidden and
 * are opened and closed by CanvasController methods, the same methods their lobby buttons call.
 */
using KBEngine;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// One builder per scene: the objects that the scripts look up or bind, named as the code names
/// them, their public fields, and the button listeners that the scene files would hold.
/// </summary>
public static class Scenes
{
    public static void Register()
    {
        // These names are the keys scenes are loaded by. Host loads "StartScenes" first.
        Engine.RegisterScene("StartScenes", StartScenes);
        Engine.RegisterScene("MainScenes", MainScenes);
        Engine.RegisterScene("BattleScenes", () => Battle(true));
        Engine.RegisterScene("TrainingCourse", () => Battle(false));
    }

    static Transform Canvas()
    {
        // The canvas root is 1334×750 and centred at (667, 375), half its own size, so its
        // lower-left corner sits at the origin. Every builder starts from a fresh canvas with
        // Canvas, CanvasScaler and ScreenFit.
        GameObject canvas = Kit.Ui("Canvas", null, 667, 375, 1334, 750);
        canvas.AddComponent<Canvas>();
        canvas.AddComponent<CanvasScaler>();
        canvas.AddComponent<ScreenFit>();
        return canvas.transform;
    }

    static void Launcher()
    {
        // The check for an existing "Launcher" object, together with DontDestroyOnLoad below,
        // keeps a second Launcher (and a second KBEMain, CombatData and ConnectionState) from
        // appearing when StartScenes is built again.
        if (GameObject.Find("Launcher") != null) return;
        // The Launcher carries the network main component, the audio manager, the combat data and
        // the connection state. The audio manager's clip fields are filled in from named clips.
        GameObject launcher = new GameObject("Launcher", typeof(KBEMain), typeof(AudioSource), typeof(AudioClipManager), typeof(CombatData), typeof(ConnectionState));
        AudioClipManager audio = launcher.GetComponent<AudioClipManager>();
        audio.attackClips = new[] { Kit.Clip("attack") };
        audio.goClip = Kit.Clip("go");
        audio.downClip = Kit.Clip("down");
        audio.hallBackGroundClip = Kit.Clip("hall");
        audio.gameBackGroundClip = Kit.Clip("game");
        audio.clickClip = Kit.Clip("click");
        audio.startPageClip = Kit.Clip("startPage");
        audio.battleBeginClip = Kit.Clip("battleBegin");
        audio.segmentChange = Kit.Clip("segmentChange");
        audio.battleEnd = Kit.Clip("battleEnd");
        audio.heroSelectClip = Kit.Clip("heroSelect");
        audio.getHeroClip = Kit.Clip("getHero");
        Object.DontDestroyOnLoad(launcher);
    }

    static void StartScenes()
    {
        // The Launcher is built before the canvas, so it exists alongside the start page from this
        // scene onward.
        Launcher();
        Transform canvas = Canvas();
        canvas.gameObject.AddComponent<AudioSource>();
        canvas.gameObject.AddComponent<Initialization>();
        canvas.gameObject.AddComponent<StartCanvasController>();
        StartPageManager page = canvas.gameObject.AddComponent<StartPageManager>();
        // A maxValue of 100 means the progress bar's value runs from 0 to 100 rather than 0 to 1.
        page.progressBar = Kit.Ui("ProgressBar", canvas, 0, -300, 800, 30).AddComponent<Slider>();
        page.progressBar.maxValue = 100;
        // The warning box starts hidden. Its "Update" button is bound to page.UpdateBtn as a
        // persistent listener.
        page.warn = Kit.Img("Warn", canvas, 0, 0, 600, 300, false).gameObject;
        page.warnText = Kit.Label("Text", page.warn.transform);
        Kit.Btn("Update", page.warn.transform, "更新", page.UpdateBtn, 0, -100);
    }

    static HeroTotal HeroTotal()
    {
        // A new HeroTotal is made for each scene that needs one. Its arrays are the same array
        // objects as Assets.heros and Assets.heroSprites, not copies.
        GameObject go = new GameObject("HeroTotal");
        HeroTotal total = go.AddComponent<HeroTotal>();
        total.heros = Assets.heros;
        total.heroSprites = Assets.heroSprites;
        return total;
    }

    static void MainScenes()
    {
        // The HeroTotal object just has to exist in the scene; its return value is not needed
        // here.
        HeroTotal();
        Transform canvas = Canvas();
        CanvasController cc = canvas.gameObject.AddComponent<CanvasController>();
        cc.backGroundMusic = canvas.gameObject.AddComponent<AudioSource>();
        // Index 0 is the green switch sprite and index 1 is the red one.
        cc.greenAndRed = new[] { Kit.Sprite("switch_green"), Kit.Sprite("switch_red") };

        // The lobby panel
        GameObject main = Kit.Ui("MainPanel", canvas, 0, 0, 1334, 750);
        cc.MainPanel = main;
        MainPanelController mp = main.AddComponent<MainPanelController>();
        mp.level = Kit.Label("Level", main.transform);
        mp.nickName = Kit.Label("NickName", main.transform);
        // "Gold" is an Image with a child label named "Text". goldNumber is bound to that label,
        // not to the Image.
        mp.goldNumber = Kit.Label("Text", Kit.Img("Gold", main.transform, -300, 330, 160, 50).transform);
        // The Image root has no Text, so GetComponentInChildren<Text> returns the Gem button's
        // empty "Text" label, which then shows the gem count.
        mp.purpleCoinNumber = Kit.Btn("Gem", main.transform, "", cc.PowerPurpleCoinPanel, -100, 330).GetComponentInChildren<Text>();
        mp.victorOrDefeat = Kit.Streak(main.transform);
        // Both match buttons call JoinRoom and differ only in its argument: Match_Segment passes 0
        // and Match_Leisure passes 1.
        mp.Match_Segment = Kit.Btn("Match_Segment", main.transform, "排位赛", () => mp.JoinRoom(0), 400, -250);
        mp.Match_Leisure = Kit.Btn("Match_Leisure", main.transform, "休闲赛", () => mp.JoinRoom(1), 400, -150);
        // Shop and Legion both call cc.PowerLegion.
        mp.shop = Kit.Btn("Shop", main.transform, "商店", cc.PowerLegion, -500, -300);
        Kit.Btn("Training", main.transform, "训练场", mp.LoadTraining, 400, -50);
        // The countdown box starts hidden. Its CountDownManager writes to the "Time" label, which
        // starts at "00:00", and its Cancel button calls mp.LeaveRoom.
        mp.CountDown = Kit.Img("CountDown", main.transform, 0, 0, 300, 150, false).gameObject;
        mp.CountDown.AddComponent<CountDownManager>().text = Kit.Label("Time", mp.CountDown.transform, "00:00");
        Kit.Btn("Cancel", mp.CountDown.transform, "取消", mp.LeaveRoom, 0, -50);
        mp.notice = Kit.Img("Notice", main.transform, 0, 0, 600, 400, false).gameObject;
        Kit.Label("Text", mp.notice.transform);
        // The notice box's Close hides only the notice. It does not go through CanvasController.
        Kit.Btn("Close", mp.notice.transform, "关闭", () => mp.notice.SetActive(false), 250, 150, 80, 60);
        mp.cover = Kit.Img("Cover", main.transform, 0, 0, 1334, 750, false).gameObject;
        mp.onDisconnectedObject = Kit.Img("Disconnected", main.transform, 0, 0, 600, 300, false).gameObject;
        Kit.Label("Text", mp.onDisconnectedObject.transform, "与服务器断开连接");
        Kit.Btn("Reconnected", mp.onDisconnectedObject.transform, "重新连接", mp.Reconnected, 0, -100);
        mp.prompt = Kit.Img("Prompt", main.transform, 0, 0, 100, 100, false).gameObject;
        Kit.Btn("PlayInfo", main.transform, "战报", cc.PowerPlayInfo, -500, 200);
        Kit.Btn("Ranking", main.transform, "排名", cc.PowerRankingPanel, -500, 100);
        Kit.Btn("Legion", main.transform, "军团", cc.PowerLegion, -500, 0);
        Kit.Btn("Inbox", main.transform, "邮箱", cc.PowerInboxPanel, -500, -100);
        Kit.Btn("SetUp", main.transform, "设置", cc.PowerSetUpPanel, 500, 330);

        // 战报
        cc.PlayInfo = Kit.Panel("PlayInfo", canvas, cc.PowerPlayInfo);
        // Panel gives Close the same CanvasController method the lobby button calls, instead of a
        // listener that only hides the panel.
        PlayerInfoPanelController info = cc.PlayInfo.AddComponent<PlayerInfoPanelController>();
        info.nickName = Kit.Label("NickName", cc.PlayInfo.transform);
        info.level = Kit.Label("Level", cc.PlayInfo.transform);
        info.totalTime = Kit.Label("TotalTime", cc.PlayInfo.transform);
        info.winPercen = Kit.Label("WinPercen", cc.PlayInfo.transform);
        info.completeWin = Kit.Label("CompleteWin", cc.PlayInfo.transform);
        info.highestWinningStreak = Kit.Label("HighestWinningStreak", cc.PlayInfo.transform);
        info.victoryOrDefeat = Kit.Streak(cc.PlayInfo.transform);

        // 排名
        cc.RankingPanel = Kit.Panel("RankingPanel", canvas, cc.PowerRankingPanel);
        RankingManager ranking = cc.RankingPanel.AddComponent<RankingManager>();
        // The "Panel" starts 900 wide and 0 high. Ranking rows are built from Assets.rankingInfo
        // under its "Ranking" child.
        ranking.panel = (RectTransform)Kit.Ui("Panel", cc.RankingPanel.transform, 0, 0, 900, 0).transform;
        ranking.ranking = (RectTransform)Kit.Ui("Ranking", ranking.panel).transform;
        ranking.rankingInfoPrefab = Assets.rankingInfo;

        // 设置
        cc.SetUpPanel = Kit.Panel("SetUpPanel", canvas, cc.PowerSetUpPanel);
        Transform setUp = cc.SetUpPanel.transform;
        cc.soundSwitchImage = Kit.Btn("Sound", setUp, "", cc.PowerSoundEffect, -200, 200).GetComponent<Image>();
        cc.musicSwitchImage = Kit.Btn("Music", setUp, "", cc.PowerMusic, 0, 200).GetComponent<Image>();
        SetUpManager setUpManager = cc.SetUpPanel.AddComponent<SetUpManager>();
        // The Quality button has no listener. SetUpManager receives only its transform.
        setUpManager.quality = Kit.Btn("Quality", setUp, "", null, 200, 200).transform;
        Kit.Btn("ChangeName", setUp, "更改昵称", cc.PowerChangeNamePanel, -200, 100);
        Kit.Btn("Help", setUp, "帮助", cc.PowerHelpPanel, 0, 100);
        Kit.Btn("Service", setUp, "服务协议", cc.PowerServicePanel, 200, 100);
        Kit.Btn("Policy", setUp, "隐私政策", cc.PowerPolicyPanel, -200, 0);
        Kit.Btn("Producer", setUp, "厂商信息", cc.PowerProducerPanel, 0, 0);

        // 绑定手机号 and 切换账号
        GameObject bindPanel = Kit.Panel("BindPhonePanel", canvas);
        // The bind panel is built without a close listener, so its Close button simply hides it.
        // The BindPhone button in SetUp opens it by activating it directly.
        setUpManager.bindPhoneNumber = Kit.Btn("BindPhone", setUp, "绑定手机", () => bindPanel.SetActive(true), 200, 0);
        BindPhoneNumber bind = bindPanel.AddComponent<BindPhoneNumber>();
        bind.phoneNumber = Kit.Field("PhoneNumber", bindPanel.transform, "手机号");
        bind.code = Kit.Field("Code", bindPanel.transform, "验证码");
        // SendCode and Bind have no listeners here. BindPhoneNumber holds the Button references.
        bind.sendCode = Kit.Btn("SendCode", bindPanel.transform, "验证");
        bind.bind = Kit.Btn("Bind", bindPanel.transform, "绑定");
        bind.error = Kit.Img("Error", bindPanel.transform, 0, 0, 400, 100, false);
        Kit.Label("Text", bind.error.transform);
        // BindPhoneNumber and SetUpManager hold the same BindPhone button.
        bind.bindPhoneNumber = setUpManager.bindPhoneNumber;

        // Like the bind panel, this panel closes itself and is opened from SetUp with
        // SetActive(true).
        GameObject switchPanel = Kit.Panel("SwitchAccountPanel", canvas);
        Kit.Btn("SwitchAccount", setUp, "切换账号", () => switchPanel.SetActive(true), -200, -100);
        SwitchAccount switchAccount = switchPanel.AddComponent<SwitchAccount>();
        switchAccount.phoneNumber = Kit.Field("PhoneNumber", switchPanel.transform, "手机号");
        switchAccount.code = Kit.Field("Code", switchPanel.transform, "验证码");
        switchAccount.sendCode = Kit.Btn("SendCode", switchPanel.transform, "验证");
        switchAccount.define = Kit.Btn("Define", switchPanel.transform, "确定");
        switchAccount.localLanding = Kit.Btn("LocalLanding", switchPanel.transform, "本地登录");
        switchAccount.error = Kit.Img("Error", switchPanel.transform, 0, 0, 400, 100, false);
        Kit.Label("Text", switchAccount.error.transform);

        // 更改昵称
        cc.changeNamePanel = Kit.Panel("ChangeNamePanel", canvas, cc.PowerChangeNamePanel);
        ChangeNameManager changeName = cc.changeNamePanel.AddComponent<ChangeNameManager>();
        changeName.inputField = Kit.Field("InputField", cc.changeNamePanel.transform, "请输入昵称");
        // Kit.Field adds a single Text child, "Placeholder", and the Image root has no Text, so
        // this finds the placeholder label.
        changeName.placeholder = changeName.inputField.GetComponentInChildren<Text>();
        Kit.Btn("Confirm", cc.changeNamePanel.transform, "确定", changeName.Confirm, 0, -100);

        cc.helpPanel = Kit.Panel("HelpPanel", canvas, cc.PowerHelpPanel);
        cc.servicePanel = Kit.Panel("ServicePanel", canvas, cc.PowerServicePanel);
        cc.policyPanel = Kit.Panel("PolicyPanel", canvas, cc.PowerPolicyPanel);
        cc.producerPanel = Kit.Panel("ProducerPanel", canvas, cc.PowerProducerPanel);

        // 邮箱
        cc.InboxPanel = Kit.Panel("InboxPanel", canvas, cc.PowerInboxPanel);
        InboxManager inbox = cc.InboxPanel.AddComponent<InboxManager>();
        inbox.gridLayoutGroup = Kit.Ui("Grid", cc.InboxPanel.transform).transform;
        // The inbox prompt is parented to the lobby panel, not the inbox panel, at (-450, -100)
        // next to the Inbox button at (-500, -100). That keeps it visible while the inbox panel is
        // hidden.
        inbox.prompt = Kit.Img("Prompt", main.transform, -450, -100, 20, 20, false).gameObject;

        // 宝石商店
        cc.PurpleCoinPanel = Kit.Panel("PurpleCoinPanel", canvas, cc.PowerPurpleCoinPanel);
        BuyGem buyGem = cc.PurpleCoinPanel.AddComponent<BuyGem>();
        buyGem.buttons = new System.Collections.Generic.List<Button>();
        buyGem.payInfos = new System.Collections.Generic.List<PayInfo>();
        // Prices and packs share an index. Pack 2, for example, is at x = 100 with price 98 and
        // product id "gem_2".
        float[] prices = { 6, 30, 98, 328 };
        for (int i = 0; i < 4; i++)
        {
            buyGem.buttons.Add(Kit.Btn("Pack" + i, cc.PurpleCoinPanel.transform, "¥" + prices[i], null, -300 + i * 200, 0));
            buyGem.payInfos.Add(new PayInfo { money = prices[i], title = "宝石" + i });
            // productId is a new local for each iteration, so each App Store lambda captures its
            // own id. A lambda using i would see the shared loop variable, which is 4 after the
            // loop ends.
            string productId = "gem_" + i;
            Kit.Btn("AppStore" + i, cc.PurpleCoinPanel.transform, "App Store ¥" + prices[i], () => buyGem.OnPurchaseClicked(productId), -300 + i * 200, -150);
        }
        // The payment-state box starts hidden. Its two payment buttons have no listeners here.
        buyGem.payStatePanel = Kit.Img("PayState", cc.PurpleCoinPanel.transform, 0, 0, 500, 300, false).gameObject;
        buyGem.AliBtn = Kit.Btn("Alipay", buyGem.payStatePanel.transform, "支付宝", null, -100, 0);
        buyGem.wxBtn = Kit.Btn("WeChat", buyGem.payStatePanel.transform, "微信", null, 100, 0);

        // 获得英雄
        GameObject getHeroObject = Kit.Img("GetHero", canvas, 0, 0, 1334, 750, false).gameObject;
        GetHero getHero = getHeroObject.AddComponent<GetHero>();
        getHero.heroImage = Kit.Img("HeroImage", getHeroObject.transform);
        getHero.lightEffect = Kit.Img("Light", getHeroObject.transform).transform;
        getHero.buy_succuess = Kit.Clip("buy_success");
        Kit.Btn("OK", getHeroObject.transform, "确定", () => getHeroObject.SetActive(false), 0, -250);

        // 军团 (switched on by CanvasController.Awake, hidden again by Legion.Start)
        cc.Legion = Kit.Panel("Legion", canvas, cc.PowerLegion);
        Legion legion = cc.Legion.AddComponent<Legion>();
        GameObject scrollView = Kit.Ui("Scroll View", cc.Legion.transform, 0, 0, 900, 500);
        scrollView.AddComponent<ScrollRect>();
        // Hero entries go under "Heros" inside the ScrollRect object. They are created from the
        // heroStoreImage prefab and the HeroImage array.
        legion.heroParent = Kit.Ui("Heros", scrollView.transform, 0, 0, 900, 500).transform;
        legion.heroStoreImage = Assets.heroStoreImage;
        legion.heroImage = Assets.heroImages;
        GameObject heroInfoObject = Kit.Img("HeroInfo", cc.Legion.transform, 0, 0, 900, 600, false).gameObject;
        legion.heroInfo = heroInfoObject;
        HeroInfo heroInfo = heroInfoObject.AddComponent<HeroInfo>();
        Transform hi = heroInfoObject.transform;
        heroInfo.heroName = Kit.Label("HeroName", hi);
        heroInfo.heroImage = Kit.Img("HeroImage", hi);
        // Coins, Gem and Close are built without listeners. HeroInfo holds the Button references.
        heroInfo.coins = Kit.Btn("Coins", hi, "", null, -100, -250);
        heroInfo.gem = Kit.Btn("Gem", hi, "", null, 100, -250);
        heroInfo.close = Kit.Btn("Close", hi, "关闭", null, 400, 260, 80, 60);
        heroInfo.getHero = getHero;
        heroInfo.present = Kit.Label("Present", hi);
        heroInfo.hp = Kit.Label("Hp", hi);
        heroInfo.attack = Kit.Label("Attack", hi);
        heroInfo.speed = Kit.Label("Speed", hi);
        heroInfo.attackDistance = Kit.Label("AttackDistance", hi);
        heroInfo.position = Kit.Label("Position", hi);
        heroInfo.restoreHp = Kit.Label("RestoreHp", hi);
        heroInfo.interval = Kit.Label("Interval", hi);
        heroInfo.activeSpeed = Kit.Label("ActiveSpeed", hi);
    }

    static void Battle(bool isNetwork)
    {
        // The "MainCamera" tag makes this camera Camera.main, which Host's tap and drag commands
        // use to project ground points. It sits at (0, 84, -54) and is pitched down 59°.
        GameObject camera = new GameObject("Main Camera", typeof(Camera));
        camera.tag = "MainCamera";
        camera.transform.position = new Vector3(0, 84, -54);
        camera.transform.localEulerAngles = new Vector3(59, 0, 0);

        // The ground object is put on the "Plane" layer and given the "Plane" tag.
        GameObject plane = new GameObject("Plane", typeof(Collider));
        plane.layer = LayerMask.NameToLayer("Plane");
        plane.tag = "Plane";
        // Each team root gets five children named "0" to "4" at x = -30, -15, 0, 15 and 30. Red
        // points are at z = -25 with a yaw of 0°. Blue points are at z = 25 with a yaw of 180°, so
        // the two rows face each other.
        foreach (string team in new[] { "RedTeam", "BlueTeam" })
        {
            Transform root = new GameObject(team).transform;
            for (int i = 0; i < 5; i++)
            {
                Transform point = Kit.Obj(i.ToString(), root).transform;
                point.position = new Vector3(-30 + i * 15, 0, team == "RedTeam" ? -25 : 25);
                point.rotation = Quaternion.Euler(0, team == "RedTeam" ? 0 : 180, 0);
            }
        }

        HeroTotal();
        Transform canvas = Canvas();
        BattleCanvasController battle = canvas.gameObject.AddComponent<BattleCanvasController>();
        // "SliderUI" is a full-canvas container under which the health bars are placed.
        battle.sliderUI = Kit.Ui("SliderUI", canvas, 0, 0, 1334, 750).transform;
        battle.victory = Kit.Img("Victory", canvas, 0, 0, 600, 400, false).gameObject;
        // Both result boxes start hidden, and each has a child "Back" bound to BackToMain. They
        // are reached by the paths "Victory/Back" and "Defeat/Back".
        Kit.Btn("Back", battle.victory.transform, "返回", battle.BackToMain, 0, -100);
        battle.defeat = Kit.Img("Defeat", canvas, 0, 0, 600, 400, false).gameObject;
        Kit.Btn("Back", battle.defeat.transform, "返回", battle.BackToMain, 0, -100);

        GameObject gameManager = new GameObject("GameManager", typeof(AudioSource));
        GameManager gm = gameManager.AddComponent<GameManager>();
        gm.canvas = canvas;
        // GameManager gets the canvas and the shared Line prefab from Assets.
        gm.line = Assets.line;

        Indicator indicator = new GameObject("Indicator").AddComponent<Indicator>();
        indicator.line = Kit.Obj("Line", indicator.transform, typeof(MeshRenderer)).transform;
        indicator.quan = Kit.Obj("Quan", indicator.transform, typeof(SpriteRenderer)).transform;

        // The left card is always built. The right card exists only in the network scene.
        InfoCard("LeftInfo", canvas, true);
        if (isNetwork) InfoCard("RightInfo", canvas, false);

        // The countdown text that HeroSelect writes to sits under the separate "CountDown" image
        // at the top of the canvas, not under "HeroSelect".
        GameObject countDown = Kit.Img("CountDown", canvas, 0, 330, 200, 60).gameObject;
        GameObject select = Kit.Ui("HeroSelect", canvas, 0, -300, 1334, 150);
        HeroSelect heroSelect = select.AddComponent<HeroSelect>();
        heroSelect.countDownText = Kit.Label("Text", countDown.transform, "00:00");
        heroSelect.heroImage = Assets.heroSelectImage;
        // prompt holds the label's GameObject, not the Text component.
        heroSelect.prompt = Kit.Label("Prompt", select.transform, "请选择5个英雄").gameObject;
        heroSelect.daojishi = Kit.Clip("daojishi");

        // The emote controls exist only in the network scene.
        if (isNetwork)
        {
            GameObject inter = Kit.Ui("Inter", canvas, 500, 200);
            Inter emotes = inter.AddComponent<Inter>();
            emotes.dropdown = Kit.Img("Dropdown", inter.transform).gameObject.AddComponent<Button>();
            // "Marks" starts hidden under the Dropdown. It holds the two Mark buttons, which have
            // no listeners here.
            Transform marks = Kit.Ui("Marks", emotes.dropdown.transform, 0, -100, 100, 200, false).transform;
            emotes.sendMarks = new[] { Kit.Btn("Mark0", marks, "加油"), Kit.Btn("Mark1", marks, "哭脸") };
            emotes.dropDownSrite = new[] { Kit.Sprite("dropdown_closed"), Kit.Sprite("dropdown_open") };
            emotes.markSprites = new[] { Kit.Sprite("mark_cheer"), Kit.Sprite("mark_cry") };
            emotes.laudClip = Kit.Clip("laud");
        }

        // LockStepManager gets the network flag and the controller prefab from Assets as the
        // object it spawns.
        LockStepManager manager = new GameObject("LockStepManager").AddComponent<LockStepManager>();
        manager.isNetwork = isNetwork;
        manager.spawnObject = Assets.controller;
    }

    static void InfoCard(string name, Transform canvas, bool isLeft)
    {
        // Cards are placed at x = -500 (left) or x = 500 (right) and y = 250, each 300×200 with
        // four labels.
        GameObject card = Kit.Img(name, canvas, isLeft ? -500 : 500, 250, 300, 200).gameObject;
        InfoShow info = card.AddComponent<InfoShow>();
        info.isLeft = isLeft;
        info.nickName = Kit.Label("NickName", card.transform);
        info.duanwei = Kit.Label("Duanwei", card.transform);
        info.changshu = Kit.Label("Changshu", card.transform);
        info.shenglv = Kit.Label("Shenglv", card.transform);
    }
}
