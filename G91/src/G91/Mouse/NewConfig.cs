/*
 * Manages mouse configuration profiles in a borderless dialog. Profile names are kept one per line
 * in FileList.ini, mirrored in myConfigNameList and the list box, and each name is backed by an
 * XML file in DeviceInfo.m_sXmlFolderDir. Applying a profile loads it into myxmlApp and clears the
 * device. MacroPowercheck and MacroDownload then take turns, driven by the HID down_event, to send
 * each macro in chunks of up to 59 bytes, followed by the wheel-key and sensitivity settings.
 * Exporting runs loadMouseAllMacroData on a worker thread, which requests each macro's text in
 * turn as SendOrNot sets RecTag, and saves the collected SaveDatalist after the save dialog
 * returns OK.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Text;
using System.Threading;
using System.Windows.Forms;
using Common;
using G91.小界面;
using MG400BLL;

namespace G91.Mouse
{
    public class NewConfig : Form
    {
        private ImageButtonEx imageButtonEx1;
        private ImageButtonEx btnok;
        private ImageButtonEx btnIn;
        private ImageButtonEx btnNew;
        private ImageButtonEx btnDel;
        private ImageButtonEx btnOut;
        private PictureBoxEx btnClose;
        private LM.CLibrary.Controls.LMVScrollBar lmvScroll;
        private ListBoxExxMacro ConfigList;
        private IContainer components = null;
        private MainForm _MainFormData;
        /// <summary>
        /// Received from the constructor and written out unchanged by the export handler as the
        /// first data argument of SaveAllMouseData.
        /// </summary>
        public ArrayList KeyboardRelationList = new ArrayList();
        private List<ArrayList> KeyboardDatalist = new List<ArrayList>();
        /// <summary>
        /// Filled by the export worker thread with one ArrayList per macro, and read only after
        /// that thread has been joined.
        /// </summary>
        private List<ArrayList> SaveDatalist = new List<ArrayList>();
        /// <summary>
        /// Handshake flag shared with the export thread. The thread clears it after each request,
        /// and SendOrNot sets it again when a device event arrives, which lets the thread take the
        /// next step.
        /// </summary>
        private bool RecTag = true;
        /// <summary>
        /// Holds the profile names in FileList.ini order. UpdateList rewrites the file from this
        /// list, so it must change together with ConfigList.Items.
        /// </summary>
        private List<string> myConfigNameList = new List<string>();
        /// <summary>
        /// Holds the profile being applied. Its list holds the macros that MacroDownload sends, and
        /// its liConfigApp holds the settings that MacroPowercheck sends last.
        /// </summary>
        private MyXML myxmlApp = new MyXML();
        /// <summary>
        /// During export this is the index of the next macro to request. It is also one past the
        /// macro whose data is waiting to be packed.
        /// </summary>
        private int MacroNum;
        private int MacroCount;
        /// <summary>
        /// Set while an apply is in progress, and checked by MacroDownload on every device event.
        /// </summary>
        private bool issend = false;
        private bool CanSend = false;
        /// <summary>
        /// Number of bytes of the current macro's _mydata already sent. It is also the address
        /// offset added to DataAccessMouse.
        /// </summary>
        private int offset = 0;
        /// <summary>
        /// Address that the next chunk must match before it is sent. It takes DataAccessMouse for
        /// the first chunk and LastAccessMouse for every later chunk.
        /// </summary>
        private int rec_addr = 0;
        /// <summary>
        /// Position in myxmlApp.list of the macro being downloaded. When it reaches the list count,
        /// MacroPowercheck sends the settings instead.
        /// </summary>
        private int macroIndex = 0;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Designer layout code. It places the buttons in a column on the right and binds the
        /// scroll bar to ConfigList. btnOut's click is wired to btnOut_MouseClick_1, the export
        /// handler.
        /// </summary>
        private void InitializeComponent()
        {
            ComponentResourceManager resources = new ComponentResourceManager(typeof(NewConfig));
            this.imageButtonEx1 = new ImageButtonEx();
            this.btnok = new ImageButtonEx();
            this.btnIn = new ImageButtonEx();
            this.btnNew = new ImageButtonEx();
            this.btnDel = new ImageButtonEx();
            this.btnOut = new ImageButtonEx();
            this.btnClose = new PictureBoxEx();
            this.lmvScroll = new LM.CLibrary.Controls.LMVScrollBar();
            this.ConfigList = new ListBoxExxMacro();
            ((System.ComponentModel.ISupportInitialize)(this.imageButtonEx1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.btnok)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.btnIn)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.btnNew)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.btnDel)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.btnOut)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.btnClose)).BeginInit();
            this.SuspendLayout();
            // 
            // imageButtonEx1
            // 
            this.imageButtonEx1.BackColor = Color.Transparent;
            this.imageButtonEx1.DialogResult = System.Windows.Forms.DialogResult.None;
            this.imageButtonEx1.DownImage = null;
            this.imageButtonEx1.flag = 0;
            this.imageButtonEx1.ForeColor = Color.White;
            this.imageButtonEx1.HoverImage = global::G91.Properties.Resources.bu10;
            this.imageButtonEx1.id = 1;
            this.imageButtonEx1.IsSmall = true;
            this.imageButtonEx1.Location = new System.Drawing.Point(233, 400);
            this.imageButtonEx1.Name = "imageButtonEx1";
            this.imageButtonEx1.NormalImage = ((Image)(resources.GetObject("imageButtonEx1.NormalImage")));
            this.imageButtonEx1.Size = new System.Drawing.Size(78, 32);
            this.imageButtonEx1.SizeMode = PictureBoxSizeMode.AutoSize;
            this.imageButtonEx1.TabIndex = 3;
            this.imageButtonEx1.TabStop = false;
            this.imageButtonEx1.Text = "取消";
            this.imageButtonEx1.ToolTipText = null;
            this.imageButtonEx1.MouseClick += new MouseEventHandler(this.imageButtonEx1_MouseClick);
            // 
            // btnok
            // 
            this.btnok.BackColor = Color.Transparent;
            this.btnok.DialogResult = System.Windows.Forms.DialogResult.None;
            this.btnok.DownImage = null;
            this.btnok.flag = 0;
            this.btnok.ForeColor = Color.White;
            this.btnok.HoverImage = global::G91.Properties.Resources.pzwj02_09;
            this.btnok.id = 1;
            this.btnok.IsSmall = true;
            this.btnok.Location = new System.Drawing.Point(233, 362);
            this.btnok.Name = "btnok";
            this.btnok.NormalImage = global::G91.Properties.Resources.pzwj02_10;
            this.btnok.Size = new System.Drawing.Size(78, 32);
            this.btnok.SizeMode = PictureBoxSizeMode.AutoSize;
            this.btnok.TabIndex = 2;
            this.btnok.TabStop = false;
            this.btnok.ToolTipText = "应用";
            this.btnok.MouseClick += new MouseEventHandler(this.btnok_MouseClick);
            // 
            // btnIn
            // 
            this.btnIn.BackColor = Color.Transparent;
            this.btnIn.DialogResult = System.Windows.Forms.DialogResult.None;
            this.btnIn.DownImage = null;
            this.btnIn.flag = 0;
            this.btnIn.ForeColor = Color.White;
            this.btnIn.HoverImage = global::G91.Properties.Resources.pzwj02_03;
            this.btnIn.id = 1;
            this.btnIn.IsSmall = true;
            this.btnIn.Location = new System.Drawing.Point(233, 107);
            this.btnIn.Name = "btnIn";
            this.btnIn.NormalImage = global::G91.Properties.Resources.pzwj02_04;
            this.btnIn.Size = new System.Drawing.Size(78, 32);
            this.btnIn.SizeMode = PictureBoxSizeMode.AutoSize;
            this.btnIn.TabIndex = 5;
            this.btnIn.TabStop = false;
            this.btnIn.ToolTipText = "导入Profile";
            this.btnIn.MouseClick += new MouseEventHandler(this.btnIn_MouseClick);
            // 
            // btnNew
            // 
            this.btnNew.BackColor = Color.Transparent;
            this.btnNew.DialogResult = System.Windows.Forms.DialogResult.None;
            this.btnNew.DownImage = null;
            this.btnNew.flag = 0;
            this.btnNew.ForeColor = Color.White;
            this.btnNew.HoverImage = global::G91.Properties.Resources.pzwj02_01;
            this.btnNew.id = 1;
            this.btnNew.IsSmall = true;
            this.btnNew.Location = new System.Drawing.Point(233, 69);
            this.btnNew.Name = "btnNew";
            this.btnNew.NormalImage = global::G91.Properties.Resources.pzwj02_02;
            this.btnNew.Size = new System.Drawing.Size(78, 32);
            this.btnNew.SizeMode = PictureBoxSizeMode.AutoSize;
            this.btnNew.TabIndex = 4;
            this.btnNew.TabStop = false;
            this.btnNew.ToolTipText = "新增Profile";
            this.btnNew.MouseClick += new MouseEventHandler(this.btnNew_MouseClick);
            // 
            // btnDel
            // 
            this.btnDel.BackColor = Color.Transparent;
            this.btnDel.DialogResult = System.Windows.Forms.DialogResult.None;
            this.btnDel.DownImage = null;
            this.btnDel.flag = 0;
            this.btnDel.ForeColor = Color.White;
            this.btnDel.HoverImage = global::G91.Properties.Resources.pzwj02_07;
            this.btnDel.id = 1;
            this.btnDel.IsSmall = true;
            this.btnDel.Location = new System.Drawing.Point(233, 183);
            this.btnDel.Name = "btnDel";
            this.btnDel.NormalImage = global::G91.Properties.Resources.pzwj02_08;
            this.btnDel.Size = new System.Drawing.Size(78, 32);
            this.btnDel.SizeMode = PictureBoxSizeMode.AutoSize;
            this.btnDel.TabIndex = 7;
            this.btnDel.TabStop = false;
            this.btnDel.ToolTipText = "删除";
            this.btnDel.MouseClick += new MouseEventHandler(this.btnDel_MouseClick);
            // 
            // btnOut
            // 
            this.btnOut.BackColor = Color.Transparent;
            this.btnOut.DialogResult = System.Windows.Forms.DialogResult.None;
            this.btnOut.DownImage = null;
            this.btnOut.flag = 0;
            this.btnOut.ForeColor = Color.White;
            this.btnOut.HoverImage = global::G91.Properties.Resources.pzwj02_05;
            this.btnOut.id = 1;
            this.btnOut.IsSmall = true;
            this.btnOut.Location = new System.Drawing.Point(233, 145);
            this.btnOut.Name = "btnOut";
            this.btnOut.NormalImage = global::G91.Properties.Resources.pzwj02_06;
            this.btnOut.Size = new System.Drawing.Size(78, 32);
            this.btnOut.SizeMode = PictureBoxSizeMode.AutoSize;
            this.btnOut.TabIndex = 6;
            this.btnOut.TabStop = false;
            this.btnOut.ToolTipText = "导出Profile";
            this.btnOut.MouseClick += new MouseEventHandler(this.btnOut_MouseClick_1);
            // 
            // btnClose
            // 
            this.btnClose.BackColor = Color.Transparent;
            this.btnClose.DownImage = null;
            this.btnClose.HoverBackColor = Color.Empty;
            this.btnClose.HoverImage = global::G91.Properties.Resources.bu05;
            this.btnClose.Image = global::G91.Properties.Resources.bu05_1;
            this.btnClose.IsSmall = false;
            this.btnClose.LeaveBackColor = Color.Empty;
            this.btnClose.Location = new System.Drawing.Point(292, 28);
            this.btnClose.Name = "btnClose";
            this.btnClose.NormalImage = global::G91.Properties.Resources.bu05_1;
            this.btnClose.Size = new System.Drawing.Size(22, 23);
            this.btnClose.SizeMode = PictureBoxSizeMode.AutoSize;
            this.btnClose.TabIndex = 26;
            this.btnClose.TabStop = false;
            this.btnClose.ToolTipText = null;
            this.btnClose.MouseClick += new MouseEventHandler(this.btnClose_MouseClick);
            // 
            // lmvScroll
            // 
            this.lmvScroll.AutoSize = true;
            this.lmvScroll.BackColor = Color.Transparent;
            this.lmvScroll.BindControl = this.ConfigList;
            this.lmvScroll.ColorBg = Color.DarkOliveGreen;
            this.lmvScroll.ColorLine = Color.DarkOliveGreen;
            this.lmvScroll.ImageDownArrow = global::G91.Properties.Resources.bu11_2;
            this.lmvScroll.ImageThumb = global::G91.Properties.Resources.gdt02;
            this.lmvScroll.ImageUpArrow = global::G91.Properties.Resources.bu11_1;
            this.lmvScroll.Location = new System.Drawing.Point(212, 48);
            this.lmvScroll.Maximum = 100;
            this.lmvScroll.Minimum = 100;
            this.lmvScroll.Name = "lmvScroll";
            this.lmvScroll.Size = new System.Drawing.Size(9, 376);
            this.lmvScroll.SmallChange = 10;
            this.lmvScroll.TabIndex = 41;
            this.lmvScroll.ThumbHeight = 10;
            this.lmvScroll.Value = 0;
            // 
            // ConfigList
            // 
            this.ConfigList.BackColor = Color.Transparent;
            this.ConfigList.BodyColor = Color.Transparent;
            this.ConfigList.BorderStyle = BorderStyle.None;
            this.ConfigList.canDoubleClick = false;
            this.ConfigList.DescriptionColor = Color.Black;
            this.ConfigList.DrawMode = DrawMode.OwnerDrawVariable;
            this.ConfigList.Font = new Font("微软雅黑", 9F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(134)));
            this.ConfigList.ForeColor = Color.White;
            this.ConfigList.FormattingEnabled = true;
            this.ConfigList.ItemHeight = 20;
            this.ConfigList.Location = new System.Drawing.Point(36, 56);
            this.ConfigList.Name = "ConfigList";
            this.ConfigList.SelectedColor = Color.White;
            this.ConfigList.Size = new System.Drawing.Size(188, 370);
            this.ConfigList.TabIndex = 40;
            this.ConfigList.TitleColor = Color.White;
            this.ConfigList.VerticalScrollbar = false;
            // 
            // NewConfig
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.BackgroundImage = global::G91.Properties.Resources.pzwj13;
            this.ClientSize = new System.Drawing.Size(322, 472);
            this.Controls.Add(this.lmvScroll);
            this.Controls.Add(this.ConfigList);
            this.Controls.Add(this.btnClose);
            this.Controls.Add(this.btnDel);
            this.Controls.Add(this.btnOut);
            this.Controls.Add(this.btnIn);
            this.Controls.Add(this.btnNew);
            this.Controls.Add(this.imageButtonEx1);
            this.Controls.Add(this.btnok);
            this.FormBorderStyle = FormBorderStyle.None;
            this.Icon = ((Icon)(resources.GetObject("$this.Icon")));
            this.Name = "NewConfig";
            this.ShowInTaskbar = false;
            this.StartPosition = FormStartPosition.CenterScreen;
            this.Load += new EventHandler(this.NewConfig_Load);
            this.MouseDown += new MouseEventHandler(this.NewConfig_MouseDown);
            ((System.ComponentModel.ISupportInitialize)(this.imageButtonEx1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.btnok)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.btnIn)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.btnNew)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.btnDel)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.btnOut)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.btnClose)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        public NewConfig(ArrayList DataList, MainForm MainFormData)
        {
            this.InitializeComponent();
            this._MainFormData = MainFormData;
            this.KeyboardRelationList = DataList;
            // CreateControlRegion receives a bitmap resource for this form, which has no border.
            BitmapRegion.CreateControlRegion(this, Properties.Resources.pzwj14);
        }

        private void btnClose_MouseClick(object sender, MouseEventArgs e)
        {
            this.Close();
        }

        private void imageButtonEx1_MouseClick(object sender, MouseEventArgs e)
        {
            this.Close();
        }

        /// <summary>
        /// Hooks the apply handler to device events, then fills the list from FileList.ini.
        /// </summary>
        private void NewConfig_Load(object sender, EventArgs e)
        {
            // The handler is removed and then added, so reloading the form never leaves MacroDownload
            // attached twice.
            DeviceInfo._findHidBll._myHid.down_event -= MacroDownload;
            DeviceInfo._findHidBll._myHid.down_event += MacroDownload;
            this.LoadFile();
        }

        /// <summary>
        /// Reads FileList.ini as UTF-16 (Encoding.Unicode), one profile name per line, including
        /// blank lines. The StreamReader constructor throws if the file does not exist, so callers
        /// need it to be present.
        /// </summary>
        public List<string> ReadProfile()
        {
            StreamReader fileListReader = new StreamReader(DeviceInfo.m_sXmlFolderDir + "\\FileList.ini", System.Text.Encoding.Unicode);
            List<string> list_title_name = new List<string>();
            string list_content = "";
            while ((list_content = fileListReader.ReadLine()) != null)
            {
                list_title_name.Add(list_content);
            }
            fileListReader.Close();
            return list_title_name;
        }

        /// <summary>
        /// Both branches write one UTF-16 line containing txt. The first appends to an existing
        /// FileList.ini, and the second creates the file first.
        /// </summary>
        public void WrieProfile(string txt)
        {
            if (File.Exists(DeviceInfo.m_sXmlFolderDir + "\\FileList.ini"))
            {
                FileStream file = new FileStream(DeviceInfo.m_sXmlFolderDir + "\\FileList.ini", FileMode.Append, FileAccess.Write);
                StreamWriter sw = new StreamWriter(file, Encoding.Unicode);
                sw.WriteLine(txt);
                sw.Close();
                file.Close();
            }
            else
            {
                FileStream file = new FileStream(DeviceInfo.m_sXmlFolderDir + "\\FileList.ini", FileMode.Create, FileAccess.Write);
                StreamWriter sw = new StreamWriter(file, Encoding.Unicode);
                sw.WriteLine(txt);
                sw.Close();
                file.Close();
            }
        }

        /// <summary>
        /// Adds one list item per line of FileList.ini. The item whose title equals the current
        /// database profile name is selected and marked with CheckImage, which is the flag the
        /// apply and delete handlers treat as "in use".
        /// </summary>
        public void LoadFile()
        {
            ConfigList.canDoubleClick = true;
            myConfigNameList.Clear();
            MyXML mxml = new MyXML();
            //考虑引用数据库文件中最后的配置文件
            string DataBaseName = mxml.ReadDataBaseName(DeviceInfo.m_sDataBaseFileDir).Split('.')[0];

            DirectoryInfo TheFolder = new DirectoryInfo(DeviceInfo.m_sXmlFolderDir);
            List<string> st = this.ReadProfile();

            int j = 0;
            foreach (string document in st)
            {
                j++;
                this.myConfigNameList.Add(document);
                ListBoxItem item = new ListBoxItem();
                item.Title = document;
                this.ConfigList.Items.Add(item);
                if (item.Title == DataBaseName)
                {
                    this.ConfigList.SelectedItem = item;
                    item.CheckImage = true;
                }
            }
            // With 5 profiles the maximum becomes 4. The thumb height is the integer count of
            // visible rows, 370 / 20 = 18.
            lmvScroll.Maximum = st.Count - 1;
            lmvScroll.ThumbHeight = ConfigList.Height / ConfigList.ItemHeight;
        }

        private void NewConfig_MouseDown(object sender, MouseEventArgs e)
        {
            // Only the left button acts. It releases mouse capture and then sends a window message
            // to this form's own handle.
            if (e.Button == MouseButtons.Left)
            {
                CommonClass.ReleaseCapture();
                CommonClass.SendMessage(this.Handle, 274, 61457, 0);
            }
        }

        /// <summary>
        /// Adds a profile under the first free generated name and records it in FileList.ini. The
        /// profile's XML is a copy of Default.xml, and the new item is selected only when that copy
        /// is made. If Default.xml is absent, the name is still listed but no XML file is created.
        /// </summary>
        private void btnNew_MouseClick(object sender, MouseEventArgs e)
        {
            MyXML myxml = new MyXML();
            ListBoxItem tem = new ListBoxItem();
            tem.Title = this.SetNewProFileName();
            this.ConfigList.Items.Add(tem);
            this.myConfigNameList.Add(tem.Title);
            WrieProfile(tem.Title);
            string dir_new = DeviceInfo.m_sXmlFolderDir + "//" + tem.Title + ".xml";
            string dir_old = DeviceInfo.m_sXmlFolderDir + "//Default.xml";
            if (File.Exists(dir_old))
            {
                File.Copy(dir_old, dir_new);
                this.ConfigList.SelectedItem = tem;
            }
            // Between 17 and 360 items, each new item lengthens the scroll range by one and moves
            // the thumb down by one.
            if (this.ConfigList.Items.Count >= 17 && ConfigList.Items.Count <= 360)
            {
                this.lmvScroll._ThumbTop++;
                this.lmvScroll.Maximum += 1;
                this.lmvScroll.ThumbHeight = ConfigList.Height / ConfigList.ItemHeight;
            }

        }

        /// <summary>
        /// Tries 配置_0, 配置_1 and so on, and returns the first name not already in myConfigNameList.
        /// For example, with names 配置_0 and 配置_1 the first two tries collide and 配置_2 is returned.
        /// The loop runs Count + 1 times, so among that many candidates at least one is free.
        /// </summary>
        public string SetNewProFileName()
        {
            string tittle = string.Empty;
            int strm = 0;
            bool st = false;
            for (int j = 0; j < myConfigNameList.Count + 1; j++)
            {
                tittle = "配置_" + strm.ToString();
                foreach (var name in myConfigNameList)
                {
                    if (name == tittle)
                    {
                        st = true;
                    }
                }
                if (st)
                {
                    strm++;
                    st = false;
                }
                else
                {
                    return tittle;
                }
            }
            return tittle;
        }

        /// <summary>
        /// Deletes the selected profile only if it is not marked active, the user confirms, it is
        /// not the database's current file, and it is not the last item. With no selection, the
        /// cast yields null and the empty catch absorbs the exception, so nothing happens.
        /// </summary>
        private void btnDel_MouseClick(object sender, MouseEventArgs e)
        {
            try
            {
                MyXML myxml = new MyXML();
                if (!(this.ConfigList.SelectedItem as ListBoxItem).CheckImage)
                {
                    string tag = (this.ConfigList.SelectedItem as ListBoxItem).Title;
                    MessageBoEx mx = new MessageBoEx("是否删除选中配置?", 2);
                    if (mx.ShowDialog() == DialogResult.OK)
                    {
                        string dataBaseName = myxml.ReadDataBaseName(DeviceInfo.m_sDataBaseFileDir);
                        // The database stores the file name with its extension, so ".xml" is added
                        // to the title before comparing.
                        if (tag + ".xml" == dataBaseName)
                        {
                            MessageBoEx m_MessageBoEx = new MessageBoEx("配置正在使用中，请切换！", 1);
                            m_MessageBoEx.TopMost = true;
                            m_MessageBoEx.ShowDialog();
                            return;
                        }
                        if (!string.IsNullOrEmpty(tag) && this.ConfigList.Items.Count > 1)
                        {
                            // The name is removed from myConfigNameList before UpdateList, so the
                            // rewritten FileList.ini no longer contains it.
                            myConfigNameList.Remove(tag);
                            String dir = DeviceInfo.m_sXmlFolderDir + "\\" + tag + ".xml";
                            File.Delete(dir);
                            UpdateList();
                            this.ConfigList.Items.Remove(this.ConfigList.SelectedItem);
                            this.ConfigList.Invalidate();
                            // After removal, the selection moves to the last remaining item.
                            this.ConfigList.SelectedIndex = this.ConfigList.Items.Count - 1;

                        }
                    }
                }
                else
                {
                    MessageBoEx x = new MessageBoEx("配置正在使用中，请切换！", 1);
                    x.TopMost = true;
                    x.ShowDialog();
                    return;
                }
                this.ConfigList.Invalidate();
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Rebuilds FileList.ini from scratch in myConfigNameList order. File.Delete does not throw
        /// when the file is missing, so this also works on the first write.
        /// </summary>
        public void UpdateList()
        {
            File.Delete(DeviceInfo.m_sXmlFolderDir + "\\FileList.ini");
            foreach (var name in myConfigNameList)
            {
                AppendProfile(name);
            }
        }

        /// <summary>
        /// Always opens in Append mode, which creates the file if needed, and writes one UTF-16
        /// line per call.
        /// </summary>
        public void AppendProfile(string txt)
        {
            FileStream file = new FileStream(DeviceInfo.m_sXmlFolderDir + "\\FileList.ini", FileMode.Append, FileAccess.Write);
            StreamWriter sw = new StreamWriter(file, Encoding.Unicode);
            sw.WriteLine(txt);
            sw.Close();
            file.Close();
        }

        /// <summary>
        /// Imports an XML file as a new profile. The file must pass MyXML.isXMl for the
        /// "//ConfigFile" path, and its base name must not match any listed title. Imports that
        /// fail either check are ignored silently.
        /// </summary>
        private void btnOut_MouseClick(object sender, MouseEventArgs e)
        {
            string dir = string.Empty;
            string mFtName = string.Empty;
            string mFtname = string.Empty;
            string mFtDir = string.Empty;
            MyXML MLx = new MyXML();
            List<string> myconfiglist = new List<string>();
            for (int i = 0; i < ConfigList.Items.Count; i++)
            {
                myconfiglist.Add((ConfigList.Items[i] as ListBoxItem).Title);
            }

            mFtDir = string.Empty;
            OpenFileDialog mOpenFileDialog = new OpenFileDialog();
            mOpenFileDialog.Filter = "(*.xml)|*.xml";
            mOpenFileDialog.RestoreDirectory = true;
            if (mOpenFileDialog.ShowDialog() == DialogResult.OK)
            {
                mFtDir = mOpenFileDialog.FileName;
                mFtName = Path.GetFileName(mFtDir);
                mFtname = Path.GetFileNameWithoutExtension(mFtDir);
                if (MLx.isXMl(mFtDir, "//ConfigFile"))
                {
                    if (!myconfiglist.Exists(var => var == mFtname))
                    {
                        string dir2 = DeviceInfo.m_sXmlFolderDir + "//" + mFtname + ".xml";
                        // Passing true lets the copy overwrite an XML of the same name that exists
                        // in the folder but is not listed.
                        File.Copy(mFtDir, dir2, true);
                        myConfigNameList.Add(mFtname);
                        UpdateList();
                        ListBoxItem item = new ListBoxItem();
                        item.Title = mFtname;
                        this.ConfigList.Items.Add(item);
                    }
                }
            }
        }

        /// <summary>
        /// The order matters. The chosen profile is recorded as current, its settings and macro
        /// list are loaded into myxmlApp, the device's info and macros are cleared, and then
        /// MacroPowercheck starts the download that MacroDownload continues. A profile already marked
        /// as active is not sent again.
        /// </summary>
        private void btnok_MouseClick(object sender, MouseEventArgs e)
        {
            try
            {
                if (ConfigList.SelectedItem != null)
                {
                    if (!(ConfigList.SelectedItem as ListBoxItem).CheckImage)
                    {
                        // The per-apply state is reset before anything is sent, because MacroDownload
                        // and MacroPowercheck read these fields on each device event.
                        this.issend = true;
                        this.macroIndex = 0;
                        this.offset = 0;
                        this.rec_addr = 0;
                        string configname = (this.ConfigList.SelectedItem as ListBoxItem).Title;
                        string dir2 = DeviceInfo.m_sXmlFolderDir + "//" + configname + ".xml";
                        DeviceInfo.m_sCurConfigFile = dir2;
                        // Records this profile, with its extension, as the current one in the
                        // database file. On the next LoadFile this is what selects and marks the
                        // item.
                        myxmlApp.EditMenu(DeviceInfo.m_sDataBaseFileDir, configname + ".xml", true);


                        myxmlApp.AppConfig(DeviceInfo.m_sCurConfigFile);
                        myxmlApp.SendAppConfigMacro(DeviceInfo.m_sCurConfigFile);

                        // Each clear command is followed by a 100 ms pause before the next packet.
                        // MacroPowercheck then sends the first authority request, or, if the
                        // profile has no macros, goes straight to the settings and the success
                        // message.
                        ClearInfo();
                        Thread.Sleep(100);
                        ClearMacro();
                        Thread.Sleep(100);
                        this.MacroPowercheck();

                        // Only the applied profile keeps CheckImage, so it cannot be applied again
                        // or deleted until another profile is applied.
                        foreach (ListBoxItem it in ConfigList.Items)
                        {
                            if (it.Title == configname)
                                it.CheckImage = true;
                            else
                                it.CheckImage = false;
                        }
                        ConfigList.Invalidate();
                    }
                }
            }
            catch (Exception s)
            {
                MessageBox.Show(s.ToString());
            }

        }

        public void CanSendMacro()
        {
            this.CanSend = true;
        }

        /// <summary>
        /// Sends a 65-byte report whose index 0 stays zero and whose indexes 1 and 2 carry a
        /// command pair. The send result is only written to the debug output.
        /// </summary>
        public void ClearInfo()
        {
            Byte[] InBuffer = new Byte[65];
            InBuffer[1] = 0x08;
            InBuffer[2] = 0x01;
            System.Diagnostics.Debug.WriteLine(DeviceInfo._findHidBll._myHid.SendToDevice64(InBuffer, false, 1).ToString());
        }

        /// <summary>
        /// Same report layout as ClearInfo with a different second command byte. The result of the
        /// send is not checked.
        /// </summary>
        public void ClearMacro()
        {
            Byte[] InBuffer = new Byte[65];
            InBuffer[1] = 0x08;
            InBuffer[2] = 0x02;
            DeviceInfo._findHidBll._myHid.SendToDevice64(InBuffer, false, 1);
        }

        /// <summary>
        /// Runs once per device down_event while issend is set, and sends one chunk of the current
        /// macro each time. The macro index is macroIndex, and offset counts the bytes of that macro
        /// already handed out.
        /// </summary>
        public void MacroDownload()
        {
            try
            {
                // Does nothing once the HID layer's End flag is set, or when no apply is running.
                if (!DeviceInfo._findHidBll._myHid.End && this.issend)
                {
                    if (myxmlApp.list.Count > 0)
                    {
                        if (this.macroIndex < myxmlApp.list.Count)
                        {
                            int addr = 0;
                            Byte[] InBuffer = new Byte[65];

                            //找宏起始地址,写宏
                            InBuffer[0] = 0x00;
                            InBuffer[1] = FindHIDBLL.MACRO_DOWNLOAD;
                            InBuffer[2] = System.Convert.ToByte(myxmlApp.list[macroIndex].ID);

                            int i21 = 0;
                            Byte[] data = new Byte[30];
                            // Copies _mydata elements from index 2 up to index 30, at most 29
                            // values, into a 30-byte buffer that ByteTOWore then reads as text.
                            for (int i2 = 1; i2 + 1 < myxmlApp.list[macroIndex]._mydata.Count; i2++)
                            {
                                if (i2 < 30)
                                {
                                    data[i21] = System.Convert.ToByte(myxmlApp.list[macroIndex]._mydata[i2 + 1]);
                                    i21 = i21 + 1;
                                }
                            }
                            string name = ByteTOWore(data);
                            if (offset == 0)
                            {
                                rec_addr = DeviceInfo._findHidBll._myHid.DataAccessMouse;
                            }
                            else
                            {
                                rec_addr = DeviceInfo._findHidBll._myHid.LastAccessMouse;
                            }

                            // Chunks hold at most 59 bytes. For a 130-byte macro, offsets 0, 59
                            // and 118 send 59, 59 and 12 bytes. At offset 130 the length is 0,
                            // which marks the macro as finished. If the count is exactly 118,
                            // offset 59 still sends 59 bytes because the test is strictly greater.
                            if (offset + 59 > myxmlApp.list[macroIndex]._mydata.Count)
                            {

                                InBuffer[5] = (byte)((myxmlApp.list[macroIndex]._mydata.Count) - (offset));
                            }
                            else
                            {
                                InBuffer[5] = 59;
                            }

                            for (int mylength = 0; mylength < InBuffer[5]; mylength++)
                            {
                                InBuffer[6 + mylength] = (byte)System.Convert.ToInt16(myxmlApp.list[macroIndex]._mydata[(mylength) + offset]);
                            }

                            // The chunk address is split big-endian into indexes 3 and 4. For
                            // example, address 300 gives 0x01 and 0x2C.
                            addr = (DeviceInfo._findHidBll._myHid.DataAccessMouse) + (offset);
                            InBuffer[3] = (byte)(addr >> 8);
                            InBuffer[4] = (byte)addr;



                            // A later chunk goes out only when LastAccessMouse equals
                            // DataAccessMouse + offset. Otherwise this event sends nothing and the
                            // same chunk is tried on the next event.
                            if (addr == rec_addr)
                            {
                                bool m = DeviceInfo._findHidBll._myHid.SendToDevice64(InBuffer, false, 1);
                                DebugPacket("应用" + m + "宏下载", InBuffer);
                                // The zero-length packet has already been sent above. The code
                                // then moves to the next macro, sets End, and asks for that
                                // macro's authority through MacroPowercheck. MacroPowercheck
                                // resets offset to 0, so the addition below leaves it at 0.
                                if (InBuffer[5] == 0)
                                {
                                    System.Diagnostics.Debug.WriteLine("发送第" + macroIndex + "组");
                                    this.macroIndex = this.macroIndex + 1;
                                    DeviceInfo._findHidBll._myHid.End = true;

                                    Thread.Sleep(50);
                                    this.MacroPowercheck();
                                }
                                offset += InBuffer[5];
                            }
                        }
                        else
                        {
                            System.Diagnostics.Debug.WriteLine("结束");
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // Clearing End after a failure lets later events reach the send path again.
                DeviceInfo._findHidBll._myHid.End = false;
                MessageBox.Show(ex.ToString());
            }
        }

        /// <summary>
        /// Writes title, a colon, and every byte in decimal separated by spaces, for example "x:0 8
        /// 1 ".
        /// </summary>
        public void DebugPacket(string title, Byte[] outs)
        {
            string bytes = string.Empty;
            for (int n = 0; n < outs.Length; n++)
            {
                bytes = bytes + outs[n] + " ";
            }
            System.Diagnostics.Debug.WriteLine(title + ":" + bytes);
        }

        /// <summary>
        /// Reads the bytes in big-endian pairs as UTF-16 code units and skips pairs that are both
        /// zero. For example, 0x00 0x41 gives "0041", which becomes 'A'. An odd final byte is
        /// ignored.
        /// </summary>
        public string ByteTOWore(Byte[] namebyte)
        {
            System.Collections.ArrayList strlist = new System.Collections.ArrayList();
            string appname = "";
            for (int i = 0; i < (namebyte.Length) / 2; i++)
            {
                string str = namebyte[(i * 2)].ToString("x");
                string str2 = namebyte[(i * 2) + 1].ToString("x");
                if (str2.Length == 1)
                {
                    str2 = "0" + str2;
                }
                if (str.Length == 1)
                {
                    str = "0" + str;
                }
                string str1 = str + str2;

                if (str1 != "0000")
                {
                    strlist.Add(str1);
                }
            }
            for (int i = 0; i < strlist.Count; i++)
            {
                appname = appname + ((char)int.Parse(strlist[i].ToString(), System.Globalization.NumberStyles.HexNumber));
            }
            return appname;
        }
        //导出所以配置
        private void btnOut_MouseClick_1(object sender, MouseEventArgs e)
        {
            string mFtName = string.Empty;
            string mFtname = string.Empty;
            string mFtDir = string.Empty;
            SaveFileDialog mSaveFileDialog = new SaveFileDialog();
            mSaveFileDialog.FileName = null;
            mSaveFileDialog.Filter = "(*.xml)|*.xml";
            mSaveFileDialog.RestoreDirectory = true;
            RecTag = true;
            // Removing before adding keeps SendOrNot attached exactly once to each event, even
            // after repeated exports.
            DeviceInfo._findHidBll._myHid.MouseReadMacro_event -= SendOrNot;
            DeviceInfo._findHidBll._myHid.down_event -= SendOrNot;
            DeviceInfo._findHidBll._myHid.MouseReadMacro_event += SendOrNot;
            DeviceInfo._findHidBll._myHid.down_event += SendOrNot;
            // Macros are read in the background while the save dialog is open. The export waits
            // for the reading to finish when OK is pressed, then writes SaveDatalist.
            MacroNum = 0;
            SaveDatalist.Clear();
            Thread readMacroThread = new Thread(loadMouseAllMacroData);
            readMacroThread.Start();
            if (mSaveFileDialog.ShowDialog() == DialogResult.OK)
            {
                // Waits until all macros are packed, so SaveDatalist is complete before it is
                // written.
                readMacroThread.Join();
                mFtDir = mSaveFileDialog.FileName;
                mFtName = Path.GetFileName(mFtDir);
                mFtname = Path.GetFileNameWithoutExtension(mFtDir);
                MyXML.SaveAllMouseData(mFtDir, KeyboardRelationList, SaveDatalist, _MainFormData.savexml(false));
                Close();
            }
        }

        /// <summary>
        /// Runs on device events and tells the export thread that it may pack the reply and send
        /// the next request.
        /// </summary>
        public void SendOrNot()
        {
            this.RecTag = true;
        }

        /// <summary>
        /// Imports like btnOut_MouseClick but without the XML structure check. Only files whose
        /// base name is not already listed are copied in and listed.
        /// </summary>
        private void btnIn_MouseClick(object sender, MouseEventArgs e)
        {
            string mFtName = string.Empty;
            string mFtname = string.Empty;
            string mFtDir = string.Empty;
            MyXML MLx = new MyXML();
            List<string> myconfiglist = new List<string>();
            for (int i = 0; i < ConfigList.Items.Count; i++)
            {
                myconfiglist.Add((ConfigList.Items[i] as ListBoxItem).Title);
            }

            mFtDir = string.Empty;
            OpenFileDialog mOpenFileDialog = new OpenFileDialog();
            mOpenFileDialog.Filter = "(*.xml)|*.xml";
            mOpenFileDialog.RestoreDirectory = true;
            if (mOpenFileDialog.ShowDialog() == DialogResult.OK)
            {
                mFtDir = mOpenFileDialog.FileName;
                mFtName = Path.GetFileName(mFtDir);
                mFtname = Path.GetFileNameWithoutExtension(mFtDir);
                if (!myconfiglist.Exists(var => var == mFtname))
                {
                    string dir2 = DeviceInfo.m_sXmlFolderDir + "//" + mFtname + ".xml";
                    File.Copy(mFtDir, dir2, true);
                    myConfigNameList.Add(mFtname);
                    UpdateList();
                    ListBoxItem item = new ListBoxItem();
                    item.Title = mFtname;
                    this.ConfigList.Items.Add(item);
                }
            }
        }


        /// <summary>
        /// While macros remain, this resets the address state and requests download authority for
        /// macro macroIndex. The request's size field is _mydata.Count + 5, for example 105 for a
        /// 100-byte macro. A macro whose ID converts to 0 sends nothing here. Once all macros are
        /// done, it sends the settings and ends the apply.
        /// </summary>
        public void MacroPowercheck()
        {
            try
            {
                if (macroIndex < this.myxmlApp.list.Count)
                {
                    if (System.Convert.ToByte(this.myxmlApp.list[this.macroIndex].ID) > 0)
                    {
                        this.rec_addr = 0;
                        this.offset = 0;
                        DeviceInfo._findHidBll._myHid.LastAccessMouse = 0;
                        DeviceInfo._findHidBll._myHid.DataAccessMouse = 0;
                        int addr = (DeviceInfo._findHidBll._myHid.DataAccessMouse) + ((this.myxmlApp.list[this.macroIndex]._mydata.Count - 31) + 36);
                        Byte[] InBuffer = new Byte[65];
                        InBuffer[1] = FindHIDBLL.MACRO_OPERATE_AUTHORITY;
                        InBuffer[2] = FindHIDBLL.MACRO_DOWN;
                        InBuffer[3] = System.Convert.ToByte(this.myxmlApp.list[this.macroIndex].ID);
                        InBuffer[4] = (byte)(addr >> 8);
                        InBuffer[5] = (byte)addr;
                        DeviceInfo._findHidBll._myHid.SendToDevice64(InBuffer, false, 1);
                        DebugPacket("True宏权限", InBuffer);
                    }
                }
                else
                {
                    macroIndex = 0;
                    Byte[] InBuffer = new Byte[65];

                    // liConfigApp must have at least five entries. Entries 0 to 2 are
                    // space-separated byte lists, and entries 3 and 4 are single bytes. Text that
                    // is missing or not numeric throws, and the catch below handles it.
                    string[] strlist = myxmlApp.liConfigApp[0].Trim().Split(' ');
                    string[] strlist1 = myxmlApp.liConfigApp[1].Trim().Split(' ');
                    string[] strlist2 = myxmlApp.liConfigApp[2].Trim().Split(' ');
                    string M16 = myxmlApp.liConfigApp[3];
                    string M17 = myxmlApp.liConfigApp[4];
                    //摇轮键
                    for (int i22 = 0; i22 < strlist.Length; i22++)
                    {
                        InBuffer[0] = 0;
                        InBuffer[1] = 4;
                        InBuffer[2] = 1;
                        InBuffer[3] = System.Convert.ToByte(i22);
                        // Convert.ToByte throws for text that is not a number from 0 to 255. The
                        // catch below then ends the apply and shows the error instead of the
                        // success message.
                        InBuffer[4] = System.Convert.ToByte(strlist[i22]);
                        if (System.Convert.ToByte(strlist[i22]) == 0xff)
                        {
                            InBuffer[0] = 0;
                            InBuffer[1] = 4;
                            InBuffer[2] = 1;
                            InBuffer[3] = System.Convert.ToByte(i22);
                            InBuffer[4] = System.Convert.ToByte(strlist[i22]);
                            InBuffer[5] = System.Convert.ToByte(strlist1[i22]);
                        }
                        DeviceInfo._findHidBll._myHid.SendToDevice64(InBuffer, false, 1);
                    }

                    //灵敏度
                    Thread.Sleep(50);
                    InBuffer[1] = 11;
                    InBuffer[2] = 1;
                    // The first four values of the third list and the two single values share one
                    // packet, so that list needs at least four entries.
                    InBuffer[3] = System.Convert.ToByte(strlist2[0]);
                    InBuffer[4] = System.Convert.ToByte(strlist2[1]);
                    InBuffer[5] = System.Convert.ToByte(strlist2[2]);
                    InBuffer[6] = System.Convert.ToByte(strlist2[3]);
                    InBuffer[7] = System.Convert.ToByte(M16);
                    InBuffer[8] = System.Convert.ToByte(M17);
                    DeviceInfo._findHidBll._myHid.SendToDevice64(InBuffer, false, 1);

                    // Clearing issend stops MacroDownload from sending anything further for this apply.
                    this.issend = false;

                    System.Threading.Thread.Sleep(100);
                    // The buffer still holds bytes from the sensitivity packet beyond index 2 when
                    // this last request is sent.
                    InBuffer[1] = FindHIDBLL.MACRO_INFOR;
                    InBuffer[2] = FindHIDBLL.MACRO_NAME;
                    DeviceInfo._findHidBll._myHid.SendToDevice64(InBuffer, false, 1);
                    MessageBoEx m = new MessageBoEx("应用成功!", 1);
                    m.TopMost = true;
                    m.ShowDialog();
                }
            }
            catch (Exception ex)
            {
                this.issend = false;
                MessageBox.Show(ex.ToString());
            }
        }



        //读取所有索引和所有数据
        public void loadMouseAllMacroData()
        {
            try
            {
                while (true)
                {
                    if (RecTag)
                    {
                        if (this.MacroNum > 0)
                        {

                            ArrayList list = new ArrayList();
                            // Each saved entry is laid out as ID, PowerType, Size, the encoded
                            // name bytes, and then every data value collected since the request.
                            list.Add(Common.MacroNameList.myMouseMacroName[MacroNum - 1].MacroID);
                            list.Add(Common.MacroNameList.myMouseMacroName[MacroNum - 1].PowerType);
                            list.Add(Common.MacroNameList.myMouseMacroName[MacroNum - 1].Size);
                            byte[] macroName = DeviceInfo._findHidBll.Changecode(Common.MacroNameList.myMouseMacroName[MacroNum - 1].Name);
                            for (int i = 0; i < macroName.Length; i++)
                            {
                                list.Add(macroName[i]);
                            }
                            for (int i = 0; i < Common.MacroNameList.myMouseMacroData.Count; i++)
                            {
                                list.Add(Common.MacroNameList.myMouseMacroData[i]);
                            }


                            SaveDatalist.Add(list);
                        }
                        if (this.MacroNum < Common.MacroNameList.myMouseMacroName.Count)
                        {
                            byte[] InBuffer = new byte[65];
                            InBuffer[0] = 0x00;//REPORT ID
                            InBuffer[1] = FindHIDBLL.MACRO_INFOR;
                            InBuffer[2] = FindHIDBLL.MACRO_TEXT;
                            InBuffer[3] = (byte)Common.MacroNameList.myMouseMacroName[this.MacroNum].MacroID;
                            // RecTag is cleared and the data buffer emptied before the request
                            // goes out, so a reply cannot be lost or mixed with the previous
                            // macro's data.
                            this.RecTag = false;
                            this.MacroNum = this.MacroNum + 1;
                            Common.MacroNameList.myMouseMacroData.Clear();
                            DeviceInfo._findHidBll._myHid.SendToDevice64(InBuffer, false, 1);
                        }
                        else
                        {
                            break;
                        }
                    }
                }
            }
            catch (Exception e)
            {
                // A failure shows the error and leaves RecTag cleared. The thread then ends, so a
                // pending Join returns and the export saves whatever was collected.
                MessageBox.Show(e.ToString());
                RecTag = false;
            }

        }
    }
}
