/*
 * A user-control page that shows the current configuration's name and opens the NewConfig dialog
 * with key bindings read from the current config file. After it loads, it checks for news on a
 * background thread. The minimize and close buttons act on the host form found through _handle,
 * not on this control. The host toggles isDome through isDometure and isDomefalse, and showing the
 * page again refreshes the configuration label.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.Threading;
using System.Windows.Forms;
using Common;
using G91.Mouse;

namespace G91
{
    /// <summary>
    /// 鼠标界面：显示当前配置，从这里打开配置管理（NewConfig）；页面建好后在 myNewsThread 上检查新闻
    /// </summary>
    public class MainForm : UserControl
    {
        /// <summary>所在的切换界面</summary>
        public TabControlEx _myMousePage;
        /// <summary>主窗体句柄</summary>
        public IntPtr _handle;
        /// <summary>
        /// Marked as a background thread in MainForm_Load, so a pending news check does not keep
        /// the process alive at exit.
        /// </summary>
        public Thread myNewsThread;
        /// <summary>窗口显示着（托盘拉起、最大化时为 true，退出时为 false）</summary>
        public bool isDome = false;
        /// <summary>当前配置的按键关联</summary>
        public ArrayList DataList = new ArrayList();
        /// <summary>
        /// Shared by ShowConfig and savexml on the UI thread; CheckNews creates its own MyXML, so
        /// the worker thread never touches this instance.
        /// </summary>
        private MyXML myxml = new MyXML();
        private Label title;
        private Label lblConfig;
        private ImageButton btnConfig;
        private PictureBoxEx btnMin;
        private PictureBoxEx btnClose;

        public MainForm()
        {
            this.title = new Label();
            this.lblConfig = new Label();
            this.btnConfig = new ImageButton();
            this.btnMin = new PictureBoxEx();
            this.btnClose = new PictureBoxEx();
            // 
            // title
            // 
            this.title.BackColor = Color.Transparent;
            this.title.Font = new Font("宋体", 18F, FontStyle.Bold);
            this.title.ForeColor = Color.White;
            this.title.Location = new Point(40, 30);
            this.title.Size = new Size(400, 40);
            this.title.Text = "G91 游戏鼠标";
            // 
            // lblConfig
            // 
            this.lblConfig.BackColor = Color.Transparent;
            this.lblConfig.ForeColor = Color.White;
            this.lblConfig.Location = new Point(40, 100);
            this.lblConfig.Size = new Size(400, 32);
            this.lblConfig.TextAlign = ContentAlignment.MiddleLeft;
            // 
            // btnConfig
            // 
            this.btnConfig.ForeColor = Color.White;
            this.btnConfig.HoverImage = global::G91.Properties.Resources.pzwj02_01;
            this.btnConfig.Image = global::G91.Properties.Resources.pzwj02_02;
            this.btnConfig.Location = new Point(450, 100);
            this.btnConfig.Name = "btnConfig";
            this.btnConfig.NormalImage = global::G91.Properties.Resources.pzwj02_02;
            this.btnConfig.SizeMode = PictureBoxSizeMode.AutoSize;
            this.btnConfig.Text = "配置管理";
            this.btnConfig.MouseClick += new MouseEventHandler(this.btnConfig_MouseClick);
            // 
            // btnMin
            // 
            this.btnMin.HoverImage = global::G91.Properties.Resources.sx;
            this.btnMin.Image = global::G91.Properties.Resources.sx;
            this.btnMin.Location = new Point(887, 7);
            this.btnMin.NormalImage = global::G91.Properties.Resources.sx;
            this.btnMin.SizeMode = PictureBoxSizeMode.AutoSize;
            this.btnMin.Click += new EventHandler(this.btnMin_Click);
            // 
            // btnClose
            // 
            this.btnClose.HoverImage = global::G91.Properties.Resources.gb;
            this.btnClose.Image = global::G91.Properties.Resources.gb;
            this.btnClose.Location = new Point(924, 7);
            this.btnClose.NormalImage = global::G91.Properties.Resources.gb;
            this.btnClose.SizeMode = PictureBoxSizeMode.AutoSize;
            this.btnClose.Click += new EventHandler(this.btnClose_Click);
            // 
            // MainForm
            // 
            this.BackColor = Color.FromArgb(30, 34, 38);
            this.Controls.Add(this.title);
            this.Controls.Add(this.lblConfig);
            this.Controls.Add(this.btnConfig);
            this.Controls.Add(this.btnMin);
            this.Controls.Add(this.btnClose);
            this.Font = new Font("微软雅黑", 10F);
            this.Size = new Size(990, 743);
            this.Load += new EventHandler(this.MainForm_Load);
        }

        /// <summary>
        /// The label is filled before the news thread starts, so the page shows its configuration
        /// even if the news check is slow or fails.
        /// </summary>
        private void MainForm_Load(object sender, EventArgs e)
        {
            ShowConfig();
            myNewsThread = new Thread(CheckNews);
            myNewsThread.IsBackground = true;
            myNewsThread.Start();
        }

        private void CheckNews()
        {
            // Any exception from the news check is swallowed here, because an exception escaping a
            // thread would end the whole process.
            try
            {
                new MyXML().CheckNews(this);
            }
            catch (Exception)
            {
            }
        }

        public void isDometure()
        {
            isDome = true;
            ShowConfig();
        }

        public void isDomefalse()
        {
            isDome = false;
        }

        private void ShowConfig()
        {
            // With no database path yet, the label keeps its old text. The name is cut at its
            // first dot, so a returned name such as game.v2.xml shows as game.
            if (DeviceInfo.m_sDataBaseFileDir.Length > 0)
                lblConfig.Text = "当前配置：" + myxml.ReadDataBaseName(DeviceInfo.m_sDataBaseFileDir).Split('.')[0];
        }

        /// <summary>
        /// 当前配置的五项值，顺序同 WriteConfigDetail：按键关联、宏号、DPI、DPI 等级、回报率。
        /// 本页没有可修改的值，参数不起作用。
        /// </summary>
        public ArrayList savexml(bool isSave)
        {
            // Reloads the config file on every call and returns a new ArrayList, so callers cannot
            // add to or remove from liConfigApp through the result.
            myxml.AppConfig(DeviceInfo.m_sCurConfigFile);
            return new ArrayList(myxml.liConfigApp);
        }

        private void btnConfig_MouseClick(object sender, MouseEventArgs e)
        {
            // Starts from a new empty list, which ReadMouseConfigure fills by ref; the macros and
            // device string it also returns are not used here.
            DataList = new ArrayList();
            List<ArrayList> macros = new List<ArrayList>();
            string decive = string.Empty;
            MyXML.ReadMouseConfigure(DeviceInfo.m_sCurConfigFile, ref DataList, ref macros, ref decive);
            // ShowDialog blocks until NewConfig closes, so the ShowConfig call that follows picks
            // up any configuration switched inside the dialog.
            new NewConfig(DataList, this).ShowDialog();
            ShowConfig();
        }

        private void btnMin_Click(object sender, EventArgs e)
        {
            (Control.FromHandle(this._handle) as Form).WindowState = FormWindowState.Minimized;
        }

        private void btnClose_Click(object sender, EventArgs e)
        {
            (Control.FromHandle(this._handle) as Form).Hide();
        }
    }
}
