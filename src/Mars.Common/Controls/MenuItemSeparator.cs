namespace Mars.Common.Controls
{
    using System.Windows.Forms;

    /// <summary>
    /// A separator line in a menu.
    /// </summary>
    public class MenuItemSeparator : MenuItemAdapter
    {
        public MenuItemSeparator()
            : base(new ToolStripSeparator())
        {
            this.ContextMenuText = "-";
        }
    }
}
