// Stand-in for the Nevron UI control library (not served by any registry), written from the calls in
// this project: commands shown as menu items and tool bar buttons, context menus and tool bars.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

namespace Nevron.UI.WinForm.Controls
{
    /// <summary>
    /// In this stub, commands are drawn with the WinForms ToolStrip classes, and each menu and tool
    /// bar item keeps its command in Tag. A context menu is built again from its commands each time
    /// Show is called. A submenu raises Popup and then refills itself from its commands each time
    /// it opens. A tool bar rebuilds all its items when its collection or DefaultCommandStyle
    /// changes. When a single command changes, the tool bar only updates that item's enabled state,
    /// and the check mark and text of a plain button. BackgroundType and TooltipHeading are only
    /// stored and never read.
    /// </summary>
    public class CommandEventArgs : EventArgs
    {
        public CommandEventArgs(NCommand command) { Command = command; }
        public NCommand Command { get; }
    }

    public delegate void CommandEventHandler(object sender, CommandEventArgs e);

    public enum CommandStyle
    {
        Default,
        Text,
        ImageAndText
    }

    public enum BackgroundType
    {
        Default,
        SystemStyle
    }

    /// <summary>What a command shows: text, image, tool tip, and an identifier and tag for the program.</summary>
    public class NCommandProperties
    {
        private readonly NCommand owner;
        private string text = "", tooltipText = "";
        private bool beginGroup;
        private CommandStyle style;
        private ImageList imageList;
        private int imageIndex = -1;

        internal NCommandProperties(NCommand owner) { this.owner = owner; }

        public int ID { get; set; }
        public object Tag { get; set; }
        public bool TooltipHeading { get; set; }
        public string Text { get => text; set { text = value ?? ""; owner.OnChanged(); } }
        public string TooltipText { get => tooltipText; set { tooltipText = value ?? ""; owner.OnChanged(); } }
        public bool BeginGroup { get => beginGroup; set { beginGroup = value; owner.OnChanged(); } }
        public CommandStyle Style { get => style; set { style = value; owner.OnChanged(); } }
        public ImageList ImageList { get => imageList; set { imageList = value; owner.OnChanged(); } }
        public int ImageIndex { get => imageIndex; set { imageIndex = value; owner.OnChanged(); } }

        internal Image Image =>
            imageList != null && imageIndex >= 0 && imageIndex < imageList.Images.Count ? imageList.Images[imageIndex] : null;
    }

    /// <summary>The commands of a menu, a command's submenu or a tool bar.</summary>
    public class NCommandCollection : IEnumerable<NCommand>
    {
        private readonly List<NCommand> items = new List<NCommand>();
        internal event EventHandler Changed;

        internal int Count => items.Count;
        internal IEnumerable<NCommand> Items => items;

        public void Add(NCommand command)
        {
            items.Add(command);
            Changed?.Invoke(this, EventArgs.Empty);
        }

        public void AddRange(NCommand[] commands)
        {
            items.AddRange(commands);
            Changed?.Invoke(this, EventArgs.Empty);
        }

        public void Clear()
        {
            items.Clear();
            Changed?.Invoke(this, EventArgs.Empty);
        }

        public IEnumerator<NCommand> GetEnumerator() => items.GetEnumerator();
        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator() => items.GetEnumerator();

        /// <summary>Menu items of the visible commands, with a separator before each group.</summary>
        internal ToolStripItem[] CreateMenuItems()
        {
            var list = new List<ToolStripItem>();
            foreach (var c in items)
            {
                if (c.Properties.BeginGroup && list.Count > 0)
                    list.Add(new ToolStripSeparator());
                list.Add(c.CreateMenuItem());
            }
            return list.ToArray();
        }
    }

    /// <summary>
    /// A command: shown as a menu item in a context menu (with its <see cref="Commands"/> as a submenu) or
    /// as a button in a tool bar; choosing it raises <see cref="Click"/>.
    /// </summary>
    public class NCommand
    {
        private bool isChecked, enabled = true;
        internal event EventHandler Changed;

        public NCommand()
        {
            Properties = new NCommandProperties(this);
        }

        public NCommandProperties Properties { get; }
        public NCommandCollection Commands { get; } = new NCommandCollection();

        public bool Checked { get => isChecked; set { isChecked = value; OnChanged(); } }
        public bool Enabled { get => enabled; set { enabled = value; OnChanged(); } }

        public event CommandEventHandler Click;

        /// <summary>Raised before the command's submenu opens.</summary>
        public event CommandEventHandler Popup;

        internal void OnChanged() => Changed?.Invoke(this, EventArgs.Empty);

        internal void PerformClick() => Click?.Invoke(this, new CommandEventArgs(this));

        internal ToolStripMenuItem CreateMenuItem()
        {
            var item = new ToolStripMenuItem(Properties.Text, Properties.Image)
            {
                Checked = isChecked,
                Enabled = enabled,
                ToolTipText = Properties.TooltipText,
                Tag = this
            };
            if (Commands.Count > 0)
            {
                item.DropDownItems.AddRange(Commands.CreateMenuItems());
                item.DropDownOpening += (s, e) =>
                {
                    Popup?.Invoke(this, new CommandEventArgs(this));
                    item.DropDownItems.Clear();
                    item.DropDownItems.AddRange(Commands.CreateMenuItems());
                };
            }
            else
                item.Click += (s, e) => PerformClick();
            return item;
        }

