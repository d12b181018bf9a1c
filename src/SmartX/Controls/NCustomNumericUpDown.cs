using System;
using System.Windows.Forms;
using Nevron.UI.WinForm.Controls;

namespace SmartX.Controls
{
    public sealed class NCustomNumericUpDown : NNumericUpDown
    {
        protected override void OnMouseWheel(MouseEventArgs e)
        {
            // Delta là số nguyên dương khi cuộn lên và âm khi cuộn xuống.
            // Thông thường, một khấc cuộn chuột qua Delta là 120.
            int wheelClicks = e.Delta / 120;

            // For example, Delta -240 with Increment 0.5 lowers the value by 1.
            decimal newValue = Value + wheelClicks * Increment;

            // Clamped so that a large wheel step never assigns a value outside Minimum to Maximum.
            Value = Math.Max(Minimum, Math.Min(Maximum, newValue));
        }
    }
}
