// 替身（stand-in）：第三方控件 EXControls 的最小替代，只有 FrmMessageList 调用的成员：
// 一个自绘的 ListView，能把控件放进某个子项的格子里显示。
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

namespace EXControls
{
    public class EXListView : ListView
    {
        private readonly Dictionary<EXControlListViewSubItem, Control> cellControls = new Dictionary<EXControlListViewSubItem, Control>();

        public int ControlPadding { get; set; }
        public Color HeadColor { get; set; }
        public Color RowBackColor2 { get; set; }
        public Color SelectedColor { get; set; }

        public EXListView()
        {
            OwnerDraw = true;
        }

        /// <summary>
        /// 与图片按钮一样按像素摆放，不随窗体字体缩放
        /// </summary>
        protected override void ScaleControl(SizeF factor, BoundsSpecified specified)
        {
        }

        /// <summary>
        /// 控件加入列表，绘制该子项时摆到它的格子里
        /// </summary>
        public void AddControlToSubItem(Control control, EXControlListViewSubItem subItem)
        {
            subItem.MyControl = control;
            cellControls[subItem] = control;
            Controls.Add(control);
        }

        protected override void OnDrawColumnHeader(DrawListViewColumnHeaderEventArgs e)
        {
            using (Brush back = new SolidBrush(HeadColor))
                e.Graphics.FillRectangle(back, e.Bounds);
            TextRenderer.DrawText(e.Graphics, e.Header.Text, Font, e.Bounds, Color.White);
        }

        protected override void OnDrawSubItem(DrawListViewSubItemEventArgs e)
        {
            Color back = e.Item.Selected ? SelectedColor : (e.ItemIndex % 2 == 1 ? RowBackColor2 : BackColor);
            using (Brush brush = new SolidBrush(back))
                e.Graphics.FillRectangle(brush, e.Bounds);
            EXControlListViewSubItem cell = e.SubItem as EXControlListViewSubItem;
            if (cell != null && cell.MyControl != null)
            {
                Rectangle b = e.Bounds;
                cell.MyControl.Bounds = new Rectangle(b.X + ControlPadding, b.Y, b.Width - 2 * ControlPadding, b.Height);
                cell.MyControl.Visible = true;
            }
            else
            {
                TextRenderer.DrawText(e.Graphics, e.SubItem.Text, Font, e.Bounds, e.Item.Selected ? Color.White : ForeColor, TextFormatFlags.VerticalCenter | TextFormatFlags.EndEllipsis);
            }
        }
    }

    public class EXListViewItem : ListViewItem
    {
        public EXListViewItem(string text) : base(text)
        {
        }
    }

    public class EXListViewSubItem : ListViewItem.ListViewSubItem
    {
        public EXListViewSubItem(string text)
        {
            Text = text;
        }
    }

    /// <summary>
    /// 装着一个控件的子项
    /// </summary>
    public class EXControlListViewSubItem : ListViewItem.ListViewSubItem
    {
        public Control MyControl;
    }
}
