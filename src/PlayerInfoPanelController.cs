/*
 * Refreshes the player profile panel from AccountInfo each time it is enabled, showing name,
 * level, match count, win rate, complete wins and streak icons.
 */
using UnityEngine;
using UnityEngine.UI;

public class PlayerInfoPanelController : MonoBehaviour
{
    public Text nickName;

    public Text level;

    public Text totalTime;

    public Text winPercen;

    public Text completeWin;

    public Text highestWinningStreak;

    public VictoryOrDefeat victoryOrDefeat;

    private void OnEnable()
    {
        nickName.text = AccountInfo.name;

        level.text = AccountInfo.level.ToString();

        totalTime.text = AccountInfo.totalScreen.ToString();

        // This guard avoids dividing by zero when no matches have been played.
        if (AccountInfo.totalScreen == 0)
        {
            winPercen.text = 0 + "%";
        }
        else
        {
            // Example: 3 wins out of 8 matches gives 37.5%.
            winPercen.text = (((float)AccountInfo.wins / AccountInfo.totalScreen) * 100).ToString("f1") + "%";
        }

        completeWin.text = AccountInfo.completeWins.ToString();

        highestWinningStreak.text = AccountInfo.highestWinningStreak.ToString();

        victoryOrDefeat.UpdateStyle(AccountInfo.winningStreak);
    }
}
