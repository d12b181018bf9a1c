using System.Drawing;
using System.Windows.Forms;
using Nevron.UI.WinForm.Controls;
using SmartX.Common;

namespace SmartX.Controls.TableControl
{
    /// <summary>
    /// Picks the order book's colours: bids and asks, each on a colour button that opens the
    /// colour dialog. With ShowButton it has OK and Cancel buttons for a host form of the size
    /// <see cref="full"/>.
    /// </summary>
    internal class StakanColorControl : UserControl
    {
        /// <summary>
        /// The size of the control with its buttons.
        /// </summary>
        public static readonly Size full = new Size(230, 96);

        private readonly Label lblBid = new Label { AutoSize = true, Location = new Point(8, 12) };
        private readonly Label lblAsk = new Label { AutoSize = true, Location = new Point(8, 40) };
        private readonly NColorButton btnBid = new NColorButton { Location = new Point(150, 8), Size = new Size(70, 22) };
        private readonly NColorButton btnAsk = new NColorButton { Location = new Point(150, 36), Size = new Size(70, 22) };
        internal readonly NButton nButton_ok = new NButton { DialogResult = DialogResult.OK, Location = new Point(64, 66), Size = new Size(75, 23) };
        private readonly NButton nButton_cancel = new NButton { DialogResult = DialogResult.Cancel, Location = new Point(145, 66), Size = new Size(75, 23) };

        public StakanColorControl()
        {
            Size = full;
            Controls.AddRange(new Control[] { lblBid, lblAsk, btnBid, btnAsk, nButton_ok, nButton_cancel });
            ShowButton = false;
            Localize();
            BackColor = NUIManager.Palette.Control;
            ForeColor = NUIManager.Palette.WindowText;
        }

        private void Localize()
        {
            lblBid.Text = L.T("Цвет покупок (Bid)");
            lblAsk.Text = L.T("Цвет продаж (Ask)");
            nButton_ok.Text = L.T("OK");
            nButton_cancel.Text = L.T("Отмена");
        }

        /// <summary>
        /// Whether the OK and Cancel buttons show.
        /// </summary>
        public bool ShowButton
        {
            get { return nButton_ok.Visible; }
            set
            {
                nButton_ok.Visible = value;
                nButton_cancel.Visible = value;
            }
        }

        public Color BidColor
        {
            get { return btnBid.Color; }
            set { btnBid.Color = value; }
        }

        public Color AskColor
        {
            get { return btnAsk.Color; }
            set { btnAsk.Color = value; }
        }
    }
}
