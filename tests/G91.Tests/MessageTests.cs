using System;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using System.Xml.Linq;
using Common;
using Common.Entity;
using FL600;
using G91.小界面;
using Xunit;

namespace G91.Tests
{
    /// <summary>
    /// 消息列表、新闻与驱动更新检查，对着厂商服务器替身
    /// </summary>
    public class MessageTests : TestEnv
    {
        private readonly Main main;
        private readonly VendorServers.Server server;
        private readonly string url;

        public MessageTests()
        {
            FirstRun();
            main = LoadMain("none");
            server = StartServer(out url);
        }

        private static string NewsFile
        {
            get { return Path.Combine(UpdateFolder, "TaskNews.xml"); }
        }

        /// <summary>TaskNews.xml：最后看过的任务、服务器地址，以及 ID 为 1..history 的历史消息（偶数为图片消息）</summary>
        private void WriteNews(int lastTask, int history)
        {
            new XElement("TaskNews",
                new XElement("NewsTaskList", new XElement("NewsTask", new XAttribute("TaskID", lastTask))),
                new XElement("HttpURLAddress", new XAttribute("URL", url + "news")),
                new XElement("GetIpUrl", new XAttribute("value", url + "ip")),
                new XElement("postIP1", new XAttribute("value", url + "report")),
                new XElement("NewsHistoryList", Enumerable.Range(1, history).Select(i => new XElement("NewsHistory",
                    new XElement("MessageID", i), new XElement("MessageType", i % 2 == 0 ? "2" : "1"), new XElement("MessageTitle", "标题" + i),
                    new XElement("ReceviceTime", "2026-12-" + i), new XElement("MessageContent", "内容" + i),
                    new XElement("MessageUrl", url + i), new XElement("MessageBase64Img", ""))))).Save(NewsFile);
        }

        private void WriteDriverVersion(string version)
        {
            new XElement("UpdateInfro", new XElement("HttpURLAddress", new XAttribute("URL", url + "update")),
                new XElement("DriverLocalInfro", new XAttribute("DriverName", "G91Driver"), new XAttribute("DriverVersion", version), new XAttribute("IsHit", "1")),
                new XElement("ArrayOfDriverEntity")).Save(Path.Combine(DeviceInfo.m_sUpdataFolderDir, "UpdateInfro.xml"));
        }

        private FrmMessageList OpenList()
        {
            FrmMessageList list = Keep(new FrmMessageList());
            list.Show();
            Pump(100);
            return list;
        }

        [Fact]
        public void ListShowsTheTenNewestMessagesNewestFirst()
        {
            WriteNews(12, 12);
            ListView rows = Find<ListView>(OpenList(), "lvList");
            Assert.Equal(Enumerable.Range(3, 10).Reverse().Select(i => i.ToString()), rows.Items.Cast<ListViewItem>().Select(r => r.Text));
            Assert.Equal("标题12", rows.Items[0].SubItems[1].Text);
            Assert.Equal(10, rows.Controls.OfType<PictureBoxEx>().Count());

            File.Delete(NewsFile);
            Assert.Empty(Find<ListView>(OpenList(), "lvList").Items);
        }

        [Fact]
        public void DetailButtonOpensTheWindowForTheMessageType()
        {
            WriteNews(12, 12);
            FrmMessageList list = OpenList();
            RaiseClick(Find<PictureBoxEx>(list, "btnDetail0"));
            RaiseClick(Find<PictureBoxEx>(list, "btnDetail1"));
            Form[] opened = Application.OpenForms.Cast<Form>().Where(f => f is TaskForm).ToArray();
            Assert.Equal(new[] { "TaskFormPic 12 标题12", "TaskForm 11 内容11" }, opened.Select(f => (TaskForm)Keep(f))
                .Select(f => f.GetType().Name + " " + f.taskEntity.TaskID + " " + (f is TaskFormPic ? f.taskEntity.title : f.taskEntity.content)));
        }

