/*
 * Builds the shared prefabs and named resources that the scenes and game scripts read: the hero
 * prefabs with their stats, sounds and child effects, the click controller, the line, the hero
 * store and select icons, the ranking row, the health bar and the full-screen mask. Build is
 * guarded by a static flag and passes all construction to Engine.Build as a single callback.
 * Inside that callback, resources are built first, then heroes, then the controller and UI
 * prefabs. Scenes reads these static fields when a scene is built, so Build has to run first. The
 * three per-hero arrays are indexed by hero id and filled by Hero<T>.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The prefabs and Resources that the project's asset files would hold, built in code. Art is a
/// blank placeholder; the heroes' stats follow their descriptions in HeroTotal.
/// </summary>
public static class Assets
{
    /// <summary>
    /// Hero prefabs indexed by hero id. BuildHeros allocates 14 slots and Hero&lt;T&gt; writes each
    /// one exactly once.
    /// </summary>
    public static GameObject[] heros;
    public static Sprite[] heroSprites;
    /// <summary>
    /// One HeroImage per hero id, each holding the "have" and "nohave" icon sprites for that id.
    /// </summary>
    public static HeroImage[] heroImages;
    public static GameObject controller, line, heroStoreImage, heroSelectImage, rankingInfo;

    /// <summary>
    /// Makes Build run at most once per process. Host.Start calls Assets.Build on every start, and
    /// a later call returns before Engine.Build is reached, so no second set of assets is created.
    /// </summary>
    static bool built;

    public static void Build()
    {
        if (built) return;
        built = true;
        Engine.Build(() =>
        {
            BuildResources();
            BuildHeros();
            // The controller prefab gets the ClickEffect prefab and a click radius of 2. The click
            // effect is not registered anywhere else; only this field refers to it.
            controller = Asset("Controller", typeof(Controller), typeof(AudioSource));
            GameObject click = Asset("ClickEffect", typeof(SpriteRenderer));
            controller.GetComponent<Controller>().other_Click = click;
            controller.GetComponent<Controller>().clickRadius = 2;
            line = Asset("Line", typeof(RectTransform), typeof(Image), typeof(Line));

            heroStoreImage = UiAsset("HeroStoreImage", typeof(Image), typeof(Button));
            // Kit.Img adds a child named "Image" and gives it a sprite of the same name. Both icon
            // prefabs therefore get an "Image" child under a 120×120 Image-and-Button root.
            Kit.Img("Image", heroStoreImage.transform);
            heroSelectImage = UiAsset("HeroImage", typeof(Image), typeof(Button));
            Kit.Img("Image", heroSelectImage.transform);

            rankingInfo = UiAsset("RankingInfo", typeof(Image));
            RankingInfo r = rankingInfo.AddComponent<RankingInfo>();
            r.background = rankingInfo.GetComponent<Image>();
            // The order matters because the index selects the badge: entries 0 to 2 are the
            // sprites named rank_1 to rank_3, and entry 3 is rank_other.
            r.positionSprite = new[] { Kit.Sprite("rank_1"), Kit.Sprite("rank_2"), Kit.Sprite("rank_3"), Kit.Sprite("rank_other") };
            r.row = Kit.Label("Row", rankingInfo.transform);
            r.level = Kit.Label("Level", rankingInfo.transform);
            r.nickName = Kit.Label("NickName", rankingInfo.transform);
            // Kit.Streak adds a "WinningStreak" child with five 20×20 marks named "0" to "4".
            r.victoryOrDefeat = Kit.Streak(rankingInfo.transform);
        });
    }

    /// <summary>
    /// Creates an unparented GameObject with the given components, then returns whatever
    /// Engine.MakeAsset returns for it. Callers keep that returned object.
    /// </summary>
    static GameObject Asset(string name, params Type[] components) => Engine.MakeAsset(new GameObject(name, components));

    static GameObject UiAsset(string name, params Type[] components)
    {
        // UI prefab root: an unparented 120×120 RectTransform at the origin. The requested
        // components are added before the object goes to Engine.MakeAsset, so the stored prefab
        // already carries them.
        GameObject go = Kit.Ui(name, null, 0, 0, 120, 120);
        foreach (Type t in components) go.AddComponent(t);
        return Engine.MakeAsset(go);
    }

    static void BuildResources()
    {
        // The strings passed to Engine.AddResource are the lookup keys. Anything that fetches
        // these resources has to use the same string, including the "Hero/" prefix.
        Engine.AddResource("Hero/FrostMaterial", new Material("FrostMaterial"));
        // Shown only while its hero is selected.
        GameObject select = Asset("SelectEffect", typeof(ParticleSystem));
        // The select effect is switched off before it is stored, so the stored object starts
        // inactive.
        select.SetActive(false);
        Engine.AddResource("Hero/SelectEffect", select);
        Engine.AddResource("Hero/DizzinessEffect", Asset("DizzinessEffect", typeof(ParticleSystem)));
        Engine.AddResource("Hero/DeathEffect", Asset("DeathEffect", typeof(ParticleSystem)));

        GameObject slider = UiAsset("RedSliderUI", typeof(Slider), typeof(HeroSliderUI));
        HeroSliderUI ui = slider.GetComponent<HeroSliderUI>();
        ui.healthSlider = slider.GetComponent<Slider>();
        // With the Slider's default 0–1 range, a value of 1 draws the health bar full.
        ui.healthSlider.value = 1;
        ui.changeColor = new Color(1, 1, 1, 1);
        // Each pair has two entries: for the health sprites, index 0 is the background and index 1
        // is the fill. In the attack pairs below, index 0 is the "wait" sprite and index 1 is the
        // "ready" sprite. Local heroes use the green sets and remote heroes use the red sets.
        ui.localGreens = new[] { Kit.Sprite("hp_green_background"), Kit.Sprite("hp_green_fill") };
        ui.remoteReds = new[] { Kit.Sprite("hp_red_background"), Kit.Sprite("hp_red_fill") };
        ui.localSprites = new[] { Kit.Sprite("attack_wait_green"), Kit.Sprite("attack_ready_green") };
        ui.remoteSprites = new[] { Kit.Sprite("attack_wait_red"), Kit.Sprite("attack_ready_red") };
        Kit.Img("Background", slider.transform);
        // "Fill Area" is a sized RectTransform with two Image children, "Fill" and "Flash".
        // "Background" and "AttackStatus" are added directly under the slider.
        Transform fillArea = Kit.Ui("Fill Area", slider.transform).transform;
        Kit.Img("Fill", fillArea);
        Kit.Img("Flash", fillArea);
        ui.attackStatus = Kit.Img("AttackStatus", slider.transform);
        Engine.AddResource("Hero/RedSliderUI", slider);

        // The mask is given the full 1334×750 size, the same reference size Scenes.Canvas uses, so
        // it covers the whole canvas.
        GameObject mask = UiAsset("UIMask", typeof(Image), typeof(GuideMask));
        ((RectTransform)mask.transform).sizeDelta = new Vector2(1334, 750);
        Engine.AddResource("UIMask", mask);
    }

    /// <summary>Projectile prefab with its effect child.</summary>
    static GameObject Projectile<T>(string name, float speed) where T : Arms
    {
        // The root has no ParticleSystem, so GetComponentInChildren<ParticleSystem> on a
        // projectile prefab finds the "Effect" child added here. BuildHeros relies on this for the
        // bullet, missile and shell particles.
        GameObject go = Asset(name, typeof(MeshRenderer), typeof(AudioSource), typeof(T));
        go.GetComponent<T>().speed = speed;
        Kit.Obj("Effect", go.transform, typeof(ParticleSystem));
        return go;
    }

    static T Child<T>(GameObject hero, string name, float x = 0, float y = 0, float z = 0) where T : Component
    {
        // Adds a child under the hero's root that carries T, places it at the given local offset,
        // and returns the T component so the caller can assign it to a hero field.
        GameObject go = Kit.Obj(name, hero.transform, typeof(T));
        go.transform.localPosition = new Vector3(x, y, z);
        return go.GetComponent<T>();
    }

    /// <summary>
    /// Every name comes from the type name. For example, Dandao gets a prefab named "Dandao", a
    /// "Dandao" material and the clips "Dandao_attack", "Dandao_move", "Dandao_idle" and
    /// "Dandao_run". The id must be 0 to 13, otherwise the array writes throw
    /// IndexOutOfRangeException. identifyRange is always 12 and jumpG is always 8. regen defaults
    /// to 0.
    /// </summary>
    static T Hero<T>(int id, int hp, int attack, float interval, float range, float speed, MoveWay way, float[] times, int regen = 0) where T : HeroCommon
    {
        GameObject go = Asset(typeof(T).Name, typeof(CharacterController), typeof(Animator), typeof(AudioSource), typeof(HeroSourceEffect), typeof(T));
        Kit.Obj("Body", go.transform, typeof(SkinnedMeshRenderer)).GetComponent<SkinnedMeshRenderer>().sharedMaterials = new[] { new Material(typeof(T).Name) };
        HeroSourceEffect sound = go.GetComponent<HeroSourceEffect>();
        sound.attackClip = Kit.Clip(typeof(T).Name + "_attack");
        sound.moveClip = Kit.Clip(typeof(T).Name + "_move");
        sound.idleClip = Kit.Clip(typeof(T).Name + "_idle");
        sound.runClip = Kit.Clip(typeof(T).Name + "_run");
        T hero = go.GetComponent<T>();
        hero.hpTotal = hp;
        hero.attack = attack;
        hero.interval = interval;
        hero.attackRange = range;
        hero.autoSpeed = speed;
        hero.identifyRange = 12;
        hero.activeMoveWay = way;
        hero.attackTimeCount = times;
        hero.backToVolumeEverySecond = regen;
        hero.jumpG = 8;
        heros[id] = go;
        // The icon names are built from the numeric id, so hero 4 gets "hero_icon_select_4",
        // "hero_icon_have_4" and "hero_icon_nohave_4".
        heroSprites[id] = Kit.Sprite("hero_icon_select_" + id);
        heroImages[id] = new HeroImage { have = Kit.Sprite("hero_icon_have_" + id), noHave = Kit.Sprite("hero_icon_nohave_" + id) };
        return hero;
    }

    static void BuildHeros()
    {
        // Fourteen slots, matching ids 0 to 13 below, each used once. Adding a hero means growing
        // all three arrays together.
        heros = new GameObject[14];
        heroSprites = new Sprite[14];
        heroImages = new HeroImage[14];
        // This single array instance becomes attackTimeCount for heroes 4, 5 and 7 to 13, so
        // writing to one element changes the timing of all nine. Heroes 0 to 3 and 6 each get
        // their own array.
        float[] one = { 0.3f };

        // Argument order: id, hp, attack, interval, range, speed, move way, attack times, regen.
        // Hero 0 has 1000 hp, 60 attack, a 1.2 interval, range 6, speed 15, Mobile movement, three
        // attack times and regen 10.
        Hero<Lanfaxiaoming>(0, 1000, 60, 1.2f, 6, 15, MoveWay.Mobile, new[] { 0.2f, 0.4f, 0.6f }, 10).normalHit = Child<ParticleSystem>(heros[0], "NormalHit");
        Hero<Kuangquanxiaomifeng>(1, 900, 50, 1.2f, 5, 16, MoveWay.Jump, new[] { 0.1f, 0.2f, 0.3f, 0.4f }).jizhong = Child<ParticleSystem>(heros[1], "Jizhong");
        Hero<Xiaohuanniujuren>(2, 1800, 40, 1.2f, 5, 14, MoveWay.Mobile, new[] { 0.2f, 0.5f }, 20).jizhong = Child<ParticleSystem>(heros[2], "Jizhong");
        // Hero 3 gets no extra child or field beyond what Hero<T> sets.
        Hero<Xuanzhuanzhuzhu>(3, 1100, 45, 1.5f, 6, 12, MoveWay.Jump, new[] { 0.2f, 0.5f, 0.8f });
        Zhendiduyangou dog = Hero<Zhendiduyangou>(4, 1600, 50, 2f, 5, 14, MoveWay.Mobile, one, 20);
        // The "Point" child sits 3 units along the hero's local z.
        dog.point = Child<Transform>(heros[4], "Point", 0, 0, 3);
        dog.zhendi = Child<ParticleSystem>(heros[4], "Zhendi");
        dog.dizzinessTime = 1;

        Leifengpaoshou gunner = Hero<Leifengpaoshou>(5, 800, 120, 1.5f, 20, 12, MoveWay.Mobile, one);
        gunner.muzzle = Child<Transform>(heros[5], "Muzzle", 0, 2, 1.5f);
        // The shells prefab gets speed 40. Its particle and explode clip are assigned at the end
        // of BuildHeros.
        gunner.normal_AttackPrefab = Projectile<shells>("shells", 40);
        Xiandanjijia pistols = Hero<Xiandanjijia>(6, 850, 35, 1.5f, 16, 15, MoveWay.Teleport, new[] { 0.1f, 0.2f, 0.3f, 0.4f, 0.5f, 0.6f });
        pistols.normal_muzzles = new[] { Child<Transform>(heros[6], "MuzzleL", -0.5f, 1.5f, 1), Child<Transform>(heros[6], "MuzzleR", 0.5f, 1.5f, 1) };
        pistols.bullet = Projectile<buttle>("buttle", 30);
        // "Jiguang" has only a Transform, so GetComponentInChildren on the next line still finds
        // the "Effect" particle system. Find("Jiguang") then gets the new child by its name.
        Kit.Obj("Jiguang", pistols.bullet.transform);
        pistols.bullet.GetComponent<buttle>().jizhong = pistols.bullet.GetComponentInChildren<ParticleSystem>();
        pistols.bullet.GetComponent<buttle>().jiguang = pistols.bullet.transform.Find("Jiguang").gameObject;
        Yuhangdaodanyuan missileman = Hero<Yuhangdaodanyuan>(7, 800, 150, 2.5f, 22, 12, MoveWay.Mobile, one);
        missileman.muzzle = Child<Transform>(heros[7], "Muzzle", 0, 3, 1);
        missileman.damageRange = 5;
        // The missile is given speed 0, unlike the other projectiles.
        missileman.missile = Projectile<yuhangdaodanyuan_daodan>("yuhangdaodanyuan_daodan", 0);
        missileman.missile.GetComponent<yuhangdaodanyuan_daodan>().particle = missileman.missile.GetComponentInChildren<ParticleSystem>();
        missileman.missile.GetComponent<yuhangdaodanyuan_daodan>().yanwei = Kit.Obj("Yanwei", missileman.missile.transform);
        Layintongzi boy = Hero<Layintongzi>(8, 850, 100, 2f, 18, 12, MoveWay.Mobile, one);
        boy.attack_Point = Child<Transform>(heros[8], "AttackPoint", 0, 1, 1);
        boy.attackEffect = Projectile<Tongzi_Attack>("Tongzi_Attack", 10);
        Bingdongmaotouying owl = Hero<Bingdongmaotouying>(9, 850, 80, 2f, 18, 12, MoveWay.Mobile, one);
        owl.normal_muzzle = Child<Transform>(heros[9], "Muzzle", 0, 2, 1);
        owl.normal_puck = Projectile<frost>("frost", 35);
        owl.continued = 2;
        // continued is 1 for hero 10 and 2 for the owl above.
        Hero<Chongfengxiaoheshang>(10, 1500, 70, 1.5f, 5, 14, MoveWay.Jump, one, 20).continued = 1;
        Hero<Dandao>(11, 900, 200, 1.5f, 5, 16, MoveWay.Teleport, one).attackEffect = Child<ParticleSystem>(heros[11], "AttackEffect");
        // This line uses GetComponent because the Hero<Dandao> call on the line above already used
        // its return value to set attackEffect.
        heros[11].GetComponent<Dandao>().activeMovingDistance = 25;
        Hero<Shuangdao>(12, 850, 180, 1.5f, 5, 18, MoveWay.Mobile, one).jizhong = Child<ParticleSystem>(heros[12], "Jizhong");
        // This hero has the only negative attack value in the table. It is also the only hero
        // switched to HeroType.AuxiliaryHero.
        Piaochong healer = Hero<Piaochong>(13, 700, -100, 1f, 12, 15, MoveWay.Mobile, one);
        healer.heroType = HeroType.AuxiliaryHero;
        healer.restoreBloodEffect = Child<ParticleSystem>(heros[13], "RestoreBlood");

        // These assignments touch prefabs created earlier in this method, so it does not matter
        // that they come after all the heroes.
        missileman.missile.GetComponent<yuhangdaodanyuan_daodan>().exploseClip = Kit.Clip("explode");
        gunner.normal_AttackPrefab.GetComponent<shells>().particle = gunner.normal_AttackPrefab.GetComponentInChildren<ParticleSystem>();
        gunner.normal_AttackPrefab.GetComponent<shells>().explodeClip = Kit.Clip("explode");
    }
}
