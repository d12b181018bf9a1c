/*
 * Bundles the resize, button and tooltip behaviors for a column header; the order matters, because
 * Header.OnClick reads the Resize behavior at SubModels index 0.
 */
using SourceGrid2.BehaviorModels;

namespace SmartX.Controls.TableControl.TableControl.Common.Behaviors
{
    public class ColumnHeader : BehaviorModelGroup
    {
        public static readonly ColumnHeader Default = new ColumnHeader();

        public ColumnHeader()
            : this(Resize.ResizeWidth, Button.Default, ToolTipText.Default)
        {}
        public ColumnHeader(Resize pBehaviorResize, Button pBehaviorButton, ToolTipText pToolTipText)
        {
            SubModels.Add(pBehaviorResize);
            SubModels.Add(pBehaviorButton);
            SubModels.Add(pToolTipText);
        }
    }
}
