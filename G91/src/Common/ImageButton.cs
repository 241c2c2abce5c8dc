using System.Drawing;
using System.Windows.Forms;

namespace Common
{
    /// <summary>
    /// 图片按钮，Text 画在图片上；DialogResult 不为 None 时，点击即把它交给所在窗体
    /// </summary>
    public class ImageButton : PictureBoxEx
    {
        /// <summary>
        /// With None, a click leaves the form alone.
        /// </summary>
        public DialogResult DialogResult { get; set; }
        public int id { get; set; }
        public int flag { get; set; }
        public int action { get; set; }
        public int value { get; set; }
        public byte temptag { get; set; }

        protected override void OnPaint(PaintEventArgs pe)
        {
            base.OnPaint(pe);
            // Drawn after the base paint so the text sits over the image.
            TextRenderer.DrawText(pe.Graphics, Text, Font, ClientRectangle, ForeColor,
                TextFormatFlags.HorizontalCenter | TextFormatFlags.VerticalCenter);
        }

        protected override void OnClick(System.EventArgs e)
        {
            // The base call comes first, so Click handlers run before the form's DialogResult is
            // set.
            base.OnClick(e);
            Form form = FindForm();
            if (form != null && DialogResult != DialogResult.None)
                form.DialogResult = DialogResult;
        }
    }

    public class ImageButtonEx : ImageButton
    {
    }
}
