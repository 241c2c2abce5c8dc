/*
 * Builds its controls in code and, once shown, runs the firmware writer on a worker thread so the
 * dialog stays responsive. Bootloader reports each step through OnStatusChange on that worker
 * thread, and both the step handler and the final result are marshalled to the UI thread with
 * BeginInvoke before they touch controls. The step list, the progress bar and the result text all
 * index StepNames by step number, and the OK button is enabled only after the result arrives.
 */
using System;
using System.Drawing;
using System.IO;
using System.Threading;
using System.Windows.Forms;
using Common;
using PSoC1_USB_Bootloader_Host;

namespace FW
{
    /// <summary>
    /// 固件升级：鼠标处于引导程序模式时，把 UpdateFile 文件夹里的 DLD 固件写入鼠标，
    /// 逐步显示六个步骤与结果；关闭时重新查找鼠标
    /// </summary>
    public class UpdateFW : Form
    {
        /// <summary>
        /// The order must match the Steps values, because entries are looked up both by (int)STEP
        /// and by the count that UpdateFirmware returns. The six entries match the 6 it returns on
        /// success.
        /// </summary>
        private static readonly string[] StepNames = { "解析固件文件", "连接 USB 设备", "进入引导程序", "写入固件", "退出引导程序", "断开 USB 设备" };
        private Label lblTitle;
        private ProgressBar progress;
        private ListBox lstSteps;
        private Label lblResult;
        private Common.ImageButton btnClose;

        public UpdateFW(string fontName, Icon icon)
        {
            this.lblTitle = new Label();
            this.progress = new ProgressBar();
            this.lstSteps = new ListBox();
            this.lblResult = new Label();
            this.btnClose = new Common.ImageButton();
            // 
            // lblTitle
            // 
            this.lblTitle.ForeColor = Color.White;
            this.lblTitle.Location = new Point(12, 10);
            this.lblTitle.Size = new Size(376, 24);
            this.lblTitle.Text = "鼠标处于固件升级模式，正在升级固件…";
            // 
            // progress
            // 
            this.progress.Location = new Point(12, 40);
            // A maximum of 6 lets each successful step n set the bar to n + 1, so the bar is full
            // after the last step.
            this.progress.Maximum = StepNames.Length;
            this.progress.Size = new Size(376, 16);
            // 
            // lstSteps
            // 
            this.lstSteps.BackColor = Color.FromArgb(30, 34, 38);
            this.lstSteps.ForeColor = Color.White;
            this.lstSteps.Location = new Point(12, 64);
            this.lstSteps.Name = "lstSteps";
            this.lstSteps.Size = new Size(376, 100);
            // 
            // lblResult
            // 
            this.lblResult.ForeColor = Color.White;
            this.lblResult.Location = new Point(12, 170);
            this.lblResult.Name = "lblResult";
            this.lblResult.Size = new Size(290, 24);
            // 
            // btnClose
            // 
            this.btnClose.DialogResult = DialogResult.OK;
            this.btnClose.Enabled = false;
            this.btnClose.ForeColor = Color.White;
            this.btnClose.HoverImage = global::G91.Properties.Resources.LittleBtning1;
            this.btnClose.Image = global::G91.Properties.Resources.LittleBtn1;
            this.btnClose.Location = new Point(328, 172);
            this.btnClose.NormalImage = global::G91.Properties.Resources.LittleBtn1;
            this.btnClose.SizeMode = PictureBoxSizeMode.AutoSize;
            this.btnClose.Text = "确定";
            // 
            // UpdateFW
            // 
            this.BackColor = Color.FromArgb(38, 43, 48);
            this.ClientSize = new Size(400, 205);
            this.Controls.Add(this.lblTitle);
            this.Controls.Add(this.progress);
            this.Controls.Add(this.lstSteps);
            this.Controls.Add(this.lblResult);
            this.Controls.Add(this.btnClose);
            this.Font = new Font(fontName, 9F);
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.Icon = icon;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.StartPosition = FormStartPosition.CenterScreen;
            this.Text = "G91 固件升级";
            this.Shown += new EventHandler(this.UpdateFW_Shown);
            this.FormClosed += new FormClosedEventHandler(this.UpdateFW_FormClosed);
        }

        private void UpdateFW_Shown(object sender, EventArgs e)
        {
            // Started from Shown rather than from the constructor, so the window handle exists
            // before the worker calls BeginInvoke.
            new Thread(RunUpdate).Start();
        }

        private void RunUpdate()
        {
            // Only the first .dld file found is used. When there is none, the empty path makes
            // parsing throw, and the parse step is reported as failed.
            string[] files = Directory.GetFiles(DeviceInfo.m_sUpdataFolderDir, "*.dld");
            Bootloader bootloader = new Bootloader(new USBTransport());
            bootloader.OnStatusChange += Bootloader_OnStatusChange;
            int done = bootloader.UpdateFirmware(files.Length > 0 ? files[0] : string.Empty, DeviceInfo._findHidBll._myHid.MouseDevicePath);
            this.BeginInvoke((MethodInvoker)delegate
            {
                // Example: done = 6 gives the success text, while done = 3 names StepNames[3], the
                // firmware-write step, as the step that failed.
                lblResult.Text = done == StepNames.Length ? "固件升级成功" : "固件升级失败：" + StepNames[done];
                btnClose.Enabled = true;
            });
        }

        private void Bootloader_OnStatusChange(Steps STEP, object[] result)
        {
            // result[0] is the step's success flag and result[1] its detail, such as a block
            // count, a device status, a path or an error message.
            bool ok = (bool)result[0];
            this.BeginInvoke((MethodInvoker)delegate
            {
                lstSteps.Items.Add(StepNames[(int)STEP] + (ok ? "：完成 " : "：失败 ") + result[1]);
                // A failed step is still listed, but the bar stays at the count of completed
                // steps.
                if (ok)
                    progress.Value = (int)STEP + 1;
            });
        }

        private void UpdateFW_FormClosed(object sender, FormClosedEventArgs e)
        {
            DeviceInfo._findHidBll._myHid.ExitfindMyDeviceMouse();
        }
    }
}
