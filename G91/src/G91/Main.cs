/*
 * Runs the main window of the G91 driver tool: a borderless, fixed-size form that starts hidden
 * and is reached through its tray icon. On load it sets up the config, language and update
 * folders, writes default settings based on what CreateConfigXML returns, and builds two tab
 * pages: the no-device page at index 0 and the mouse page at index 1. It then looks for the HID
 * device and sends it info requests. After that, Windows messages drive the form: device-change
 * notices go to the shared HID object in DeviceInfo, and MSG_DEVICEINFO messages switch tabs,
 * restore the window or end the process. Tray menu items show, hide or exit the window, and
 * closing the form aborts the HID worker threads.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Resources;
using System.Text;
using System.Threading;
using System.Windows.Forms;
using Common;
using G91.Properties;
using MG400BLL;
namespace G91
{
    /// <summary>
    /// Main 的摘要说明
    /// 
    /// </summary>
    public class Main : Form
    {
        #region 公共属性
        /// <summary>
        /// 辅助类
        /// 
        /// </summary>
        public static MyXML myxml = new MyXML();
        /// <summary>
        /// 定义出始化时是否正确初始化产生的默认配置文件
        /// 
        /// </summary>
        public bool isDefaultState = false;
        /// <summary>
        /// 鼠标界面
        /// 
        /// </summary>
        public MainForm _myMouse;
        public bool MouseUsbCon = false;
        public bool MouseRFCon = false;
        public bool KeyUsbCon = false;
        public bool KeyRFCon = false;
        #endregion
        #region 控件
        private PictureBoxEx pictureBoxEx1;
        private TabControlEx tabControlEx1;
        /// <summary>
        /// This tray icon, with its double-click handler and its msp menu, is the way back into the
        /// window after it hides itself in Main_Shown.
        /// </summary>
        private NotifyIcon MG627Driver;
        private System.Windows.Forms.ContextMenuStrip IconMenu;
        private ToolStripMenuItem toolMaxStripMenuItem;
        private ToolStripMenuItem toolMinToolStripMenuItem;
        private ToolStripMenuItem toolExitToolStripMenuItem;
        private System.Windows.Forms.Timer timerSend;
        private Common.ContextMenuStrip msp;
        private ToolStripMenuItem 最大化ToolStripMenuItem;
        private ToolStripMenuItem 退出ToolStripMenuItem;
        private ToolStripMenuItem 最小化ToolStripMenuItem;
        private IContainer components = null;
        #endregion
        #region 构造函数
        /// <summary>
        /// 构造函数
        /// 
        /// </summary>
        public Main()
        {
            // InitializeComponent runs after these assignments, so its ClientSize of 990 by 743,
            // with equal minimum and maximum sizes, decides the final size.
            this.AutoScaleMode = AutoScaleMode.None;
            this.AutoSize = true;
            this.AutoSizeMode = AutoSizeMode.GrowOnly;
            this.AutoValidate = AutoValidate.Disable;
            this.Width = 1024;
            this.Height = 728;
            InitializeComponent();
        }
        /// <summary>
        /// 析构函数
        /// 
        /// </summary>
        ~Main()
        {
        }
        #endregion
        #region 窗体同步显示、初始化函数
        /// <summary>
        /// 窗体load函数，进行窗体的显示和必要的初始化
        /// 
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Main_Load(object sender, EventArgs e)
        {
            // InitFile runs first so the DeviceInfo folder and config paths are set before the
            // other steps. InitControl must run before any message calls tabPage or uses _myMouse,
            // because it creates them. FindHid stores this form's Handle on the HID object.
            try
            {
                InitFile();
                InitLanguage();
                InitControl();
                FindHid();
                // The info request with type 2 is sent twice, and GetInfoData pauses 300 ms before
                // each send, so loading waits at least 600 ms here.
                GetInfoData(2);
                GetInfoData(2);
                setlan();
            }
            catch (System.Exception eee)
            {
                // The full exception text is shown, and no step after the failing one runs.
                MessageBox.Show(eee.ToString());
            }

        }
        /// <summary>
        /// 初始化配置内容
        /// 
        /// </summary>
        /// <param name="configname">配置名</param>
        /// <returns></returns>
        private ArrayList InitConfigArray(string configname)
        {
            // Every call returns the same five lines in the order WriteConfigDetail stores them:
            // physical key codes, logical key codes, report-rate codes, the DPI value and the DPI
            // level. Each of the first two lines holds nine numbers, one per button position named
            // beside it.
            return new ArrayList()
            {
                "208 209 210 212 211 225 224 213 214",//物理按键键值：左、中、右 侧键1 2（向前、向后） 滚轮上、下 DPI、单次DPI
				"0 0 0 0 0 0 0 0 0",//逻辑按键键值：左、中、右 侧键1 2（向前、向后） 滚轮上、下 DPI、单次DPI
				"2 4 6 8",//回报率：125、250、500、 1000
				"0",//DPI ： xy各级 0,1,2,3,4,5,6,7
				"1"//DPI等级:<.<1,>.<2,>.<3,>.<<4,>.<<<5,>.<<<<6,>.<<<<<7,>.<<<<<<8
			};
        }
        /// <summary>
        /// 初始化语言
        /// 
        /// </summary>
        public void InitLanguage()
        {
            myxml.GetLanguageList();
        }
        /// <summary>
        /// 初始化配置文件
        /// 
        /// </summary>
        private void InitFile()
        {
            // When StIsHighSystemVersion is true, the per-user copies of the config, language and
            // update folders are used and seeded from the install folders. Otherwise the install
            // folders are used directly.
            if (myxml.StIsHighSystemVersion())//高版本系统读写没有权限
            {
                string tmp_sXmlFolderDir = myxml.UserXMLFolderDir;//高版本系统中config文件夹路径
                // The config folder is seeded only when it is first created, so config files
                // already in the user folder are kept.
                if (!Directory.Exists(tmp_sXmlFolderDir))//农户文件夹不存在，创建
                {
                    Directory.CreateDirectory(tmp_sXmlFolderDir);
                    myxml.CopyFolder(myxml.XMLFolderDir, tmp_sXmlFolderDir);
                }
                string tmp_sLanFolderDir = myxml.UserLanFolderDir;//高版本系统中lan文件夹路径
                // Unlike the other two folders, the language folder is created and filled from
                // LanFolderDir whether or not it already exists, so this copy runs on every start.
                if (!Directory.Exists(tmp_sLanFolderDir))//农户文件夹不存在，创建
                {
                    Directory.CreateDirectory(tmp_sLanFolderDir);
                    myxml.CopyFolder(myxml.LanFolderDir, tmp_sLanFolderDir);
                }
                else
                {
                    Directory.CreateDirectory(tmp_sLanFolderDir);
                    myxml.CopyFolder(myxml.LanFolderDir, tmp_sLanFolderDir);
                }
                string tmp_sUpdateFolderDir = myxml.UserUpdateFolderDir;
                if (!Directory.Exists(tmp_sUpdateFolderDir))//更新文件夹不存在，创建
                {
                    Directory.CreateDirectory(tmp_sUpdateFolderDir);
                    myxml.CopyFolder(myxml.UpdateFolderDir, tmp_sUpdateFolderDir);
                }
                // Later steps in InitFile build file paths from m_sXmlFolderDir and
                // m_sDataBaseFileDir, so both branches set all four static paths.
                DeviceInfo.m_sXmlFolderDir = myxml.UserXMLFolderDir;
                DeviceInfo.m_sLanFolderDir = myxml.UserLanFolderDir;
                DeviceInfo.m_sDataBaseFileDir = myxml.UserDataBaseFileDir;
                DeviceInfo.m_sUpdataFolderDir = myxml.UserUpdateFolderDir;

            }
            else//低版本系统
            {
                // In this branch only the config folder is created if missing. The language,
                // database and update paths are used as they are.
                if (!Directory.Exists(myxml.XMLFolderDir))
                {
                    Directory.CreateDirectory(myxml.XMLFolderDir);//替代if(不存在){创建}
                }
                DeviceInfo.m_sXmlFolderDir = myxml.XMLFolderDir;//XML
                DeviceInfo.m_sLanFolderDir = myxml.LanFolderDir;//Lan
                DeviceInfo.m_sDataBaseFileDir = myxml.DataBaseFileDir;
                DeviceInfo.m_sUpdataFolderDir = myxml.UpdateFolderDir;
            }
            DeviceInfo.m_sDefaultConfigFileDir = DeviceInfo.m_sXmlFolderDir + "\\" + "配置_0.xml";
            string tmpname = "配置_0.xml";
            // CreateConfigXML's result decides what is written. On false, the five default lines
            // go into 配置_0.xml and a database file naming 配置_0.xml is created. On true, both are
            // left as they are.
            isDefaultState = myxml.CreateConfigXML(DeviceInfo.m_sDefaultConfigFileDir);
            if (!isDefaultState)
            {
                ArrayList detailArray = InitConfigArray(tmpname);
                int cnt = detailArray.Count;
                string[] details = new string[cnt];
                for (int i = 0; i < cnt; i++)
                {
                    details[i] = detailArray[i].ToString();
                }
                myxml.WriteConfigDetail(DeviceInfo.m_sDefaultConfigFileDir, details, isDefaultState);
                myxml.CreateDataBaseXML(DeviceInfo.m_sDataBaseFileDir, tmpname, isDefaultState);
            }
            // The database file gives the current config file name, which is joined to the config
            // folder. A stored name of 配置_0.xml therefore gives the same path as
            // m_sDefaultConfigFileDir.
            string tmpCurConfig = myxml.ReadDataBase(DeviceInfo.m_sDataBaseFileDir);
            DeviceInfo.m_sCurConfigFile = DeviceInfo.m_sXmlFolderDir + "\\" + tmpCurConfig;//整一条配置文件
            if (!isDefaultState)
            {
                //生成文件列表
                if (!File.Exists(DeviceInfo.m_sXmlFolderDir + "\\FileList.ini"))
                {
                    FileStream fs = new FileStream(DeviceInfo.m_sXmlFolderDir + "\\FileList.ini", FileMode.Create, FileAccess.Write);
                    StreamWriter m_streamWriter = new StreamWriter(fs, Encoding.Unicode);
                    // FileList.ini gets one UTF-16 line: the current config name up to its first
                    // dot, so 配置_0.xml becomes 配置_0. It is written only when the file is missing
                    // and isDefaultState is false.
                    m_streamWriter.WriteLine(tmpCurConfig.Split('.')[0]);
                    m_streamWriter.Close();
                    fs.Close();
                }
            }
        }
        /// <summary>
        /// 初始化获取USB设备
        /// 
        /// </summary>
        public void FindHid()
        {
            // The handle is stored on the shared HID object before ExitfindMyDeviceMouse runs, so
            // that call already sees it.
            DeviceInfo._findHidBll._myHid.frmMainHandle = this.Handle;
            DeviceInfo._findHidBll._myHid.ExitfindMyDeviceMouse();
            // The firmware update dialog opens modally only when both isMouseUpdate and
            // endthreadMouse are true, and Main_Load waits until it closes.
            if (DeviceInfo._findHidBll._myHid.isMouseUpdate && DeviceInfo._findHidBll._myHid.endthreadMouse)
            {
                new FW.UpdateFW("宋体", Resources._20160714114528263_easyicon_net_48).ShowDialog();
            }

        }

        /// <summary>
        /// Builds a 65-byte report: byte 0 is 0, byte 1 the MACRO_INFOR command, byte 2 the request
        /// type, and the other 62 bytes stay 0. It first blocks the calling UI thread for 300 ms.
        /// </summary>
        private void GetInfoData(byte type)
        {
            //发送获取设备信息请求
            Thread.Sleep(300);
            byte[] tmpBuf = new byte[65];
            tmpBuf[0] = 0x00;
            //START_MAKRO_PLAY_REQ
            tmpBuf[1] = FindHIDBLL.MACRO_INFOR;
            tmpBuf[2] = type;//获取PID
            DeviceInfo._findHidBll._myHid.SendToDevice64(tmpBuf, false, 1); //SendToDevice64 公共函数 发送数据
        }
        #endregion
        #region 自定义信息传输函数
        /// <summary>
        /// 传递、处理 设备状态信息
        /// 
        /// </summary>
        /// <param name="m"></param>
        protected override void WndProc(ref Message m)
        {
            //WndProc 是 c# 中的窗体过程 每个窗体都有该过程 结合代码Application.Run(new Main())一起看便可明白
            //Application.Run 中传递的窗体对象 他的窗体过程起作用 该窗体内部win32消息由此过程处理 上一行代码意思是调用
            //对象自身的窗体过程 将object m消息 传递给此函数
            if (m.Msg == 0x219)//类似于右键菜单通知窗体修改USB插拔控制读写参数标志
            {
                // Every 0x219 message (WM_DEVICECHANGE) is passed to the HID object and then
                // continues through the rest of this method and base.WndProc.
                DeviceInfo._findHidBll._myHid.OnDeviceChange(m);//设备状态 插拔鼠标
            }
            // This block and the one below see the same message. An lParam of 100 ends the process
            // at once, before any page logic runs.
            if (m.Msg == HIDCommonClass.MSG_DEVICEINFO)//设备信息 发给自身消息体MSG_DEVICEINFO = WM_USER + 101,
            {
                if (m.LParam.ToInt32() == 100)
                {
                    Process.GetCurrentProcess().Kill();
                }
            }
            #region 处理相关设备的信息
            //消息码和消息体mi.WM_DEVICESTATE + 2, mi.MSG_MOUSESTATE
            if (m.Msg == HIDCommonClass.MSG_DEVICEINFO)
            {


                // The checks below are separate ifs, so one message can match several of them.
                // wParam 2 with lParam 0 only selects tab 0, while lParam 1099 picks the tab from
                // endthreadMouse and shows the window.
                int wparam = m.WParam.ToInt32();
                int lparam = m.LParam.ToInt32();
                if (lparam == 1099)
                {
                    tabPage();
                    this.ShowTheFrom();
                }

                // Index 0 is the no-device page and index 1 the mouse page, following the order in
                // which InitControl adds them.
                if (wparam == 0x2 && lparam == 0x0) //Idle_DevState
                {
                    this.tabControlEx1.SelectedIndex = 0;
                }

                if (wparam == 0x2 && lparam == 0x1)
                {
                    this.tabControlEx1.SelectedIndex = 1;
                }
                // lParam 101 fully restores the window: it reappears in the taskbar, leaves the
                // minimized state and takes focus.
                if (m.LParam.ToInt32() == 101) //MSG_DEVICEINFO msg
                {
                    this.ShowInTaskbar = true;
                    this.WindowState = FormWindowState.Normal;
                    this.Visible = true;
                    this.BringToFront();
                    this.Activate();
                }

            }
            #endregion
            // Default form handling runs for every message that reaches this line, including those
            // handled above.
            base.WndProc(ref m);
        }
        #endregion
        #region 显示窗体函数
        /// <summary>
        /// 显示窗体函数
        /// 
        /// </summary>
        public void ShowTheFrom()
        {
            // A window that is minimized but visible only needs restoring. In every other case,
            // such as after Hide, it is shown first and then restored.
            if (this.WindowState == FormWindowState.Minimized && Visible == true)
            {
                this.WindowState = FormWindowState.Normal;
            }
            else
            {
                Show();
                this.WindowState = FormWindowState.Normal;
            }
        }
        #endregion
        #region 窗体move事件
        /// <summary>
        /// 窗体move事件
        /// 
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void tabControlEx1_MouseDown(object sender, MouseEventArgs e)
        {
            // Releasing mouse capture and sending 0x112 (WM_SYSCOMMAND) hands the drag to Windows,
            // so the borderless window can be moved by dragging the tab area with the left button.
            if (e.Button == MouseButtons.Left)
            {
                CommonClass.ReleaseCapture();
                CommonClass.SendMessage(this.Handle, 0x112, 0xF011, 0);
            }
        }
        #endregion
        #region 关闭窗体
        private void Main_FormClosing(object sender, FormClosingEventArgs e)
        {
            // Each HID worker thread that was started is aborted when the form closes.
            if (DeviceInfo._findHidBll._myHid.myThread != null) DeviceInfo._findHidBll._myHid.myThread.Abort();
            if (DeviceInfo._findHidBll._myHid.myMouseThread != null) DeviceInfo._findHidBll._myHid.myMouseThread.Abort();
        }
        #endregion
        private void toolMaxStripMenuItem_Click(object sender, EventArgs e)
        {
            // Uses the same restore logic as ShowTheFrom and does not reselect a tab.
            if (this.WindowState == FormWindowState.Minimized && Visible == true)
            {
                this.WindowState = FormWindowState.Normal;
            }
            else
            {
                Show();
                this.WindowState = FormWindowState.Normal;
            }

        }
        private void MainIcon_MouseDoubleClick(object sender, MouseEventArgs e)
        {
            // Unlike the menu items, a double-click on the tray icon always reselects the tab from
            // endthreadMouse and gives the mouse page this form's handle again.
            _myMouse.isDometure();
            this.tabPage();
            Show();//拉起来显示
            this.WindowState = FormWindowState.Normal;//拉起来之后进行还原
            _myMouse._handle = this.Handle;
            Activate();//激活窗体并给予它窗口焦点,点击托盘图标的时候判断设备管理器设备的连接状态,插拔的时候发送handle进行设备状态确认
        }
        public void tabPage()
        {
            // Only endthreadMouse on the shared HID object decides the tab: true shows the mouse
            // page (1), false the no-device page (0).
            if (DeviceInfo._findHidBll._myHid.endthreadMouse)//鼠标存在
            {
                this.tabControlEx1.SelectedIndex = 1;
            }
            else//鼠标不存在
            {
                this.tabControlEx1.SelectedIndex = 0;
            }
        }

        private void 退出ToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // The mouse page is told to stop, and its thread and the HID mouse thread are aborted
            // before Application.ExitThread ends this thread's message loop.
            _myMouse.isDomefalse();
            if (DeviceInfo._findHidBll._myHid.myMouseThread != null)
            {
                DeviceInfo._findHidBll._myHid.myMouseThread.Abort();
            }
            if (_myMouse.myNewsThread != null)
            {
                _myMouse.myNewsThread.Abort();
            }
            Application.ExitThread();//若退出失败，说明线程没有停止或者退出
            Close();
        }

        private void 最大化ToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // A window that is minimized but visible only has its state restored. Otherwise the
            // tab is chosen again and the window shown. In both cases isDometure is called on the
            // mouse page afterwards.
            if (this.WindowState == FormWindowState.Minimized && Visible == true)
            {
                this.WindowState = FormWindowState.Normal;
            }
            else
            {
                tabPage();
                Show();
                this.WindowState = FormWindowState.Normal;
            }
            _myMouse.isDometure();

        }
        /// <summary>
        /// 初始化控件
        /// 
        /// </summary>
        private void InitControl()
        {
            //对窗体本身进行异形处理
            BitmapRegion.CreateControlRegion(this, Resources.logo08);
            //添加子页面
            TabPage tabPage_Mouse = new TabPage();
            // The no-device page is added first, so it has index 0, and the mouse page has index
            // 1. WndProc and tabPage select pages by these indices, so changing the order here
            // changes which page they show.
            TabPage tabPage_NoDevice = new TabPage();

            _myMouse = new MainForm();//创建鼠标界面实例
            _myMouse.Dock = DockStyle.Fill;//将鼠标界面调整到适合子窗体
            tabPage_Mouse.Controls.Add(_myMouse);//加入到选项卡界面中 
            //初始化mainForm


            主界面.NotDevice NotDev = new 主界面.NotDevice();
            NotDev.Dock = DockStyle.Fill;
            tabPage_NoDevice.Controls.Add(NotDev);

            this.tabControlEx1.TabPages.AddRange(new TabPage[] {//加入到切换界面的列表
                tabPage_NoDevice,
                tabPage_Mouse});

            this.tabControlEx1.SelectedTab = tabPage_Mouse;
            //连接到
            _myMouse._myMousePage = this.tabControlEx1;
            // Both pages get this form's Handle, and _myMouse also keeps a reference to the tab
            // control.
            _myMouse._handle = Handle;
            NotDev._handle = Handle;
        }
        public void setlan()
        {
            SetFont();
        }
        private void SetFont()
        {
        }
        private void Main_Shown(object sender, EventArgs e)
        {
            // Hiding the form on Shown, together with the Minimized start state from
            // InitializeComponent, keeps the window out of view at start. The tray icon or a
            // MSG_DEVICEINFO message with lParam 101 or 1099 brings it back.
            Visible = false;
        }
        protected override CreateParams CreateParams
        {
            get
            {
                CreateParams handleparam = base.CreateParams;
                // The bit is ORed into the base create parameters, so every style WinForms already
                // chose is kept.
                handleparam.Style = (handleparam.Style) | (131072);//WS_MINIMIZEBOX
                return handleparam;
            }
        }

        private void 最小化ToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // Minimizing and then hiding removes the window from view and from the taskbar.
            // ShowTheFrom and the tray handlers undo both.
            this.WindowState = FormWindowState.Minimized;
            this.Hide();
        }
        #region IDisposable 回收资源
        protected override void Dispose(bool disposing)
        {
            // Disposes the parts owned by the components container, such as the tray icon, its
            // menus and the timer.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
        #endregion
        #region 窗体设计器生成的代码
        /// <summary>
        /// Creates the controls and wires up the events. The form is borderless, fixed at 990 by
        /// 743 and starts minimized, and its tray icon uses the msp menu to restore, minimize or
        /// exit.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new Container();
            ComponentResourceManager resources = new ComponentResourceManager(typeof(Main));
            this.IconMenu = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.toolMaxStripMenuItem = new ToolStripMenuItem();
            this.toolMinToolStripMenuItem = new ToolStripMenuItem();
            this.toolExitToolStripMenuItem = new ToolStripMenuItem();
            this.timerSend = new System.Windows.Forms.Timer(this.components);
            this.tabControlEx1 = new TabControlEx();
            this.pictureBoxEx1 = new PictureBoxEx();
            this.MG627Driver = new NotifyIcon(this.components);
            this.msp = new Common.ContextMenuStrip(this.components);
            this.最大化ToolStripMenuItem = new ToolStripMenuItem();
            this.最小化ToolStripMenuItem = new ToolStripMenuItem();
            this.退出ToolStripMenuItem = new ToolStripMenuItem();
            this.IconMenu.SuspendLayout();
            ((ISupportInitialize)(this.pictureBoxEx1)).BeginInit();
            this.msp.SuspendLayout();
            this.SuspendLayout();
            // 
            // IconMenu
            // 
            this.IconMenu.BackColor = SystemColors.ActiveBorder;
            this.IconMenu.Items.AddRange(new ToolStripItem[] {
                this.toolMaxStripMenuItem,
                this.toolMinToolStripMenuItem,
                this.toolExitToolStripMenuItem});
            this.IconMenu.Name = "IconMenu";
            this.IconMenu.Size = new Size(125, 70);
            // 
            // toolMaxStripMenuItem
            // 
            this.toolMaxStripMenuItem.DisplayStyle = ToolStripItemDisplayStyle.Text;
            this.toolMaxStripMenuItem.ForeColor = Color.White;
            this.toolMaxStripMenuItem.Name = "toolMaxStripMenuItem";
            this.toolMaxStripMenuItem.Size = new Size(124, 22);
            this.toolMaxStripMenuItem.Text = "toolMax";
            this.toolMaxStripMenuItem.Click += new EventHandler(this.toolMaxStripMenuItem_Click);
            // 
            // toolMinToolStripMenuItem
            // 
            this.toolMinToolStripMenuItem.DisplayStyle = ToolStripItemDisplayStyle.Text;
            this.toolMinToolStripMenuItem.ForeColor = Color.White;
            this.toolMinToolStripMenuItem.Name = "toolMinToolStripMenuItem";
            this.toolMinToolStripMenuItem.Size = new Size(124, 22);
            this.toolMinToolStripMenuItem.Text = "toolMin";
            // 
            // toolExitToolStripMenuItem
            // 
            this.toolExitToolStripMenuItem.DisplayStyle = ToolStripItemDisplayStyle.Text;
            this.toolExitToolStripMenuItem.ForeColor = Color.White;
            this.toolExitToolStripMenuItem.Name = "toolExitToolStripMenuItem";
            this.toolExitToolStripMenuItem.Size = new Size(124, 22);
            this.toolExitToolStripMenuItem.Text = "toolExit";
            // 
            // tabControlEx1
            // 
            this.tabControlEx1.Appearance = TabAppearance.FlatButtons;
            this.tabControlEx1.Location = new Point(0, 0);
            this.tabControlEx1.Name = "tabControlEx1";
            this.tabControlEx1.SelectedIndex = 0;
            this.tabControlEx1.Size = new Size(990, 743);
            this.tabControlEx1.SizeMode = TabSizeMode.Fixed;
            this.tabControlEx1.TabIndex = 1;
            this.tabControlEx1.MouseDown += new MouseEventHandler(this.tabControlEx1_MouseDown);
            // 
            // pictureBoxEx1
            // 
            this.pictureBoxEx1.BackColor = Color.Transparent;
            this.pictureBoxEx1.Dock = DockStyle.Fill;
            this.pictureBoxEx1.DownImage = null;
            this.pictureBoxEx1.HoverBackColor = Color.Empty;
            this.pictureBoxEx1.HoverImage = null;
            this.pictureBoxEx1.IsSmall = false;
            this.pictureBoxEx1.LeaveBackColor = Color.Empty;
            this.pictureBoxEx1.Location = new Point(0, 0);
            this.pictureBoxEx1.Name = "pictureBoxEx1";
            this.pictureBoxEx1.NormalImage = null;
            this.pictureBoxEx1.Size = new Size(990, 743);
            this.pictureBoxEx1.TabIndex = 0;
            this.pictureBoxEx1.TabStop = false;
            this.pictureBoxEx1.ToolTipText = null;
            // 
            // MG627Driver
            // 
            this.MG627Driver.ContextMenuStrip = this.msp;
            this.MG627Driver.Icon = ((Icon)(resources.GetObject("MG627Driver.Icon")));
            this.MG627Driver.Text = "G91 Driver";
            this.MG627Driver.Visible = true;
            this.MG627Driver.MouseDoubleClick += new MouseEventHandler(this.MainIcon_MouseDoubleClick);
            // 
            // msp
            // 
            this.msp.Font = new Font("宋体", 10F);
            this.msp.GripStyle = ToolStripGripStyle.Visible;
            this.msp.IsMarginColor = false;
            this.msp.Items.AddRange(new ToolStripItem[] {
                this.最大化ToolStripMenuItem,
                this.最小化ToolStripMenuItem,
                this.退出ToolStripMenuItem});
            this.msp.Name = "msp";
            this.msp.Size = new Size(116, 76);
            // 
            // 最大化ToolStripMenuItem
            // 
            this.最大化ToolStripMenuItem.Font = new Font("微软雅黑", 9.75F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(134)));
            this.最大化ToolStripMenuItem.ForeColor = Color.Black;
            this.最大化ToolStripMenuItem.Name = "最大化ToolStripMenuItem";
            this.最大化ToolStripMenuItem.Size = new Size(115, 24);
            this.最大化ToolStripMenuItem.Text = "最大化";
            this.最大化ToolStripMenuItem.Click += new EventHandler(this.最大化ToolStripMenuItem_Click);
            // 
            // 最小化ToolStripMenuItem
            // 
            this.最小化ToolStripMenuItem.Font = new Font("微软雅黑", 9.75F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(134)));
            this.最小化ToolStripMenuItem.ForeColor = Color.Black;
            this.最小化ToolStripMenuItem.Name = "最小化ToolStripMenuItem";
            this.最小化ToolStripMenuItem.Size = new Size(115, 24);
            this.最小化ToolStripMenuItem.Text = "最小化";
            this.最小化ToolStripMenuItem.Click += new EventHandler(this.最小化ToolStripMenuItem_Click);
            // 
            // 退出ToolStripMenuItem
            // 
            this.退出ToolStripMenuItem.Font = new Font("微软雅黑", 9.75F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(134)));
            this.退出ToolStripMenuItem.ForeColor = Color.Black;
            this.退出ToolStripMenuItem.Name = "退出ToolStripMenuItem";
            this.退出ToolStripMenuItem.Size = new Size(115, 24);
            this.退出ToolStripMenuItem.Text = "退出";
            this.退出ToolStripMenuItem.Click += new EventHandler(this.退出ToolStripMenuItem_Click);
            // 
            // Main
            // 
            this.AutoScaleMode = AutoScaleMode.None;
            this.AutoValidate = AutoValidate.Disable;
            this.BackColor = Color.Gray;
            this.BackgroundImageLayout = ImageLayout.None;
            this.ClientSize = new Size(990, 743);
            this.Controls.Add(this.tabControlEx1);
            this.Controls.Add(this.pictureBoxEx1);
            this.DoubleBuffered = true;
            this.FormBorderStyle = FormBorderStyle.None;
            this.Icon = ((Icon)(resources.GetObject("$this.Icon")));
            this.MaximumSize = new Size(990, 743);
            this.MinimumSize = new Size(990, 743);
            this.Name = "Main";
            this.StartPosition = FormStartPosition.CenterScreen;
            this.Text = "G91 Driver";
            this.WindowState = FormWindowState.Minimized;
            this.FormClosing += new FormClosingEventHandler(this.Main_FormClosing);
            this.Load += new EventHandler(this.Main_Load);
            this.Shown += new EventHandler(this.Main_Shown);
            this.IconMenu.ResumeLayout(false);
            ((ISupportInitialize)(this.pictureBoxEx1)).EndInit();
            this.msp.ResumeLayout(false);
            this.ResumeLayout(false);
        }
        #endregion
    }
}
