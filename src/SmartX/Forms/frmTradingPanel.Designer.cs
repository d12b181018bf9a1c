using Nevron.UI.WinForm.Controls;
using SmartX.Controls.Parents;
using SmartX.Controls.Trading;

namespace SmartX.Forms
{
    /// <summary>
    /// Layout of the "Big" panel: the order parameters on top (account, instrument, price, slippage, quantity
    /// with its unit and money equivalents, lot buttons, validity and flags), the tabs Приказы / Действия /
    /// IQ-приказ / Связка / Айсберг / Экспирац. below, and the risk information link at the bottom.
    /// </summary>
    internal partial class frmTradingPanel : TerminalForm, ITradingPanel, ISymbolNotifyableControl, INotifyableControl, IPortfolioNotifyableControl
    {
        #region Windows Form Designer generated code
        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.nGrouper2 = new Nevron.UI.WinForm.Controls.NGrouper();
            this.label12 = new System.Windows.Forms.Label();
            this.PortfolioComboBox = new Nevron.UI.WinForm.Controls.NComboBox();
            this.label9 = new System.Windows.Forms.Label();
            this.nInstrumentBox = new Nevron.UI.WinForm.Controls.NComboBox();
            this.label2 = new System.Windows.Forms.Label();
            this.nLimitPrice = new SmartX.Controls.NCustomNumericUpDown();
            this.label6 = new System.Windows.Forms.Label();
            this.nSlideNum = new SmartX.Controls.NCustomNumericUpDown();
            this.label3 = new System.Windows.Forms.Label();
            this.nVolumeNum = new SmartX.Controls.NCustomNumericUpDown();
            this.nDecorator3 = new Nevron.UI.WinForm.Controls.NDecorator();
            this.nAmountTextBox = new SmartX.Controls.NonCroppingLabel();
            this.volumeNumericUpDown = new SmartX.Controls.NCustomNumericUpDown();
            this.nButton5lots = new Nevron.UI.WinForm.Controls.NButton();
            this.nButton10lots = new Nevron.UI.WinForm.Controls.NButton();
            this.nButton50lots = new Nevron.UI.WinForm.Controls.NButton();
            this.nButton100lots = new Nevron.UI.WinForm.Controls.NButton();
            this.nButton500lots = new Nevron.UI.WinForm.Controls.NButton();
            this.nButton0lots = new Nevron.UI.WinForm.Controls.NButton();
            this.nButtonDef = new Nevron.UI.WinForm.Controls.NButton();
            this.nRadioButton1 = new Nevron.UI.WinForm.Controls.NRadioButton();
            this.cbxGTC = new Nevron.UI.WinForm.Controls.NRadioButton();
            this.cbxFoK = new Nevron.UI.WinForm.Controls.NCheckBox();
            this.cbxMM = new Nevron.UI.WinForm.Controls.NCheckBox();
            this.nMarketStop = new Nevron.UI.WinForm.Controls.NCheckBox();
            this.nTabControl1 = new Nevron.UI.WinForm.Controls.NTabControl();
            this.tabMain = new Nevron.UI.WinForm.Controls.NTabPage();
            this.tabMore = new Nevron.UI.WinForm.Controls.NTabPage();
            this.tabIQOrder = new Nevron.UI.WinForm.Controls.NTabPage();
            this.tabOCO = new Nevron.UI.WinForm.Controls.NTabPage();
            this.tabIceberg = new Nevron.UI.WinForm.Controls.NTabPage();
            this.tabExpiry = new Nevron.UI.WinForm.Controls.NTabPage();
            this.nLimitBuy = new Nevron.UI.WinForm.Controls.NButton();
            this.nMarketBuy = new Nevron.UI.WinForm.Controls.NButton();
            this.nStopBuy = new Nevron.UI.WinForm.Controls.NButton();
            this.nButton_BuyBestBid = new Nevron.UI.WinForm.Controls.NButton();
            this.nLimitSell = new Nevron.UI.WinForm.Controls.NButton();
            this.nMarketSell = new Nevron.UI.WinForm.Controls.NButton();
            this.nStopSell = new Nevron.UI.WinForm.Controls.NButton();
            this.nButton_SellBestAsk = new Nevron.UI.WinForm.Controls.NButton();
            this.nButton_BuyBestAsk = new Nevron.UI.WinForm.Controls.NButton();
            this.nButton_SellBestBid = new Nevron.UI.WinForm.Controls.NButton();
            this.nButtonMove = new Nevron.UI.WinForm.Controls.NButton();
            this.nButtonCloseBid = new Nevron.UI.WinForm.Controls.NButton();
            this.nButtonCloseAsk = new Nevron.UI.WinForm.Controls.NButton();
            this.nButtonReverse = new Nevron.UI.WinForm.Controls.NButton();
            this.nGrouper3 = new Nevron.UI.WinForm.Controls.NGrouper();
            this.nButtonLast = new Nevron.UI.WinForm.Controls.NButton();
            this.nGrouper1 = new Nevron.UI.WinForm.Controls.NGrouper();
            this.nButtonBuys = new Nevron.UI.WinForm.Controls.NButton();
            this.nButtonSells = new Nevron.UI.WinForm.Controls.NButton();
            this.nButtonAll = new Nevron.UI.WinForm.Controls.NButton();
            this.label4 = new System.Windows.Forms.Label();
            this.cbxIQCondSymbol = new Nevron.UI.WinForm.Controls.NComboBox();
            this.label10 = new System.Windows.Forms.Label();
            this.cbxIQCond = new Nevron.UI.WinForm.Controls.NComboBox();
            this.label11 = new System.Windows.Forms.Label();
            this.npdIQCondPrice = new SmartX.Controls.NCustomNumericUpDown();
            this.btnIQBuyLimit = new Nevron.UI.WinForm.Controls.NButton();
            this.btnIQBuyMarket = new Nevron.UI.WinForm.Controls.NButton();
            this.btnIQSellLimit = new Nevron.UI.WinForm.Controls.NButton();
            this.btnIQSellMarket = new Nevron.UI.WinForm.Controls.NButton();
            this.label5 = new System.Windows.Forms.Label();
            this.npdPriceLimitOCO = new SmartX.Controls.NCustomNumericUpDown();
            this.label1 = new System.Windows.Forms.Label();
            this.btnBuyOCO = new Nevron.UI.WinForm.Controls.NButton();
            this.btnSellOCO = new Nevron.UI.WinForm.Controls.NButton();
            this.label7 = new System.Windows.Forms.Label();
            this.label8 = new System.Windows.Forms.Label();
            this.npdIcebergQuant = new SmartX.Controls.NCustomNumericUpDown();
            this.btnIcebergBuy = new Nevron.UI.WinForm.Controls.NButton();
            this.btnIcebergSell = new Nevron.UI.WinForm.Controls.NButton();
            this.btnExpiry = new Nevron.UI.WinForm.Controls.NButton();
            this.riskLinkLabel = new System.Windows.Forms.LinkLabel();
            ((System.ComponentModel.ISupportInitialize)(this.nLimitPrice)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.nSlideNum)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.nVolumeNum)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.volumeNumericUpDown)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.npdIQCondPrice)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.npdPriceLimitOCO)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.npdIcebergQuant)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.nGrouper2)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.nDecorator3)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.nGrouper3)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.nGrouper1)).BeginInit();
            this.nGrouper2.SuspendLayout();
            this.nDecorator3.SuspendLayout();
            this.nTabControl1.SuspendLayout();
            this.tabMain.SuspendLayout();
            this.tabMore.SuspendLayout();
            this.nGrouper3.SuspendLayout();
            this.nGrouper1.SuspendLayout();
            this.tabIQOrder.SuspendLayout();
            this.tabOCO.SuspendLayout();
            this.tabIceberg.SuspendLayout();
            this.tabExpiry.SuspendLayout();
            this.SuspendLayout();
            // 
            // nGrouper2
            // 
            this.nGrouper2.Controls.Add(this.label12);
            this.nGrouper2.Controls.Add(this.PortfolioComboBox);
            this.nGrouper2.Controls.Add(this.label9);
            this.nGrouper2.Controls.Add(this.nInstrumentBox);
            this.nGrouper2.Controls.Add(this.label2);
            this.nGrouper2.Controls.Add(this.nLimitPrice);
            this.nGrouper2.Controls.Add(this.label6);
            this.nGrouper2.Controls.Add(this.nSlideNum);
            this.nGrouper2.Controls.Add(this.label3);
            this.nGrouper2.Controls.Add(this.nVolumeNum);
            this.nGrouper2.Controls.Add(this.nDecorator3);
            this.nGrouper2.Controls.Add(this.volumeNumericUpDown);
            this.nGrouper2.Controls.Add(this.nButton5lots);
            this.nGrouper2.Controls.Add(this.nButton10lots);
            this.nGrouper2.Controls.Add(this.nButton50lots);
            this.nGrouper2.Controls.Add(this.nButton100lots);
            this.nGrouper2.Controls.Add(this.nButton500lots);
            this.nGrouper2.Controls.Add(this.nButton0lots);
            this.nGrouper2.Controls.Add(this.nButtonDef);
            this.nGrouper2.Controls.Add(this.nRadioButton1);
            this.nGrouper2.Controls.Add(this.cbxGTC);
            this.nGrouper2.Controls.Add(this.cbxFoK);
            this.nGrouper2.Controls.Add(this.cbxMM);
            this.nGrouper2.Controls.Add(this.nMarketStop);
            this.nGrouper2.Location = new System.Drawing.Point(3, 3);
            this.nGrouper2.Size = new System.Drawing.Size(366, 156);
            this.nGrouper2.Name = "nGrouper2";
            this.nGrouper2.TabIndex = 1;
            this.nGrouper2.HeaderItem.Text = "Параметры приказа";
            // 
            // label12
            // 
            this.label12.AutoSize = false;
            this.label12.BackColor = System.Drawing.Color.Transparent;
            this.label12.Location = new System.Drawing.Point(6, 25);
            this.label12.Size = new System.Drawing.Size(62, 16);
            this.label12.Name = "label12";
            this.label12.TabIndex = 2;
            this.label12.Text = "Портфель";
            // 
            // PortfolioComboBox
            // 
            this.PortfolioComboBox.Location = new System.Drawing.Point(70, 24);
            this.PortfolioComboBox.Size = new System.Drawing.Size(110, 20);
            this.PortfolioComboBox.Name = "PortfolioComboBox";
            this.PortfolioComboBox.TabIndex = 3;
            this.PortfolioComboBox.SelectedIndexChanged += new System.EventHandler(this.PortfolioComboBox_SelectedIndexChanged);
            // 
            // label9
            // 
            this.label9.AutoSize = false;
            this.label9.BackColor = System.Drawing.Color.Transparent;
            this.label9.Location = new System.Drawing.Point(184, 25);
            this.label9.Size = new System.Drawing.Size(72, 16);
            this.label9.Name = "label9";
            this.label9.TabIndex = 4;
            this.label9.Text = "Инструмент";
            // 
            // nInstrumentBox
            // 
            this.nInstrumentBox.Location = new System.Drawing.Point(258, 24);
            this.nInstrumentBox.Size = new System.Drawing.Size(102, 20);
            this.nInstrumentBox.Name = "nInstrumentBox";
            this.nInstrumentBox.TabIndex = 5;
            this.nInstrumentBox.SelectedIndexChanged += new System.EventHandler(this.nInstrumentBox_SelectedIndexChanged);
            // 
            // label2
            // 
            this.label2.AutoSize = false;
            this.label2.BackColor = System.Drawing.Color.Transparent;
            this.label2.Location = new System.Drawing.Point(6, 51);
            this.label2.Size = new System.Drawing.Size(62, 16);
            this.label2.Name = "label2";
            this.label2.TabIndex = 6;
            this.label2.Text = "Цена";
            // 
            // nLimitPrice
            // 
            this.nLimitPrice.Location = new System.Drawing.Point(70, 50);
            this.nLimitPrice.Size = new System.Drawing.Size(110, 22);
            this.nLimitPrice.Maximum = new decimal(100000000);
            this.nLimitPrice.Name = "nLimitPrice";
            this.nLimitPrice.TabIndex = 7;
            this.nLimitPrice.ThousandsSeparator = true;
            this.nLimitPrice.EditTextChanged += new System.EventHandler(this.OnLotsOrPriceEditTextChanged);
            // 
            // label6
            // 
            this.label6.AutoSize = false;
            this.label6.BackColor = System.Drawing.Color.Transparent;
            this.label6.Location = new System.Drawing.Point(184, 51);
            this.label6.Size = new System.Drawing.Size(72, 16);
            this.label6.Name = "label6";
            this.label6.TabIndex = 8;
            this.label6.Text = "Проск.";
            // 
            // nSlideNum
            // 
            this.nSlideNum.Location = new System.Drawing.Point(258, 50);
            this.nSlideNum.Size = new System.Drawing.Size(102, 22);
            this.nSlideNum.Maximum = new decimal(100000000);
            this.nSlideNum.Name = "nSlideNum";
            this.nSlideNum.TabIndex = 9;
            this.nSlideNum.ThousandsSeparator = true;
            // 
            // label3
            // 
            this.label3.AutoSize = false;
            this.label3.BackColor = System.Drawing.Color.Transparent;
            this.label3.Location = new System.Drawing.Point(6, 77);
            this.label3.Size = new System.Drawing.Size(62, 16);
            this.label3.Name = "label3";
            this.label3.TabIndex = 10;
            this.label3.Text = "Кол-во";
            // 
            // nVolumeNum
            // 
            this.nVolumeNum.Location = new System.Drawing.Point(70, 76);
            this.nVolumeNum.Size = new System.Drawing.Size(60, 22);
            this.nVolumeNum.Maximum = new decimal(1000000000);
            this.nVolumeNum.Name = "nVolumeNum";
            this.nVolumeNum.TabIndex = 11;
            this.nVolumeNum.ThousandsSeparator = true;
            this.nVolumeNum.Value = new decimal(1);
            this.nVolumeNum.EditTextChanged += new System.EventHandler(this.OnLotsOrPriceEditTextChanged);
            // 
            // nDecorator3
            // 
            this.nDecorator3.Controls.Add(this.nAmountTextBox);
            this.nDecorator3.Location = new System.Drawing.Point(133, 77);
            this.nDecorator3.Size = new System.Drawing.Size(47, 20);
            this.nDecorator3.Name = "nDecorator3";
            this.nDecorator3.TabIndex = 12;
            this.nDecorator3.FillInfo.FillStyle = Nevron.UI.WinForm.Controls.FillStyle.Solid;
            // 
            // nAmountTextBox
            // 
            this.nAmountTextBox.AutoEllipsis = true;
            this.nAmountTextBox.BackColor = System.Drawing.Color.Transparent;
            this.nAmountTextBox.Dock = System.Windows.Forms.DockStyle.Fill;
            this.nAmountTextBox.Name = "nAmountTextBox";
            this.nAmountTextBox.Text = "0";
            this.nAmountTextBox.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // volumeNumericUpDown
            // 
            this.volumeNumericUpDown.Location = new System.Drawing.Point(186, 76);
            this.volumeNumericUpDown.Size = new System.Drawing.Size(174, 22);
            this.volumeNumericUpDown.Maximum = new decimal(999999999);
            this.volumeNumericUpDown.Name = "volumeNumericUpDown";
            this.volumeNumericUpDown.TabIndex = 13;
            this.volumeNumericUpDown.ThousandsSeparator = true;
            this.volumeNumericUpDown.DecimalPlaces = 2;
            this.volumeNumericUpDown.EditTextChanged += new System.EventHandler(this.OnTotalVolumeManualChanged);
            // 
            // nButton5lots
            // 
            this.nButton5lots.Location = new System.Drawing.Point(6, 102);
            this.nButton5lots.Size = new System.Drawing.Size(27, 20);
            this.nButton5lots.Name = "nButton5lots";
            this.nButton5lots.TabIndex = 14;
            this.nButton5lots.Text = "5";
            this.nButton5lots.UseVisualStyleBackColor = false;
            this.nButton5lots.Click += new System.EventHandler(this.nButton5lots_Click);
            // 
            // nButton10lots
            // 
            this.nButton10lots.Location = new System.Drawing.Point(35, 102);
            this.nButton10lots.Size = new System.Drawing.Size(27, 20);
            this.nButton10lots.Name = "nButton10lots";
            this.nButton10lots.TabIndex = 15;
            this.nButton10lots.Text = "10";
            this.nButton10lots.UseVisualStyleBackColor = false;
            this.nButton10lots.Click += new System.EventHandler(this.nButton10lots_Click);
            // 
            // nButton50lots
            // 
            this.nButton50lots.Location = new System.Drawing.Point(64, 102);
            this.nButton50lots.Size = new System.Drawing.Size(27, 20);
            this.nButton50lots.Name = "nButton50lots";
            this.nButton50lots.TabIndex = 16;
            this.nButton50lots.Text = "50";
            this.nButton50lots.UseVisualStyleBackColor = false;
            this.nButton50lots.Click += new System.EventHandler(this.nButton50lots_Click);
            // 
            // nButton100lots
            // 
            this.nButton100lots.Location = new System.Drawing.Point(93, 102);
            this.nButton100lots.Size = new System.Drawing.Size(27, 20);
            this.nButton100lots.Name = "nButton100lots";
            this.nButton100lots.TabIndex = 17;
            this.nButton100lots.Text = "100";
            this.nButton100lots.UseVisualStyleBackColor = false;
            this.nButton100lots.Click += new System.EventHandler(this.nButton100lots_Click);
            // 
            // nButton500lots
            // 
            this.nButton500lots.Location = new System.Drawing.Point(122, 102);
            this.nButton500lots.Size = new System.Drawing.Size(27, 20);
            this.nButton500lots.Name = "nButton500lots";
            this.nButton500lots.TabIndex = 18;
            this.nButton500lots.Text = "500";
            this.nButton500lots.UseVisualStyleBackColor = false;
            this.nButton500lots.Click += new System.EventHandler(this.nButton500lots_Click);
            // 
            // nButton0lots
            // 
            this.nButton0lots.Location = new System.Drawing.Point(151, 102);
            this.nButton0lots.Size = new System.Drawing.Size(27, 20);
            this.nButton0lots.Name = "nButton0lots";
            this.nButton0lots.TabIndex = 19;
            this.nButton0lots.Text = "0";
            this.nButton0lots.UseVisualStyleBackColor = false;
            this.nButton0lots.Click += new System.EventHandler(this.nButton0lots_Click);
            // 
            // nButtonDef
            // 
            this.nButtonDef.Location = new System.Drawing.Point(186, 102);
            this.nButtonDef.Size = new System.Drawing.Size(174, 20);
            this.nButtonDef.Name = "nButtonDef";
            this.nButtonDef.TabIndex = 20;
            this.nButtonDef.Text = "По умолчанию";
            this.nButtonDef.UseVisualStyleBackColor = false;
            this.nButtonDef.Click += new System.EventHandler(this.nButtonDef_Click);
            // 
            // nRadioButton1
            // 
            this.nRadioButton1.Location = new System.Drawing.Point(6, 128);
            this.nRadioButton1.Size = new System.Drawing.Size(60, 20);
            this.nRadioButton1.Name = "nRadioButton1";
            this.nRadioButton1.TabIndex = 21;
            this.nRadioButton1.Text = "День";
            this.nRadioButton1.TransparentBackground = true;
            this.nRadioButton1.Checked = true;
            // 
            // cbxGTC
            // 
            this.cbxGTC.Location = new System.Drawing.Point(68, 128);
            this.cbxGTC.Size = new System.Drawing.Size(96, 20);
            this.cbxGTC.Name = "cbxGTC";
            this.cbxGTC.TabIndex = 22;
            this.cbxGTC.Text = "До отмены";
            this.cbxGTC.TransparentBackground = true;
            // 
            // cbxFoK
            // 
            this.cbxFoK.Location = new System.Drawing.Point(166, 128);
            this.cbxFoK.Size = new System.Drawing.Size(42, 20);
            this.cbxFoK.Name = "cbxFoK";
            this.cbxFoK.TabIndex = 23;
            this.cbxFoK.Text = "FoK";
            this.cbxFoK.TransparentBackground = true;
            // 
            // cbxMM
            // 
            this.cbxMM.Location = new System.Drawing.Point(210, 128);
            this.cbxMM.Size = new System.Drawing.Size(40, 20);
            this.cbxMM.Name = "cbxMM";
            this.cbxMM.TabIndex = 24;
            this.cbxMM.Text = "MM";
            this.cbxMM.TransparentBackground = true;
            // 
            // nMarketStop
            // 
            this.nMarketStop.Location = new System.Drawing.Point(252, 128);
            this.nMarketStop.Size = new System.Drawing.Size(112, 20);
            this.nMarketStop.Name = "nMarketStop";
            this.nMarketStop.TabIndex = 25;
            this.nMarketStop.Text = "Стоп по рынку";
            this.nMarketStop.TransparentBackground = true;
            // 
            // nTabControl1
            // 
            this.nTabControl1.Controls.Add(this.tabMain);
            this.nTabControl1.Controls.Add(this.tabMore);
            this.nTabControl1.Controls.Add(this.tabIQOrder);
            this.nTabControl1.Controls.Add(this.tabOCO);
            this.nTabControl1.Controls.Add(this.tabIceberg);
            this.nTabControl1.Controls.Add(this.tabExpiry);
            this.nTabControl1.Location = new System.Drawing.Point(3, 162);
            this.nTabControl1.Size = new System.Drawing.Size(366, 172);
            this.nTabControl1.Name = "nTabControl1";
            this.nTabControl1.TabIndex = 26;
            this.nTabControl1.TabFitMode = Nevron.UI.WinForm.Controls.TabFitMode.ShrinkShowScrollButtons;
            this.nTabControl1.SelectedTabChanged += new System.EventHandler(this.nTabControl1_SelectedTabChanged);
            // 
            // tabMain
            // 
            this.tabMain.Controls.Add(this.nLimitBuy);
            this.tabMain.Controls.Add(this.nMarketBuy);
            this.tabMain.Controls.Add(this.nStopBuy);
            this.tabMain.Controls.Add(this.nButton_BuyBestBid);
            this.tabMain.Controls.Add(this.nLimitSell);
            this.tabMain.Controls.Add(this.nMarketSell);
            this.tabMain.Controls.Add(this.nStopSell);
            this.tabMain.Controls.Add(this.nButton_SellBestAsk);
            this.tabMain.Controls.Add(this.nButton_BuyBestAsk);
            this.tabMain.Controls.Add(this.nButton_SellBestBid);
            this.tabMain.Name = "tabMain";
            this.tabMain.Padding = new System.Windows.Forms.Padding(3);
            this.tabMain.TabIndex = 27;
            this.tabMain.Text = "Приказы";
            // 
            // nLimitBuy
            // 
            this.nLimitBuy.Location = new System.Drawing.Point(4, 6);
            this.nLimitBuy.Size = new System.Drawing.Size(84, 36);
            this.nLimitBuy.Name = "nLimitBuy";
            this.nLimitBuy.TabIndex = 28;
            this.nLimitBuy.Text = "Купить";
            this.nLimitBuy.UseVisualStyleBackColor = false;
            this.nLimitBuy.Click += new System.EventHandler(this.nLimitBuy_Click);
            // 
            // nMarketBuy
            // 
            this.nMarketBuy.Location = new System.Drawing.Point(92, 6);
            this.nMarketBuy.Size = new System.Drawing.Size(84, 36);
            this.nMarketBuy.Name = "nMarketBuy";
            this.nMarketBuy.TabIndex = 29;
            this.nMarketBuy.Text = "Купить\r\nпо рынку";
            this.nMarketBuy.UseVisualStyleBackColor = false;
            this.nMarketBuy.Click += new System.EventHandler(this.nMarketBuy_Click);
            // 
            // nStopBuy
            // 
            this.nStopBuy.Location = new System.Drawing.Point(180, 6);
            this.nStopBuy.Size = new System.Drawing.Size(84, 36);
            this.nStopBuy.Name = "nStopBuy";
            this.nStopBuy.TabIndex = 30;
            this.nStopBuy.Text = "Стоп на\r\nпокупку";
            this.nStopBuy.UseVisualStyleBackColor = false;
            this.nStopBuy.Click += new System.EventHandler(this.nStopBuy_Click);
            // 
            // nButton_BuyBestBid
            // 
            this.nButton_BuyBestBid.Location = new System.Drawing.Point(268, 6);
            this.nButton_BuyBestBid.Size = new System.Drawing.Size(84, 36);
            this.nButton_BuyBestBid.Name = "nButton_BuyBestBid";
            this.nButton_BuyBestBid.TabIndex = 31;
            this.nButton_BuyBestBid.Text = "Лучшая\r\nпокупка";
            this.nButton_BuyBestBid.UseVisualStyleBackColor = false;
            this.nButton_BuyBestBid.Click += new System.EventHandler(this.nButton_BuyBestBid_Click);
            // 
            // nLimitSell
            // 
            this.nLimitSell.Location = new System.Drawing.Point(4, 46);
            this.nLimitSell.Size = new System.Drawing.Size(84, 36);
            this.nLimitSell.Name = "nLimitSell";
            this.nLimitSell.TabIndex = 32;
            this.nLimitSell.Text = "Продать";
            this.nLimitSell.UseVisualStyleBackColor = false;
            this.nLimitSell.Click += new System.EventHandler(this.nLimitSell_Click);
            // 
            // nMarketSell
            // 
            this.nMarketSell.Location = new System.Drawing.Point(92, 46);
            this.nMarketSell.Size = new System.Drawing.Size(84, 36);
            this.nMarketSell.Name = "nMarketSell";
            this.nMarketSell.TabIndex = 33;
            this.nMarketSell.Text = "Продать\r\nпо рынку";
            this.nMarketSell.UseVisualStyleBackColor = false;
            this.nMarketSell.Click += new System.EventHandler(this.nMarketSell_Click);
            // 
            // nStopSell
            // 
            this.nStopSell.Location = new System.Drawing.Point(180, 46);
            this.nStopSell.Size = new System.Drawing.Size(84, 36);
            this.nStopSell.Name = "nStopSell";
            this.nStopSell.TabIndex = 34;
            this.nStopSell.Text = "Стоп на\r\nпродажу";
            this.nStopSell.UseVisualStyleBackColor = false;
            this.nStopSell.Click += new System.EventHandler(this.nStopSell_Click);
            // 
            // nButton_SellBestAsk
            // 
            this.nButton_SellBestAsk.Location = new System.Drawing.Point(268, 46);
            this.nButton_SellBestAsk.Size = new System.Drawing.Size(84, 36);
            this.nButton_SellBestAsk.Name = "nButton_SellBestAsk";
            this.nButton_SellBestAsk.TabIndex = 35;
            this.nButton_SellBestAsk.Text = "Лучшая\r\nпродажа";
            this.nButton_SellBestAsk.UseVisualStyleBackColor = false;
            this.nButton_SellBestAsk.Click += new System.EventHandler(this.nButton_SellBestAsk_Click);
            // 
            // nButton_BuyBestAsk
            // 
            this.nButton_BuyBestAsk.Location = new System.Drawing.Point(4, 86);
            this.nButton_BuyBestAsk.Size = new System.Drawing.Size(172, 36);
            this.nButton_BuyBestAsk.Name = "nButton_BuyBestAsk";
            this.nButton_BuyBestAsk.TabIndex = 36;
            this.nButton_BuyBestAsk.Text = "Купить\r\nот лучшего аска";
            this.nButton_BuyBestAsk.UseVisualStyleBackColor = false;
            this.nButton_BuyBestAsk.Click += new System.EventHandler(this.nButton_BuyBestAsk_Click);
            // 
            // nButton_SellBestBid
            // 
            this.nButton_SellBestBid.Location = new System.Drawing.Point(180, 86);
            this.nButton_SellBestBid.Size = new System.Drawing.Size(172, 36);
            this.nButton_SellBestBid.Name = "nButton_SellBestBid";
            this.nButton_SellBestBid.TabIndex = 37;
            this.nButton_SellBestBid.Text = "Продать\r\nот лучшего бида";
            this.nButton_SellBestBid.UseVisualStyleBackColor = false;
            this.nButton_SellBestBid.Click += new System.EventHandler(this.nButton_SellBestBid_Click);
            // 
            // tabMore
            // 
            this.tabMore.Controls.Add(this.nButtonMove);
            this.tabMore.Controls.Add(this.nButtonCloseBid);
            this.tabMore.Controls.Add(this.nButtonCloseAsk);
            this.tabMore.Controls.Add(this.nButtonReverse);
            this.tabMore.Controls.Add(this.nGrouper3);
            this.tabMore.Controls.Add(this.nGrouper1);
            this.tabMore.Name = "tabMore";
            this.tabMore.Padding = new System.Windows.Forms.Padding(3);
            this.tabMore.TabIndex = 38;
            this.tabMore.Text = "Действия";
            // 
            // nButtonMove
            // 
            this.nButtonMove.Location = new System.Drawing.Point(4, 6);
            this.nButtonMove.Size = new System.Drawing.Size(84, 36);
            this.nButtonMove.Name = "nButtonMove";
            this.nButtonMove.TabIndex = 39;
            this.nButtonMove.Text = "Передвинуть\r\nпоследнюю";
            this.nButtonMove.UseVisualStyleBackColor = false;
            this.nButtonMove.Click += new System.EventHandler(this.nButtonMove_Click);
            // 
            // nButtonCloseBid
            // 
            this.nButtonCloseBid.Location = new System.Drawing.Point(92, 6);
            this.nButtonCloseBid.Size = new System.Drawing.Size(84, 36);
            this.nButtonCloseBid.Name = "nButtonCloseBid";
            this.nButtonCloseBid.TabIndex = 40;
            this.nButtonCloseBid.Text = "Закрыть\r\nпо биду";
            this.nButtonCloseBid.UseVisualStyleBackColor = false;
            this.nButtonCloseBid.Click += new System.EventHandler(this.nButtonCloseBid_Click);
            // 
            // nButtonCloseAsk
            // 
            this.nButtonCloseAsk.Location = new System.Drawing.Point(180, 6);
            this.nButtonCloseAsk.Size = new System.Drawing.Size(84, 36);
            this.nButtonCloseAsk.Name = "nButtonCloseAsk";
            this.nButtonCloseAsk.TabIndex = 41;
            this.nButtonCloseAsk.Text = "Закрыть\r\nпо аску";
            this.nButtonCloseAsk.UseVisualStyleBackColor = false;
            this.nButtonCloseAsk.Click += new System.EventHandler(this.nButtonCloseAsk_Click);
            // 
            // nButtonReverse
            // 
            this.nButtonReverse.Location = new System.Drawing.Point(268, 6);
            this.nButtonReverse.Size = new System.Drawing.Size(84, 36);
            this.nButtonReverse.Name = "nButtonReverse";
            this.nButtonReverse.TabIndex = 42;
            this.nButtonReverse.Text = "Разворот";
            this.nButtonReverse.UseVisualStyleBackColor = false;
            this.nButtonReverse.Click += new System.EventHandler(this.nButtonReverse_Click);
            // 
            // nGrouper3
            // 
            this.nGrouper3.Controls.Add(this.nButtonLast);
            this.nGrouper3.Location = new System.Drawing.Point(4, 50);
            this.nGrouper3.Size = new System.Drawing.Size(96, 60);
            this.nGrouper3.Name = "nGrouper3";
            this.nGrouper3.TabIndex = 43;
            this.nGrouper3.HeaderItem.Text = "Снять заявку";
            // 
            // nButtonLast
            // 
            this.nButtonLast.Location = new System.Drawing.Point(6, 28);
            this.nButtonLast.Size = new System.Drawing.Size(84, 24);
            this.nButtonLast.Name = "nButtonLast";
            this.nButtonLast.TabIndex = 44;
            this.nButtonLast.Text = "Последнюю";
            this.nButtonLast.UseVisualStyleBackColor = false;
            this.nButtonLast.Click += new System.EventHandler(this.nButtonLast_Click);
            // 
            // nGrouper1
            // 
            this.nGrouper1.Controls.Add(this.nButtonBuys);
            this.nGrouper1.Controls.Add(this.nButtonSells);
            this.nGrouper1.Controls.Add(this.nButtonAll);
            this.nGrouper1.Location = new System.Drawing.Point(104, 50);
            this.nGrouper1.Size = new System.Drawing.Size(252, 60);
            this.nGrouper1.Name = "nGrouper1";
            this.nGrouper1.TabIndex = 45;
            this.nGrouper1.HeaderItem.Text = "Массовая отмена заявок";
            // 
            // nButtonBuys
            // 
            this.nButtonBuys.Location = new System.Drawing.Point(6, 28);
            this.nButtonBuys.Size = new System.Drawing.Size(78, 24);
            this.nButtonBuys.Name = "nButtonBuys";
            this.nButtonBuys.TabIndex = 46;
            this.nButtonBuys.Text = "Покупок";
            this.nButtonBuys.UseVisualStyleBackColor = false;
            this.nButtonBuys.Click += new System.EventHandler(this.nButtonBuys_Click);
            // 
            // nButtonSells
            // 
            this.nButtonSells.Location = new System.Drawing.Point(88, 28);
            this.nButtonSells.Size = new System.Drawing.Size(78, 24);
            this.nButtonSells.Name = "nButtonSells";
            this.nButtonSells.TabIndex = 47;
            this.nButtonSells.Text = "Продаж";
            this.nButtonSells.UseVisualStyleBackColor = false;
            this.nButtonSells.Click += new System.EventHandler(this.nButtonSells_Click);
            // 
            // nButtonAll
            // 
            this.nButtonAll.Location = new System.Drawing.Point(170, 28);
            this.nButtonAll.Size = new System.Drawing.Size(78, 24);
            this.nButtonAll.Name = "nButtonAll";
            this.nButtonAll.TabIndex = 48;
            this.nButtonAll.Text = "Всех";
            this.nButtonAll.UseVisualStyleBackColor = false;
            this.nButtonAll.Click += new System.EventHandler(this.nButtonAll_Click);
            // 
            // tabIQOrder
            // 
            this.tabIQOrder.Controls.Add(this.label4);
            this.tabIQOrder.Controls.Add(this.cbxIQCondSymbol);
            this.tabIQOrder.Controls.Add(this.label10);
            this.tabIQOrder.Controls.Add(this.cbxIQCond);
            this.tabIQOrder.Controls.Add(this.label11);
            this.tabIQOrder.Controls.Add(this.npdIQCondPrice);
            this.tabIQOrder.Controls.Add(this.btnIQBuyLimit);
            this.tabIQOrder.Controls.Add(this.btnIQBuyMarket);
            this.tabIQOrder.Controls.Add(this.btnIQSellLimit);
            this.tabIQOrder.Controls.Add(this.btnIQSellMarket);
            this.tabIQOrder.Name = "tabIQOrder";
            this.tabIQOrder.Padding = new System.Windows.Forms.Padding(3);
            this.tabIQOrder.TabIndex = 49;
            this.tabIQOrder.Text = "IQ-приказ";
            // 
            // label4
            // 
            this.label4.AutoSize = false;
            this.label4.BackColor = System.Drawing.Color.Transparent;
            this.label4.Location = new System.Drawing.Point(6, 7);
            this.label4.Size = new System.Drawing.Size(150, 16);
            this.label4.Name = "label4";
            this.label4.TabIndex = 50;
            this.label4.Text = "Инструмент сравнения";
            // 
            // cbxIQCondSymbol
            // 
            this.cbxIQCondSymbol.Location = new System.Drawing.Point(160, 6);
            this.cbxIQCondSymbol.Size = new System.Drawing.Size(196, 20);
            this.cbxIQCondSymbol.Name = "cbxIQCondSymbol";
            this.cbxIQCondSymbol.TabIndex = 51;
            this.cbxIQCondSymbol.SelectedIndexChanged += new System.EventHandler(this.cbxIQCondSymbol_SelectedIndexChanged);
            // 
            // label10
            // 
            this.label10.AutoSize = false;
            this.label10.BackColor = System.Drawing.Color.Transparent;
            this.label10.Location = new System.Drawing.Point(6, 33);
            this.label10.Size = new System.Drawing.Size(150, 16);
            this.label10.Name = "label10";
            this.label10.TabIndex = 52;
            this.label10.Text = "Условие";
            // 
            // cbxIQCond
            // 
            this.cbxIQCond.Location = new System.Drawing.Point(160, 32);
            this.cbxIQCond.Size = new System.Drawing.Size(196, 20);
            this.cbxIQCond.Name = "cbxIQCond";
            this.cbxIQCond.TabIndex = 53;
            // 
            // label11
            // 
            this.label11.AutoSize = false;
            this.label11.BackColor = System.Drawing.Color.Transparent;
            this.label11.Location = new System.Drawing.Point(6, 55);
            this.label11.Size = new System.Drawing.Size(150, 30);
            this.label11.Name = "label11";
            this.label11.TabIndex = 54;
            this.label11.Text = "Цена срабатывания IQ-приказа";
            // 
            // npdIQCondPrice
            // 
            this.npdIQCondPrice.Location = new System.Drawing.Point(160, 58);
            this.npdIQCondPrice.Size = new System.Drawing.Size(196, 22);
            this.npdIQCondPrice.Maximum = new decimal(100000000);
            this.npdIQCondPrice.Name = "npdIQCondPrice";
            this.npdIQCondPrice.TabIndex = 55;
            this.npdIQCondPrice.ThousandsSeparator = true;
            // 
            // btnIQBuyLimit
            // 
            this.btnIQBuyLimit.Location = new System.Drawing.Point(4, 88);
            this.btnIQBuyLimit.Size = new System.Drawing.Size(84, 36);
            this.btnIQBuyLimit.Name = "btnIQBuyLimit";
            this.btnIQBuyLimit.TabIndex = 56;
            this.btnIQBuyLimit.Text = "Купить\r\nлимит";
            this.btnIQBuyLimit.UseVisualStyleBackColor = false;
            this.btnIQBuyLimit.Click += new System.EventHandler(this.btnIQBuyLimit_Click);
            // 
            // btnIQBuyMarket
            // 
            this.btnIQBuyMarket.Location = new System.Drawing.Point(92, 88);
            this.btnIQBuyMarket.Size = new System.Drawing.Size(84, 36);
            this.btnIQBuyMarket.Name = "btnIQBuyMarket";
            this.btnIQBuyMarket.TabIndex = 57;
            this.btnIQBuyMarket.Text = "Купить\r\nпо рынку";
            this.btnIQBuyMarket.UseVisualStyleBackColor = false;
            this.btnIQBuyMarket.Click += new System.EventHandler(this.btnIQBuyMarket_Click);
            // 
            // btnIQSellLimit
            // 
            this.btnIQSellLimit.Location = new System.Drawing.Point(180, 88);
            this.btnIQSellLimit.Size = new System.Drawing.Size(84, 36);
            this.btnIQSellLimit.Name = "btnIQSellLimit";
            this.btnIQSellLimit.TabIndex = 58;
            this.btnIQSellLimit.Text = "Продать\r\nлимит";
            this.btnIQSellLimit.UseVisualStyleBackColor = false;
            this.btnIQSellLimit.Click += new System.EventHandler(this.btnIQSellLimit_Click);
            // 
            // btnIQSellMarket
            // 
            this.btnIQSellMarket.Location = new System.Drawing.Point(268, 88);
            this.btnIQSellMarket.Size = new System.Drawing.Size(84, 36);
            this.btnIQSellMarket.Name = "btnIQSellMarket";
            this.btnIQSellMarket.TabIndex = 59;
            this.btnIQSellMarket.Text = "Продать\r\nпо рынку";
            this.btnIQSellMarket.UseVisualStyleBackColor = false;
            this.btnIQSellMarket.Click += new System.EventHandler(this.btnIQSellMarket_Click);
            // 
            // tabOCO
            // 
            this.tabOCO.Controls.Add(this.label5);
            this.tabOCO.Controls.Add(this.npdPriceLimitOCO);
            this.tabOCO.Controls.Add(this.label1);
            this.tabOCO.Controls.Add(this.btnBuyOCO);
            this.tabOCO.Controls.Add(this.btnSellOCO);
            this.tabOCO.Name = "tabOCO";
            this.tabOCO.Padding = new System.Windows.Forms.Padding(3);
            this.tabOCO.TabIndex = 60;
            this.tabOCO.Text = "Связка";
            // 
            // label5
            // 
            this.label5.AutoSize = false;
            this.label5.BackColor = System.Drawing.Color.Transparent;
            this.label5.Location = new System.Drawing.Point(6, 4);
            this.label5.Size = new System.Drawing.Size(150, 30);
            this.label5.Name = "label5";
            this.label5.TabIndex = 61;
            this.label5.Text = "Цена ЛИМИТ в связке\r\n(Take Profit)";
            // 
            // npdPriceLimitOCO
            // 
            this.npdPriceLimitOCO.Location = new System.Drawing.Point(160, 8);
            this.npdPriceLimitOCO.Size = new System.Drawing.Size(196, 22);
            this.npdPriceLimitOCO.Maximum = new decimal(100000000);
            this.npdPriceLimitOCO.Name = "npdPriceLimitOCO";
            this.npdPriceLimitOCO.TabIndex = 62;
            this.npdPriceLimitOCO.ThousandsSeparator = true;
            // 
            // label1
            // 
            this.label1.AutoSize = false;
            this.label1.BackColor = System.Drawing.Color.Transparent;
            this.label1.Location = new System.Drawing.Point(6, 38);
            this.label1.Size = new System.Drawing.Size(350, 44);
            this.label1.Name = "label1";
            this.label1.TabIndex = 63;
            this.label1.Text = "Цены СТОП и СТОП-ЛИМИТ связки определяются в соответствии с полями \"Цена\", \"Проскальзывание\" и флагом \"Стоп по рынку\".";
            // 
            // btnBuyOCO
            // 
            this.btnBuyOCO.Location = new System.Drawing.Point(4, 88);
            this.btnBuyOCO.Size = new System.Drawing.Size(172, 36);
            this.btnBuyOCO.Name = "btnBuyOCO";
            this.btnBuyOCO.TabIndex = 64;
            this.btnBuyOCO.Text = "КУПИТЬ";
            this.btnBuyOCO.UseVisualStyleBackColor = false;
            this.btnBuyOCO.Click += new System.EventHandler(this.btnBuyOCO_Click);
            // 
            // btnSellOCO
            // 
            this.btnSellOCO.Location = new System.Drawing.Point(180, 88);
            this.btnSellOCO.Size = new System.Drawing.Size(172, 36);
            this.btnSellOCO.Name = "btnSellOCO";
            this.btnSellOCO.TabIndex = 65;
            this.btnSellOCO.Text = "ПРОДАТЬ";
            this.btnSellOCO.UseVisualStyleBackColor = false;
            this.btnSellOCO.Click += new System.EventHandler(this.btnSellOCO_Click);
            // 
            // tabIceberg
            // 
            this.tabIceberg.Controls.Add(this.label7);
            this.tabIceberg.Controls.Add(this.label8);
            this.tabIceberg.Controls.Add(this.npdIcebergQuant);
            this.tabIceberg.Controls.Add(this.btnIcebergBuy);
            this.tabIceberg.Controls.Add(this.btnIcebergSell);
            this.tabIceberg.Name = "tabIceberg";
            this.tabIceberg.Padding = new System.Windows.Forms.Padding(3);
            this.tabIceberg.TabIndex = 66;
            this.tabIceberg.Text = "Айсберг";
            // 
            // label7
            // 
            this.label7.AutoSize = false;
            this.label7.BackColor = System.Drawing.Color.Transparent;
            this.label7.Location = new System.Drawing.Point(6, 6);
            this.label7.Size = new System.Drawing.Size(350, 30);
            this.label7.Name = "label7";
            this.label7.TabIndex = 67;
            this.label7.Text = "Для выставления заявки АЙСБЕРГ необходимо указать квант объема, который будет выводиться в очередь заявок";
            // 
            // label8
            // 
            this.label8.AutoSize = false;
            this.label8.BackColor = System.Drawing.Color.Transparent;
            this.label8.Location = new System.Drawing.Point(6, 44);
            this.label8.Size = new System.Drawing.Size(200, 16);
            this.label8.Name = "label8";
            this.label8.TabIndex = 68;
            this.label8.Text = "Квант объема в заявке АЙСБЕРГ";
            // 
            // npdIcebergQuant
            // 
            this.npdIcebergQuant.Location = new System.Drawing.Point(210, 42);
            this.npdIcebergQuant.Size = new System.Drawing.Size(146, 22);
            this.npdIcebergQuant.Maximum = new decimal(1000000000);
            this.npdIcebergQuant.Name = "npdIcebergQuant";
            this.npdIcebergQuant.TabIndex = 69;
            this.npdIcebergQuant.ThousandsSeparator = true;
            // 
            // btnIcebergBuy
            // 
            this.btnIcebergBuy.Location = new System.Drawing.Point(4, 88);
            this.btnIcebergBuy.Size = new System.Drawing.Size(172, 36);
            this.btnIcebergBuy.Name = "btnIcebergBuy";
            this.btnIcebergBuy.TabIndex = 70;
            this.btnIcebergBuy.Text = "КУПИТЬ";
            this.btnIcebergBuy.UseVisualStyleBackColor = false;
            this.btnIcebergBuy.Click += new System.EventHandler(this.btnIcebergBuy_Click);
            // 
            // btnIcebergSell
            // 
            this.btnIcebergSell.Location = new System.Drawing.Point(180, 88);
            this.btnIcebergSell.Size = new System.Drawing.Size(172, 36);
            this.btnIcebergSell.Name = "btnIcebergSell";
            this.btnIcebergSell.TabIndex = 71;
            this.btnIcebergSell.Text = "ПРОДАТЬ";
            this.btnIcebergSell.UseVisualStyleBackColor = false;
            this.btnIcebergSell.Click += new System.EventHandler(this.btnIcebergSell_Click);
            // 
            // tabExpiry
            // 
            this.tabExpiry.Controls.Add(this.btnExpiry);
            this.tabExpiry.Name = "tabExpiry";
            this.tabExpiry.Padding = new System.Windows.Forms.Padding(3);
            this.tabExpiry.TabIndex = 72;
            this.tabExpiry.Text = "Экспирац.";
            // 
            // btnExpiry
            // 
            this.btnExpiry.Location = new System.Drawing.Point(4, 6);
            this.btnExpiry.Size = new System.Drawing.Size(352, 116);
            this.btnExpiry.Name = "btnExpiry";
            this.btnExpiry.TabIndex = 73;
            this.btnExpiry.Text = "Экспирация недоступна";
            this.btnExpiry.UseVisualStyleBackColor = false;
            this.btnExpiry.Enabled = false;
            this.btnExpiry.Click += new System.EventHandler(this.btnExpiry_Click);
            // 
            // riskLinkLabel
            // 
            this.riskLinkLabel.AutoSize = false;
            this.riskLinkLabel.BackColor = System.Drawing.Color.Transparent;
            this.riskLinkLabel.Location = new System.Drawing.Point(6, 336);
            this.riskLinkLabel.Size = new System.Drawing.Size(360, 16);
            this.riskLinkLabel.Name = "riskLinkLabel";
            this.riskLinkLabel.TabIndex = 74;
            this.riskLinkLabel.TabStop = true;
            this.riskLinkLabel.Text = "Информация о финансовых инструментах и рисках";
            this.riskLinkLabel.VisitedLinkColor = System.Drawing.Color.Blue;
            this.riskLinkLabel.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.riskLinkLabel_LinkClicked);
            // 
            // frmTradingPanel
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(372, 356);
            this.Controls.Add(this.nGrouper2);
            this.Controls.Add(this.nTabControl1);
            this.Controls.Add(this.riskLinkLabel);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.KeyPreview = true;
            this.Name = "frmTradingPanel";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.Manual;
            this.Text = "Ввод заявки";
            ((System.ComponentModel.ISupportInitialize)(this.nLimitPrice)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.nSlideNum)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.nVolumeNum)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.volumeNumericUpDown)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.npdIQCondPrice)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.npdPriceLimitOCO)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.npdIcebergQuant)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.nGrouper2)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.nDecorator3)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.nGrouper3)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.nGrouper1)).EndInit();
            this.nDecorator3.ResumeLayout(false);
            this.nGrouper3.ResumeLayout(false);
            this.nGrouper1.ResumeLayout(false);
            this.tabMain.ResumeLayout(false);
            this.tabMore.ResumeLayout(false);
            this.tabIQOrder.ResumeLayout(false);
            this.tabOCO.ResumeLayout(false);
            this.tabIceberg.ResumeLayout(false);
            this.tabExpiry.ResumeLayout(false);
            this.nTabControl1.ResumeLayout(false);
            this.nGrouper2.ResumeLayout(false);
            this.ResumeLayout(false);
        }
        #endregion
    }
}
