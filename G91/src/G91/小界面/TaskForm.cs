/*
 * A borderless notice window. Its Load handler copies taskEntity's title, content, time and link
 * into the labels, the link opens its own text, and the small picture closes the form. The labels
 * are protected and TaskForm_Load is virtual, so subclasses can reuse the layout and replace or
 * extend how it is filled.
 */
using System;
using System.Diagnostics;
using System.Drawing;
using System.Windows.Forms;
using Common;
using Common.Entity;

namespace G91.小界面
{
    /// <summary>
    /// 文字消息：标题、内容、时间和链接
    /// </summary>
    public class TaskForm : Form
    {
        /// <summary>
        /// Must be set before the form loads, because TaskForm_Load reads it and a null value
        /// throws there; AutoUpdateHit's override never reads it.
        /// </summary>
        public TaskEntity taskEntity;
        protected Label lblTitle;
        protected Label lblContent;
        protected Label lblTime;
        protected LinkLabel lnkUrl;
        private PictureBoxEx picClose;

        public TaskForm()
        {
            this.lblTitle = new Label();
            this.lblContent = new Label();
            this.lblTime = new Label();
            this.lnkUrl = new LinkLabel();
            this.picClose = new PictureBoxEx();
            // 
            // lblTitle
            // 
            this.lblTitle.Font = new Font("微软雅黑", 10.5F, FontStyle.Bold);
            this.lblTitle.ForeColor = Color.White;
            this.lblTitle.Location = new Point(12, 8);
            this.lblTitle.Size = new Size(330, 24);
            // 
            // lblContent
            // 
            this.lblContent.ForeColor = Color.White;
            this.lblContent.Location = new Point(12, 40);
            this.lblContent.Size = new Size(336, 120);
            // 
            // lblTime
            // 
            this.lblTime.ForeColor = Color.Silver;
            this.lblTime.Location = new Point(12, 165);
            this.lblTime.Size = new Size(336, 20);
            // 
            // lnkUrl
            // 
            this.lnkUrl.LinkColor = Color.SkyBlue;
            this.lnkUrl.Location = new Point(12, 190);
            this.lnkUrl.Size = new Size(336, 20);
            this.lnkUrl.LinkClicked += new LinkLabelLinkClickedEventHandler(this.lnkUrl_LinkClicked);
            // 
            // picClose
            // 
            this.picClose.HoverImage = global::G91.Properties.Resources.closePoint3;
            this.picClose.Image = global::G91.Properties.Resources.closeNormal2;
            this.picClose.NormalImage = global::G91.Properties.Resources.closeNormal2;
            this.picClose.Location = new Point(345, 5);
            this.picClose.Size = new Size(18, 20);
            this.picClose.Click += new EventHandler(this.picClose_Click);
            // 
            // TaskForm
            // 
            this.BackColor = Color.FromArgb(20, 24, 28);
            this.ClientSize = new Size(368, 220);
            this.Controls.Add(this.picClose);
            this.Controls.Add(this.lblTitle);
            this.Controls.Add(this.lblContent);
            this.Controls.Add(this.lblTime);
            this.Controls.Add(this.lnkUrl);
            this.Font = new Font("微软雅黑", 9F);
            this.FormBorderStyle = FormBorderStyle.None;
            this.ShowInTaskbar = false;
            this.StartPosition = FormStartPosition.CenterScreen;
            // The handler is wired once, here, to the virtual method, so a subclass override runs
            // on Load without subscribing again.
            this.Load += new EventHandler(this.TaskForm_Load);
        }

        protected virtual void TaskForm_Load(object sender, EventArgs e)
        {
            this.Text = taskEntity.title;
            this.lblTitle.Text = taskEntity.title;
            this.lblContent.Text = taskEntity.content;
            this.lblTime.Text = taskEntity.creatTime;
            this.lnkUrl.Text = taskEntity.linkUrl;
        }

        private void lnkUrl_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            // The whole label text is used as the address, so an empty link is ignored; otherwise
            // the text is passed to Process.Start unchanged.
            if (!string.IsNullOrEmpty(lnkUrl.Text))
                Process.Start(lnkUrl.Text);
        }

        private void picClose_Click(object sender, EventArgs e)
        {
            this.Close();
        }
    }
}
