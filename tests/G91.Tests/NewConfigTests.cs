using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using System.Xml.Linq;
using Common;
using CyUSB;
using G91.Mouse;
using Xunit;

namespace G91.Tests
{
    /// <summary>
    /// 配置管理（NewConfig）的各项工作：从载入后的主窗体的鼠标界面打开，对着替身鼠标
    /// </summary>
    public class NewConfigTests : TestEnv
    {
        private readonly Main main;

        public NewConfigTests()
        {
            FirstRun();
            main = LoadMain("attached");
        }

        private static string Path(string name)
        {
            return System.IO.Path.Combine(XmlFolder, name + ".xml");
        }

        /// <summary>
        /// 写一个带宏的配置：每个宏的 Data 为 30 字节名称（名称为 null 时没有）加 n 个数据字节
        /// </summary>
        private static void WriteProfile(string name, params object[] macros)
        {
            XElement root = new XElement("MouseDataFile", new XElement("DeciveType", "Mouse"));
            for (int m = 0; m < macros.Length; m += 3)
            {
                IEnumerable<int> data = (macros[m + 1] == null ? new byte[0] : DeviceInfo._findHidBll.Changecode((string)macros[m + 1])).Select(b => (int)b)
                    .Concat(Enumerable.Range(m, (int)macros[m + 2]).Select(v => v * 7 % 256));
                root.Add(new XElement("Macro", new XElement("ID", macros[m]), new XElement("Type", 0), new XElement("Size", 0),
                    new XElement("Data", string.Join(" ", data))));
            }
            root.Add(new XElement("RelationData", "208 209 210 212 211 225 224 213 255"), new XElement("MacroNo", "0 0 0 0 0 0 0 0 3"),
                new XElement("DPIData", "2 4 6 8"), new XElement("DPILV", "1"), new XElement("RP", "3"));
            root.Save(Path(name));
        }

        private static void WriteList(params string[] names)
        {
            File.WriteAllLines(System.IO.Path.Combine(XmlFolder, "FileList.ini"), names, Encoding.Unicode);
        }

        private static string[] ReadList()
        {
            return File.ReadAllLines(System.IO.Path.Combine(XmlFolder, "FileList.ini"), Encoding.Unicode);
        }

        private NewConfig Open()
        {
            NewConfig config = Keep(new NewConfig(main._myMouse.DataList, main._myMouse));
            config.Show();
            Pump(100);
            return config;
        }

        private static ListBoxExxMacro List(NewConfig config)
        {
            return Find<ListBoxExxMacro>(config, "ConfigList");
        }

        private static void Select(NewConfig config, string title)
        {
            List(config).SelectedItem = List(config).Items.Cast<ListBoxItem>().First(i => i.Title == title);
        }

        private static string[] Titles(NewConfig config)
        {
            return List(config).Items.Cast<ListBoxItem>().Select(i => (i.CheckImage ? "√" : "") + i.Title).ToArray();
        }

        /// <summary>应用 two（两个宏，各 70 与 88 个数据字节），等到“应用成功!”</summary>
        private NewConfig ApplyTwo()
        {
            return Apply(3, "宏一", 70, 7, "Macro B", 88);
        }

        private NewConfig Apply(params object[] macros)
        {
            WriteProfile("two", macros);
            WriteList("配置_0", "two");
            NewConfig config = Open();
            dialogs.Answer("应用成功!", DialogResult.OK);
            Select(config, "two");
            Click(config, "btnok_MouseClick");
            Assert.True(Wait(() => dialogs.Seen.Contains("应用成功!")));
            return config;
        }

        [Fact]
        public void ListShowsTheProfilesWithTheActiveOneChecked()
        {
            WriteProfile("two");
            WriteList("配置_0", "two");
            new MyXML().EditMenu(DeviceInfo.m_sDataBaseFileDir, "two.xml", true);
            Assert.Equal(new[] { "配置_0", "√two" }, Titles(Open()));
        }

