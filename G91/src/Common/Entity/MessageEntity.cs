namespace Common.Entity
{
    /// <summary>
    /// 消息列表中的一条历史消息（TaskNews.xml 的 NewsHistory）
    /// </summary>
    public class MessageEntity
    {
        public string MessageID;
        public string MessageType;
        public string MessageTitle;
        public string MessageContent;
        public string ReceviceTime;
        public string MessageUrl;
        /// <summary>
        /// The image is kept as Base64 text; this type never decodes it.
        /// </summary>
        public string MessageBase64Img;
    }
}
