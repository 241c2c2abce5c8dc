using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.NetworkInformation;
using System.Reflection;
using System.Text;
using System.Xml;
using AutoUpdateServer.Entity;

namespace AutoUpdateServer
{
    /// <summary>
    /// 驱动更新检查：上报客户信息，读本地驱动信息，向更新服务器查询新版本。
    /// UpdateInfro.xml 与 TaskNews.xml 取自本库所在的文件夹（G91 的 UpdateFile）。
    /// </summary>
    public class GetUserInfro
    {
        /// <summary>
        /// This is the library's own folder, not the working directory, so both XML files must sit
        /// next to this library.
        /// </summary>
        private readonly string folder = Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location);
        /// <summary>0 URL，1 DriverName，2 DriverVersion，3 IsHit，4 本地文件的 XML</summary>
        private List<string> driverInfroList = new List<string>();

        /// <summary>
        /// 查出本机 IP 与所在省市，连同 MAC、驱动名、系统版本上报给 postIP1
        /// </summary>
        public void GetCustomInfro()
        {
            string address = string.Empty;
            string city = string.Empty;
            string postUrl = string.Empty;
            CustomEntity cust = new CustomEntity();
            try
            {
                XmlDocument xmlDoc = new XmlDocument();
                xmlDoc.Load(Path.Combine(folder, "TaskNews.xml"));
                string uriString = xmlDoc.SelectSingleNode("//GetIpUrl").Attributes["value"].Value;
                // postUrl is read before any network call. Once it is set, a later failure in this
                // block still ends in a post, with the unset fields empty.
                postUrl = xmlDoc.SelectSingleNode("//postIP1").Attributes["value"].Value;
                // If the lookup page cannot be reached, nothing is reported at all.
                if (!CheckUrlIsExists(uriString))
                {
                    return;
                }
                WebRequest webreq = WebRequest.Create(new Uri(uriString));
                webreq.ContentType = "text/html";
                string all;
                using (StreamReader sr = new StreamReader(webreq.GetResponse().GetResponseStream(), Encoding.UTF8))
                    all = sr.ReadToEnd();
                // The page is cut down to its body. A reply without <body> makes Substring throw,
                // and the empty catch below swallows it.
                int bodystart = all.IndexOf("<body>", StringComparison.OrdinalIgnoreCase);
                all = all.Substring(bodystart, all.IndexOf("</body>", StringComparison.OrdinalIgnoreCase) - bodystart);
                int ipstart = all.IndexOf("[");
                // The IP is the text between the first '[' and the first ']' of the body.
                string ip = all.Substring(ipstart + 1, all.IndexOf("]") - ipstart - 1);
                // “来自：”之后到下一个空格是地址，如 “A省B市” 拆成省 “A省” 与市 “B市”
                int start = all.IndexOf("来自：") + 3;
                address = all.Substring(start, all.IndexOf(" ", start) - start);
                city = address.Substring(0, address.IndexOf("省") + 1);
                // Without 省, IndexOf gives -1 and Substring(0, 0) gives nothing, so 区 and then 市
                // are tried.
                if (string.IsNullOrEmpty(city))
                {
                    // Here address is not shortened, so for "B市" both city and address end up as
                    // "B市".
                    city = address.Substring(0, address.IndexOf("区") + 1);
                    if (string.IsNullOrEmpty(city))
                        city = address.Substring(0, address.IndexOf("市") + 1);
                }
                else
                {
                    address = address.Substring(city.Length);
                }
                cust.ipAddress = ip;
                cust.driverName = "G91Driver";
                cust.systemVersion = GetSystem().ToString();
                cust.macAddress = getLocalMac();
            }
            catch (Exception)
            { }
            try
            {
                // Each code comes from the enum member named exactly as the place text. If the
                // province fails, the city is not tried and both codes stay null.
                cust.provinceCode = ((int)(ProvinceCode)Enum.Parse(typeof(ProvinceCode), city)).ToString();
                cust.cityCode = ((int)(CityCode)Enum.Parse(typeof(CityCode), address)).ToString();
            }
            catch (Exception)
            { }
            if (!CheckUrlIsExists(postUrl))
            {
                return;
            }
            OpenReadWithHttp(postUrl, BuildXml(cust), "utf-8");
        }

