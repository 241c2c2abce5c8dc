namespace Common.Entity
{
    /// <summary>
    /// 上报给服务器的客户信息，BuildXml 按属性生成 XML
    /// </summary>
    public class CustomEntity
    {
        /// <summary>
        /// Property names become element names in BuildXml, so renaming one changes the report.
        /// </summary>
        public string ipAddress { get; set; }
        public string macAddress { get; set; }
        public string driverName { get; set; }
        public string systemVersion { get; set; }
        public string provinceCode { get; set; }
        public string cityCode { get; set; }
    }
}