        [Fact]
        public void NewCopiesDefaultUnderTheFirstFreeName()
        {
            NewConfig config = Open();
            Click(config, "btnNew_MouseClick");
            Assert.Equal(new[] { "√配置_0", "配置_1" }, Titles(config));
            Assert.Equal(new[] { "配置_0", "配置_1" }, ReadList());
            Assert.Equal(File.ReadAllText(Path("Default")), File.ReadAllText(Path("配置_1")));
        }

        [Fact]
        public void FreeNameFillsTheFirstGap()
        {
            WriteList("配置_1", "配置_0", "配置_3");
            Assert.Equal("配置_2", Open().SetNewProFileName());
        }

        [Fact]
        public void DeleteAsksThenRemovesTheFileAndItsLine()
        {
            WriteProfile("two");
            WriteList("配置_0", "two");
            NewConfig config = Open();
            dialogs.Answer("是否删除选中配置?", DialogResult.OK);
            Select(config, "two");
            Click(config, "btnDel_MouseClick");
            Assert.Contains("是否删除选中配置?", dialogs.Seen);
            Assert.False(File.Exists(Path("two")));
            Assert.Equal(new[] { "配置_0" }, ReadList());
            Assert.Equal(new[] { "√配置_0" }, Titles(config));
        }

        [Fact]
        public void DeleteRefusesTheActiveProfile()
        {
            NewConfig config = Open();
            dialogs.Answer("配置正在使用中，请切换！", DialogResult.OK);
            Select(config, "配置_0");
            Click(config, "btnDel_MouseClick");
            Assert.Equal(new[] { "配置正在使用中，请切换！" }, dialogs.Seen);
            Assert.True(File.Exists(Path("配置_0")));
            Assert.Equal(new[] { "配置_0" }, ReadList());
        }

        [Fact]
        public void ImportCopiesTheChosenFileInOnceOnly()
        {
            string outside = System.IO.Path.Combine(AppData, "import");
            Directory.CreateDirectory(outside);
            string file = System.IO.Path.Combine(outside, "game.xml");
            new XElement("MouseDataFile", new XElement("RP", "2")).Save(file);
            NewConfig config = Open();
            dialogs.FileName = file;
            Click(config, "btnIn_MouseClick");
            Assert.Equal(new[] { "√配置_0", "game" }, Titles(config));
            Assert.Equal(new[] { "配置_0", "game" }, ReadList());
            Assert.Equal(File.ReadAllText(file), File.ReadAllText(Path("game")));

            new XElement("MouseDataFile", new XElement("RP", "4")).Save(file);
            dialogs.FileName = file;
            Click(config, "btnIn_MouseClick");
            Assert.Equal(new[] { "√配置_0", "game" }, Titles(config));
            Assert.Contains("<RP>2</RP>", File.ReadAllText(Path("game")));
        }

        [Fact]
        public void ApplyWritesTheMacrosRelationsAndSensitivityToTheMouse()
        {
            NewConfig config = ApplyTwo();
            Assert.Equal("two.xml", XDocument.Load(DeviceInfo.m_sDataBaseFileDir).Root.Element("CurrentConfigFile").Value);
            Assert.Equal(new[] { "配置_0", "√two" }, Titles(config));
            List<byte[]> received = G91Mouse.Device.Received;
            // 宏 3：0 加 30 字节名称加 70 字节，共 101 字节：59、42，再以 0 长度收尾；宏 7 为 119 字节：59、59、1、0
            Assert.Equal(new[] { "3:59", "3:42", "3:0", "7:59", "7:59", "7:1", "7:0" },
                received.Where(r => r[1] == 0x02).Select(r => r[2] + ":" + r[5]));
            Assert.Equal(new byte[] { 213, 0 }, G91Mouse.Device.Relations[7]);
            Assert.Equal(new byte[] { 255, 3 }, G91Mouse.Device.Relations[8]);
            Assert.Equal(new byte[] { 2, 4, 6, 8, 1, 3 }, G91Mouse.Device.Sensitivity);
        }

