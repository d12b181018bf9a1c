// Stand-in for the docking engine (DockPanel, DockContent and their parts) that the terminal's dock windows live in.
using System;
using System.ComponentModel;
using System.Drawing.Design;
using System.Windows.Forms;
using System.Windows.Forms.Design;

namespace SmartX.Controls.Docking
{
    /// <summary>
    /// Property-grid editor of DockAreas: a drop-down list of the areas with check boxes.
    /// </summary>
    internal class DockAreasEditor : UITypeEditor
    {
        public override UITypeEditorEditStyle GetEditStyle(ITypeDescriptorContext context)
        {
            return UITypeEditorEditStyle.DropDown;
        }

        public override object EditValue(ITypeDescriptorContext context, IServiceProvider provider, object value)
        {
            var service = provider == null ? null : (IWindowsFormsEditorService)provider.GetService(typeof(IWindowsFormsEditorService));
            if (service == null)
                return value;
            var areas = (DockAreas)value;
            var list = new CheckedListBox { CheckOnClick = true, BorderStyle = BorderStyle.None, Height = 100 };
            foreach (DockAreas area in Enum.GetValues(typeof(DockAreas)))
                list.Items.Add(area, (areas & area) == area);
            service.DropDownControl(list);
            DockAreas result = 0;
            foreach (DockAreas area in list.CheckedItems)
                result |= area;
            return result;
        }
    }
}
