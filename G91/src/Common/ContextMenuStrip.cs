using System.ComponentModel;

namespace Common
{
    /// <summary>
    /// 右键菜单；IsMarginColor 为 false 时不画左侧的图标边栏
    /// </summary>
    public class ContextMenuStrip : System.Windows.Forms.ContextMenuStrip
    {
        public ContextMenuStrip(IContainer container) : base(container)
        {
        }

        /// <summary>
        /// This is a plain alias of ShowImageMargin; setting either one changes both.
        /// </summary>
        public bool IsMarginColor
        {
            get { return ShowImageMargin; }
            set { ShowImageMargin = value; }
        }
    }
}
