/*
 * A borderless dialog with no taskbar entry. It always creates both buttons but shows Cancel only
 * for type 2, and each button carries the DialogResult that the dialog ends with.
 */
using System.Drawing;
using System.Windows.Forms;
using Common;

namespace G91.小界面
{
    /// <summary>
    /// 无边框消息框：type 1 只有“确定”，type 2 有“确定”“取消”，返回 DialogResult.OK / Cancel
    /// </summary>
    public class MessageBoEx : Form
    {
        private Label lblText;
        private ImageButton btnOK;
        private ImageButton btnCancel;

        public MessageBoEx(string text, int type)
        {
            this.lblText = new Label();
            this.btnOK = NewButton("确定", DialogResult.OK);
            this.btnCancel = NewButton("取消", DialogResult.Cancel);
            // 
            // lblText
            // 
            this.lblText.ForeColor = Color.White;
            this.lblText.Location = new Point(10, 10);
            this.lblText.Size = new Size(280, 80);
            this.lblText.Text = text;
            this.lblText.TextAlign = ContentAlignment.MiddleCenter;
            // Type 2 puts OK at x 70 beside Cancel at x 170. Any other type, not only 1, places OK
            // alone at x 120 and hides Cancel.
            this.btnOK.Location = new Point(type == 2 ? 70 : 120, 100);
            this.btnCancel.Location = new Point(170, 100);
            this.btnCancel.Visible = type == 2;
            // 
            // MessageBoEx
            // 
            this.BackColor = Color.FromArgb(38, 43, 48);
            this.ClientSize = new Size(300, 135);
            this.Controls.Add(this.lblText);
            this.Controls.Add(this.btnOK);
            this.Controls.Add(this.btnCancel);
            this.Font = new Font("微软雅黑", 9F);
            // With no border there is no title bar or close box, so the buttons are the visible
            // way to dismiss the dialog.
            this.FormBorderStyle = FormBorderStyle.None;
            this.ShowInTaskbar = false;
            this.StartPosition = FormStartPosition.CenterScreen;
            this.Text = text;
        }

        /// <summary>
        /// Both buttons get the same three state images and white text; they differ only in caption
        /// and DialogResult.
        /// </summary>
        private static ImageButton NewButton(string text, DialogResult result)
        {
            ImageButton button = new ImageButton();
            button.DialogResult = result;
            button.ForeColor = Color.White;
            button.NormalImage = global::G91.Properties.Resources.LittleBtn1;
            button.HoverImage = global::G91.Properties.Resources.LittleBtning1;
            button.DownImage = global::G91.Properties.Resources.LittleBtned1;
            button.Image = button.NormalImage;
            button.SizeMode = PictureBoxSizeMode.AutoSize;
            button.Text = text;
            return button;
        }
    }
}
