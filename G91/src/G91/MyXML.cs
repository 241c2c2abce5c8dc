/*
 * Reads and writes the driver's XML files for a mouse and runs a few HTTP exchanges with an update
 * and news server. The XML files are a configuration index rooted at MyDataBase, per-profile mouse
 * files rooted at MouseDataFile that hold key relations, macros and settings, keyboard index
 * lists, single-macro files, and language files. Each XML method loads its file fresh, changes an
 * XmlDocument and saves it back, so the only state kept between calls is in the public lists
 * (liConfigName, liConfigApp, list, driverInfroList and the static liCurrentLan) and the static
 * font fields, which later calls clear, refill or append to. A file has to exist in the expected
 * shape before the readers run; CreateDataBaseXML, CreateConfigXML, IsPath or SaveAllMouseData
 * produce those shapes. Network methods probe a URL with CheckUrlIsExists, post with
 * OpenReadWithHttp, and use IsHighSystemVersion to choose between the per-user AppData folder and
 * the install folder.
 */
using System;
using System.Collections;
using System.Xml;
using System.IO;
using System.Collections.Generic;
using System.Management;
using System.Windows.Forms;
using Common;
using Common.Entity;
using Microsoft.Win32;
using System.Runtime.InteropServices;
using System.Net;
using System.Text;
using System.Threading;
using System.Drawing;
using System.Net.NetworkInformation;
using AutoUpdateServer;
namespace G91
{
    public class MyXML
    {        
        ///<summary>
        ///验证电脑是否联网
        ///</summary>
         [DllImport("wininet.dll")]
        private extern static bool InternetGetConnectedState(int Description, int ReservedValue);
        /// <summary>
        /// 检查用户的操作系统版本-判断用户是否为win7以上系统
        /// </summary>
        /// <returns></returns>
        public bool StIsHighSystemVersion()
        {
            // Only the major version is compared, so 6.1 gives true and 5.1 gives false; the minor
            // version never affects the result.
            OperatingSystem os = Environment.OSVersion;
            if(os.Version.Major >= 6)
                return true;
            return false;
        }
        
        //Edit Info
        public void EditMenu(string DataBaseFileDir, string DataBaseDetail,bool iseditcurrent)
        {
           // The document is saved even when iseditcurrent is false or MyDataBase is missing, so
           // the loaded content is always written back to the same path.
           XmlDocument myxml = new XmlDocument();
           myxml.Load(DataBaseFileDir);
           if (iseditcurrent)
           {
               XmlNode nodeRecord = myxml.SelectSingleNode("//MyDataBase");
               if (nodeRecord != null)
               {
                   // The same value goes into CurrentConfigFile and into the first ConfigFile
                   // entry's ConfigFileName. If either child is missing, SelectSingleNode returns
                   // null and the assignment throws before Save, which leaves the file unchanged.
                   nodeRecord.SelectSingleNode("CurrentConfigFile").InnerText = DataBaseDetail;
                       XmlNode nodeFile = nodeRecord.SelectSingleNode("ConfigFile");
                       nodeFile.SelectSingleNode("ConfigFileName").InnerText = DataBaseDetail;
               }           
           }
           myxml.Save(DataBaseFileDir);
        }

        public void UpdateConfigName(string Path, string name)
        {
            try
            {       
                // The path "//ConfigName" picks the first ConfigName anywhere in the document. A
                // missing file, malformed XML or a missing element is swallowed by the empty
                // catch, so the caller gets no signal and the file is not rewritten.
                XmlDocument xmlDoc = new XmlDocument();
                xmlDoc.Load(Path);
                xmlDoc.SelectSingleNode("//ConfigName").InnerText = name;
                xmlDoc.Save(Path);
            }
            catch (System.Exception ex)
            {

            }
          
        }

        /// <summary>
        /// 检查用户的操作系统版本-判断用户是否为win7以上系统
        /// </summary>
        /// <returns></returns>
        public bool IsHighSystemVersion()
        {
            // This check is identical to StIsHighSystemVersion. The update and news methods call
            // it to choose between the AppData\G91Driver folder (true) and the install folder's
            // DataFile folder (false).
            OperatingSystem os = Environment.OSVersion;
            if (os.Version.Major >= 6)
                return true;
            return false;
        }

        //Create XML File
        public bool isExistXMLFile(string FileDir)
        {
            // File.Exists returns false rather than throwing for a null, empty or invalid path,
            // and also when the path names a directory.
            if (File.Exists(FileDir))
            {
                return true;
            }
            else
            {              
                return false;
            }
        }

        /// <summary>
        /// Returns true only when isFile is true, and in that case it does nothing. Otherwise it
        /// creates the index file if it is missing and returns false, whether the file was just
        /// created or already existed.
        /// </summary>
        public bool CreateDataBaseXML(string DataBaseFileDir, string defaultconfigname, bool isFile)
        {           
            XmlDocument CreateData = new XmlDocument();
            if (!isFile)
            {
                if (!File.Exists(DataBaseFileDir))
                {
                    // File.Create leaves a handle open, so the handle is closed before Save opens
                    // the same path. Without the Close, Save would fail because the file is still
                    // in use.
                    File.Create(DataBaseFileDir).Close();
                    //创建XmlNode对象
                    CreateData.AppendChild(CreateData.CreateXmlDeclaration("1.0", "utf-8", ""));
                    // The resulting shape is MyDataBase holding CurrentConfigFile and one
                    // ConfigFile with ConfigFileName and ConfigAppName. Both names start as
                    // defaultconfigname, and the app name starts as the fixed label below.
                    // ReadDataBase and EditMenu expect exactly this layout.
                    XmlNode rootNode = CreateData.CreateNode(System.Xml.XmlNodeType.Element, "MyDataBase", "");
                    XmlElement CurrentConfigFile = CreateData.CreateElement("CurrentConfigFile");
                    XmlNode configFileNode = CreateData.CreateNode(System.Xml.XmlNodeType.Element, "ConfigFile", "");
                    XmlElement ConfigFileName = CreateData.CreateElement("ConfigFileName");
                    XmlElement ConfigAppName = CreateData.CreateElement("ConfigAppName");
                    CurrentConfigFile.InnerText = defaultconfigname;
                    ConfigFileName.InnerText = defaultconfigname;
                    ConfigAppName.InnerText = "默认";
                    configFileNode.AppendChild(ConfigFileName);
                    configFileNode.AppendChild(ConfigAppName);
                    rootNode.AppendChild(CurrentConfigFile);
                    rootNode.AppendChild(configFileNode);
                    CreateData.AppendChild(rootNode);
                    CreateData.Save(DataBaseFileDir);                    
                }
                // The false result does not tell the caller whether a file was created.
                return false;
            }
            else
            {
                return true;
            }
        }

        public bool CreateConfigXML(string ConfigFileDir)
        {           
            XmlDocument CreateData = new XmlDocument();
            // Returns false when it has just created the empty profile file and true when a file
            // was already there. An existing file is left untouched even if its shape differs.
            if (!isExistXMLFile(ConfigFileDir))
            {
                File.Create(ConfigFileDir).Close();
                //创建XmlNode对象
                CreateData.AppendChild(CreateData.CreateXmlDeclaration("1.0", "utf-8", ""));
                // The six empty children are created in the same order and with the same names
                // that WriteConfigDetail fills and AppConfig reads. Those methods need every one
                // of them to be present.
                XmlNode rootNode = CreateData.CreateNode(System.Xml.XmlNodeType.Element, "MouseDataFile", "");               
                //添加DeciveType
                XmlElement deciveTypeNode = CreateData.CreateElement("DeciveType");               
                //添加Keydata
                XmlElement RelationData = CreateData.CreateElement("RelationData");               
                XmlElement MacroNo = CreateData.CreateElement("MacroNo");             
                //添加DPI值
                XmlElement DPIData = CreateData.CreateElement("DPIData");             
                XmlElement DPILV = CreateData.CreateElement("DPILV");
                XmlElement RP = CreateData.CreateElement("RP");               
                deciveTypeNode.InnerText = "";
                RelationData.InnerText = "";
                MacroNo.InnerText = "";
                DPIData.InnerText = "";
                DPILV.InnerText = "";
                RP.InnerText = "";
                rootNode.AppendChild(deciveTypeNode);
                rootNode.AppendChild(RelationData);
                rootNode.AppendChild(MacroNo);
                rootNode.AppendChild(DPIData);
                rootNode.AppendChild(DPILV);
                rootNode.AppendChild(RP);               
                //保存数据
                CreateData.AppendChild(rootNode);
                CreateData.Save(ConfigFileDir);
                return false;
            }
            else
            {
                return true;
            }
        }

