// 测试的共用环境：临时的用户数据文件夹、Xvfb 下的窗体、以及在屏幕上回答对话框
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using CyUSB;
using G91;
using Xunit;

[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

namespace G91.Tests
{
    public abstract class TestEnv : IDisposable
    {
        /// <summary>本次测试进程的用户数据文件夹（Mono 的 ApplicationData 取自 XDG_CONFIG_HOME）</summary>
        public static readonly string AppData = Path.Combine(Path.GetTempPath(), "g91-tests-" + Process.GetCurrentProcess().Id);
        private readonly List<Form> forms = new List<Form>();
        protected readonly Dialogs dialogs = new Dialogs();

        static TestEnv()
        {
            Environment.SetEnvironmentVariable("XDG_CONFIG_HOME", AppData);
            Directory.CreateDirectory(AppData);
        }

        /// <summary>配置文件夹：高版本系统在用户数据下，否则在程序旁</summary>
        public static string XmlFolder
        {
            get { return new MyXML().StIsHighSystemVersion() ? Path.Combine(AppData, "G91Driver", "XMLFile") : Path.Combine(Application.StartupPath, "DataFile", "XMLFile"); }
        }

        public static string UpdateFolder
        {
            get { return new MyXML().StIsHighSystemVersion() ? Path.Combine(AppData, "G91Driver", "UpdateFile") : Path.Combine(Application.StartupPath, "DataFile", "UpdateFile"); }
        }

        /// <summary>第一次运行：删掉上次运行建立的配置与用户文件</summary>
        public static void FirstRun()
        {
            if (new MyXML().StIsHighSystemVersion())
            {
                if (Directory.Exists(Path.Combine(AppData, "G91Driver")))
                    Directory.Delete(Path.Combine(AppData, "G91Driver"), true);
            }
            else
            {
                foreach (string file in Directory.GetFiles(XmlFolder).Where(f => Path.GetFileName(f) != "Default.xml"))
                    File.Delete(file);
            }
        }

        /// <summary>
        /// 像 Program 那样建立并载入主窗体，鼠标为给定状态；Load 里不应弹出对话框
        /// </summary>
        public Main LoadMain(string mouse)
        {
            G91Mouse.Device = new G91Mouse(mouse);
            Main main = Keep(new Main());
            main.Show();
            Pump(800);
            Assert.Empty(dialogs.Unexpected);
            return main;
        }

        public T Keep<T>(T form) where T : Form
        {
            forms.Add(form);
            return form;
        }

        /// <summary>处理消息 ms 毫秒</summary>
        public static void Pump(int ms)
        {
            Wait(() => false, ms);
        }

        /// <summary>处理消息直到条件成立，超时返回 false</summary>
        public static bool Wait(Func<bool> condition, int ms = 10000)
        {
            Stopwatch watch = Stopwatch.StartNew();
            while (!condition())
            {
                if (watch.ElapsedMilliseconds > ms)
                    return false;
                Application.DoEvents();
                Thread.Sleep(10);
            }
            return true;
        }

        public static T Find<T>(Control parent, string name) where T : Control
        {
            return (T)parent.Controls.Find(name, true)[0];
        }

        public static object Field(object target, string name)
        {
            return target.GetType().GetField(name, System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Public).GetValue(target);
        }

        /// <summary>
        /// 照点击的样子调用窗体上的事件处理函数
        /// </summary>
        public static void Click(object form, string handler)
        {
            form.GetType().GetMethod(handler, System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic)
                .Invoke(form, new object[] { form, new MouseEventArgs(MouseButtons.Left, 1, 1, 1, 0) });
        }

        /// <summary>
        /// 像鼠标点击那样让控件引发 Click
        /// </summary>
        public static void RaiseClick(Control control)
        {
            typeof(Control).GetMethod("OnClick", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic)
                .Invoke(control, new object[] { EventArgs.Empty });
        }

        /// <summary>
        /// 在空闲端口上启动厂商服务器替身（数据取自程序旁的 data 文件夹）
        /// </summary>
        public static VendorServers.Server StartServer(out string url)
        {
            System.Net.Sockets.TcpListener probe = new System.Net.Sockets.TcpListener(System.Net.IPAddress.Loopback, 0);
            probe.Start();
            int port = ((System.Net.IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();
            VendorServers.Server server = new VendorServers.Server(port, Path.Combine(AppData, "reports-" + port));
            server.Start();
            url = "http://127.0.0.1:" + port + "/";
            return server;
        }

        public void Dispose()
        {
            dialogs.Dispose();
            foreach (Form form in forms)
                form.Close();
            Pump(100);
        }
    }

    /// <summary>
    /// 在屏幕上回答弹出的窗体：按标题给出 DialogResult，文件对话框填入文件名后按“打开/保存”。
    /// 没有规则的窗体记为意外（例如异常框），并关掉。
    /// </summary>
    public class Dialogs : IDisposable
    {
        private readonly System.Windows.Forms.Timer timer = new System.Windows.Forms.Timer();
        private readonly Dictionary<string, DialogResult> answers = new Dictionary<string, DialogResult>();
        private readonly Dictionary<string, Func<Form, bool>> ready = new Dictionary<string, Func<Form, bool>>();
        private readonly HashSet<Form> handled = new HashSet<Form>();
        private readonly Func<Form, bool> ignore;
        public readonly List<string> Seen = new List<string>();
        public readonly List<Form> Answered = new List<Form>();
        public readonly List<string> Unexpected = new List<string>();
        /// <summary>下一个文件对话框的回答（null 为不回答），在 FileReady 成立时填入</summary>
        public string FileName;
        public Func<bool> FileReady = () => true;

        public Dialogs(Func<Form, bool> ignore = null)
        {
            this.ignore = ignore ?? (f => false);
            timer.Interval = 50;
            timer.Tick += Tick;
            timer.Start();
        }

        /// <summary>标题为 text 的窗体在 when 成立时（默认立即）得到 result</summary>
        public Dialogs Answer(string text, DialogResult result, Func<Form, bool> when = null)
        {
            answers[text] = result;
            ready[text] = when ?? (f => true);
            return this;
        }

        private void Tick(object sender, EventArgs e)
        {
            List<Form> open;
            try
            {
                open = Application.OpenForms.Cast<Form>().ToList();
            }
            catch (InvalidOperationException)
            {
                return;//另一线程（如应用宏时的读线程）正在打开窗体，下一次再看
            }
            foreach (Form form in open)
            {
                if (handled.Contains(form) || !form.Visible || form is Main || ignore(form))
                    continue;
                if (form.GetType().FullName.Contains("DialogForm"))
                {
                    if (FileName == null || !FileReady())
                        continue;
                    string file = FileName;
                    FileName = null;
                    form.BeginInvoke((MethodInvoker)delegate
                    {
                        form.Controls.OfType<ComboBox>().First(c => c.GetType() == typeof(ComboBox) && c.DropDownStyle == ComboBoxStyle.DropDown).Text = file;
                        form.Controls.OfType<Button>().First(b => b.Text == "Save" || b.Text == "Open").PerformClick();
                    });
                }
                else if (answers.ContainsKey(form.Text))
                {
                    if (!ready[form.Text](form))
                        continue;
                    Seen.Add(form.Text);
                    Answered.Add(form);
                    DialogResult result = answers[form.Text];
                    form.BeginInvoke((MethodInvoker)delegate { form.DialogResult = result; });
                }
                else if (form.Modal)
                {
                    Unexpected.Add(form.GetType().Name + ": " + form.Text + " " + string.Join(" ", form.Controls.Cast<Control>().Select(c => c.Text)));
                    form.BeginInvoke((MethodInvoker)delegate { form.DialogResult = DialogResult.Cancel; });
                }
                else
                    continue;
                handled.Add(form);
            }
        }

        public void Dispose()
        {
            timer.Stop();
        }
    }
}
