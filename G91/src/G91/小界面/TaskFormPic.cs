/*
 * A picture notice. It adds a zoomed PictureBox over the content area, brought in front of
 * lblContent, and its Load override lets the base fill the text fields before taking the image
 * from taskEntity.img.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace G91.小界面
{
    /// <summary>
    /// 图片消息：标题和图片
    /// </summary>
    public class TaskFormPic : TaskForm
    {
        private PictureBox picImg;

        public TaskFormPic()
        {
            this.picImg = new PictureBox();
            this.picImg.Location = new Point(12, 40);
            this.picImg.Size = new Size(344, 145);
            this.picImg.SizeMode = PictureBoxSizeMode.Zoom;
            this.Controls.Add(this.picImg);
            this.picImg.BringToFront();
        }

        protected override void TaskForm_Load(object sender, EventArgs e)
        {
            base.TaskForm_Load(sender, e);
            this.picImg.Image = taskEntity.img;
        }
    }
}