        //Read From DataBase
        public string ReadDataBaseName(string DataBaseFileDir)
        {
            // If MyDataBase is missing, the empty string is returned. If it is present, the
            // CurrentConfigFile text is read first and is then replaced by each ConfigFileName in
            // turn. The result is therefore the last ConfigFile entry's name, or CurrentConfigFile
            // when there are no entries.
            string CurrentDataBase = string.Empty;
            XmlDocument myxml = new XmlDocument();
            myxml.Load(DataBaseFileDir);
            XmlNode nodeRecord = myxml.SelectSingleNode("//MyDataBase");
            XmlNodeList nodefile = myxml.SelectNodes("//ConfigFile");
            #region Read
            if (nodeRecord != null)
            {
                // A missing CurrentConfigFile child makes SelectSingleNode return null, and the
                // call throws here.
                CurrentDataBase = nodeRecord.SelectSingleNode("CurrentConfigFile").InnerText;
                foreach (XmlNode subNode in nodefile)
                {
                    CurrentDataBase = subNode.SelectSingleNode("ConfigFileName").InnerText;
                }
            }
            #endregion
            return CurrentDataBase;
        }

        public string ReadDataBase(string DataBaseFileDir)
        {          
            string CurrentDataBase = string.Empty;
            // Both shared lists are emptied first, so after the call they hold only this file's
            // entries. AppConfig uses liConfigApp as well, so whichever method ran last decides
            // its contents.
            liConfigName.Clear();
            liConfigApp.Clear();
            XmlDocument myxml = new XmlDocument();
            myxml.Load(DataBaseFileDir);
            XmlNode nodeRecord = myxml.SelectSingleNode("//MyDataBase");
            XmlNodeList nodefile = myxml.SelectNodes("//ConfigFile");
            #region Read
            if (nodeRecord != null)
            {
                CurrentDataBase = nodeRecord.SelectSingleNode("CurrentConfigFile").InnerText;
                foreach (XmlNode subNode in nodefile)
                {
                    // The two lists are filled in parallel, and index i in each refers to the same
                    // ConfigFile element. If a ConfigAppName is missing, the call throws after the
                    // name has already been added, which leaves the lists one item apart.
                    liConfigName.Add(subNode.SelectSingleNode("ConfigFileName").InnerText);
                    liConfigApp.Add(subNode.SelectSingleNode("ConfigAppName").InnerText);                
                }
            }
            #endregion
            // Nothing has been changed at this point, so the save writes the loaded document back
            // unchanged in content.
            myxml.Save(DataBaseFileDir);
            return CurrentDataBase;
        }

        //write to a file
        public void WriteConfigDetail(string ConfigFileDir, string[] ConfigDetail, bool isFile)
        {            
            XmlDocument XmlDoc = new XmlDocument();
            XmlDoc.Load(ConfigFileDir);           
            // The unprefixed name without "//" is matched only against the document's root
            // element, so the root has to be MouseDataFile. Any other root makes the method return
            // without writing.
            XmlNode node = XmlDoc.SelectSingleNode("MouseDataFile");
            if (node == null)
                return;           
            // ConfigDetail must hold at least five items, in the order relation data, macro
            // number, DPI data, DPI level, RP. Fewer items throw IndexOutOfRangeException partway
            // through, before Save runs.
            node.SelectSingleNode("DeciveType").InnerText = "Mouse";
            node.SelectSingleNode("RelationData").InnerText = ConfigDetail[0];
            node.SelectSingleNode("MacroNo").InnerText = ConfigDetail[1];
            node.SelectSingleNode("DPIData").InnerText = ConfigDetail[2];
            node.SelectSingleNode("DPILV").InnerText = ConfigDetail[3];
            node.SelectSingleNode("RP").InnerText = ConfigDetail[4];
            XmlDoc.Save(ConfigFileDir);
        }

        public void StIsPath(string XMLFilePath)
        {
            // Creates a MyDataBase file with an empty KeyBoardIndex only when no file exists. An
            // existing file is never checked or repaired.
            if (!File.Exists(XMLFilePath))
            {
                File.Create(XMLFilePath).Close();
                XmlDocument CreateMenu = new XmlDocument();
                CreateMenu.AppendChild(CreateMenu.CreateXmlDeclaration("1.0", "utf-8", ""));
                XmlNode rootNode = CreateMenu.CreateNode(System.Xml.XmlNodeType.Element, "MyDataBase", "");
                XmlElement MyKey = CreateMenu.CreateElement("KeyBoardIndex");
                rootNode.AppendChild(MyKey);
                CreateMenu.AppendChild(rootNode);
                CreateMenu.Save(XMLFilePath);
            }
        }

        public void IsPath(string XMLFilePath)
        {
            // This has the same behaviour as StIsPath. WriteKeyBoardIndex and ReadKeyBoardIndex
            // rely on the KeyBoardIndex element that it creates.
            if (!File.Exists(XMLFilePath))
            {
                File.Create(XMLFilePath).Close();
                XmlDocument CreateMenu = new XmlDocument();
                CreateMenu.AppendChild(CreateMenu.CreateXmlDeclaration("1.0", "utf-8", ""));
                XmlNode rootNode = CreateMenu.CreateNode(System.Xml.XmlNodeType.Element, "MyDataBase", "");
                XmlElement MyKey = CreateMenu.CreateElement("KeyBoardIndex");
                rootNode.AppendChild(MyKey);
                CreateMenu.AppendChild(rootNode);
                CreateMenu.Save(XMLFilePath);
            }
        }

        public void WriteKeyBoardIndex(int Index,string XMLFilePath)
        {
                XmlDocument CreateMenu = new XmlDocument();
                //add xmldata                    
                CreateMenu.Load(XMLFilePath);
                // Each call appends a new Index child and never replaces an old one, so duplicates
                // build up. Writing 3 and then 5 gives <Index>3</Index><Index>5</Index>. Without a
                // KeyBoardIndex element, nodeRecord is null and AppendChild throws.
                XmlNode nodeRecord = CreateMenu.SelectSingleNode("//KeyBoardIndex");
                #region write
                XmlElement MyKey= CreateMenu.CreateElement("Index");
                MyKey.InnerText=Index.ToString();                   
                nodeRecord.AppendChild(MyKey);
                #endregion
                //Save Info
                CreateMenu.Save(XMLFilePath); 
        }

        public ArrayList ReadKeyBoardIndex(string XMLFilePath)
        {            
            XmlDocument CreateMenu = new XmlDocument();
            CreateMenu.Load(XMLFilePath);
            ArrayList KeyBoardIndex = new ArrayList();
            XmlNode nodeRecord = CreateMenu.SelectSingleNode("//KeyBoardIndex");
            // The values come back as strings in document order, so after the two writes above the
            // list is ["3", "5"]. Any text or comment child is added as well, and a missing
            // KeyBoardIndex element throws.
            foreach (XmlNode subNode in nodeRecord.ChildNodes)
            {
                 KeyBoardIndex.Add(subNode.InnerText);
            }
            return KeyBoardIndex;
        }

