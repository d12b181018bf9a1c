using System.Windows.Forms;

namespace SmartX.Controls.BranoRel.Symbol
{
    /// <summary>
    /// Class contains constants, which is used to process messages of Windows.
    /// </summary>
    internal class ProcessMsg
    {
        #region ------------------ Constants -------------------

        /// <summary>
        /// Constants carry the WinForms Keys values as int, so they can be compared directly
        /// against key codes read from Windows messages.
        /// </summary>
        internal const int VK_1 = (int)Keys.D1;
        internal const int VK_2 = (int)Keys.D2;
        internal const int VK_3 = (int)Keys.D3;
        internal const int VK_4 = (int)Keys.D4;
        internal const int VK_5 = (int)Keys.D5;
        internal const int VK_6 = (int)Keys.D6;
        internal const int VK_7 = (int)Keys.D7;


        internal const int VK_F4 = (int)Keys.F4;
        internal const int VK_TAB = (int)Keys.Tab;
        internal const int VK_RETURN = (int)Keys.Return;
        internal const int VK_PAGEUP = (int)Keys.PageUp;         //! ЗаУп1 На страницу вверх
        internal const int VK_PAGEDOWN = (int)Keys.PageDown;     //! ЗаУп1 На страницу вниз
        internal const int VK_END = (int)Keys.End;
        internal const int VK_HOME = (int)Keys.Home;
        internal const int VK_UP = (int)Keys.Up;                 //! ЗаУп1 На строчку вверх
        internal const int VK_DOWN = (int)Keys.Down;             //! ЗаУп1 На строчку вниз
        internal const int VK_ESCAPE = (int)Keys.Escape;
        internal const int VK_RIGHT = (int)Keys.Right;           //! ЗаУп1 Свернуть
        internal const int VK_LEFT = (int)Keys.Left;             //! ЗаУп1 Развернуть
        /// <summary>
        /// ControlKey and ShiftKey are the modifier keys themselves, not the Control and Shift
        /// modifier flags, so they match only when the key's own code arrives.
        /// </summary>
        internal const int VK_CONTROL = (int)Keys.ControlKey;    //! ЗаУп1 Control
        internal const int VK_SHIFT = (int)Keys.ShiftKey;        //! ЗаУп1 Shift
        internal const int VK_BACK = (int)Keys.Back;             //! ЗаУп1 BackSpace
        internal const int VK_DEL = (int)Keys.Delete;            //! Delete
        internal const int VK_INS = (int)Keys.Insert;            //! Insert
        internal const int VK_ADD = (int)Keys.Add;               //! Add
        internal const int VK_SUB = (int)Keys.Subtract;          //! Subtract
        internal const int VK_MENU = (int)Keys.Menu;             //! Alt

        /// <summary>
        /// Keys.Enter and Keys.Return share one value, so VK_ENTER and VK_RETURN are
        /// interchangeable in comparisons.
        /// </summary>
        internal const int VK_ENTER = (int)Keys.Enter;

        #endregion /////////// Constants
    }
}
