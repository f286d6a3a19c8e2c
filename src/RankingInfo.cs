/*
 * Fills one leaderboard row: a background sprite chosen by rank, the rank number, level, name and
 * streak icons.
 */
using UnityEngine;
using UnityEngine.UI;

public class RankingInfo : MonoBehaviour
{
    public Sprite[] positionSprite;

    public Image background;

    public Text row;

    public Text level;

    public Text nickName;

    public VictoryOrDefeat victoryOrDefeat;

    public void UpdateInfo(int row,uint level,string nickName, byte number)
    {
        // Rows 0–2 get their own sprite and every other row uses index 3, so positionSprite needs
        // at least four entries.
        background.sprite = row < 3 ? positionSprite[row] : positionSprite[3];

        // The row index starts at 0, so the rank shown is one higher.
        this.row.text =(row+1).ToString();

        this.level.text = level.ToString();

        this.nickName.text = nickName;

        victoryOrDefeat.UpdateStyle(number);
    }
}
