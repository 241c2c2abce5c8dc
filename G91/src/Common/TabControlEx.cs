/*
 * A one-pixel tab height, with the whole client area as the display rectangle, lets the pages fill
 * the entire control.
 */
using System.Drawing;
using System.Windows.Forms;

namespace Common
{
    /// <summary>
    /// 不显示选项卡条的 TabControl，页面铺满整个控件，由程序切换 SelectedIndex
    /// </summary>
    public class TabControlEx : TabControl
    {
        public TabControlEx()
        {
            ItemSize = new Size(0, 1);
        }

        public override Rectangle DisplayRectangle
        {
            get { return ClientRectangle; }
        }
    }
}
