/*
 * Drives the new-player tutorial as a chain of Guide steps saved under the PlayerPrefs key
 * "Guide". Start resumes one step past the saved value, or starts a new account at the training
 * scene. GuideOrder runs whichever step is current: the training scene, a one-by-one showing of
 * each owned hero, a coin count animation, then a masked pointer at the shop and at a hero in the
 * legion list. Button listeners and tween callbacks move guide forward and call GuideOrder again.
 * The server's onHeros reply resumes the hero step when the list was not yet loaded.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using UnityEngine.SceneManagement;
using System.Collections.Generic;

public class NoviceGuidance : MonoBehaviour
{
    public static NoviceGuidance instance;
    /// <summary>
    /// 指引
    /// </summary>
    [HideInInspector]
    public Guide guide;
    Transform getHero;
    /// <summary>
    /// Position in AccountInfo.heros of the hero being shown during the Hero step.
    /// </summary>
    int index;

    private void Start()
    {
        KBEngine.Event.registerOut("onHeros", this, "OnHeros");
        //  判断是否需要新手引导
        bool havePref = PlayerPrefs.HasKey("Guide");
        GameObject gold = GameObject.Find("Canvas/MainPanel/Gold");
        // The gold display shows 0 until the Glod step writes AccountInfo.coins into it.
        gold.GetComponentInChildren<Text>().text = "0";
        if (havePref)
        {
            // The saved step moves forward by one: None to TrainingCourse, TrainingCourse to Hero,
            // Hero to Store. Glod and Store run again as saved.
            guide = (Guide)PlayerPrefs.GetInt("Guide");
            //  引导顺序
            if (guide == Guide.None)
                guide = Guide.TrainingCourse;
            else if (guide == Guide.TrainingCourse)
                guide = Guide.Hero;
            else if (guide == Guide.Hero)
                guide = Guide.Store;
            GuideOrder();
        }
        else if (AccountInfo.guide)
        {
            guide = Guide.TrainingCourse;
            GuideOrder();
        }
    }

    public void GuideOrder()
    {
        if (guide == Guide.None) return;
        if (guide == Guide.TrainingCourse)
            LoadTraining();
        else if (guide == Guide.Hero)
        {
            //  获取英雄并逐个展示
            if (AccountInfo.heros == null)
            {
                // Returns before the save at the end of the method; OnHeros calls GuideOrder again
                // once the list arrives.
                KBEngine.Event.fireIn("reqHeros");
                return;
            }
            // Entries must be boxed ints, and at least one owned hero is needed for index 0.
            int id = (int)AccountInfo.heros[index];
            getHero = GameObject.Find("Canvas").transform.Find("GetHero");
            getHero.GetComponent<GetHero>().GetHeroShow(id);
            // The listener is added only for the first hero, so later calls do not stack more
            // listeners on the same button.
            if (index == 0)
            {
                getHero.GetComponentInChildren<Button>().onClick.AddListener(() => NextHeroShow());
            }
        }
        else if (guide == Guide.Glod)
        {
            GameObject gold = GameObject.Find("Canvas/MainPanel/Gold");
            GameObject mask = Instantiate(Resources.Load("UIMask") as GameObject, GameObject.Find("Canvas").transform);
            mask.GetComponent<GuideMask>().target = gold.GetComponent<Image>();
            // Two pulses run on the coin text. After 1s it scales to 1.2 and back, and its text
            // changes to the coin count while a sound plays. After 1.1s a second pulse ends in a
            // 0.5s delay that moves on to Store and removes the mask.
            gold.GetComponentInChildren<Text>().transform.DOScale(1.2f, 0.05f).SetDelay(1).OnComplete(() =>
            {
                gold.GetComponentInChildren<Text>().transform.DOScale(1f, 0.05f);
                gold.GetComponentInChildren<Text>().text = AccountInfo.coins.ToString();
                AudioClipManager.Play(AudioClipManager.Instance.getHeroClip);
            });
            gold.GetComponentInChildren<Text>().transform.DOScale(1.2f, 0.05f).SetDelay(1.1f).OnComplete(() =>
            {
                gold.GetComponentInChildren<Text>().transform.DOScale(1f, 0.05f).OnComplete(() =>
                {
                    StartCoroutine(DelayToInvoke.DelayToInvokeDo(() =>
                    {
                        guide = Guide.Store;
                        GuideOrder();
                        Destroy(mask);
                    }
                    , 0.5f));
                });
            });
        }
        else if (guide == Guide.Store)
        {
            GameObject mask = Instantiate(Resources.Load("UIMask") as GameObject, GameObject.Find("Canvas").transform);
            GameObject shop = GameObject.Find("Canvas/MainPanel/Shop");
            mask.GetComponent<GuideMask>().target = shop.GetComponent<Image>();
            shop.GetComponent<Button>().onClick.AddListener(() => StoreShow(shop.GetComponent<Button>(), mask.GetComponent<GuideMask>()));

            AccountInfo.guide = false;
        }
        //  存储引导步骤
        PlayerPrefs.SetInt("Guide", (int)guide);
    }
    /// <summary>
    /// 加载训练场场景
    /// </summary>
    void LoadTraining()
    {
        // The opponent id is -1, which LockStepManager uses as the key for the second controller.
        AccountInfo.ids = new int[] { KBEngine.KBEngineApp.app.player().id, -1 };
        AccountInfo.enemyLegion = new Dictionary<string, object>();
        for (int i = 0; i < 5; i++)
        {
            // Random.Range with ints excludes the maximum, so each pick is a valid index into
            // heros. The keys n0 to n4 are what LockStepManager.GameStart reads offline.
            int hero = Random.Range(0, HeroTotal.instance.heros.Length);
            AccountInfo.enemyLegion.Add("n" + i, hero);
        }
        CombatData.roomType = RoomType.Tutorial;
        // The caller's GuideOrder still runs to its end after this returns, so TrainingCourse is
        // saved.
        SceneManager.LoadScene("TrainingCourse");
    }

    /// <summary>
    /// 下一个英雄介绍
    /// </summary>
    void NextHeroShow()
    {
        index++;
        // After the last owned hero, the button's listeners are removed and the Glod step begins.
        if (index < AccountInfo.heros.Count)
        {
            GuideOrder();
        }
        else
        {
            getHero.GetComponentInChildren<Button>().onClick.RemoveAllListeners();
            guide = Guide.Glod;
            GuideOrder();
        }
    }
    /// <summary>
    /// 获取服务器存储的英雄
    /// </summary>
    /// <param name="haveHeros"></param>
    public void OnHeros(List<object> haveHeros, List<object> noHaveHeros)
    {
        AccountInfo.heros = haveHeros;
        // The Hero step that waited for this list goes on.
        if (guide == Guide.Hero && getHero == null)
        {
            GuideOrder();
        }
    }
    /// <summary>
    /// 商店显示
    /// </summary>
    /// <param name="btn"></param>
    /// <param name="guideMask"></param>
    public void StoreShow(Button btn, GuideMask guideMask)
    {
        // 生成指引
        btn.onClick.RemoveAllListeners();
        // Listeners are removed before this, so a second click on the shop does not start the
        // pointer again.
        StartCoroutine(DelayToInvoke.DelayToInvokeDo(()=>
        {
            // Heros needs at least nine children, because the ninth is highlighted after a 0.2s
            // delay.
            Transform hero = GameObject.Find("Canvas/Legion/Scroll View/Heros").transform.GetChild(8);
            guideMask.target = hero.GetComponent<Image>();
            // Start is called again so the mask takes up its new target.
            guideMask.Start();
            hero.GetComponent<Button>().onClick.AddListener(() => TutorialEnd(guideMask.gameObject));
        },0.2f));
    }

    public void TutorialEnd(GameObject go)
    {
        enabled = false;
        Destroy(go);
        guide = Guide.None;
        // Saves None here because GuideOrder returns at None before reaching its own save.
        PlayerPrefs.SetInt("Guide", (int)guide);
        GuideOrder();
    }

    private void OnDestroy()
    {
        KBEngine.Event.deregisterOut(this);
    }
}
