/*
 * Holds inspector references for the inbox: a message prefab, a grid parent and a red-dot prompt.
 * It calls ReadTitleNews on Awake.
 */
using UnityEngine;

public class InboxManager : MonoBehaviour
{
    // 邮箱的预制
    public GameObject news;

    public Transform gridLayoutGroup;

    // 红点提示
    public GameObject prompt;

    void Awake()
    {
        ReadTitleNews();
    }

    private void Update()
    {
    }

    private void ReadTitleNews()
    {
    }
}