        #region Language

        public bool CopyLan(string LoadPath, string SourcePath)
        {
            try
            {
                // The third argument allows the copy to overwrite an existing target. Every
                // failure, such as a missing source or a locked target, is turned into false.
                File.Copy(LoadPath, SourcePath, true);
                return true;
            }
            catch (System.Exception ex)
            {
                return false;
            }
        }

        public List<string> GetLanguageList()
        {
            #region Language
            // liCurrentLan is static, so clearing it here also changes the list for every other
            // MyXML instance and for any caller still holding the returned reference.
            liCurrentLan.Clear();
            string CurrentLanFile = string.Empty;
            string LanguageFile = string.Empty;
            CurrentLan = GetLanguage();
            LanguageFile = CurrentLan + ".xml";
            // This branch is reached only when the registry LANGUAGE value is an empty string,
            // because GetLanguage returns its own default when the key or the value is missing.
            if (CurrentLan == "")//无语言情况，默认chinese
            {
                CurrentLan = DefaultLanName;
                LanguageFile = CurrentLan + ".xml";
            }
            // Only the two named languages set the static font fields. Any other language keeps
            // whatever size and font were set before, starting with 9 and an empty name.
            switch (CurrentLan)
            {
                case "Chinese":
                    fontsize = 10f;
                    fontname = "微软雅黑";
                    break;
                case "English":
                    fontsize = 9f;
                    fontname = "Meiryo UI";
                    break;
            }
            // A non-empty folder in DeviceInfo takes priority over the install folder. For the
            // language "English", the loaded file is English.xml in that folder.
            if(Common.DeviceInfo.m_sLanFolderDir.Length > 0)
                CurrentLanFile = Common.DeviceInfo.m_sLanFolderDir + "\\" +LanguageFile;
            else
                CurrentLanFile = LanFolderDir + "\\" + LanguageFile;
            XmlDocument myxml = new XmlDocument();
            myxml.Load(CurrentLanFile);
            // The language name is also used as an XPath element name, so the file must contain an
            // element with that exact name. Otherwise nodelan is null and the loop throws. Every
            // child's text is collected in order.
            XmlNode nodelan = myxml.SelectSingleNode("//"+CurrentLan);
            foreach (XmlNode subNode in nodelan.ChildNodes)
            {
                liCurrentLan.Add(subNode.InnerText);
            }
            #endregion
            return liCurrentLan;

        }

       public string GetLanguage()
        {
            try
            {
                RegistryKey myKey = null;
                string strPath = null;
                // The machine-wide key is tried first and the per-user key second, and both are
                // opened for writing. A missing key, or a key without a LANGUAGE value, gives the
                // default language name.
                myKey = Registry.LocalMachine.OpenSubKey(@"Software\G91\G91 Driver\Settings", true);
                if (myKey == null)
                    myKey = Registry.CurrentUser.OpenSubKey(@"Software\G91\G91 Driver\Settings", true);             
                if (myKey == null)
                {
                    return "Chinese";
                }
                else
                {
                    if (myKey.GetValue("LANGUAGE") != null)//改变了
                    {
                        strPath = myKey.GetValue("LANGUAGE").ToString();
                        myKey.Close();   
                        return strPath;
                    }
                    else
                    {
                        myKey.Close();                  
                        return "Chinese";
                    }
                }
            }
            catch (System.Exception ex)
            {
                // This path runs when opening or reading throws, for example when write access to
                // the machine key is refused. It retries only the per-user key with the same
                // defaults. An exception thrown here is not caught.
                RegistryKey myKey = Registry.CurrentUser.OpenSubKey(@"Software\G91\G91 Driver\Settings", true);
                if (myKey == null)
                {
                    return "Chinese";
                }
                if (myKey.GetValue("LANGUAGE") != null)//改变了
                {
                    string strPath = myKey.GetValue("LANGUAGE").ToString();
                    myKey.Close();
                    
                   
                    return strPath;
                }
                else
                {
                    myKey.Close();
                   
                    
                    return "Chinese";
                }
            }


        }

        #endregion

        #region updae
        /// <summary>
        /// LoadNowDriverInfro appends to this list in a fixed order: index 0 is the server URL, 1
        /// the driver name, 2 the local version and 3 the prompt flag.
        /// </summary>
        public List<string> driverInfroList = new List<string>();
        public void CopyFolder(string sPath, string dPath)
        {
            // 从源目录创建目标目录， 
            if (!Directory.Exists(dPath))
            {
                // Missing parent folders are created too, so a deep target path works.
                Directory.CreateDirectory(dPath);
            }

            // 获得源文件下所有文件          
            DirectoryInfo folder = new DirectoryInfo(sPath);
            FileInfo[] files = folder.GetFiles();

            //复制文件
            foreach (FileInfo file in files)
            {
                // Existing files in the target are overwritten. A source file a.txt ends up as
                // dPath plus a separator plus a.txt.
                file.CopyTo(dPath + System.IO.Path.DirectorySeparatorChar + file.Name,true);
            }

            //处理目录             
            DirectoryInfo[] folders = folder.GetDirectories();
            foreach (DirectoryInfo subdir in folders)
            {
                // The recursion mirrors the tree level by level, so sPath\x\y.txt is copied to
                // dPath\x\y.txt. Only a failing file or folder operation stops it, by throwing.
                this.CopyFolder(subdir.FullName, dPath + System.IO.Path.DirectorySeparatorChar + subdir.Name);
            }
        } 
        #endregion

        public void WriteMacroXML(string Path, string macroData, string macroName, string macroID, string macroType)
        {
            // The file is rebuilt from scratch with Macro as its root and no XML declaration, and
            // it replaces any existing content. ReadMacroXML reads this exact shape back.
            XmlDocument xmlDoc = new XmlDocument();
            XmlElement NodeMacro = xmlDoc.CreateElement("Macro");
            XmlElement MacroName = xmlDoc.CreateElement("MacroName");
            XmlElement MacroData = xmlDoc.CreateElement("MacroData");
            XmlElement MacroID = xmlDoc.CreateElement("MacroID");
            XmlElement MacroType = xmlDoc.CreateElement("MacroType");
            MacroName.InnerText = macroName;
            MacroData.InnerText = macroData;
            MacroID.InnerText = macroID;
            MacroType.InnerText = macroType;
            NodeMacro.AppendChild(MacroName);
            NodeMacro.AppendChild(MacroData);
            NodeMacro.AppendChild(MacroID);
            NodeMacro.AppendChild(MacroType);
            xmlDoc.AppendChild(NodeMacro);
            xmlDoc.Save(Path);
        }

        /// <summary>
        /// Each install-folder path is paired with a per-user AppData path. Application.StartupPath
        /// and the AppData folder are read when the instance is constructed.
        /// </summary>
        public string DataBaseFileDir = Application.StartupPath + "\\DataFile\\XMLFile\\DataBase.xml";
        public string UserDataBaseFileDir = System.Environment.GetFolderPath(System.Environment.SpecialFolder.ApplicationData) + "\\G91Driver\\XMLFile\\DataBase.xml";
             
        /// <summary>
        /// SendAppConfigMacro clears and refills this list with one MacroSend for each Macro
        /// element in a profile file.
        /// </summary>
        public List<MacroSend> list = new List<MacroSend>();
        public List<string> liConfigName = new List<string>();
        public List<string> liConfigApp = new List<string>();

