/*
 * Reuses TaskForm's layout for a new-driver notice. Its Load override fills the title, memo, time
 * and link from ServerDriver without calling the base, so ServerDriver must be set before showing
 * and taskEntity is never read.
 */
using System;
using Common.Entity;
using G91.小界面;

namespace AutoUpdate
{
    /// <summary>
    /// 发现新驱动：显示服务器上驱动的名称、版本、说明和下载链接
    /// </summary>
    public class AutoUpdateHit : TaskForm
    {
        public DriverEntity ServerDriver;

        protected override void TaskForm_Load(object sender, EventArgs e)
        {
            this.Text = "发现新驱动";
            this.lblTitle.Text = "发现新驱动：" + ServerDriver.driver_name + " " + ServerDriver.driver_version;
            this.lblContent.Text = ServerDriver.driver_Memo;
            this.lblTime.Text = ServerDriver.creat_Time;
            this.lnkUrl.Text = ServerDriver.down_Url;
        }
    }
}
