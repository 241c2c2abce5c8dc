namespace AutoUpdateServer.Entity
{
    /// <summary>
    /// 更新服务器上的一个驱动版本（与服务器数据契约同名）；checkVar 为 true 表示它比本地版本新
    /// </summary>
    public class DriverEntity
    {
        public int driver_id;
        public string driver_name;
        public string driver_version;
        public string down_Url;
        public string creat_Time;
        public string driver_Memo;
        /// <summary>
        /// Filled by the version comparison after parsing; the server reply has no such element.
        /// </summary>
        public bool checkVar;
    }

    /// <summary>
    /// 上报给服务器的客户信息，BuildXml 按属性生成 XML
    /// </summary>
    public class CustomEntity
    {
        /// <summary>
        /// Property names become element names in BuildXml, so renaming one changes the report the
        /// server receives.
        /// </summary>
        public string ipAddress { get; set; }
        public string macAddress { get; set; }
        public string driverName { get; set; }
        public string systemVersion { get; set; }
        public string provinceCode { get; set; }
        public string cityCode { get; set; }
    }
}