        public string XMLFolderDir = Application.StartupPath + "\\DataFile\\XMLFile";
        public string UserXMLFolderDir = System.Environment.GetFolderPath(System.Environment.SpecialFolder.ApplicationData) + "\\G91Driver\\XMLFile";
        public string LanFolderDir = Application.StartupPath + "\\DataFile\\LanguageFile";
        public string UserLanFolderDir = System.Environment.GetFolderPath(System.Environment.SpecialFolder.ApplicationData) + "\\G91Driver\\LanguageFile";
        public string UpdateFolderDir = Application.StartupPath + "\\DataFile\\UpdateFile";
        public string UserUpdateFolderDir = System.Environment.GetFolderPath(System.Environment.SpecialFolder.ApplicationData) + "\\G91Driver\\UpdateFile";
        /// <summary>
        /// liCurrentLan is static and is shared by all instances. GetLanguageList refills it on
        /// each call.
        /// </summary>
        public static List<string> liCurrentLan = new List<string>();
        public string CurrentLan = string.Empty;
        public string DefaultLanName = "Chinese";
        public List<string> XmlLanList = new List<string>();
        /// <summary>
        /// The font fields are static and are set by GetLanguageList from the current language, so
        /// every instance sees the last values it set.
        /// </summary>
        public static float fontsize = 9f;
        public static string fontname = string.Empty;
        public DriverEntity ServerDriver = new DriverEntity();

      

        private void StartAutoUpdateHit()
        {
            try
            {
                // An empty result means the local update file is missing, and in that case no
                // check is made. Any exception from loading, the network or parsing is swallowed.
                string _driverInfro = LoadNowDriverInfro();
                if (!string.IsNullOrEmpty(_driverInfro))
                {
                    // The prompt appears only when the local IsHit attribute is "1" and the server
                    // reports a newer version.
                    if (driverInfroList[3] == "1")
                    {
                        if (CheckNewSoftVersion(_driverInfro))
                        {
                            MessageBox.Show("升级");
                        }
                    }
                }
            }
            catch (System.Exception ex)
            {
            }
        }

        public bool CheckNewSoftVersion(string _driverInfro)
        {
            // The HEAD probe comes first, so a URL that cannot be reached gives false without
            // sending the POST.
            if (!CheckUrlIsExists(driverInfroList[0]))
            {
                return false;
            }
            // The whole local update file, as returned by LoadNowDriverInfro, is posted as the
            // request body. An empty reply, which also covers every failure inside
            // OpenReadWithHttp, gives false.
            string retStr = OpenReadWithHttp(driverInfroList[0], _driverInfro, "utf-8");
            if (string.IsNullOrEmpty(retStr))
                return false;

            XmlDocument xmldoc = new XmlDocument();
            // Setting XmlResolver to null stops LoadXml from fetching external DTDs or entities
            // that the server reply refers to.
            xmldoc.XmlResolver = null;
            xmldoc.LoadXml(retStr);
            // The data-contract namespace is bound to the prefix v, because the server's elements
            // are in that default namespace and an unprefixed XPath name would not match them.
            XmlNamespaceManager ns = new XmlNamespaceManager(new XmlDocument().NameTable);
            ns.AddNamespace("v", "http://schemas.datacontract.org/2004/07/CommonEntity");

            ServerDriver = new DriverEntity();
            // Each field must be present in the reply, or SelectSingleNode returns null and the
            // call throws. driver_id must also parse as an int.
            ServerDriver.driver_id = int.Parse( xmldoc.SelectSingleNode("//v:driver_id", ns).InnerText);
            ServerDriver.driver_name = xmldoc.SelectSingleNode("//v:driver_name", ns).InnerText;
            ServerDriver.driver_version = xmldoc.SelectSingleNode("//v:driver_version", ns).InnerText;
            ServerDriver.down_Url = xmldoc.SelectSingleNode("//v:down_Url", ns).InnerText;
            ServerDriver.creat_Time = xmldoc.SelectSingleNode("//v:creat_Time", ns).InnerText;
            ServerDriver.driver_Memo = xmldoc.SelectSingleNode("//v:driver_Memo", ns).InnerText;

            // The namespace declarations are stripped by removing xmlns:i and renaming xmlns so
            // that it can be removed. After the reload, the elements are in no namespace, so the
            // unprefixed //ArrayOfDriverEntity below matches them and the imported nodes carry no
            // namespace into the local file.
            xmldoc.DocumentElement.RemoveAttribute("xmlns:i");
            string xmlnew = xmldoc.InnerXml.Replace("xmlns", "xmlns1");
            xmldoc.LoadXml(xmlnew);
            xmldoc.DocumentElement.RemoveAttribute("xmlns1");

            XmlDocument localxml = new XmlDocument();
            string path;
            // This choice matches the path in LoadNowDriverInfro, so the same file that was posted
            // is the one updated here.
            if (IsHighSystemVersion())
            {
                path = Environment.GetFolderPath(System.Environment.SpecialFolder.ApplicationData) +
                      "\\G91Driver\\UpdateFile\\UpdateInfro.xml";
            }
            else
                path = AppDomain.CurrentDomain.BaseDirectory + "DataFile\\UpdateFile\\UpdateInfro.xml";
            localxml.Load(path);
            XmlNode detail = localxml.SelectSingleNode("//ArrayOfDriverEntity");
            // RemoveAll clears the local ArrayOfDriverEntity element's children and attributes.
            // The server's entries are then imported with a deep copy and appended, so the local
            // list mirrors the server reply.
            detail.RemoveAll();
            foreach (XmlNode node in xmldoc.SelectSingleNode("//ArrayOfDriverEntity",ns))
            {
                XmlNode newnode = localxml.ImportNode(node, true);
                detail.AppendChild(newnode);
            }
            localxml.Save(path);

            // The comparison is by version parts. Server "1.2.0" against local "1.1.5" gives
            // CompareTo > 0 and true, and equal versions give false. A version string with fewer
            // than two parts makes the Version constructor throw.
            Version serverVersion = new Version(ServerDriver.driver_version);
            if (serverVersion.CompareTo(new Version(driverInfroList[2])) > 0)
            {
                return true;
            }
            else
            {
                return false;
            }
        }

        public string LoadNowDriverInfro()
        {
            XmlDocument xmlDoc = new XmlDocument();
            string path;
            if (IsHighSystemVersion())
            {
                path = Environment.GetFolderPath(System.Environment.SpecialFolder.ApplicationData) +
                      "\\G91Driver\\UpdateFile\\UpdateInfro.xml";
            }
            else
                path = AppDomain.CurrentDomain.BaseDirectory + "DataFile\\UpdateFile\\UpdateInfro.xml";
            // A missing file returns the empty string and leaves driverInfroList untouched.
            // Callers treat the empty string as a signal to stop.
            if (!File.Exists(path))
            {
                return "";
            }
            xmlDoc.Load(path);
            XmlNode Detail = null;
            // The four values are appended in the order the other methods index them. A missing
            // element or attribute throws after the earlier values have already been added.
            driverInfroList.Add(xmlDoc.SelectSingleNode("//HttpURLAddress").Attributes["URL"].Value);
            Detail = xmlDoc.SelectSingleNode("//DriverLocalInfro");
            driverInfroList.Add(Detail.Attributes["DriverName"].Value);
            driverInfroList.Add(Detail.Attributes["DriverVersion"].Value);
            driverInfroList.Add(Detail.Attributes["IsHit"].Value);
            return xmlDoc.InnerXml;
        }

