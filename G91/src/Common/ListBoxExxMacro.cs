using System.Drawing;
using System.Windows.Forms;

namespace Common
{
    /// <summary>
    /// 列表中的一项：标题，以及是否打上“正在使用”的勾
    /// </summary>
    public class ListBoxItem
    {
        public string Title { get; set; }
        public bool CheckImage { get; set; }

        public override string ToString()
        {
            return Title;
        }
    }

    /// <summary>
    /// 自绘的 ListBoxItem 列表：打勾的项前画 √，选中项以 SelectedColor 为底；
    /// 同图片按钮一样按像素摆放，不随窗体字体缩放
    /// </summary>
    public class ListBoxExxMacro : ListBox
    {
        public Color BodyColor { get; set; }
        public Color DescriptionColor { get; set; }
        public Color SelectedColor { get; set; }
        public Color TitleColor { get; set; }
        public bool canDoubleClick { get; set; }
        /// <summary>为 false 时不显示自带的竖直滚动条（由外部滚动条代替）</summary>
        public bool VerticalScrollbar { get; set; }

        public ListBoxExxMacro()
        {
            // Lets BackColor be set to a transparent colour.
            SetStyle(ControlStyles.SupportsTransparentBackColor, true);
        }

        protected override void ScaleControl(SizeF factor, BoundsSpecified specified)
        {
        }

        /// <summary>
        /// Read only when the handle is created, so changing VerticalScrollbar later does nothing
        /// until the handle is recreated.
        /// </summary>
        protected override CreateParams CreateParams
        {
            get
            {
                CreateParams cp = base.CreateParams;
                if (!VerticalScrollbar)
                    cp.Style &= ~0x00200000;//WS_VSCROLL
                return cp;
            }
        }

        protected override void OnMeasureItem(MeasureItemEventArgs e)
        {
            // Every item gets ItemHeight. The base call runs after, so MeasureItem handlers can
            // still change it.
            e.ItemHeight = ItemHeight;
            base.OnMeasureItem(e);
        }

        protected override void OnDrawItem(DrawItemEventArgs e)
        {
            // Index is -1 when an empty list is drawn with focus.
            if (e.Index < 0 || e.Index >= Items.Count)
                return;
            // Items that are not ListBoxItem still draw their ToString text, but never a check
            // mark.
            ListBoxItem item = Items[e.Index] as ListBoxItem;
            bool selected = (e.State & DrawItemState.Selected) != 0;
            using (Brush back = new SolidBrush(selected ? SelectedColor : BodyColor))
                e.Graphics.FillRectangle(back, e.Bounds);
            Color text = selected ? DescriptionColor : TitleColor;
            // The first 20 pixels are reserved whether or not the item is checked, so titles stay
            // aligned.
            Rectangle mark = new Rectangle(e.Bounds.X, e.Bounds.Y, 20, e.Bounds.Height);
            if (item != null && item.CheckImage)
                TextRenderer.DrawText(e.Graphics, "√", Font, mark, text, TextFormatFlags.VerticalCenter);
            Rectangle title = new Rectangle(e.Bounds.X + 20, e.Bounds.Y, e.Bounds.Width - 20, e.Bounds.Height);
            TextRenderer.DrawText(e.Graphics, Items[e.Index].ToString(), Font, title, text, TextFormatFlags.VerticalCenter);
        }
    }
}
