/*
 * Builds a description table for the heroes and fills in its stat fields from the hero prefabs at
 * Awake. The constructor creates fourteen entries with name, role and movement text, in the same
 * order as the heros and heroSprites arrays. Awake then writes the matching prefab's HeroCommon
 * values into each entry as display strings. Other scripts reach the table and the prefabs through
 * the static instance.
 */
using System.Collections.Generic;
using UnityEngine;

public class HeroPresent
{
    public string name;
    public string present;
    public string hp;
    public string attack;
    public string speed;
    public string attackDistance;
    public string position;
    public string restoreHp;
    public string interval;
    public string activeSpeed;
}
public class HeroTotal : MonoBehaviour
{
    public static HeroTotal instance;
    public GameObject[] heros;
    public Sprite[] heroSprites;
    public List<HeroPresent> presentList;
    /// <summary>
    /// Entry i describes heros[i], so reordering either list pairs the text with the wrong stats.
    /// </summary>
    public HeroTotal()
    {
        List<HeroPresent> presents = new List<HeroPresent>();
        presents.Add(new HeroPresent() { name = "小明", present = "对敌方英雄连续出拳。", position = "战士", activeSpeed = "翻滚/长/快" });
        presents.Add(new HeroPresent() { name = "小蜜蜂", present = "对敌方英雄狂暴式出拳。", position = "战士／收割", activeSpeed = "跳跃/长" });
        presents.Add(new HeroPresent() { name = "小黄牛", present = "对敌方英雄连续出拳。", position = "坦克", activeSpeed = "翻滚/短/快" });
        presents.Add(new HeroPresent() { name = "猪猪", present = "使用旋风拳对周围内的敌方英雄产生伤害。", position = "战士/范围", activeSpeed = "跳跃/长" });
        presents.Add(new HeroPresent() { name = "独眼狗", present = "双拳头捶地，对周围内敌方英雄进行眩晕1秒。", position = "坦克／控制", activeSpeed = "翻滚/短/快" });
        presents.Add(new HeroPresent() { name = "炮手", present = "对敌方英雄射出炮弹。", position = "射手／远程消耗", activeSpeed = "翻滚/长/慢" });
        presents.Add(new HeroPresent() { name = "双枪", present = "以瞬移的方式向前突进，对敌方英雄连续射击。", position = "射手／收割", activeSpeed = "瞬移/短" });
        presents.Add(new HeroPresent() { name = "导弹员", present = "射出抛物轨迹的导弹，击中地面爆炸产生片伤。", position = "射手／远程消耗／收割", activeSpeed = "翻滚/长/慢" });
        presents.Add(new HeroPresent() { name = "童子", present = "向前发出一个时钟法术，对范围内进行英雄持续伤害。", position = "法师／远程消耗", activeSpeed = "幻影/长/慢" });
        presents.Add(new HeroPresent() { name = "猫头鹰", present = "向前发出一个冰球，对敌方英雄冰冻2秒。", position = "法师／远程消耗／控制", activeSpeed = "幻影/长/慢" });
        presents.Add(new HeroPresent() { name = "小和尚", present = "铁头功将敌方英雄击退，并且眩晕1秒。", position = "坦克／击退／控制", activeSpeed = "跳跃/长" });
        presents.Add(new HeroPresent() { name = "单刀", present = "以瞬移方式向前突进，挥刀产生巨大伤害。", position = "刺客／突进／收割", activeSpeed = "瞬移/超长" });
        presents.Add(new HeroPresent() { name = "幻影", present = "对敌方英雄快速使出一拳产生巨大伤害。", position = "刺客／收割", activeSpeed = "幻影/超长/快" });
        presents.Add(new HeroPresent() { name = "瓢虫", present = "瓢虫作为一个辅助，对己方英雄进行治疗每秒100，并且不需要操作。", position = "辅助", activeSpeed = "无" });

        presentList = presents;
    }
    private void Awake()
    {
        instance = this;

        // The loop runs over heroSprites.Length, so heros and presentList must each hold at least
        // that many items.
        for (int i = 0; i < heroSprites.Length; i++)
        {
            HeroCommon hero = heros[i].GetComponent<HeroCommon>();
            presentList[i].hp = hero.hpTotal.ToString();
            // A single hit shows its damage, with a negative value shown as 0. Several hits show
            // damage times count: attack 20 with three entries gives "20*3".
            if (hero.attackTimeCount.Length == 1)
                presentList[i].attack = (hero.attack < 0 ? 0 : hero.attack).ToString();
            else
                presentList[i].attack = hero.attack + "*" + hero.attackTimeCount.Length;

            // autoSpeed of 15 or more reads as 中等 and anything lower as 慢. attackRange under 10
            // reads as 近, so 9.5 gives 近 and 10 gives 远.
            presentList[i].speed = (hero.autoSpeed >= 15) ? "中等" : "慢";
            presentList[i].attackDistance = (hero.attackRange < 10) ? "近" : "远";
            presentList[i].restoreHp = hero.backToVolumeEverySecond.ToString();
            // The interval gets "s" appended, so 1.5 becomes "1.5s".
            presentList[i].interval = hero.interval + "s";
        }
    }
}
