namespace KBEngine
{
    /// <summary>
    /// The player's client entity.
    /// </summary>
    public class Account : Entity
    {
        /// <summary>
        /// 请求账户信息 answered by onAvatarInfo.
        /// </summary>
        public void reqAvatar()
        {
            baseCall("reqAvatar");
        }

        /// <summary>
        /// 服务器公告 called by the server at login and whenever it posts a notice.
        /// </summary>
        public void onNotice(string head, string body, int status)
        {
            AccountInfo.head = head;
            AccountInfo.body = body;
            AccountInfo.status = status;
            Event.fireOut("onNotice");
        }
    }
}
