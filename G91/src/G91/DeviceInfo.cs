/*
 * Static state shared by all forms: one HID finder created when the class loads, and paths that
 * stay empty until set. MainForm.ShowConfig leaves its label unchanged while the database path is
 * still empty.
 */
using MG400BLL;

namespace Common
{
    /// <summary>
    /// 全程序共用的设备通讯对象和文件位置（由 Main.InitFile 设定）
    /// </summary>
    public static class DeviceInfo
    {
        public static FindHIDBLL _findHidBll = new FindHIDBLL();
        public static string m_sXmlFolderDir = string.Empty;
        public static string m_sLanFolderDir = string.Empty;
        public static string m_sDataBaseFileDir = string.Empty;
        public static string m_sUpdataFolderDir = string.Empty;
        public static string m_sDefaultConfigFileDir = string.Empty;
        public static string m_sCurConfigFile = string.Empty;
    }
}
