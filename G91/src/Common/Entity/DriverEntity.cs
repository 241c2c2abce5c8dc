namespace Common.Entity
{
    /// <summary>
    /// 更新服务器上的一个驱动版本；checkVar 为 true 表示它比本地版本新
    /// </summary>
    public class DriverEntity
    {
        public int driver_id;
        public string driver_name;
        public string driver_version;
        public string down_Url;
        /// <summary>
        /// Times and versions stay as the received text; nothing here parses or checks them.
        /// </summary>
        public string creat_Time;
        public string driver_Memo;
        public bool checkVar;
    }
}
