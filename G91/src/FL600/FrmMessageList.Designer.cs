using EXControls;

namespace FL600
{
    partial class FrmMessageList
    {
        /// <summary>
        /// 必需的设计器变量。
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        #region 已知问题的解决方案
        private EXListView lvList;
        #endregion

        #region Windows 窗体设计器生成的代码

        private void InitializeComponent()
        {
            this.label1 = new System.Windows.Forms.Label();
            this.picClose = new Common.PictureBoxEx();
            this.lvList = new EXControls.EXListView();
            this.btnupdate = new Common.ImageButton();
            ((System.ComponentModel.ISupportInitialize)(this.picClose)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.btnupdate)).BeginInit();
            this.SuspendLayout();
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.BackColor = System.Drawing.Color.Transparent;
            this.label1.Font = new System.Drawing.Font("宋体", 9.5F, System.Drawing.FontStyle.Bold);
            this.label1.ForeColor = System.Drawing.Color.White;
            this.label1.Location = new System.Drawing.Point(11, 21);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(71, 13);
            this.label1.TabIndex = 1;
            this.label1.Text = "消息列表:";
            // 
            // picClose
            // 
            this.picClose.DownImage = null;
            this.picClose.HoverBackColor = System.Drawing.Color.Empty;
            this.picClose.HoverImage = global::G91.Properties.Resources.closePoint3;
            this.picClose.Image = global::G91.Properties.Resources.closeNormal2;
            this.picClose.IsSmall = false;
            this.picClose.LeaveBackColor = System.Drawing.Color.Empty;
            this.picClose.Location = new System.Drawing.Point(585, 3);
            this.picClose.Name = "picClose";
            this.picClose.NormalImage = global::G91.Properties.Resources.closeNormal2;
            this.picClose.Size = new System.Drawing.Size(18, 20);
            this.picClose.TabIndex = 4;
            this.picClose.TabStop = false;
            this.picClose.ToolTipText = null;
            this.picClose.Click += new System.EventHandler(this.picClose_Click);
            // 
            // lvList
            // 
            this.lvList.ControlPadding = 6;
            this.lvList.FullRowSelect = true;
            this.lvList.HeadColor = System.Drawing.Color.FromArgb(((int)(((byte)(69)))), ((int)(((byte)(93)))), ((int)(((byte)(107)))));
            this.lvList.Location = new System.Drawing.Point(9, 43);
            this.lvList.Name = "lvList";
            this.lvList.OwnerDraw = true;
            this.lvList.RowBackColor2 = System.Drawing.Color.FromArgb(((int)(((byte)(203)))), ((int)(((byte)(245)))), ((int)(((byte)(255)))));
            this.lvList.SelectedColor = System.Drawing.Color.FromArgb(((int)(((byte)(69)))), ((int)(((byte)(93)))), ((int)(((byte)(107)))));
            this.lvList.Size = new System.Drawing.Size(591, 209);
            this.lvList.TabIndex = 0;
            this.lvList.UseCompatibleStateImageBehavior = false;
            this.lvList.View = System.Windows.Forms.View.Details;
            // 
            // btnupdate
            // 
            this.btnupdate.action = 0;
            this.btnupdate.DialogResult = System.Windows.Forms.DialogResult.None;
            this.btnupdate.DownImage = global::G91.Properties.Resources.LittleBtned1;
            this.btnupdate.flag = 0;
            this.btnupdate.ForeColor = System.Drawing.Color.White;
            this.btnupdate.HoverImage = global::G91.Properties.Resources.LittleBtning1;
            this.btnupdate.id = 0;
            this.btnupdate.IsSmall = false;
            this.btnupdate.Location = new System.Drawing.Point(535, 260);
            this.btnupdate.Name = "btnupdate";
            this.btnupdate.NormalImage = global::G91.Properties.Resources.LittleBtn1;
            this.btnupdate.Size = new System.Drawing.Size(60, 20);
            this.btnupdate.SizeMode = System.Windows.Forms.PictureBoxSizeMode.AutoSize;
            this.btnupdate.TabIndex = 5;
            this.btnupdate.TabStop = false;
            this.btnupdate.temptag = ((byte)(0));
            this.btnupdate.Text = "更新驱动";
            this.btnupdate.ToolTipText = null;
            this.btnupdate.value = 0;
            this.btnupdate.MouseClick += new System.Windows.Forms.MouseEventHandler(this.btnupdate_MouseClick);
            // 
            // FrmMessageList
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(7)))), ((int)(((byte)(8)))), ((int)(((byte)(10)))));
            this.BackgroundImage = global::G91.Properties.Resources.MessageMain;
            this.BackgroundImageLayout = System.Windows.Forms.ImageLayout.None;
            this.ClientSize = new System.Drawing.Size(610, 290);
            this.Controls.Add(this.btnupdate);
            this.Controls.Add(this.picClose);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.lvList);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.Name = "FrmMessageList";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "FrmMessageList";
            this.Load += new System.EventHandler(this.FrmMessageList_Load);
            this.MouseDown += new System.Windows.Forms.MouseEventHandler(this.FrmMessageList_MouseDown);
            ((System.ComponentModel.ISupportInitialize)(this.picClose)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.btnupdate)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.Label label1;
        private Common.PictureBoxEx picClose;
        private Common.ImageButton btnupdate;
    }
}