        /// <summary>
        /// 本地驱动信息：URL、DriverName、DriverVersion、IsHit，最后是整个本地文件的 XML；文件不存在时为空表
        /// </summary>
        public List<string> LoadNowDriverInfro()
        {
            // CheckNewSoftVersion reads entries 0, 2 and 4, so call it only after this has
            // returned five entries.
            driverInfroList = new List<string>();
            string path = Path.Combine(folder, "UpdateInfro.xml");
            if (!File.Exists(path))
            {
                return driverInfroList;
            }
            XmlDocument xmlDoc = new XmlDocument();
            xmlDoc.Load(path);
            driverInfroList.Add(xmlDoc.SelectSingleNode("//HttpURLAddress").Attributes["URL"].Value);
            XmlNode Detail = xmlDoc.SelectSingleNode("//DriverLocalInfro");
            driverInfroList.Add(Detail.Attributes["DriverName"].Value);
            driverInfroList.Add(Detail.Attributes["DriverVersion"].Value);
            driverInfroList.Add(Detail.Attributes["IsHit"].Value);
            // The whole local file, not only the fields read above, becomes the POST body.
            driverInfroList.Add(xmlDoc.InnerXml);
            return driverInfroList;
        }

        /// <summary>
        /// 把本地文件发给更新服务器，记下服务器的版本列表；返回服务器的驱动，checkVar 表示它比本地版本新。
        /// 先要调用 LoadNowDriverInfro；服务器无应答时返回 null。
        /// </summary>
        public DriverEntity CheckNewSoftVersion()
        {
            if (!CheckUrlIsExists(driverInfroList[0]))
            {
                return null;
            }
            string retStr = OpenReadWithHttp(driverInfroList[0], driverInfroList[4], "utf-8");
            if (string.IsNullOrEmpty(retStr))
                return null;
            XmlDocument xmldoc = new XmlDocument();
            // With no resolver, DTDs or external entities named in the reply are not fetched.
            xmldoc.XmlResolver = null;
            xmldoc.LoadXml(retStr);
            XmlNamespaceManager ns = new XmlNamespaceManager(xmldoc.NameTable);
            // The reply's elements are in this data-contract namespace. XPath without the prefix
            // would match none of them.
            ns.AddNamespace("v", "http://schemas.datacontract.org/2004/07/CommonEntity");
            DriverEntity ServerDriver = new DriverEntity();
            // Only the first element of each name is read. A missing element or a non-numeric id
            // throws, and this method has no catch.
            ServerDriver.driver_id = int.Parse(xmldoc.SelectSingleNode("//v:driver_id", ns).InnerText);
            ServerDriver.driver_name = xmldoc.SelectSingleNode("//v:driver_name", ns).InnerText;
            ServerDriver.driver_version = xmldoc.SelectSingleNode("//v:driver_version", ns).InnerText;
            ServerDriver.down_Url = xmldoc.SelectSingleNode("//v:down_Url", ns).InnerText;
            ServerDriver.creat_Time = xmldoc.SelectSingleNode("//v:creat_Time", ns).InnerText;
            ServerDriver.driver_Memo = xmldoc.SelectSingleNode("//v:driver_Memo", ns).InnerText;

            // 服务器的列表去掉命名空间后替换本地文件的 ArrayOfDriverEntity
            string path = Path.Combine(folder, "UpdateInfro.xml");
            XmlDocument localxml = new XmlDocument();
            localxml.Load(path);
            XmlNode detail = localxml.SelectSingleNode("//ArrayOfDriverEntity");
            // RemoveAll also drops the attributes of ArrayOfDriverEntity, not only its children.
            detail.RemoveAll();
            foreach (XmlElement node in xmldoc.DocumentElement.ChildNodes.OfType<XmlElement>())
            {
                // Only two levels are copied: each child element and the inner text of its fields.
                // Attributes are dropped and deeper structure becomes text.
                XmlElement entity = localxml.CreateElement(node.LocalName);
                foreach (XmlElement field in node.ChildNodes.OfType<XmlElement>())
                    entity.AppendChild(localxml.CreateElement(field.LocalName)).InnerText = field.InnerText;
                detail.AppendChild(entity);
            }
            // The file is saved before the version check, so a version string that Version cannot
            // parse still leaves the file rewritten.
            localxml.Save(path);

            // Version 逐段比较，“1.10” 比 “1.9” 新
            ServerDriver.checkVar = new Version(ServerDriver.driver_version).CompareTo(new Version(driverInfroList[2])) > 0;
            return ServerDriver;
        }

