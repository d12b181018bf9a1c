// Stand-in for the Nevron UI control library (not served by any registry), written from the calls in
// this project: the list box and combo box whose items carry a text, a tag and a check mark.
using System;
using System.Collections;
using System.Drawing;
using System.Windows.Forms;

namespace Nevron.UI.WinForm.Controls
{
    /// <summary>An item of a list box or combo box.</summary>
    public class NListBoxItem
    {
        private string text;
        private bool isChecked;
        internal Control Owner;

        public NListBoxItem() : this("")
        {
        }

        public NListBoxItem(string text)
        {
            this.text = text ?? "";
        }

        /// <summary>The text and the check mark; the other arguments (image and layout) are not used.</summary>
        public NListBoxItem(string text, int imageIndex, bool isChecked, int level, Size size) : this(text)
        {
            this.isChecked = isChecked;
        }

        public string Text
        {
            get => text;
            set { text = value ?? ""; Owner?.Invalidate(); }
        }

        public object Tag { get; set; }

        public bool Checked
        {
            get => isChecked;
            set { isChecked = value; Owner?.Invalidate(); }
        }

        public override string ToString() => text;
    }

    /// <summary>The items of a list box or combo box, kept in the control's own item list.</summary>
    public class NListBoxItemCollection
    {
        private readonly Control owner;
        private readonly IList items;

        internal NListBoxItemCollection(Control owner, IList items)
        {
            this.owner = owner;
            this.items = items;
        }

        public NListBoxItem this[int index] => (NListBoxItem)items[index];

        public int Count => items.Count;

        /// <summary>Adds an item; a value that is not an item becomes one showing its text.</summary>
        public int Add(object value) => items.Add(Wrap(value));

        public void AddRange(object[] values)
        {
            foreach (var v in values)
                items.Add(Wrap(v));
        }

        public void Insert(int index, object value) => items.Insert(index, Wrap(value));

        public void RemoveAt(int index)
        {
            this[index].Owner = null;
            items.RemoveAt(index);
        }

        public void Clear()
        {
            foreach (NListBoxItem item in items)
                item.Owner = null;
            items.Clear();
        }

        private NListBoxItem Wrap(object value)
        {
            var item = value as NListBoxItem ?? new NListBoxItem(value?.ToString());
            item.Owner = owner;
            return item;
        }
    }

    public class NListBoxItemCheckEventArgs : EventArgs
    {
        public NListBoxItemCheckEventArgs(NListBoxItem item)
        {
            Item = item;
        }

        public NListBoxItem Item { get; }
        public bool Checked => Item.Checked;
    }

    /// <summary>A list box whose items can show check boxes.</summary>
    public class NListBox : ListBox, NControlBase
    {
        private const int BoxSize = 13;
        private readonly NPalette palette;

        public NListBox()
        {
            palette = PaletteHelper.Init(this, true);
            DrawMode = DrawMode.OwnerDrawFixed;
            ItemHeight = Math.Max(BoxSize + 4, Font.Height + 2);
            Items = new NListBoxItemCollection(this, base.Items);
        }

        public new NListBoxItemCollection Items { get; }

        public bool CheckBoxes { get; set; }

        /// <summary>A click anywhere on an item toggles its check mark, not only on the box.</summary>
        public bool CheckOnClick { get; set; }

        public bool ColumnOnLeft { get; set; }
        public Size ImageSize { get; set; }
        public string CheckBoxDataMember { get; set; }
        public NBorder Border { get; } = new NBorder();

        /// <summary>Raised when the user checks or unchecks an item.</summary>
        public event EventHandler<NListBoxItemCheckEventArgs> CheckedChanged;

        public NPalette Palette { get => palette; set => ApplyPalette(value); }
        public void ApplyPalette(NPalette p) => PaletteHelper.Apply(this, palette, p, true);

        protected override void OnDrawItem(DrawItemEventArgs e)
        {
            if (e.Index < 0 || e.Index >= Items.Count)
                return;
            var item = Items[e.Index];
            bool selected = (e.State & DrawItemState.Selected) != 0;
            var back = selected ? palette.HighlightLight : BackColor;
            var fore = selected ? palette.HighlightText : ForeColor;
            using (var b = new SolidBrush(back))
                e.Graphics.FillRectangle(b, e.Bounds);
            var textRect = e.Bounds;
            if (CheckBoxes)
            {
                var box = new Rectangle(e.Bounds.X + 2, e.Bounds.Y + (e.Bounds.Height - BoxSize) / 2, BoxSize, BoxSize);
                ControlPaint.DrawCheckBox(e.Graphics, box, item.Checked ? ButtonState.Checked | ButtonState.Flat : ButtonState.Flat);
                textRect = new Rectangle(box.Right + 4, e.Bounds.Y, Math.Max(0, e.Bounds.Right - box.Right - 4), e.Bounds.Height);
            }
            TextRenderer.DrawText(e.Graphics, item.Text, Font, textRect, fore,
                TextFormatFlags.VerticalCenter | TextFormatFlags.SingleLine | TextFormatFlags.EndEllipsis);
        }

        protected override void OnMouseClick(MouseEventArgs e)
        {
            base.OnMouseClick(e);
            if (!CheckBoxes || e.Button != MouseButtons.Left)
                return;
            int index = IndexFromPoint(e.Location);
            if (index >= 0 && (CheckOnClick || e.X < BoxSize + 6))
                Toggle(index);
        }

        protected override void OnKeyDown(KeyEventArgs e)
        {
            base.OnKeyDown(e);
            if (CheckBoxes && e.KeyCode == Keys.Space && SelectedIndex >= 0)
                Toggle(SelectedIndex);
        }

        private void Toggle(int index)
        {
            var item = Items[index];
            item.Checked = !item.Checked;
            CheckedChanged?.Invoke(this, new NListBoxItemCheckEventArgs(item));
        }
    }

    /// <summary>How the drop-down list of a combo box is laid out and bound.</summary>
    public class NListProperties
    {
        public object DataSource { get; set; }
        public string DisplayMember { get; set; }
        public string CheckBoxDataMember { get; set; }
        public bool ColumnOnLeft { get; set; }
    }

    /// <summary>
    /// A combo box whose items are <see cref="NListBoxItem"/>s. Its selected item is the selected item's
    /// tag, or its text when it has no tag.
    /// </summary>
    public class NComboBox : ComboBox, NControlBase
    {
        private readonly NPalette palette;

        public NComboBox()
        {
            palette = PaletteHelper.Init(this, true);
            Items = new NListBoxItemCollection(this, base.Items);
            TooltipInfo = new NTooltipInfo(this);
        }

        public new NListBoxItemCollection Items { get; }

        public new object SelectedItem
        {
            get
            {
                int i = SelectedIndex;
                if (i < 0 || i >= Items.Count)
                    return null;
                return Items[i].Tag ?? Items[i].Text;
            }
            set
            {
                for (int i = 0; i < Items.Count; i++)
                {
                    var item = Items[i];
                    if (ReferenceEquals(item, value) || (item.Tag != null ? Equals(item.Tag, value) : Equals(item.Text, value)))
                    {
                        SelectedIndex = i;
                        return;
                    }
                }
                SelectedIndex = -1;
            }
        }

        public NListProperties ListProperties { get; } = new NListProperties();
        public NTooltipInfo TooltipInfo { get; }
        public NPalette Palette { get => palette; set => ApplyPalette(value); }
        public void ApplyPalette(NPalette p) => PaletteHelper.Apply(this, palette, p, true);
    }
}
