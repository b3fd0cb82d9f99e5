/*
 * Wraps one menu strip item and builds a matching context menu item on first request, keeping
 * checked, enabled and visible state in step on both. The child adapters in Items are copied into
 * the strip item's drop-down each time it opens or GetToolStripItem runs, and into the context
 * item each time GetMenuItem runs, so the tree can change after it is built. A context item's
 * click performs the strip item's click, so handlers need to be attached only to the strip item.
 */
namespace Mars.Common.Controls
{
    using System;
    using System.Collections.Generic;
    using System.Drawing;
    using System.Linq;
    using System.Windows.Forms;

    /// <summary>
    /// One menu command described once: an item of the menu strip and an item of the compact mode's context menu.
    /// </summary>
    public class MenuItemAdapter
    {
        private readonly ToolStripItem item;

        /// <summary>
        /// Null until GetMenuItem first runs. The setters update it only once it exists, and
        /// GetMenuItem copies the current state into it when it is built.
        /// </summary>
        private MenuItem menuItem;

        public MenuItemAdapter(string text, Image image = null, EventHandler onClick = null)
            : this(new ToolStripMenuItem(text, image, onClick))
        {
        }

        /// <summary>
        /// An item with an image and no text; the null text passes through to the first
        /// constructor.
        /// </summary>
        public MenuItemAdapter(Image image)
            : this(null, image)
        {
        }

        /// <summary>
        /// A subclass may wrap any kind of item, but Checked and the shortcut properties need a
        /// ToolStripMenuItem, since MenuStripItem casts to it.
        /// </summary>
        protected MenuItemAdapter(ToolStripItem item)
        {
            this.item = item;
            if (item is ToolStripMenuItem menuStripItem)
            {
                // Refreshing the children as the drop-down opens makes items added to Items after
                // the menu was built show up.
                menuStripItem.DropDownOpening += (s, e) => this.GetToolStripItem();
            }
        }

        public List<MenuItemAdapter> Items { get; } = new();

        public string ContextMenuText { get; set; }

        public object Tag { get; set; }

        public string Text
        {
            get { return this.item.Text; }
            set { this.item.Text = value; }
        }

        public Keys ShortcutKeys
        {
            get { return this.MenuStripItem.ShortcutKeys; }
            set { this.MenuStripItem.ShortcutKeys = value; }
        }

        public string ShortcutKeyDisplayString
        {
            get { return this.MenuStripItem.ShortcutKeyDisplayString; }
            set { this.MenuStripItem.ShortcutKeyDisplayString = value; }
        }

        public bool Checked
        {
            get
            {
                return this.MenuStripItem.Checked;
            }

            set
            {
                this.MenuStripItem.Checked = value;
                if (this.menuItem != null)
                {
                    this.menuItem.Checked = value;
                }
            }
        }

        public bool Enabled
        {
            get
            {
                return this.item.Enabled;
            }

            set
            {
                this.item.Enabled = value;
                if (this.menuItem != null)
                {
                    this.menuItem.Enabled = value;
                }
            }
        }

        /// <summary>
        /// Whether the item is shown when its menu is open (ToolStripItem.Visible reads false while the menu is closed).
        /// </summary>
        public bool Visible
        {
            get
            {
                // Available is the item's own setting, while Visible also depends on whether its
                // menu is currently shown.
                return this.item.Available;
            }

            set
            {
                this.item.Available = value;
                if (this.menuItem != null)
                {
                    this.menuItem.Visible = value;
                }
            }
        }

        public ToolStripItemAlignment Alignment
        {
            get { return this.item.Alignment; }
            set { this.item.Alignment = value; }
        }

        public ContentAlignment ImageAlign
        {
            get { return this.item.ImageAlign; }
            set { this.item.ImageAlign = value; }
        }

        public TextImageRelation TextImageRelation
        {
            get { return this.item.TextImageRelation; }
            set { this.item.TextImageRelation = value; }
        }

        private ToolStripMenuItem MenuStripItem
        {
            get { return (ToolStripMenuItem)this.item; }
        }

        /// <summary>
        /// Gets the menu strip item (always the same one, the sender of its click), with the current Items in its drop-down.
        /// </summary>
        public ToolStripItem GetToolStripItem()
        {
            for (var i = 0; i < this.Items.Count; i++)
            {
                var child = this.Items[i].GetToolStripItem();
                // Each child is inserted at position i unless it is already there. Example: if the
                // drop-down holds A and C and Items is A, B, C, then B is inserted at 1 and C, now
                // at 2, stays.
                if (this.MenuStripItem.DropDownItems.IndexOf(child) != i)
                {
                    this.MenuStripItem.DropDownItems.Insert(i, child);
                }
            }

            return this.item;
        }

        /// <summary>
        /// Gets the context menu item: its click clicks the menu strip item.
        /// </summary>
        public MenuItem GetMenuItem()
        {
            if (this.menuItem == null)
            {
                // Built once and reused afterwards. The text falls back to the strip text when
                // ContextMenuText is null, and Checked is read only for a ToolStripMenuItem,
                // because the cast would fail for other kinds.
                this.menuItem = new MenuItem(this.ContextMenuText ?? this.Text, (s, e) => this.item.PerformClick())
                {
                    Checked = this.item is ToolStripMenuItem && this.Checked,
                    Enabled = this.Enabled,
                    Visible = this.Visible
                };
            }

            // The children are rebuilt on each call so the context menu follows changes to Items;
            // each child reuses its own item, so the child's state is kept.
            this.menuItem.MenuItems.Clear();
            this.menuItem.MenuItems.AddRange(this.Items.Select(x => x.GetMenuItem()).ToArray());
            return this.menuItem;
        }
    }
}
