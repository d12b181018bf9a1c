using System;
using System.Windows.Forms;

namespace SmartX.Common
{
    /// <summary>
    /// Application message filter that reports every mouse message of any window of the program
    /// (move, buttons, wheel, in the client area or the frame) and lets it pass on.
    /// </summary>
    public class GlobalMouseHandler : IMessageFilter
    {
        private const int WM_NCMOUSEMOVE = 0x00A0;
        private const int WM_NCXBUTTONDBLCLK = 0x00AD;
        private const int WM_MOUSEFIRST = 0x0200;
        private const int WM_MOUSELAST = 0x020E;

        public event Action FormGlobalMouseAction;

        public bool PreFilterMessage(ref Message m)
        {
            if ((m.Msg >= WM_MOUSEFIRST && m.Msg <= WM_MOUSELAST) || (m.Msg >= WM_NCMOUSEMOVE && m.Msg <= WM_NCXBUTTONDBLCLK))
                FormGlobalMouseAction?.Invoke();
            return false;
        }
    }
}