        /// <summary>
        /// HEAD 请求：200 或 404 以外的错误答复为存在，404 与无答复为不存在
        /// </summary>
        public bool CheckUrlIsExists(string url)
        {
            Uri uri;
            if (!Uri.TryCreate(url, UriKind.Absolute, out uri))
                return false;
            HttpWebRequest req = (HttpWebRequest)WebRequest.Create(uri);
            req.Method = "HEAD";
            // On a timeout, WebException carries no response, so the URL counts as absent.
            req.Timeout = 5000;
            try
            {
                using (HttpWebResponse res = (HttpWebResponse)req.GetResponse())
                    return res.StatusCode == HttpStatusCode.OK;
            }
            catch (WebException ex)
            {
                HttpWebResponse res = ex.Response as HttpWebResponse;
                // A server that refuses HEAD with 405 or fails with 500 still counts as present,
                // so the POST is still tried.
                return res != null && res.StatusCode != HttpStatusCode.NotFound;
            }
        }

        /// <summary>
        /// POST 数据（UTF-8），按 strEncoding 读回答复；失败时为空
        /// </summary>
        public string OpenReadWithHttp(string URL, string strPostdata, string strEncoding)
        {
            try
            {
                HttpWebRequest Http = (HttpWebRequest)WebRequest.Create(URL);
                Http.Timeout = 30000;
                Http.Method = "POST";
                Http.ContentType = "application/x-www-form-urlencoded";
                // ContentLength is the UTF-8 byte count, not the character count: "省" is three
                // bytes.
                byte[] PostData = Encoding.UTF8.GetBytes(strPostdata);
                Http.ContentLength = PostData.Length;
                using (Stream requestStream = Http.GetRequestStream())
                    requestStream.Write(PostData, 0, PostData.Length);
                using (StreamReader sr = new StreamReader(Http.GetResponse().GetResponseStream(), Encoding.GetEncoding(strEncoding)))
                    return sr.ReadToEnd();
            }
            catch
            {
                // Timeouts, error status codes and an unknown encoding name all end here as "",
                // which callers treat as no answer.
                return "";
            }
        }

        /// <summary>
        /// 按 CustomEntity 的属性生成上报 XML，值中的 XML 特殊字符转义
        /// </summary>
        public string BuildXml(CustomEntity entity)
        {
            StringBuilder sb = new StringBuilder();
            sb.Append("<?xml version=\"1.0\" encoding=\"utf-8\" ?>\r\n");
            sb.Append("<Root>\r\n");
            foreach (PropertyInfo pi in typeof(CustomEntity).GetProperties())
            {
                // A null property becomes an empty element, so every property always appears.
                string value = Convert.ToString(pi.GetValue(entity, null));
                sb.Append("<" + pi.Name + ">");
                // & is replaced first so the entities added by the later replacements are not
                // escaped again: "<" becomes "&lt;", not "&amp;lt;".
                sb.Append(value.Replace("&", "&amp;").Replace(">", "&gt;").Replace("<", "&lt;").Replace("\"", "&quot;").Replace("'", "&apos;"));
                sb.Append("</" + pi.Name + ">\r\n");
            }
            sb.Append("</Root>\r\n");
            return sb.ToString();
        }

        /// <summary>
        /// 6.2 及以上为 3（win8），6.1 为 1（win7），其余为 0（xp）
        /// </summary>
        public int GetSystem()
        {
            Version v = Environment.OSVersion.Version;
            // 6.2 and 6.3 give 3, 6.1 gives 1, 6.0 and 5.1 give 0.
            if (v.Major >= 6 && v.Minor > 1)
                return 3;
            if (v.Major >= 6 && v.Minor == 1)
                return 1;
            return 0;
        }

        /// <summary>
        /// 第一块已连接的网卡的 MAC 地址，没有时为 null
        /// </summary>
        public string getLocalMac()
        {
            // Takes the first match in enumeration order. ToString gives bare hex digits with no
            // separators.
            NetworkInterface nic = NetworkInterface.GetAllNetworkInterfaces().FirstOrDefault(n =>
                n.OperationalStatus == OperationalStatus.Up && n.NetworkInterfaceType != NetworkInterfaceType.Loopback);
            return nic == null ? null : nic.GetPhysicalAddress().ToString();
        }
    }
}
