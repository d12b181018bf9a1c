/*
 * Exposes a read-only sequence of SelectedItem values typed by TTag.
 */
using System.Collections.Generic;
using System.Windows.Forms;

namespace SmartX.Common
{
    public interface IItemsSelector<TTag>
    {
        public IEnumerable<SelectedItem<TTag>> SelectedItems { get;}
    }
}