        public bool CheckNews(Control obj)
        {
            // The AppData path is built first but is used only on the high-version branch. Both
            // branches point NewsPath at TaskNews.xml and imgpath at an image folder beside it.
            string xmlpath = Path.Combine(Environment.GetFolderPath(System.Environment.SpecialFolder.ApplicationData), "G91Driver", "UpdateFile");
            string imgpath = string.Empty;
            string NewsPath = string.Empty;
            if (IsHighSystemVersion())
            {
                NewsPath = xmlpath + "\\TaskNews.xml";
                imgpath = Path.Combine(xmlpath, "image") + Path.DirectorySeparatorChar;
            }
            else
            {
                NewsPath = AppDomain.CurrentDomain.BaseDirectory + "DataFile\\UpdateFile\\TaskNews.xml";
                imgpath = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "DataFile", "UpdateFile", "image") + Path.DirectorySeparatorChar;
            }
            string TaskID = string.Empty;
            XmlDocument readxml = new XmlDocument();
            readxml.Load(NewsPath);
            XmlNode nodeRecord = readxml.SelectSingleNode("//NewsTaskList");
            // TaskID ends up as the attribute of the last child of NewsTaskList. NewsTaskList
            // needs at least one child with a numeric TaskID, because int.Parse of the empty
            // starting value throws further down.
            foreach (XmlNode subnode in nodeRecord.ChildNodes)
            {
                TaskID = subnode.Attributes["TaskID"].Value;
            }

            string url = readxml.SelectSingleNode("//HttpURLAddress").Attributes["URL"].Value;
            if (!CheckUrlIsExists(url))
            {
                return false;
            }
            // The request body is the fixed command text. A reply that does not start with the
            // TaskEntity element, including the empty string returned on failure, gives false.
            string retStr = OpenReadWithHttp(url, "getNewTask,G91Driver", "utf-8");
            if (string.IsNullOrEmpty(retStr) || !retStr.StartsWith("<TaskEntity"))
                return false;
            readxml = new XmlDocument();
            readxml.XmlResolver = null;
            readxml.LoadXml(retStr);
            XmlNamespaceManager ns = new XmlNamespaceManager(new XmlDocument().NameTable);
            ns.AddNamespace("v", "http://schemas.datacontract.org/2004/07/CommonEntity");
            TaskEntity task = new TaskEntity();
            task.TaskID = int.Parse(readxml.SelectSingleNode("//v:TaskID", ns).InnerText);
            task.title = readxml.SelectSingleNode("//v:title", ns).InnerText;
            task.content = readxml.SelectSingleNode("//v:content", ns).InnerText;
            task.linkUrl = readxml.SelectSingleNode("//v:linkUrl", ns).InnerText;
            task.Base64Img = readxml.SelectSingleNode("//v:Base64Img", ns).InnerText;
            // The image is decoded only when the Base64 text is non-empty, so task.img stays null
            // otherwise. Invalid Base64 makes FromBase64String throw.
            if (!string.IsNullOrEmpty(task.Base64Img))
            {
                byte[] bitmapArray = Convert.FromBase64String(task.Base64Img);
                MemoryStream memStream = new MemoryStream(bitmapArray);                
                task.img = Image.FromStream(memStream);
            }
            task.TaskType = readxml.SelectSingleNode("//v:TaskType", ns).InnerText;
            task.creatTime = readxml.SelectSingleNode("//v:creatTime", ns).InnerText;
            task.MactchDriver = readxml.SelectSingleNode("//v:MactchDriver", ns).InnerText;
            // A task counts as new when its id differs from the stored one and its target is
            // either the fixed all-drivers value or this driver's name. Stored 7 and received 8
            // with a matching target takes this branch. Stored 8 and received 8 skips it, but the
            // method still returns true.
            if (int.Parse(TaskID) != task.TaskID && (task.MactchDriver == "全部" || task.MactchDriver == "G91Driver"))
            {
                //有了新任务-处理下
                readxml = new XmlDocument();
                // The file is loaded again because readxml now holds the server reply. Every
                // NewsTaskList child gets the new id, so the next check compares against it.
                readxml.Load(NewsPath);
                nodeRecord = readxml.SelectSingleNode("//NewsTaskList");
                foreach (XmlNode subnode in nodeRecord.ChildNodes)
                {
                    subnode.Attributes["TaskID"].Value = task.TaskID.ToString();
                }
                //存历史
                XmlElement NewsHistory = readxml.CreateElement("NewsHistory");
                XmlElement element = readxml.CreateElement("MessageID");
                element.InnerText = task.TaskID.ToString();
                NewsHistory.AppendChild(element);
                element = readxml.CreateElement("MessageType");
                element.InnerText = task.TaskType;
                NewsHistory.AppendChild(element);
                element = readxml.CreateElement("MessageTitle");
                element.InnerText = task.title;
                NewsHistory.AppendChild(element);
                element = readxml.CreateElement("ReceviceTime");
                element.InnerText = DateTime.Now.ToString();
                NewsHistory.AppendChild(element);
                element = readxml.CreateElement("MessageContent");
                element.InnerText = task.content;
                NewsHistory.AppendChild(element);
                element = readxml.CreateElement("MessageUrl");
                element.InnerText = task.linkUrl;
                NewsHistory.AppendChild(element);
                element = readxml.CreateElement("MessageBase64Img");
                if (task.img != null)
                {
                    if (!Directory.Exists(imgpath))
                        Directory.CreateDirectory(imgpath);
                    // The file name comes from the current tick count, which gives each saved
                    // picture a distinct name. The history entry stores the picture's file path
                    // instead of the Base64 text.
                    string file = imgpath + DateTime.Now.Ticks + ".png";
                    task.img.Save(file);
                    element.InnerText = file;
                }
                NewsHistory.AppendChild(element);
                nodeRecord = readxml.SelectSingleNode("//NewsHistoryList");
                nodeRecord.AppendChild(NewsHistory);
                readxml.Save(NewsPath);

                // The delegate is run on the thread that owns the control, so a control that has
                // no handle yet makes Invoke throw.
                obj.Invoke((MethodInvoker)delegate
                {
                    if (task.TaskType == "1")
                    {
                    }
                    else
                    {
                    }

                });
            }

            // True means only that the server reply was read and parsed. It says nothing about
            // whether a new task was recorded.
            return true;
        }

       public void GetCustomInfro()
        {
            // city and address stay empty when the first block fails early. The Enum.Parse calls
            // below then throw and are swallowed, and the entity is posted without location codes.
            string address = string.Empty;
            string city = string.Empty;
            string postUrl = string.Empty;
            CustomEntity cust = new CustomEntity();
            try
            {
                XmlDocument xmlDoc = new XmlDocument();
                // The probe URL and the post URL are read from the value attributes of GetIpUrl
                // and postIP1 in the install folder's TaskNews.xml. The AppData copy is not read
                // here.
                xmlDoc.Load(Application.StartupPath + "//DataFile//UpdateFile//TaskNews.xml");
                string uriString = xmlDoc.SelectSingleNode("//GetIpUrl").Attributes["value"].Value;
                postUrl = xmlDoc.SelectSingleNode("//postIP1").Attributes["value"].Value;
                if (!CheckUrlIsExists(uriString))
                {
                    return;
                }
                Uri uri = new Uri(uriString);
                WebRequest webreq = WebRequest.Create(uri);
                webreq.ContentType = "text/html";
                Stream s = webreq.GetResponse().GetResponseStream();
                StreamReader sr = new StreamReader(s, Encoding.Default);
                string all = sr.ReadToEnd();
                sr.Close();
                // The text between the opening body tag and the closing body tag is kept, with the
                // opening tag included. If either tag is missing, IndexOf returns -1 and Substring
                // throws into the catch.
                int bodystart = all.IndexOf("<body>", StringComparison.OrdinalIgnoreCase);
                int bodyend = all.IndexOf("</body>", StringComparison.OrdinalIgnoreCase);
                all = all.Substring(bodystart, bodyend - bodystart);
                int ipstart = all.IndexOf("[");
                int ipend = all.IndexOf("]");
                // The IP is the text inside the first pair of square brackets. For "x [abc] y",
                // ipstart is 2 and ipend is 6, so Substring(3, 3) gives "abc".
                string ip = all.Substring(ipstart +1 , ipend - ipstart-1);
                // The +3 skips the three characters of the marker text, and the address runs from
                // there to the next space.
                int start = all.IndexOf("来自：") + 3;
                int end = all.IndexOf(" ", start);
                address = all.Substring(start, end - start);
                // IndexOf returns -1 when a marker character is absent, so the length becomes 0
                // and the result is empty, which moves the code on to the next marker. When the
                // first marker is found, the prefix up to and including it becomes city and the
                // rest stays in address.
                city = address.Substring(0, (address.IndexOf("省") + 1));
                if (string.IsNullOrEmpty(city))
                {
                    city = address.Substring(0, (address.IndexOf("区") + 1));
                    if (string.IsNullOrEmpty(city))
                        city = address.Substring(0, (address.IndexOf("市") + 1));
                }
                else
                {
                    address = address.Substring(city.Length);
                }
                cust.ipAddress = ip;
                cust.macAddress = getLocalMac();
                cust.driverName = "G91Driver";
                cust.systemVersion = GetSystem().ToString();
            }
            catch (Exception ex)
            { }
           
            try
            {
                // The parsed names must match ProvinceCode and CityCode member names exactly. The
                // stored codes are the enums' numeric values written as decimal strings.
                ProvinceCode pc = (ProvinceCode)Enum.Parse(typeof(ProvinceCode), city);
           
                 cust.provinceCode = ((int)pc).ToString();
                 CityCode cc = (CityCode)Enum.Parse(typeof(CityCode), address);
                 cust.cityCode =  ((int)cc).ToString();
              
            }
            catch (Exception ex)
            { }
            // If the first block failed before postUrl was read, postUrl is still empty, the URL
            // check below fails and nothing is posted.
            string xml = BuildXml(cust);
            if (!CheckUrlIsExists(postUrl))
            {
                return;
            }
            OpenReadWithHttp(postUrl, xml, "utf-8");
        }