        [Fact]
        public void AZeroLengthPacketClosesAMacroOfExactlyTwoChunks()
        {
            // 0 加 30 字节名称加 87 字节，正好 118 字节
            Apply(5, "x", 87);
            Assert.Equal(new[] { 59, 59, 0 }, G91Mouse.Device.Received.Where(r => r[1] == 0x02).Select(r => (int)r[5]));
        }

        [Fact]
        public void AFirstMacroShorterThanANameIsWrittenToo()
        {
            Apply(5, null, 3, 6, "y", 1);
            Assert.Equal(new[] { "5:4", "5:0", "6:32", "6:0" }, G91Mouse.Device.Received.Where(r => r[1] == 0x02).Select(r => r[2] + ":" + r[5]));
        }

        [Fact]
        public void AChunkIsSentOnlyAtTheAddressTheMouseReported()
        {
            WriteProfile("two", 4, "m", 100);
            NewConfig config = Open();
            HIDCommonClass hid = DeviceInfo._findHidBll._myHid;
            hid.down_event -= config.MacroDownload;
            MyXML app = (MyXML)Field(config, "myxmlApp");
            app.SendAppConfigMacro(Path("two"));
            config.GetType().GetField("issend", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).SetValue(config, true);
            hid.End = true;
            config.MacroPowercheck();
            Assert.True(Wait(() => !hid.End));
            config.MacroDownload();
            Assert.True(Wait(() => hid.LastAccessMouse == hid.DataAccessMouse + 59));
            hid.LastAccessMouse -= 1;
            config.MacroDownload();
            Assert.Single(G91Mouse.Device.Received, r => r[1] == 0x02);
            // 地址对上时补发的正是没发出去的那一块
            hid.LastAccessMouse += 1;
            config.MacroDownload();
            Assert.Equal(new[] { hid.DataAccessMouse, hid.DataAccessMouse + 59 },
                G91Mouse.Device.Received.Where(r => r[1] == 0x02).Select(r => (r[3] << 8) | r[4]));
        }

        [Fact]
        public void ExportReadsEveryMacroBackFromTheMouse()
        {
            NewConfig config = ApplyTwo();
            Assert.True(Wait(() => MacroNameList.myMouseMacroName.Count == 2));
            string file = System.IO.Path.Combine(AppData, "exported.xml");
            // 鼠标答得慢：保存对话框在宏读完之前就按了“保存”
            HidEventHandler slow = () => System.Threading.Thread.Sleep(300);
            DeviceInfo._findHidBll._myHid.MouseReadMacro_event += slow;
            dialogs.FileName = file;
            Click(config, "btnOut_MouseClick_1");
            DeviceInfo._findHidBll._myHid.MouseReadMacro_event -= slow;
            XElement exported = XDocument.Load(file).Root;
            XElement applied = XDocument.Load(Path("two")).Root;
            Assert.Equal(applied.Elements("Macro").Select(m => m.Element("ID").Value + " " + m.Element("Data").Value),
                exported.Elements("Macro").Select(m => m.Element("ID").Value + " " + m.Element("Data").Value));
            Assert.Equal(new[] { "208 209 210 212 211 225 224 213 255", "0 0 0 0 0 0 0 0 3", "2 4 6 8", "1", "3" },
                new[] { "RelationData", "MacroNo", "DPIData", "DPILV", "RP" }.Select(n => exported.Element(n).Value));
            Assert.True(config.IsDisposed);

            ArrayList relations = new ArrayList();
            List<ArrayList> macros = new List<ArrayList>();
            string device = string.Empty;
            MyXML.ReadMouseConfigure(file, ref relations, ref macros, ref device);
            Assert.Equal(9, relations.Count);
            Assert.Equal(exported.Elements("Macro").Select(m => m.Element("Data").Value.Split(' ')),
                macros.Select(m => m.Cast<object>().Skip(3).Select(v => v.ToString()).ToArray()));
        }

        [Fact]
        public void CancelAndCloseCloseTheWindow()
        {
            NewConfig first = Open();
            Click(first, "imageButtonEx1_MouseClick");
            NewConfig second = Open();
            Click(second, "btnClose_MouseClick");
            Assert.True(first.IsDisposed && second.IsDisposed);
        }
    }
}
