/*
 * Shows a fixed-size 990x743 panel with an image and three top-right buttons that minimize the
 * hosting window, hide it, or open a message list dialog. Window actions go through _handle, which
 * the owner sets, and a left-button press on the panel drags that window.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using Common;

namespace G91.主界面
{
    public class NotDevice : UserControl
    {
        private Label title;

        private PictureBoxEx btnMin;

        private PictureBoxEx btnClose;

        private PictureBoxEx pictureBoxEx1;

        /// <summary>
        /// Must hold the handle of the hosting Form before any button is clicked or the panel is
        /// dragged.
        /// </summary>
        public IntPtr _handle;

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(G91.主界面.NotDevice));
            this.title = new System.Windows.Forms.Label();
            this.btnMin = new Common.PictureBoxEx();
            this.btnClose = new Common.PictureBoxEx();
            this.pictureBoxEx1 = new Common.PictureBoxEx();
            ((System.ComponentModel.ISupportInitialize)(this.btnMin)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.btnClose)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxEx1)).BeginInit();
            this.SuspendLayout();
            // 
            // title
            // 
            this.title.BackColor = System.Drawing.Color.Transparent;
            this.title.Font = new System.Drawing.Font("宋体", 18F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.title.Image = global::G91.Properties.Resources.MG627NotFuction;
            this.title.Location = new System.Drawing.Point(291, 342);
            this.title.Name = "title";
            this.title.Size = new System.Drawing.Size(409, 58);
            this.title.TabIndex = 1;
            this.title.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // btnMin
            // 
            this.btnMin.BackColor = System.Drawing.Color.Transparent;
            this.btnMin.DownImage = null;
            this.btnMin.HoverBackColor = System.Drawing.Color.Empty;
            this.btnMin.HoverImage = global::G91.Properties.Resources.sx;
            this.btnMin.Image = global::G91.Properties.Resources.sx;
            this.btnMin.IsSmall = false;
            this.btnMin.LeaveBackColor = System.Drawing.Color.Empty;
            this.btnMin.Location = new System.Drawing.Point(887, 7);
            this.btnMin.Name = "btnMin";
            this.btnMin.NormalImage = global::G91.Properties.Resources.sx;
            this.btnMin.Size = new System.Drawing.Size(31, 31);
            this.btnMin.SizeMode = System.Windows.Forms.PictureBoxSizeMode.AutoSize;
            this.btnMin.TabIndex = 6;
            this.btnMin.TabStop = false;
            this.btnMin.ToolTipText = null;
            this.btnMin.Click += new System.EventHandler(this.btnMin_Click);
            // 
            // btnClose
            // 
            this.btnClose.BackColor = System.Drawing.Color.Transparent;
            this.btnClose.DownImage = null;
            this.btnClose.HoverBackColor = System.Drawing.Color.Empty;
            this.btnClose.HoverImage = global::G91.Properties.Resources.gb;
            this.btnClose.Image = global::G91.Properties.Resources.gb;
            this.btnClose.IsSmall = false;
            this.btnClose.LeaveBackColor = System.Drawing.Color.Empty;
            this.btnClose.Location = new System.Drawing.Point(924, 7);
            this.btnClose.Name = "btnClose";
            this.btnClose.NormalImage = global::G91.Properties.Resources.gb;
            this.btnClose.Size = new System.Drawing.Size(32, 32);
            this.btnClose.SizeMode = System.Windows.Forms.PictureBoxSizeMode.AutoSize;
            this.btnClose.TabIndex = 5;
            this.btnClose.TabStop = false;
            this.btnClose.ToolTipText = null;
            this.btnClose.Click += new System.EventHandler(this.btnClose_Click);
            // 
            // pictureBoxEx1
            // 
            this.pictureBoxEx1.BackColor = System.Drawing.Color.Transparent;
            this.pictureBoxEx1.DownImage = null;
            this.pictureBoxEx1.HoverBackColor = System.Drawing.Color.Empty;
            this.pictureBoxEx1.HoverImage = global::G91.Properties.Resources.bu14;
            this.pictureBoxEx1.Image = global::G91.Properties.Resources.bu14;
            this.pictureBoxEx1.IsSmall = false;
            this.pictureBoxEx1.LeaveBackColor = System.Drawing.Color.Empty;
            this.pictureBoxEx1.Location = new System.Drawing.Point(850, 7);
            this.pictureBoxEx1.Name = "pictureBoxEx1";
            this.pictureBoxEx1.NormalImage = global::G91.Properties.Resources.bu14;
            this.pictureBoxEx1.Size = new System.Drawing.Size(31, 31);
            this.pictureBoxEx1.SizeMode = System.Windows.Forms.PictureBoxSizeMode.AutoSize;
            this.pictureBoxEx1.TabIndex = 192;
            this.pictureBoxEx1.TabStop = false;
            this.pictureBoxEx1.ToolTipText = null;
            this.pictureBoxEx1.Click += new System.EventHandler(this.pictureBoxEx1_Click);
            // 
            // NotDevice
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("$this.BackgroundImage")));
            this.BackgroundImageLayout = System.Windows.Forms.ImageLayout.None;
            this.Controls.Add(this.pictureBoxEx1);
            this.Controls.Add(this.btnMin);
            this.Controls.Add(this.btnClose);
            this.Controls.Add(this.title);
            this.DoubleBuffered = true;
            this.MaximumSize = new System.Drawing.Size(990, 743);
            this.MinimumSize = new System.Drawing.Size(990, 743);
            this.Name = "NotDevice";
            this.Size = new System.Drawing.Size(990, 743);
            this.Load += new System.EventHandler(this.NotDevice_Load);
            this.MouseDown += new System.Windows.Forms.MouseEventHandler(this.NotDevice_MouseDown);
            ((System.ComponentModel.ISupportInitialize)(this.btnMin)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.btnClose)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxEx1)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        private System.ComponentModel.IContainer components = null;

        public NotDevice()
        {
            this.InitializeComponent();
        }

        private void NotDevice_Load(object sender, EventArgs e)
        {
        }

        private void btnMin_Click(object sender, EventArgs e)
        {
            Form form = Control.FromHandle(this._handle) as Form;
            form.WindowState = FormWindowState.Minimized;
        }

        private void btnClose_Click(object sender, EventArgs e)
        {
            Form form = Control.FromHandle(this._handle) as Form;
            form.Hide();
        }

        private void NotDevice_MouseDown(object sender, MouseEventArgs e)
        {
            if (e.Button == MouseButtons.Left)
            {
                // Releasing the mouse capture lets the system-command move message take over
                // dragging the window in _handle.
                CommonClass.ReleaseCapture();
                CommonClass.SendMessage(this._handle, 274, 61457, 0);
            }
        }

        private void pictureBoxEx1_Click(object sender, EventArgs e)
        {
            FL600.FrmMessageList frmMessageList = new FL600.FrmMessageList();
            // Modal: control returns only after the list is closed.
            frmMessageList.ShowDialog();
        }
    }
}
