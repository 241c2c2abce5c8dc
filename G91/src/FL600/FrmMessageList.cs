/*
 * Shows a borderless popup that lists messages read from a history XML file and lets the user open
 * each one or start a driver-update check. On load, the form rounds its window, fills listEntity
 * through GetMessageList (newest first), rebuilds the list view's columns and adds at most ten
 * rows. Each row's picture button keeps its MessageEntity in Tag, which btnReg_Click reads back to
 * open TaskForm or TaskFormPic. The update button starts a worker thread that calls an update
 * library by reflection, copies its result into a DriverEntity and shows dialogs on the UI thread
 * through Invoke.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using Common;
using G91;
using G91.小界面;
using FL600;
using System.Threading;
using System.Reflection;
using Common.Entity;
using System.Xml;
using AutoUpdate;
using EXControls;
using System.Drawing; // 必须添加这个，因为用到了Drawing命名空间

namespace FL600
{
    public partial class FrmMessageList : Form
    {
        /// <summary>
        /// Filled only by GetMessageList and read by the Load handler; GetMessageList adds entries
        /// without clearing, so calling it twice would list each message twice.
        /// </summary>
        private List<MessageEntity> listEntity = new List<MessageEntity>();

        public FrmMessageList()
        {
            InitializeComponent();
        }


        private bool _isEnglish = false; // 是否启用英文界面

        /// <summary>
        /// 是否启用英文
        /// </summary>
        public bool isEnglish
        {
            get { return _isEnglish; }
            set { _isEnglish = value; }
        }

        private void FrmMessageList_Load(object sender, EventArgs e)
        {
            // A 9 by 9 rounded rectangle one pixel larger than the client area becomes the window
            // region, giving the borderless form rounded corners.
            int n = Helper.CreateRoundRectRgn(0, 0, this.ClientRectangle.Width + 1, this.ClientRectangle.Height + 1, 9, 9);
            Helper.SetWindowRgn(this.Handle, n, true);
            // Messages must be loaded here, before the rows are built below from listEntity.
            GetMessageList();
            this.lvList.HeaderStyle = ColumnHeaderStyle.Clickable;

            // The 1 by 20 image list shows no visible icon; its height sets each row to 20 pixels
            // in details view.
            ImageList small = new ImageList();
            small.ImageSize = new Size(1, 20);
            this.lvList.SmallImageList = small;

            // Items, columns and hosted controls are cleared so the five columns below are the
            // only ones; the fifth column holds each row's button.
            lvList.Items.Clear();
            this.lvList.Columns.Clear();
            this.lvList.Controls.Clear();
            this.lvList.Columns.Add("消息编号", 100, HorizontalAlignment.Center);
            this.lvList.Columns.Add("消息标题", 90, HorizontalAlignment.Left);
            this.lvList.Columns.Add("消息内容", 150, HorizontalAlignment.Left);
            this.lvList.Columns.Add("接收时间", 150, HorizontalAlignment.Center);
            this.lvList.Columns.Add("操作", 80, HorizontalAlignment.Center);

            // Seven slots are allocated, but only indexes 0 to 3 are filled for each row.
            string[] strTemp = new string[7];
             int intIndex = 0;
            if (listEntity.Count > 0)
            {
                foreach (MessageEntity entuty in listEntity)
                {
                    // intIndex counts rows already added, so the loop stops after ten rows; with
                    // newest-first order these are the ten latest messages.
                    if (intIndex > 9)
                    {
                        break;
                    }

                    strTemp[0] = entuty.MessageID;
                    strTemp[1] = entuty.MessageTitle;
                    // Content longer than 15 characters is cut: a 20-character text shows its
                    // first 15 characters followed by "...".
                    strTemp[2] =StringTruncat(entuty.MessageContent,15, "...");
                    strTemp[3] = entuty.ReceviceTime;

                    EXListViewItem item = new EXListViewItem(strTemp[0]);
                    item.SubItems.Add(new EXControls.EXListViewSubItem(strTemp[1]));
                    item.SubItems.Add(new EXControls.EXListViewSubItem(strTemp[2]));
                    item.SubItems.Add(new EXControls.EXListViewSubItem(strTemp[3]));
                    EXControlListViewSubItem subCB = new EXControlListViewSubItem();
                    item.SubItems.Add(subCB);
                    // The name suffix is the row index, and Tag carries the entity that
                    // btnReg_Click casts back.
                    PictureBoxEx btnReg = new Common.PictureBoxEx();
                    btnReg.SizeMode = PictureBoxSizeMode.StretchImage;
                    btnReg.Name = "btnDetail" + intIndex.ToString();
                    btnReg.Tag = entuty;
                    btnReg.Click += new EventHandler(this.btnReg_Click);
                    btnReg.HoverImage = global::G91.Properties.Resources.LookMessage2;
                    btnReg.Image = global::G91.Properties.Resources.LookMessage1;
                    btnReg.NormalImage = global::G91.Properties.Resources.LookMessage1;
                    intIndex++;
                    // The button is hosted inside the fifth sub-item, subCB, rather than added to
                    // the form.
                    this.lvList.AddControlToSubItem(btnReg, subCB);
                    item.Tag = entuty.MessageID;
                    item.SubItems[3].Name = "tool";
                    lvList.Items.Add(item);

                }
            }
        }
           /// <summary>
           /// Null or empty input returns endWith alone; maxLength below 1 throws; longer input
           /// keeps its first maxLength characters plus endWith, e.g. ("abcdefgh", 5, "...") gives
           /// "abcde...". Input no longer than maxLength comes back unchanged.
           /// </summary>
           public string StringTruncat(string oldStr,int maxLength,string endWith)
            {
                if (string.IsNullOrEmpty(oldStr))
                    return oldStr + endWith;
                if (maxLength < 1)
                    throw new Exception("返回的字符串长度必须大于[0] ");
                if (oldStr.Length > maxLength)
                {
                    string subStr = oldStr.Substring(0, maxLength);
                    if (string.IsNullOrEmpty(endWith))
                        return subStr;
                    else
                        return subStr + endWith;
                }
                else
                {
                    return oldStr;
                }
            }
        /// <summary>
        /// 获取消息列表
        /// </summary>
        public void GetMessageList()
        {
            // The file sits under the application-data G91Driver folder when IsHighSystemVersion
            // returns true, otherwise under the program's DataFile folder.
            string strCheckFile = Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData) + @"\G91Driver";
            string filestr = string.Empty;
            MyXML myxml = new MyXML();
            if (myxml.IsHighSystemVersion())
                filestr = strCheckFile + "\\UpdateFile\\TaskNews.xml";
            else
                filestr = AppDomain.CurrentDomain.BaseDirectory+"\\DataFile\\UpdateFile\\TaskNews.xml";

            // No history file yet, for example on first run, means no messages.
            if (!System.IO.File.Exists(filestr))
                return;
            XmlDocument doc = new XmlDocument();
            // With no resolver, loading does not fetch external resources such as referenced DTDs.
            doc.XmlResolver = null;
            doc.Load(filestr);
            // A NewsHistoryList element is required, and each child must contain all seven
            // elements read below; a missing one makes SelectSingleNode return null and the
            // InnerText read throw.
            XmlNode root = doc.SelectSingleNode("//NewsHistoryList");
            MessageEntity model;
            foreach (XmlNode xn in root.ChildNodes)
            {
                model = new MessageEntity();
                model.MessageID = xn.SelectSingleNode("MessageID").InnerText;
                model.MessageType = xn.SelectSingleNode("MessageType").InnerText;
                model.MessageTitle = xn.SelectSingleNode("MessageTitle").InnerText;
                model.MessageContent =xn.SelectSingleNode("MessageContent").InnerText;
                model.ReceviceTime = xn.SelectSingleNode("ReceviceTime").InnerText;
                model.MessageUrl = xn.SelectSingleNode("MessageUrl").InnerText;
                model.MessageBase64Img =xn.SelectSingleNode("MessageBase64Img").InnerText;
                // Inserting at index 0 reverses file order, so the last node in the file becomes
                // the first row.
                listEntity.Insert(0, model);
            }
        }

        private void btnReg_Click(object sender, EventArgs e)
        {
            PictureBoxEx btn = (PictureBoxEx)sender;
            Common.Entity.MessageEntity entity = (MessageEntity)btn.Tag;
            TaskEntity ent = new TaskEntity();//用于传递

            try
            {

                if (entity != null)
                {
                    // MessageID must parse as an int. If it does not, the catch below shows the
                    // error and no window opens.
                    ent.TaskID = int.Parse(entity.MessageID);
                    ent.title = entity.MessageTitle;
                    ent.content = entity.MessageContent;
                    ent.linkUrl = entity.MessageUrl;
                    ent.Base64Img = entity.MessageBase64Img;
                    if (!string.IsNullOrEmpty(ent.Base64Img))
                    {
                        // A non-empty value is loaded with Image.FromFile, so it must be a path to
                        // an image file; a failed load goes to the catch below.
                        ent.img = Image.FromFile(ent.Base64Img);
                    }
                    ent.TaskType = entity.MessageType;
                    ent.creatTime = entity.ReceviceTime;
                    // Type "1" opens TaskForm; any other value, including empty, opens
                    // TaskFormPic. Both are shown modeless.
                    if (ent.TaskType == "1")
                    {
                        TaskForm t = new TaskForm();
                        t.taskEntity = ent;
                        t.Show();
                    }
                    else
                    {
                        TaskFormPic t = new TaskFormPic();
                        t.taskEntity = ent;
                        t.Show();
                    }

                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.ToString());
            }
        }

        private void FrmMessageList_MouseDown(object sender, MouseEventArgs e)
        {
            if (e.Button == MouseButtons.Left)
            {
                CommonClass.ReleaseCapture();
                // After mouse capture is released, WM_SYSCOMMAND (0x112) with 0xF012, SC_MOVE
                // combined with the caption hit-test value 2, makes Windows drag the borderless
                // form as if by its title bar.
                CommonClass.SendMessage(this.Handle, 0x112, 0xF012, 0);//移动窗口
            }
        }

        private void picClose_Click(object sender, EventArgs e)
        {
            this.Close();
        }

        /// <summary>
        /// Creates T through its parameterless constructor, then copies every public and non-public
        /// instance field of the source's runtime type into the same-named field of T. T must
        /// declare each of those names with a compatible type; otherwise GetField returns null and
        /// SetValue throws. This bridges values whose type comes from the dynamically loaded
        /// library.
        /// </summary>
        private T CopySameFieldsObject<T>(object source)//复制同名字段的值      
        {
            Type T1 = source.GetType();
            Type T2 = typeof(T);
            object obj = T2.InvokeMember("", BindingFlags.CreateInstance, null, null, null);
            FieldInfo[] fi = T1.GetFields(BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public);
            foreach (FieldInfo x in fi)
            {
                FieldInfo fitarget = T2.GetField(x.Name, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public);
                fitarget.SetValue(obj, x.GetValue(source));
            }
            return (T)obj;
        }
        /// <summary>
        /// Runs on a worker thread started from btnupdate_MouseClick. Any failure, from loading the
        /// library to the version check, is shown in a message box.
        /// </summary>
        public void Reflectiondll()
        {
            try
            {
                 // The library's GetUserInfro type is created by name; GetCustomInfro is invoked
                 // first with its result discarded, then LoadNowDriverInfro returns the list
                 // checked below.
                 Assembly  assemy = Assembly.LoadFile(DeviceInfo.m_sUpdataFolderDir + "\\AutoUpdateServer.dll");
                Type type = assemy.GetType("AutoUpdateServer.GetUserInfro");
                object instance = assemy.CreateInstance("AutoUpdateServer.GetUserInfro");
                MethodInfo Getcustom = type.GetMethod("GetCustomInfro");
                Getcustom.Invoke(instance, null);

                MethodInfo mt = type.GetMethod("LoadNowDriverInfro");
                List<string> info = (List<string>)mt.Invoke(instance, null);
                // The check runs only when the last entry is non-empty and the second-to-last
                // equals "1"; with a single entry, reading index Count - 2 throws and the catch
                // shows it.
                if (info.Count > 0 && (!string.IsNullOrEmpty(info[info.Count - 1])))
                {
                    if (info[info.Count - 2] == "1")
                    {

                        object value;
                        MessageBoEx msg;

                        value = type.GetMethod("CheckNewSoftVersion").Invoke(instance, null);
                        // checkVar true means a newer driver is offered, shown in AutoUpdateHit;
                        // false gets the up-to-date message.
                        Common.Entity.DriverEntity entity = CopySameFieldsObject<Common.Entity.DriverEntity>(value);
                        if (entity.checkVar == true)
                        {
                            // Invoke moves the dialog to the UI thread, and the worker waits until
                            // it closes.
                            this.Invoke(new EventHandler(delegate
                            {
                                AutoUpdateHit upfrom = new AutoUpdateHit();
                                upfrom.ServerDriver = entity;
                                upfrom.ShowDialog();
                            }));
                        }
                        else
                        {
                            this.Invoke(new EventHandler(delegate
                            {
                                msg = new MessageBoEx("当前驱动已是最新的版本!", 1);
                                msg.ShowDialog();
                            }));
                        }

                    }
                }
            }
            catch (Exception ex)
            {
                // This box is shown from the worker thread, not through Invoke.
                MessageBox.Show(ex.ToString());
            }
        }

        private void btnupdate_MouseClick(object sender, MouseEventArgs e)
        {
            // Without a connection nothing happens; each click otherwise starts a new foreground
            // thread, so repeated clicks run separate checks.
            if (MyXML.IsConnectInternet())
            new System.Threading.Thread(Reflectiondll).Start();
        }





    }
}
