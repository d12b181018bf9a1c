using System.ComponentModel;
using System.Windows.Forms;

namespace HelloPlugIn
{
    /// <summary>
    /// An example plug-in: a window that the Plug-ins menu lists as "Hello".
    /// </summary>
    [DisplayName("Hello")]
    [Description("Пример расширения: окно с приветствием")]
    public class Hello : SmartX.PlugIns.WindowPlugIn
    {
        protected override bool OnInitialize(out string message)
        {
            message = "";
            Text = "Hello";
            Controls.Add(new Label { Text = "Hello from a plug-in", Dock = DockStyle.Fill, TextAlign = System.Drawing.ContentAlignment.MiddleCenter });
            return true;
        }
    }
}