        ///<summary>
        /// 检查URL地址的有效性
        /// </summary>
        /// <param name="url">要检查的地址</param>
        /// <returns></returns>
        public bool CheckUrlIsExists(string url)
        {
            // The lock on this instance makes probes from different threads on the same object run
            // one at a time.
            lock(this)
            {
            Uri uri = null;
            try
            {
                uri = new Uri(url);
            }
            catch
            {
                return false;
            }

            bool result = false;
            HttpWebRequest req = WebRequest.Create(uri) as HttpWebRequest;
            // A HEAD request with a 5-second timeout checks that the URL responds without
            // downloading a body.
            req.Method = "HEAD";
            req.Timeout = 5000;

            try
            {
                // Only a plain 200 response sets true. Any other success status, such as 204,
                // leaves result false.
                using (HttpWebResponse res = (HttpWebResponse)req.GetResponse())
                { if (res.StatusCode == HttpStatusCode.OK) result = true; }
            }
            catch (WebException ex)
            {
                // When the server answers with an error status, every code except 404 counts as
                // reachable, so a 500 gives true. Failures without a response, such as a timeout
                // or DNS failure, give false.
                if (ex.Response != null)
                {
                    try
                    {
                        result = !((ex.Response as HttpWebResponse).StatusCode == HttpStatusCode.NotFound);
                    }
                    catch
                    {
                        // This branch runs only if the error response is not an HttpWebResponse
                        // and the cast yields null, in which case the exception's Status decides
                        // the result.
                        result = (ex.Status==WebExceptionStatus.Success);
                    }
                }
                else
                {
                    result = false;
                }
            }

            return result;
        }
        }

        /// <summary>
        /// 根据XML数据进度一次网络请求的具体实现     
        /// </summary>
        /// <param name="URL">请求地址</param>
        /// <param name="strPostdata">传输的XML数据</param>
        /// <param name="strEncoding">返回数据的编码</param>
        /// <returns>返回的数据，失败时为空</returns>
        public string OpenReadWithHttp(string URL, string strPostdata, string strEncoding)
        {
            try
            {
                // The post body is always encoded as UTF-8. strEncoding affects only how the reply
                // is decoded, for example "utf-8" in every caller shown.
                System.Text.Encoding encoding = System.Text.Encoding.UTF8;
                HttpWebRequest Http = (HttpWebRequest)WebRequest.Create(URL);
                Http.Timeout = 30000;
                // The body is sent with a form-urlencoded content type, but its text is not
                // URL-encoded. The XML or command string goes out exactly as it is.
                Http.Method = "post";
                Http.ContentType = "application/x-www-form-urlencoded";
                byte[] PostData = encoding.GetBytes(strPostdata);
                Http.ContentLength = PostData.Length;
                System.IO.Stream requestStream = Http.GetRequestStream();
                requestStream.Write(PostData, 0, PostData.Length);
                requestStream.Close();
                HttpWebResponse response = (HttpWebResponse)Http.GetResponse();
                using (StreamReader sr = new StreamReader(response.GetResponseStream(), Encoding.GetEncoding(strEncoding)))
                {
                    return sr.ReadToEnd();
                }
            }
            catch
            {
                // Every exception, from building the request to reading the reply, including an
                // unknown strEncoding name, returns the empty string that callers test for.
                return "";
            }
        }

        private static string FixXml(string s)
        {
            // The ampersand has to be replaced first; otherwise the ampersands added by the later
            // replacements would be escaped again, and "<" would end up as "&amp;lt;" instead of
            // "&lt;".
            return s.Replace("&", "&amp;").Replace(">", "&gt;").Replace("<", "&lt;").Replace("\"", "&quot;").Replace("'", "&apos;");
        }

        private static string ConvertToString(object val)
        {
            // A DateTime is written with milliseconds, so 5 March 2021 at 14:07:09.250 becomes
            // "2021-03-05 14:07:09.250".
            if (val is DateTime)
            {
                return ((DateTime)val).ToString(@"yyyy-MM-dd HH:mm:ss.fff");
            }
            else if (val is Enum)
            {
                // The "d" format writes an enum as its underlying number, so a member with value
                // 12 becomes "12" rather than its name.
                return Enum.Format(val.GetType(), val, "d");
            }
            else if (val is bool)
            {
                if ((bool)val)
                    return "1";
                else
                    return "0";
            }
            else
            {
                // Convert.ToString returns the empty string for null, so a property that was never
                // set produces an empty element.
                return Convert.ToString(val);
            }
        }

        public string BuildXml(CustomEntity entity)
        {
            // The XML is built by hand rather than with XmlDocument. Each property value is passed
            // through ConvertToString and FixXml, so a value such as "a&b" is written as
            // "a&amp;b".
            StringBuilder sb = new StringBuilder();
            sb.Append("<?xml version=\"1.0\" encoding=\"utf-8\" ?>\r\n");
            sb.Append("<Root>\r\n");
            try
            {
                Type type = typeof(CustomEntity);//对于每一个类，编译器都会自动创建一个System.Type类型的对象，通过它可以访问任意数据类型的信息
                // Public and non-public instance properties are both included, and each becomes
                // one element named after the property. The order is the order reflection returns.
                System.Reflection.PropertyInfo[] pis = type.GetProperties(System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.GetProperty);
                foreach (System.Reflection.PropertyInfo pi in pis)
                {
                    // InvokeMember reads the property by name from entity. If any getter throws,
                    // the catch stops the loop, keeps the elements already written and still
                    // closes Root.
                    object o = type.InvokeMember(pi.Name, System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.GetProperty, null, entity, null);
                    sb.Append("<" + pi.Name + ">");
                    sb.Append(FixXml(ConvertToString(o)));
                    sb.Append("</" + pi.Name + ">\r\n");
                }
            }
            catch (Exception e)
            {
            }

            sb.Append("</Root>\r\n");

            return sb.ToString();
        }

