// 替身（stand-in）：第三方滚动条 LM.CLibrary.Controls.LMVScrollBar 的最小替代，只有 NewConfig
// 调用的成员：一条竖直滚动条，上下箭头按 SmallChange 滚动所绑定的列表。
using System;
using System.Drawing;
using System.Windows.Forms;

namespace LM.CLibrary.Controls
{
    public class LMVScrollBar : Control
    {
        private int value;

        public Control BindControl { get; set; }
        public Color ColorBg { get; set; }
        public Color ColorLine { get; set; }
        public Image ImageDownArrow { get; set; }
        public Image ImageThumb { get; set; }
        public Image ImageUpArrow { get; set; }
        /// <summary>最后一项的序号</summary>
        public int Maximum { get; set; }
        public int Minimum { get; set; }
        public int SmallChange { get; set; }
        /// <summary>列表一屏显示的项数</summary>
        public int ThumbHeight { get; set; }
        /// <summary>滑块顶端的位置（像素），每次绘制时按 Value 重算</summary>
        public int _ThumbTop;

        public LMVScrollBar()
        {
            DoubleBuffered = true;
            SetStyle(ControlStyles.SupportsTransparentBackColor, true);
        }

        /// <summary>
        /// 所绑定列表顶端显示的项序号
        /// </summary>
        public int Value
        {
            get { return value; }
            set
            {
                this.value = Math.Max(0, Math.Min(value, Maximum - ThumbHeight + 1));
                ListBox list = BindControl as ListBox;
                if (list != null && list.Items.Count > 0)
                    list.TopIndex = this.value;
                Invalidate();
            }
        }

        /// <summary>
        /// 与所绑定的列表一样按像素摆放，不随窗体字体缩放
        /// </summary>
        protected override void ScaleControl(SizeF factor, BoundsSpecified specified)
        {
        }

        private int ArrowHeight
        {
            get { return ImageUpArrow == null ? Width : ImageUpArrow.Height; }
        }

        protected override void OnMouseDown(MouseEventArgs e)
        {
            base.OnMouseDown(e);
            if (e.Y < ArrowHeight)
                Value -= SmallChange;
            else if (e.Y > Height - ArrowHeight)
                Value += SmallChange;
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            int track = Height - 2 * ArrowHeight;
            using (Brush bg = new SolidBrush(ColorBg))
                e.Graphics.FillRectangle(bg, 0, ArrowHeight, Width, track);
            using (Pen line = new Pen(ColorLine))
                e.Graphics.DrawRectangle(line, 0, ArrowHeight, Width - 1, track - 1);
            if (ImageUpArrow != null)
                e.Graphics.DrawImage(ImageUpArrow, 0, 0, Width, ArrowHeight);
            if (ImageDownArrow != null)
                e.Graphics.DrawImage(ImageDownArrow, 0, Height - ArrowHeight, Width, ArrowHeight);
            int items = Math.Max(Maximum + 1, 1);
            if (ImageThumb != null && items > ThumbHeight)
            {
                int thumb = Math.Max(track * ThumbHeight / items, 4);
                _ThumbTop = ArrowHeight + (track - thumb) * value / Math.Max(items - ThumbHeight, 1);
                e.Graphics.DrawImage(ImageThumb, 0, _ThumbTop, Width, thumb);
            }
        }
    }
}