        [Fact]
        public void NewsThreadRecordsANewTaskOnceOnly()
        {
            main.Close();
            WriteNews(0, 0);
            Main second = LoadMain("none");
            Assert.True(Wait(() => !second._myMouse.myNewsThread.IsAlive));
            XElement news = XDocument.Load(NewsFile).Root;
            Assert.Equal("1", news.Element("NewsTaskList").Element("NewsTask").Attribute("TaskID").Value);
            Assert.Equal(new[] { "1 1 G91 驱动发布" }, news.Descendants("NewsHistory")
                .Select(h => h.Element("MessageID").Value + " " + h.Element("MessageType").Value + " " + h.Element("MessageTitle").Value));
            Assert.Equal("G91 驱动发布", Find<ListView>(OpenList(), "lvList").Items[0].SubItems[1].Text);

            Assert.True(new MyXML().CheckNews(second._myMouse));
            Assert.Single(XDocument.Load(NewsFile).Root.Descendants("NewsHistory"));
        }

        [Fact]
        public void UpdateCheckShowsTheNewerDriverOrSaysItIsTheLatest()
        {
            dialogs.Answer("发现新驱动", DialogResult.OK).Answer("当前驱动已是最新的版本!", DialogResult.OK);
            FrmMessageList list = OpenList();
            WriteDriverVersion("1.0.0");
            Click(list, "btnupdate_MouseClick");
            Assert.True(Wait(() => dialogs.Seen.Count == 1));
            DriverEntity driver = dialogs.Answered.OfType<AutoUpdate.AutoUpdateHit>().Single().ServerDriver;
            Assert.Equal(new[] { "G91Driver", "1.2.0", "新增宏导出", url + "download/G91Driver-1.2.0.exe" },
                new[] { driver.driver_name, driver.driver_version, driver.driver_Memo, driver.down_Url });

            WriteDriverVersion("1.2.0");
            Click(list, "btnupdate_MouseClick");
            Assert.True(Wait(() => dialogs.Seen.Count == 2));
            Assert.Equal(new[] { "发现新驱动", "当前驱动已是最新的版本!" }, dialogs.Seen);

            // G91 自己的检查读的也是用户数据下的 UpdateInfro.xml
            WriteDriverVersion("1.0.0");
            MyXML xml = new MyXML();
            Assert.True(xml.CheckNewSoftVersion(xml.LoadNowDriverInfro()));
        }

        [Fact]
        public void UpdateCheckReportsTheClientToTheServer()
        {
            dialogs.Answer("当前驱动已是最新的版本!", DialogResult.OK);
            WriteNews(0, 0);
            WriteDriverVersion("9.0");
            Click(OpenList(), "btnupdate_MouseClick");
            Assert.True(Wait(() => dialogs.Seen.Count == 1));
            Assert.Single(Directory.GetFiles(server.ReportDir));
            XElement report = XDocument.Load(Directory.GetFiles(server.ReportDir)[0]).Root;
            Assert.Equal(new[] { "127.0.0.1", "G91Driver", "44", "4403" },
                new[] { "ipAddress", "driverName", "provinceCode", "cityCode" }.Select(n => report.Element(n).Value));
        }

        [Fact]
        public void StringTruncatCutsLongTextOnly()
        {
            FrmMessageList list = new FrmMessageList();
            Assert.Equal("...", list.StringTruncat(null, 15, "..."));
            Assert.Equal("一二三", list.StringTruncat("一二三", 3, "..."));
            Assert.Equal("一二...", list.StringTruncat("一二三", 2, "..."));
            Assert.Throws<Exception>(() => list.StringTruncat("一二三", 0, "..."));
        }

        [Fact]
        public void BuildXmlEscapesTheValues()
        {
            string xml = new MyXML().BuildXml(new CustomEntity { ipAddress = "<a&\"b'>" });
            Assert.Equal("<a&\"b'>", XDocument.Parse(xml).Root.Element("ipAddress").Value);
            Assert.Contains("<ipAddress>&lt;a&amp;&quot;b&apos;&gt;</ipAddress>", xml);
        }

        [Fact]
        public void CheckUrlIsExistsIsFalseFor404AndForNoAnswer()
        {
            MyXML xml = new MyXML();
            Assert.True(xml.CheckUrlIsExists(url + "news"));
            Assert.False(xml.CheckUrlIsExists(url + "missing"));
            server.Stop();
            Assert.False(xml.CheckUrlIsExists(url + "news"));
        }
    }
}
