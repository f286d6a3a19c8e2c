/*
 * Builds the hero-picking buttons and the pick countdown. In tutorial rooms every hero in
 * HeroTotal gets a button; otherwise only the ids in AccountInfo.heros do. Each click requests the
 * next slot through LockStepManager, and the fifth pick starts the game offline or hides the panel
 * online. CountDown is called through the KBEngine "countDown" event registered in Start and
 * deregistered in OnDestroy.
 */
using UnityEngine;
using UnityEngine.UI;
using KBEngine;

public class HeroSelect : MonoBehaviour {

    /// <summary>
    /// The next slot index to request, starting at 0; five picks fill slots 0 to 4.
    /// </summary>
    private int number = 0;

    public static HeroSelect instance;
    //倒计时
    public Text countDownText;
    public GameObject heroImage;
    //英雄选择提示
    public GameObject prompt;

    public AudioClip daojishi;

    private void Start()
    {
        instance = this;
        KBEngine.Event.registerOut("countDown", this, "CountDown");
        if (CombatData.roomType == RoomType.Tutorial)
        {
            for (int i =0; i < HeroTotal.instance.heros.Length; i++)
            {
                GameObject temp = Instantiate(heroImage, transform);
                // A copy per iteration, so each button's delegate keeps its own id rather than the
                // final loop value.
                int id = i;
                // Index 1 takes the second Image found in the button's hierarchy.
                temp.GetComponentsInChildren<Image>()[1].sprite = HeroTotal.instance.heroSprites[id];
                temp.GetComponent<Button>().onClick.AddListener(delegate { GenerateHero(id); });
            }
        }
        else
        {
            for (int i = 0; i < AccountInfo.heros.Count; i++)
            {
                GameObject temp = Instantiate(heroImage, transform);
                int id = (int)AccountInfo.heros[i];
                temp.GetComponentsInChildren<Image>()[1].sprite = HeroTotal.instance.heroSprites[id];
                temp.GetComponent<Button>().onClick.AddListener(delegate { GenerateHero(id); });
            }
        }
    }

    void GenerateHero(int id)
    {
        LockStepManager.Instance.ReqHeroSelect(number,id);
        number++;
        // After the fifth pick an offline game starts at once; online, only this panel is hidden.
        if (number >= 5)
        {
            if (!LockStepManager.Instance.isNetwork)
            {
                LockStepManager.Instance.GameStart();
                prompt.SetActive(false);
            }
            else
            {
                this.gameObject.SetActive(false);
            }
        }
    }

    public void CountDown(int countDownTimer)
    {
        // Pads single digits: 7 shows "00:07" and 25 shows "00:25".
        countDownText.text = "00:" + (countDownTimer < 10 ? "0" + countDownTimer : countDownTimer + "");
        if (countDownTimer <= 10 && countDownTimer >= 0)
        {
            AudioClipManager.Play(daojishi);
        }
    }

    public void Close()
    {
        gameObject.SetActive(false);
        // The countdown text's parent is hidden as well.
        countDownText.transform.parent.gameObject.SetActive(false);
    }

    private void OnDestroy()
    {
        KBEngine.Event.deregisterOut(this);
    }
}
