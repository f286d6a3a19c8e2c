using UnityEngine;

/// <summary>
/// Shared battle and session values. The component lives on the Launcher, outside the panels, and
/// runs the 60 s countdown of a sent verification code.
/// </summary>
public class CombatData : MonoBehaviour
{
    public static RoomType roomType;

    public static int redRemiainingNumber;

    public static int blueRemiainingNumber;

    /// <summary>
    /// 验证码已发送 the send button stays disabled while set.
    /// </summary>
    public static bool isSendSuccess;

    /// <summary>
    /// Seconds since the code was sent.
    /// </summary>
    public static float timer;

    void Update()
    {
        if (isSendSuccess)
        {
            timer += Time.deltaTime;
            if (timer >= 60f)
            {
                isSendSuccess = false;
                timer = 0;
            }
        }
    }
}
