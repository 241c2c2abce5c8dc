/*
 * Swaps the shown picture, and optionally the back color, as the pointer enters, leaves, presses
 * and releases. Every handler goes through ShowImage, which keeps the current image when the
 * chosen one is null and keeps the back color when the chosen color is empty.
 */
using System.Drawing;
using System.Windows.Forms;

namespace Common
{
    /// <summary>
    /// 图片按钮：离开、悬停、按下时分别显示 NormalImage、HoverImage、DownImage。
    /// 它按背景位图的像素摆放，不随窗体字体缩放。
    /// </summary>
    public class PictureBoxEx : PictureBox
    {
        private string toolTipText;
        private ToolTip toolTip;
        private Image normalImage;

        /// <summary>
        /// 平时显示的图片，设置时即显示
        /// </summary>
        public Image NormalImage
        {
            get { return normalImage; }
            set
            {
                normalImage = value;
                // A null NormalImage is stored, but the current Image stays on screen.
                if (value != null)
                    Image = value;
            }
        }
        public Image HoverImage { get; set; }
        public Image DownImage { get; set; }
        public Color HoverBackColor { get; set; }
        public Color LeaveBackColor { get; set; }
        public bool IsSmall { get; set; }

        public string ToolTipText
        {
            get { return toolTipText; }
            set
            {
                toolTipText = value;
                // Clearing a tooltip that was never set does not create a ToolTip object.
                if (value == null && toolTip == null)
                    return;
                if (toolTip == null)
                    toolTip = new ToolTip();
                toolTip.SetToolTip(this, value);
            }
        }

        /// <summary>
        /// With an empty body, base scaling never runs, so size and location keep their pixel
        /// values whatever the form's scale factor.
        /// </summary>
        protected override void ScaleControl(SizeF factor, BoundsSpecified specified)
        {
        }

        private void ShowImage(Image image, Color back)
        {
            if (image != null)
                Image = image;
            if (!back.IsEmpty)
                BackColor = back;
        }

        protected override void OnMouseEnter(System.EventArgs e)
        {
            ShowImage(HoverImage, HoverBackColor);
            base.OnMouseEnter(e);
        }

        protected override void OnMouseLeave(System.EventArgs e)
        {
            ShowImage(NormalImage, LeaveBackColor);
            base.OnMouseLeave(e);
        }

        protected override void OnMouseDown(MouseEventArgs e)
        {
            ShowImage(DownImage, Color.Empty);
            base.OnMouseDown(e);
        }

        protected override void OnMouseUp(MouseEventArgs e)
        {
            // The pointer is still over the control after release, so the hover image returns, or
            // NormalImage when no hover image is set.
            ShowImage(HoverImage ?? NormalImage, Color.Empty);
            base.OnMouseUp(e);
        }
    }
}