        /// <summary>
        /// Version 6.2 returns 3, 6.1 returns 1 and 5.1 returns 0. The result is posted as the
        /// entity's systemVersion.
        /// </summary>
        public int GetSystem()
        {
            OperatingSystem os = Environment.OSVersion;
            if (os.Version.Major >= 6 && os.Version.Minor > 1)
                return 3;//win8
            else
            {
                if (os.Version.Major >= 6 && os.Version.Minor == 1)
                    return 1;//win7
            }
            return 0;//xp
        }

        public string getLocalMac()
        {
            string macAddresses = null;
            #region 
            // The WMI query lists every adapter configuration, and the first one with IPEnabled
            // set supplies the MAC address. If none is enabled, null is returned.
            ManagementObjectSearcher search = new ManagementObjectSearcher("SELECT * FROM Win32_NetworkAdapterConfiguration");
            ManagementObjectCollection moc = search.Get();
            foreach (ManagementObject mo in moc)
            {
                if (mo["IPEnabled"].ToString() == "True")
                {
                    macAddresses = mo["MacAddress"].ToString();
                    break;
                }
            }
            #endregion
           return macAddresses;
        }

        public void MacroWirt(string path, int id, ArrayList data, string name)
        {          
            XmlDocument xmlDoc = new XmlDocument();
            xmlDoc.Load(path);
            // AppendNode ends up false only when a child with the same ID was found and updated.
            // It stays true for an empty MyCommands, so a new MacroCommand is added.
            bool AppendNode = true;
            //增加
            XmlNode node = xmlDoc.SelectSingleNode("//MyCommands");
            if (node != null)
            {
                #region MyRegion
                if (node.ChildNodes.Count > 0)
                {
                    foreach (XmlNode subNode in node)
                    {
                        // Every child of MyCommands must carry an ID attribute, because
                        // Attributes["ID"] is null for a child without one and reading Value
                        // throws. A match also needs an existing Name attribute.
                        if (subNode.Attributes["ID"].Value == id.ToString())
                        {
                            //更新
                            subNode.Attributes["Name"].Value = name;
                            AppendNode = false;
                            string Tempdata = string.Empty;
                            for (int i = 0; i < data.Count; i++)
                            {
                                Tempdata += data[i] + " ";
                            }
                            subNode.InnerText = Tempdata.Trim();
                            break;
                        }
                        else
                        {
                            // Each non-matching child sets the flag again. The loop breaks on a
                            // match, so after the loop the flag reflects whether any child
                            // matched.
                            AppendNode = true;
                        }
                    }
                }
                // The data items are joined with spaces and trimmed, so [1, 2, 3] becomes "1 2 3".
                // If MyCommands is missing, nothing is added and the file is saved as loaded.
                if (AppendNode)
                {
                    //MacroCommand
                    XmlElement cnode = xmlDoc.CreateElement("MacroCommand");
                    cnode.SetAttribute("ID", id.ToString());
                    cnode.SetAttribute("Name", name);
                    string Tempdata = string.Empty;
                    for (int i = 0; i < data.Count; i++)
                    {
                        Tempdata += data[i] + " ";
                    }
                    cnode.InnerText = Tempdata.Trim();
                    node.AppendChild(cnode);
                }
                #endregion
            }
            xmlDoc.Save(path);
        }

        public ArrayList ReadMacroXML(string Path)
        { 
        ArrayList mylist = new ArrayList();        
             XmlDocument xmlDoc= new XmlDocument();
            xmlDoc.Load(Path);
            // Without "//", the name must be the root element, which is the shape WriteMacroXML
            // writes. Any other root returns an empty list and leaves the shared macro data alone.
            XmlNode NodeMacro = xmlDoc.SelectSingleNode("Macro");
            
            if (NodeMacro != null)
            {
                string macroName = NodeMacro.SelectSingleNode("MacroName").InnerText;
                string macroData = NodeMacro.SelectSingleNode("MacroData").InnerText;
                string macroID = NodeMacro.SelectSingleNode("MacroID").InnerText;
                string macroType = NodeMacro.SelectSingleNode("MacroType").InnerText;
                mylist.Add(macroName);
                mylist.Add(macroData);
                mylist.Add(macroID);
                mylist.Add(macroType);
                // The returned list is [name, data, id, type]. The shared MacroNameList data is
                // also replaced with the data split on single spaces, so "10 20" gives ["10",
                // "20"].
                string[] Data = macroData.Split(new char[] { ' ' });
                Common.MacroNameList.myMouseMacroData.Clear();
                Common.MacroNameList.myMouseMacroData.AddRange(Data);
            }       
            return mylist;
      }

      public bool isXMl(string Path, string type)
      {       
         try
         {
               XmlDocument xmlDocErr = new XmlDocument();
                xmlDocErr.Load(Path);
                // The node is found using the caller's XPath in type. Load errors and XPath errors
                // both end in false.
                XmlNode xmlNodeErr = xmlDocErr.SelectSingleNode(type);
                if (xmlNodeErr != null)
                {
                    // A "//" path from any node searches the whole document, so any ConfigFile
                    // element in the file counts, even one outside the node that matched type.
                    XmlNode keyErr = xmlNodeErr.SelectSingleNode("//ConfigFile");                   
                    if (keyErr != null) return true;
                    return false;                  
                }
                else
                    return false;
         }
         catch(System.Exception ex)
         {
             return false;
         }

      }

      public void EditXMLFile(string Path, ArrayList myarr)
        {
            try{
           XmlDocument xmlDoc= new XmlDocument();
            xmlDoc.Load(Path);
                // Only KeyData under MyKeys and four children of MySetUp are updated, taken from
                // myarr[0] to myarr[4]. Any exception, including a short array or a missing child,
                // is swallowed before Save, so the file stays unchanged.
                XmlNode xmlNode = xmlDoc.SelectSingleNode("//MyKeys");         
                if (xmlNode != null)
                {
                    xmlNode.SelectSingleNode("KeyData").InnerText = myarr[0].ToString();                    
                }
                XmlNode xmlSetUp = xmlDoc.SelectSingleNode("//MySetUp");               
                if (xmlSetUp != null)
                {
                    xmlSetUp.SelectSingleNode("MacroList").InnerText = myarr[1].ToString();
                    xmlSetUp.SelectSingleNode("DPIData").InnerText = myarr[2].ToString();
                    xmlSetUp.SelectSingleNode("DPILevel").InnerText = myarr[3].ToString();
                    xmlSetUp.SelectSingleNode("RPLevel").InnerText = myarr[4].ToString();
                }
                xmlDoc.Save(Path);
            }
            catch (System.Exception ex)
            {
            }
        }

      public void AppConfig(string Path)
        {
            // liConfigApp is cleared and refilled with the profile's five settings in the same
            // index order that WriteConfigDetail takes. When MouseDataFile is missing, it is left
            // empty.
            liConfigApp.Clear();
            XmlDocument xmlDoc = new XmlDocument();
            xmlDoc.Load(Path);
            XmlNode xmlNode = xmlDoc.SelectSingleNode("//MouseDataFile");//MouseDataFile for configure.xml.My对应UserSetUp,MyDataFile对应XMLFile,MyKeys="MouseKeys"
            if (xmlNode != null)
            {
               liConfigApp.Add(xmlNode.SelectSingleNode("RelationData").InnerText);
               liConfigApp.Add(xmlNode.SelectSingleNode("MacroNo").InnerText);
               liConfigApp.Add(xmlNode.SelectSingleNode("DPIData").InnerText);
               liConfigApp.Add(xmlNode.SelectSingleNode("DPILV").InnerText);
               liConfigApp.Add(xmlNode.SelectSingleNode("RP").InnerText);             
            }
        }