        /// <summary>A tool bar item: a button, or a drop-down button when the command has a submenu.</summary>
        internal virtual ToolStripItem CreateToolItem(CommandStyle defaultStyle)
        {
            var style = Properties.Style == CommandStyle.Default ? defaultStyle : Properties.Style;
            var image = style == CommandStyle.Text ? null : Properties.Image;
            ToolStripItem item;
            if (Commands.Count > 0)
            {
                var drop = new ToolStripDropDownButton(Properties.Text, image);
                drop.DropDownItems.AddRange(Commands.CreateMenuItems());
                drop.DropDownOpening += (s, e) =>
                {
                    Popup?.Invoke(this, new CommandEventArgs(this));
                    drop.DropDownItems.Clear();
                    drop.DropDownItems.AddRange(Commands.CreateMenuItems());
                };
                item = drop;
            }
            else
            {
                item = new ToolStripButton(Properties.Text, image, (s, e) => PerformClick()) { Checked = isChecked };
            }
            item.DisplayStyle = image != null ? ToolStripItemDisplayStyle.ImageAndText : ToolStripItemDisplayStyle.Text;
            item.Enabled = enabled;
            item.ToolTipText = Properties.TooltipText;
            item.Tag = this;
            return item;
        }
    }

    /// <summary>A command that shows a combo box in a tool bar.</summary>
    public class NComboBoxCommand : NCommand
    {
        public NComboBox HostedControl { get; } = new NComboBox { DropDownStyle = ComboBoxStyle.DropDownList };
        public NListBoxItemCollection Items => HostedControl.Items;

        internal override ToolStripItem CreateToolItem(CommandStyle defaultStyle) =>
            new ToolStripControlHost(HostedControl) { Tag = this, Enabled = Enabled };
    }

    /// <summary>A context menu of commands.</summary>
    public class NContextMenu
    {
        private ContextMenuStrip strip;

        public NCommandCollection Commands { get; } = new NCommandCollection();

        /// <summary>Shows the menu at a point on the screen.</summary>
        public void Show(Control owner, Point screenPoint)
        {
            strip?.Dispose();
            strip = new ContextMenuStrip();
            strip.Items.AddRange(Commands.CreateMenuItems());
            if (owner != null)
                strip.Show(owner, owner.PointToClient(screenPoint));
            else
                strip.Show(screenPoint);
        }
    }

    /// <summary>
    /// A tool bar: its commands show as buttons on the left, and controls added to it sit on the bar.
    /// </summary>
    public class NToolbar : Panel, NControlBase
    {
        private readonly NPalette palette;
        private ToolStrip strip;
        private CommandStyle defaultCommandStyle = CommandStyle.ImageAndText;
        private bool hasGripper = true;

        public NToolbar()
        {
            palette = PaletteHelper.Init(this, false);
            Dock = DockStyle.Top;
            Height = 26;
            Commands.Changed += (s, e) => Rebuild();
        }

        public NCommandCollection Commands { get; } = new NCommandCollection();
        public BackgroundType BackgroundType { get; set; }

        public CommandStyle DefaultCommandStyle
        {
            get => defaultCommandStyle;
            set { defaultCommandStyle = value; Rebuild(); }
        }

        public bool HasGripper
        {
            get => hasGripper;
            set { hasGripper = value; if (strip != null) strip.GripStyle = value ? ToolStripGripStyle.Visible : ToolStripGripStyle.Hidden; }
        }

        public NPalette Palette { get => palette; set => ApplyPalette(value); }

        public void ApplyPalette(NPalette p)
        {
            PaletteHelper.Apply(this, palette, p, false);
            if (strip != null)
            {
                strip.BackColor = BackColor;
                strip.ForeColor = ForeColor;
            }
        }

        private void Rebuild()
        {
            if (strip == null)
            {
                if (Commands.Count == 0)
                    return;
                strip = new ToolStrip
                {
                    Dock = DockStyle.Fill,
                    GripStyle = hasGripper ? ToolStripGripStyle.Visible : ToolStripGripStyle.Hidden,
                    RenderMode = ToolStripRenderMode.System,
                    BackColor = BackColor,
                    ForeColor = ForeColor,
                    CanOverflow = true
                };
                Controls.Add(strip);
                strip.SendToBack();
            }
            foreach (ToolStripItem old in strip.Items)
                if (old.Tag is NCommand c)
                    c.Changed -= OnCommandChanged;
            strip.Items.Clear();
            foreach (var c in Commands.Items)
            {
                if (c.Properties.BeginGroup && strip.Items.Count > 0)
                    strip.Items.Add(new ToolStripSeparator());
                strip.Items.Add(c.CreateToolItem(defaultCommandStyle));
                c.Changed += OnCommandChanged;
            }
        }

        private void OnCommandChanged(object sender, EventArgs e)
        {
            foreach (ToolStripItem item in strip.Items)
            {
                if (item.Tag != sender)
                    continue;
                var c = (NCommand)sender;
                item.Enabled = c.Enabled;
                if (item is ToolStripButton b)
                {
                    b.Checked = c.Checked;
                    b.Text = c.Properties.Text;
                }
            }
        }
    }
}
