using System.Drawing;

namespace Common.Entity
{
    /// <summary>
    /// 新闻服务器下发的任务（消息）；TaskType 为 "1" 是文字消息，其余为图片消息
    /// </summary>
    public class TaskEntity
    {
        public int TaskID;
        public string title;
        public string content;
        public string linkUrl;
        /// <summary>
        /// Base64Img and img are independent; setting one never updates the other.
        /// </summary>
        public string Base64Img;
        public Image img;
        public string TaskType;
        public string creatTime;
        public string MactchDriver;
    }
}