        public void SendAppConfigMacro(string Path)
        {
            XmlDocument xmlDoc = new XmlDocument();
            xmlDoc.Load(Path);
            list.Clear();
            XmlNode xmlNode = xmlDoc.SelectSingleNode("//MouseDataFile");
            #region Macro
            if (xmlNode != null)
            {
                // Only direct children named Macro are turned into MacroSend items. The list was
                // cleared above, so it mirrors this file.
                foreach (XmlNode subNode in xmlNode)
                {
                    if (subNode.Name == "Macro")
                    {
                      MacroSend send = new MacroSend();
                        send.ID =subNode.SelectSingleNode("ID").InnerText;
                        send.type=subNode.SelectSingleNode("Type").InnerText;
                        send.size = subNode.SelectSingleNode("Size").InnerText;
                        // The data is trimmed and split on single spaces, and then an int 0 is put
                        // in front. "5 6" becomes [0, "5", "6"], a leading int followed by
                        // strings.
                        send._mydata = new ArrayList(subNode.SelectSingleNode("Data").InnerText.Trim().Split(new char[] { ' ' }));
                        send._mydata.Insert(0, 0);
                        list.Add(send);

                    }
                }
            #endregion
            }
        }

        /// <summary>
        /// 添加设备信息
        /// </summary>
        /// <param name="path"></param>
        /// <param name="_MouserelationList"></param>
        /// <param name="_MacroDataList"></param>
        /// <param name="arr"></param>
        public static void SaveAllMouseData(string path, ArrayList _MouserelationList, List<ArrayList> _MacroDataList, ArrayList arr)
        {
            #region Save
            // The profile file is rebuilt and overwritten each time. The layout is DeciveType
            // "Mouse", then one Macro per entry, then the five settings, which is the layout
            // ReadMouseConfigure and SendAppConfigMacro read.
            XmlDocument xmldoc = new XmlDocument();
            xmldoc.AppendChild(xmldoc.CreateXmlDeclaration("1.0", "utf-8", ""));
            //创建XmlNode对象
            XmlNode rootNode = xmldoc.CreateNode(System.Xml.XmlNodeType.Element, "MouseDataFile", "");
            //添加Keydata
            XmlElement RelationData = xmldoc.CreateElement("RelationData");
            //添加Macro值
            XmlElement MacroNo = xmldoc.CreateElement("MacroNo");
            //添加DPI值
            XmlElement DPIData = xmldoc.CreateElement("DPIData");
            XmlElement DPILV = xmldoc.CreateElement("DPILV");
            XmlElement RP = xmldoc.CreateElement("RP");
            //添加DeciveType
            XmlElement deciveTypeNode = xmldoc.CreateElement("DeciveType");
            deciveTypeNode.InnerText = "Mouse";
            //保存数据
            xmldoc.AppendChild(rootNode);
            rootNode.AppendChild(deciveTypeNode);
            // Each macro entry is [id, type, size, data...] and needs at least three items. The
            // entry [1, 2, 4, 10, 20] gives ID 1, Type 2, Size 4 and Data "10 20".
            for (int i = 0; i < _MacroDataList.Count; i++)
            {
                //add Macro   
                string Tempdata = string.Empty;
                XmlElement MacroChildNode = xmldoc.CreateElement("Macro");
                XmlElement ElementID = xmldoc.CreateElement("ID");
                XmlElement ElementType = xmldoc.CreateElement("Type");
                XmlElement ElementData = xmldoc.CreateElement("Data");
                XmlElement ElementSize = xmldoc.CreateElement("Size");
                ElementID.InnerText = _MacroDataList[i][0].ToString();
                ElementType.InnerText = _MacroDataList[i][1].ToString();
                ElementSize.InnerText = _MacroDataList[i][2].ToString();
                // The loop adds a space after every item except the last, so there is no trailing
                // space to trim when the data is read back.
                for (int j = 3; j < _MacroDataList[i].Count; j++)
                {                   
                    if (j + 1 == _MacroDataList[i].Count)
                    {
                        Tempdata += _MacroDataList[i][j].ToString();
                    }
                    else
                    {
                        Tempdata += _MacroDataList[i][j].ToString() + " ";
                    }
                }
                ElementData.InnerText = Tempdata;
                MacroChildNode.AppendChild(ElementID);
                MacroChildNode.AppendChild(ElementType);
                MacroChildNode.AppendChild(ElementSize);
                MacroChildNode.AppendChild(ElementData);
                rootNode.AppendChild(MacroChildNode);
            }
            // arr must hold at least five items in the order relation data, macro number, DPI
            // data, DPI level, RP. Fewer items throw before Save, so no file is written.
            RelationData.InnerText = arr[0].ToString();
            MacroNo.InnerText = arr[1].ToString();
            DPIData.InnerText = arr[2].ToString();
            DPILV.InnerText = arr[3].ToString();
            RP.InnerText = arr[4].ToString();
            rootNode.AppendChild(RelationData);
            rootNode.AppendChild(MacroNo);
            rootNode.AppendChild(DPIData);
            rootNode.AppendChild(DPILV);
            rootNode.AppendChild(RP);               
            xmldoc.Save(path);
            #endregion
        }

        /// <summary>
        /// 读取考配置文件
        /// </summary>
        /// <param name="filepath"></param>
        /// <param name="_MouserelationList"></param>
        /// <param name="_MacroDataList"></param>
        /// <param name="Decive"></param>
        public static void ReadMouseConfigure(string filepath, ref ArrayList _MouserelationList, ref List<ArrayList> _MacroDataList, ref string Decive)
        {
            XmlDocument myxml = new XmlDocument();
            myxml.Load(filepath);
            // Only DeciveType, Macro and RelationData children are read here. The other settings
            // are left to AppConfig and EditXMLFile.
            XmlNode nodeRecord = myxml.SelectSingleNode("//MouseDataFile");
            if (nodeRecord != null)
            {
                foreach (XmlNode subNode in nodeRecord.ChildNodes)
                {
                    // Decive is assigned only when DeciveType exists, so otherwise the caller's
                    // value is kept.
                    if (subNode.LocalName == "DeciveType")
                    {
                        Decive = subNode.InnerText;
                    }
                    ArrayList array;
                    #region Macro
                    if (subNode.LocalName == "Macro")
                    {
                        string id = subNode.SelectSingleNode("ID").InnerXml;
                        string type = subNode.SelectSingleNode("Type").InnerXml;
                        string data = subNode.SelectSingleNode("Data").InnerXml;
                        string size = subNode.SelectSingleNode("Size").InnerXml;
                        array = new ArrayList();
                        array.Add(id);
                        array.Add(type);
                        array.Add(size);
                        // Data is split on the spaces SaveAllMouseData joins it with, and kept as
                        // InnerXml, so escaped characters stay as entities such as "&amp;". Results
                        // are appended, so callers pass empty lists to get only this file's data.
                        string[] strdata = data.Split(' ');
                        for (int i = 0; i < strdata.Length; i++)
                            array.Add(strdata[i]);
                        _MacroDataList.Add(array);
                    }
                    #endregion

                    #region relatonData
                    // The relation text is split on single spaces and appended item by item. "1 2
                    // 3" adds "1", "2" and "3", and an empty element adds one empty string.
                    if (subNode.LocalName == "RelationData") {
                        string RelationStr = subNode.InnerText;
                        string[] strdataone = RelationStr.Split(' ');
                        for (int j = 0; j < strdataone.Length; j++)
                        {
                            _MouserelationList.Add(strdataone[j]);
                        }
                    }
                    #endregion              
                }
            }
        }

        /// <summary>
        /// 验证电脑是否连接
        /// </summary>
        /// <returns></returns>
        public static bool IsConnectInternet()
        {
            // This returns the wininet answer with no description flags requested.
            return InternetGetConnectedState(0, 0);
        }
    }
}
