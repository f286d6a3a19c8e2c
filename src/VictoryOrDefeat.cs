/*
 * Shows a win-streak display by switching on the first number child objects and switching off the
 * rest.
 */
using UnityEngine;

public class VictoryOrDefeat : MonoBehaviour
{
    public GameObject[] childs;

    public void UpdateStyle(int number)
    {
        for (int i = 0; i < childs.Length; i++)
        {
            // Example: with number 3 and five children, children 0–2 are active and 3–4 are not. A
            // number of 0 or less hides them all.
            childs[i].SetActive(i < number);
        }
    }
}
