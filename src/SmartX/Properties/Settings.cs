/*
 * Holds the terminal's per-user settings as typed properties over ApplicationSettingsBase. Each
 * getter reads the base indexer under the property's own name and casts the boxed value, and each
 * setter stores into it. Where no value has been saved, the text in DefaultSettingValue is turned
 * into the property's type by that type's converter, so "Green", "255, 220, 220", "0, 0" and "600"
 * become a Color, a Color, a Point and an int. All callers share the one synchronized instance
 * returned by Default. Changes stay in memory until Save, which first runs OnSettingsSaving to
 * write out values still at their defaults.
 */
namespace SmartX.Properties
{
    /// <summary>
    /// The user settings of the terminal, kept per user by the settings provider and saved with
    /// Save().
    /// </summary>
    internal sealed partial class Settings : global::System.Configuration.ApplicationSettingsBase
    {
        /// <summary>
        /// SettingsBase.Synchronized marks the instance so that each indexer read and write takes a
        /// lock, which lets threads share it. A read followed by a write is still two separate
        /// steps, not one atomic change. The instance is created once, during type initialization.
        /// </summary>
        private static readonly Settings defaultInstance = (Settings)Synchronized(new Settings());

        public static Settings Default
        {
            // Always the same object, so a value set through it is seen at once by every later
            // reader, before any Save.
            get { return defaultInstance; }
        }

        /// <summary>
        /// Mono saves a setting still at its default as an empty value, which reads back as
        /// Color.Empty or an empty text: such settings are given their value before a save.
        /// </summary>
        protected override void OnSettingsSaving(object sender, global::System.ComponentModel.CancelEventArgs e)
        {
            // Properties holds one SettingsProperty per setting property of this class, registered
            // under the property's name.
            foreach (global::System.Configuration.SettingsProperty property in Properties)
            {
                // Reading through the indexer loads the value first if it has not been read yet.
                // That load is what creates the entry in PropertyValues that the next line uses.
                // For a setting with nothing saved, current is the value made from its
                // DefaultSettingValue text.
                object current = this[property.Name];
                // Assigning PropertyValue clears UsingDefaultValue and marks the value dirty, so
                // the provider writes the real value. For example, an ActiveOrderColor that was
                // never changed reads LightSkyBlue with UsingDefaultValue set; after this step it
                // is written as LightSkyBlue and reads back as that. Settings the user has already
                // changed are not at their default and are left alone.
                if (PropertyValues[property.Name].UsingDefaultValue)
                    PropertyValues[property.Name].PropertyValue = current;
            }
            // The base method raises SettingsSaving, so handlers see the values already pinned. If
            // a handler cancels, nothing is written, but the pinned values stay in memory.
            base.OnSettingsSaving(sender, e);
        }

        /// <summary>
        /// Every setting follows this pattern. The text key in the getter and setter must equal the
        /// property name, because the setting is registered and stored under that name: a different
        /// key throws when read, and renaming the property means renaming the key too, after which
        /// values saved under the old name are no longer read. UserScopedSetting makes the setting
        /// writable and kept per user. LightSkyBlue is parsed by the Color converter as a named
        /// colour.
        /// </summary>
        [global::System.Configuration.UserScopedSetting]
        [global::System.Configuration.DefaultSettingValue("LightSkyBlue")]
        public global::System.Drawing.Color ActiveOrderColor
        {
            get { return (global::System.Drawing.Color)this["ActiveOrderColor"]; }
            set { this["ActiveOrderColor"] = value; }
        }

        /// <summary>
        /// Most colours have a twin with the suffix Black and its own default, here DeepSkyBlue
        /// against LightSkyBlue. The two are separate settings, so setting one leaves the other
        /// untouched.
        /// </summary>
        [global::System.Configuration.UserScopedSetting]
        [global::System.Configuration.DefaultSettingValue("DeepSkyBlue")]
        public global::System.Drawing.Color ActiveOrderColorBlack
        {
            get { return (global::System.Drawing.Color)this["ActiveOrderColorBlack"]; }
            set { this["ActiveOrderColorBlack"] = value; }
        }

        /// <summary>
        /// Kept as plain text; nothing here checks that the path exists or names a sound file.
        /// </summary>
        [global::System.Configuration.UserScopedSetting]
        [global::System.Configuration.DefaultSettingValue("")]
        public string AlertSoundPath
        {
            get { return (string)this["AlertSoundPath"]; }
            set { this["AlertSoundPath"] = value; }
        }

        /// <summary>
        /// The "False" and "True" defaults are parsed by the Boolean converter. The getter unboxes
        /// with a cast, so if a value of another type were stored under this name, the read would
        /// throw InvalidCastException instead of converting it.
        /// </summary>
        [global::System.Configuration.UserScopedSetting]
        [global::System.Configuration.DefaultSettingValue("False")]
        public bool AllowDblClickCancel
        {
            get { return (bool)this["AllowDblClickCancel"]; }
            set { this["AllowDblClickCancel"] = value; }
        }

        [global::System.Configuration.UserScopedSetting]
        [global::System.Configuration.DefaultSettingValue("False")]
        public bool AllowMMOrders
        {
            get { return (bool)this["AllowMMOrders"]; }
            set { this["AllowMMOrders"] = value; }
        }

        [global::System.Configuration.UserScopedSetting]
        [global::System.Configuration.DefaultSettingValue("False")]
        public bool AllowOneClickTrading
        {
            get { return (bool)this["AllowOneClickTrading"]; }
            set { this["AllowOneClickTrading"] = value; }
        }

        /// <summary>
        /// Three numbers are read as red, green and blue with full alpha, giving
        /// Color.FromArgb(255, 220, 220): red 255, green and blue 220. Such a colour is not a named
        /// colour, unlike LightSkyBlue above, so IsNamedColor is false for it.
        /// </summary>
        [global::System.Configuration.UserScopedSetting]
        [global::System.Configuration.DefaultSettingValue("255, 220, 220")]
        public global::System.Drawing.Color AskColor
        {
            get { return (global::System.Drawing.Color)this["AskColor"]; }
            set { this["AskColor"] = value; }
        }

        /// <summary>
        /// Same three-number form, 255, 130, 130: red stays at 255 while green and blue are lower
        /// than AskColor's 220.
        /// </summary>
        [global::System.Configuration.UserScopedSetting]
        [global::System.Configuration.DefaultSettingValue("255, 130, 130")]
        public global::System.Drawing.Color AskColorBlack
        {
            get { return (global::System.Drawing.Color)this["AskColorBlack"]; }
            set { this["AskColorBlack"] = value; }
        }

        /// <summary>
        /// AuctionColor, ExpandedColor and SpredColor have no Black twin.
        /// </summary>
        [global::System.Configuration.UserScopedSetting]
        [global::System.Configuration.DefaultSettingValue("Gold")]
        public global::System.Drawing.Color AuctionColor
        {
            get { return (global::System.Drawing.Color)this["AuctionColor"]; }
            set { this["AuctionColor"] = value; }
        }

        [global::System.Configuration.UserScopedSetting]
        [global::System.Configuration.DefaultSettingValue("True")]
        public bool AutoReconnect
        {
            get { return (bool)this["AutoReconnect"]; }
            set { this["AutoReconnect"] = value; }
        }

        /// <summary>
        /// Int settings take any int the setter is given. Nothing here rejects 0 or negative
        /// numbers, so an AutoReconnectInterval of 0 or an AutoReconnectTry of -1 is stored and
        /// read back as given. The default "10" is parsed by the Int32 converter.
        /// </summary>
        [global::System.Configuration.UserScopedSetting]
        [global::System.Configuration.DefaultSettingValue("10")]
        public int AutoReconnectInterval
        {
            get { return (int)this["AutoReconnectInterval"]; }
            set { this["AutoReconnectInterval"] = value; }
        }

        [global::System.Configuration.UserScopedSetting]
        [global::System.Configuration.DefaultSettingValue("5")]
        public int AutoReconnectTry
        {
            get { return (int)this["AutoReconnectTry"]; }
            set { this["AutoReconnectTry"] = value; }
        }

        [global::System.Configuration.UserScopedSetting]
        [global::System.Configuration.DefaultSettingValue("600")]
        public int Bars
        {
            get { return (int)this["Bars"]; }
            set { this["Bars"] = value; }
        }

        /// <summary>
        /// Red 220, green 230, blue 255, with full alpha like AskColor.
        /// </summary>
        [global::System.Configuration.UserScopedSetting]
        [global::System.Configuration.DefaultSettingValue("220, 230, 255")]
        public global::System.Drawing.Color BidColor
        {
            get { return (global::System.Drawing.Color)this["BidColor"]; }
            set { this["BidColor"] = value; }
        }

        /// <summary>
        /// Red 130, green 170, blue 255.
        /// </summary>
        [global::System.Configuration.UserScopedSetting]
        [global::System.Configuration.DefaultSettingValue("130, 170, 255")]
        public global::System.Drawing.Color BidColorBlack
        {
            get { return (global::System.Drawing.Color)this["BidColorBlack"]; }
            set { this["BidColorBlack"] = value; }
        }

        /// <summary>
        /// The trade colours come in four kinds, BuyTrade, SellTrade, CnlTrade and CorrTrade, and
        /// each has a Black twin.
        /// </summary>
        [global::System.Configuration.UserScopedSetting]
        [global::System.Configuration.DefaultSettingValue("Green")]
        public global::System.Drawing.Color BuyTradeColor
        {
            get { return (global::System.Drawing.Color)this["BuyTradeColor"]; }
            set { this["BuyTradeColor"] = value; }
        }

        [global::System.Configuration.UserScopedSetting]
        [global::System.Configuration.DefaultSettingValue("LimeGreen")]
        public global::System.Drawing.Color BuyTradeColorBlack
        {
            get { return (global::System.Drawing.Color)this["BuyTradeColorBlack"]; }
            set { this["BuyTradeColorBlack"] = value; }
        }

        [global::System.Configuration.UserScopedSetting]
        [global::System.Configuration.DefaultSettingValue("True")]
        public bool CallUpgrade
        {
            get { return (bool)this["CallUpgrade"]; }
            set { this["CallUpgrade"] = value; }
        }

        [global::System.Configuration.UserScopedSetting]
        [global::System.Configuration.DefaultSettingValue("Gray")]
        public global::System.Drawing.Color CanceledOrderColor
        {
            get { return (global::System.Drawing.Color)this["CanceledOrderColor"]; }
            set { this["CanceledOrderColor"] = value; }
        }

        [global::System.Configuration.UserScopedSetting]
        [global::System.Configuration.DefaultSettingValue("DarkGray")]
        public global::System.Drawing.Color CanceledOrderColorBlack
        {
            get { return (global::System.Drawing.Color)this["CanceledOrderColorBlack"]; }
            set { this["CanceledOrderColorBlack"] = value; }
        }

        /// <summary>
        /// ChartOrderPortfolios, ChartPosPortfolios and ChartTradesPortfolios share the default
        /// "*". This class stores the text verbatim and gives "*" no meaning of its own.
        /// </summary>
        [global::System.Configuration.UserScopedSetting]
        [global::System.Configuration.DefaultSettingValue("*")]
        public string ChartOrderPortfolios
        {
            get { return (string)this["ChartOrderPortfolios"]; }
            set { this["ChartOrderPortfolios"] = value; }
        }

        [global::System.Configuration.UserScopedSetting]
        [global::System.Configuration.DefaultSettingValue("*")]
        public string ChartPosPortfolios
        {
            get { return (string)this["ChartPosPortfolios"]; }
            set { this["ChartPosPortfolios"] = value; }
        }

        [global::System.Configuration.UserScopedSetting]
        [global::System.Configuration.DefaultSettingValue("*")]
        public string ChartTradesPortfolios
        {
            get { return (string)this["ChartTradesPortfolios"]; }
            set { this["ChartTradesPortfolios"] = value; }
        }

        [global::System.Configuration.UserScopedSetting]
        [global::System.Configuration.DefaultSettingValue("False")]
        public bool CheckPointsPnL
        {
            get { return (bool)this["CheckPointsPnL"]; }
            set { this["CheckPointsPnL"] = value; }
        }

        [global::System.Configuration.UserScopedSetting]
        [global::System.Configuration.DefaultSettingValue("False")]
        public bool CheckPriceVariation
        {
            get { return (bool)this["CheckPriceVariation"]; }
            set { this["CheckPriceVariation"] = value; }
        }

        [global::System.Configuration.UserScopedSetting]
        [global::System.Configuration.DefaultSettingValue("Gray")]
        public global::System.Drawing.Color CnlTradeColor
        {
            get { return (global::System.Drawing.Color)this["CnlTradeColor"]; }
            set { this["CnlTradeColor"] = value; }
        }

        [global::System.Configuration.UserScopedSetting]
        [global::System.Configuration.DefaultSettingValue("DarkGray")]
        public global::System.Drawing.Color CnlTradeColorBlack
        {
            get { return (global::System.Drawing.Color)this["CnlTradeColorBlack"]; }
            set { this["CnlTradeColorBlack"] = value; }
        }

        /// <summary>
        /// The key is spelled exactly like the property, ConfimOrders, and any access by key must
        /// use that same spelling.
        /// </summary>
        [global::System.Configuration.UserScopedSetting]
        [global::System.Configuration.DefaultSettingValue("True")]
        public bool ConfimOrders
        {
            get { return (bool)this["ConfimOrders"]; }
            set { this["ConfimOrders"] = value; }
        }

        /// <summary>
        /// Arbitrary text; its XML content is neither parsed nor checked here, only stored.
        /// </summary>
        [global::System.Configuration.UserScopedSetting]
        [global::System.Configuration.DefaultSettingValue("")]
        public string ConnectionInfoXml
        {
            get { return (string)this["ConnectionInfoXml"]; }
            set { this["ConnectionInfoXml"] = value; }
        }

        [global::System.Configuration.UserScopedSetting]
        [global::System.Configuration.DefaultSettingValue("DarkOrange")]
        public global::System.Drawing.Color CorrTradeColor
        {
            get { return (global::System.Drawing.Color)this["CorrTradeColor"]; }
            set { this["CorrTradeColor"] = value; }
        }

        [global::System.Configuration.UserScopedSetting]
        [global::System.Configuration.DefaultSettingValue("Orange")]
        public global::System.Drawing.Color CorrTradeColorBlack
        {
            get { return (global::System.Drawing.Color)this["CorrTradeColorBlack"]; }
            set { this["CorrTradeColorBlack"] = value; }
        }

        [global::System.Configuration.UserScopedSetting]
        [global::System.Configuration.DefaultSettingValue("")]
        public string DealSoundPath
        {
            get { return (string)this["DealSoundPath"]; }
            set { this["DealSoundPath"] = value; }
        }

        [global::System.Configuration.UserScopedSetting]
        [global::System.Configuration.DefaultSettingValue("1")]
        public int DefaultBestIndent
        {
            get { return (int)this["DefaultBestIndent"]; }
            set { this["DefaultBestIndent"] = value; }
        }

        [global::System.Configuration.UserScopedSetting]
        [global::System.Configuration.DefaultSettingValue("1")]
        public int DefaultOrderAmount
        {
            get { return (int)this["DefaultOrderAmount"]; }
            set { this["DefaultOrderAmount"] = value; }
        }

        /// <summary>
        /// DefaultOrderbookType, EntryOrderCursorPosition, ExportApplication, FormCaptionInstrument
        /// and TradingPanelSetLotType are plain ints that default to 0. Unlike WindowState's enum
        /// type, no converter limits them to a set of named values.
        /// </summary>
        [global::System.Configuration.UserScopedSetting]
        [global::System.Configuration.DefaultSettingValue("0")]
        public int DefaultOrderbookType
        {
            get { return (int)this["DefaultOrderbookType"]; }
            set { this["DefaultOrderbookType"] = value; }
        }

        [global::System.Configuration.UserScopedSetting]
        [global::System.Configuration.DefaultSettingValue("")]
        public string DefaultPortfolio
        {
            get { return (string)this["DefaultPortfolio"]; }
            set { this["DefaultPortfolio"] = value; }
        }

        [global::System.Configuration.UserScopedSetting]
        [global::System.Configuration.DefaultSettingValue("True")]
        public bool DoMTrading
        {
            get { return (bool)this["DoMTrading"]; }
            set { this["DoMTrading"] = value; }
        }

        [global::System.Configuration.UserScopedSetting]
        [global::System.Configuration.DefaultSettingValue("False")]
        public bool DoNotCacheCanceledOrders
        {
            get { return (bool)this["DoNotCacheCanceledOrders"]; }
            set { this["DoNotCacheCanceledOrders"] = value; }
        }

        [global::System.Configuration.UserScopedSetting]
        [global::System.Configuration.DefaultSettingValue("False")]
        public bool DoNotMergeOrdersWithQuotes
        {
            get { return (bool)this["DoNotMergeOrdersWithQuotes"]; }
            set { this["DoNotMergeOrdersWithQuotes"] = value; }
        }

        [global::System.Configuration.UserScopedSetting]
        [global::System.Configuration.DefaultSettingValue("False")]
        public bool DoNotRequestOrdersHistory
        {
            get { return (bool)this["DoNotRequestOrdersHistory"]; }
            set { this["DoNotRequestOrdersHistory"] = value; }
        }

        [global::System.Configuration.UserScopedSetting]
        [global::System.Configuration.DefaultSettingValue("Red")]
        public global::System.Drawing.Color DownPriceColor
        {
            get { return (global::System.Drawing.Color)this["DownPriceColor"]; }
            set { this["DownPriceColor"] = value; }
        }

        [global::System.Configuration.UserScopedSetting]
        [global::System.Configuration.DefaultSettingValue("Tomato")]
        public global::System.Drawing.Color DownPriceColorBlack
        {
            get { return (global::System.Drawing.Color)this["DownPriceColorBlack"]; }
            set { this["DownPriceColorBlack"] = value; }
        }

        [global::System.Configuration.UserScopedSetting]
        [global::System.Configuration.DefaultSettingValue("0")]
        public int EntryOrderCursorPosition
        {
            get { return (int)this["EntryOrderCursorPosition"]; }
            set { this["EntryOrderCursorPosition"] = value; }
        }

        [global::System.Configuration.UserScopedSetting]
        [global::System.Configuration.DefaultSettingValue("LightYellow")]
        public global::System.Drawing.Color ExpandedColor
        {
            get { return (global::System.Drawing.Color)this["ExpandedColor"]; }
            set { this["ExpandedColor"] = value; }
        }

        [global::System.Configuration.UserScopedSetting]
        [global::System.Configuration.DefaultSettingValue("0")]
        public int ExportApplication
        {
            get { return (int)this["ExportApplication"]; }
            set { this["ExportApplication"] = value; }
        }

        [global::System.Configuration.UserScopedSetting]
        [global::System.Configuration.DefaultSettingValue("Green")]
        public global::System.Drawing.Color FilledOrderColor
        {
            get { return (global::System.Drawing.Color)this["FilledOrderColor"]; }
            set { this["FilledOrderColor"] = value; }
        }

        [global::System.Configuration.UserScopedSetting]
        [global::System.Configuration.DefaultSettingValue("LimeGreen")]
        public global::System.Drawing.Color FilledOrderColorBlack
        {
            get { return (global::System.Drawing.Color)this["FilledOrderColorBlack"]; }
            set { this["FilledOrderColorBlack"] = value; }
        }

        [global::System.Configuration.UserScopedSetting]
        [global::System.Configuration.DefaultSettingValue("0")]
        public int FormCaptionInstrument
        {
            get { return (int)this["FormCaptionInstrument"]; }
            set { this["FormCaptionInstrument"] = value; }
        }

        [global::System.Configuration.UserScopedSetting]
        [global::System.Configuration.DefaultSettingValue("False")]
        public bool FreeVertScroll
        {
            get { return (bool)this["FreeVertScroll"]; }
            set { this["FreeVertScroll"] = value; }
        }

        [global::System.Configuration.UserScopedSetting]
        [global::System.Configuration.DefaultSettingValue("50")]
        public int GlobalTimerMinPeriodMs
        {
            get { return (int)this["GlobalTimerMinPeriodMs"]; }
            set { this["GlobalTimerMinPeriodMs"] = value; }
        }

        /// <summary>
        /// GraphFont and TableFont are ints that both default to 8, so they can hold only whole
        /// sizes.
        /// </summary>
        [global::System.Configuration.UserScopedSetting]
        [global::System.Configuration.DefaultSettingValue("8")]
        public int GraphFont
        {
            get { return (int)this["GraphFont"]; }
            set { this["GraphFont"] = value; }
        }

        [global::System.Configuration.UserScopedSetting]
        [global::System.Configuration.DefaultSettingValue("1")]
        public int GuiTimerMultiplier
        {
            get { return (int)this["GuiTimerMultiplier"]; }
            set { this["GuiTimerMultiplier"] = value; }
        }

        [global::System.Configuration.UserScopedSetting]
        [global::System.Configuration.DefaultSettingValue("Green")]
        public global::System.Drawing.Color HighColor
        {
            get { return (global::System.Drawing.Color)this["HighColor"]; }
            set { this["HighColor"] = value; }
        }

        [global::System.Configuration.UserScopedSetting]
        [global::System.Configuration.DefaultSettingValue("LimeGreen")]
        public global::System.Drawing.Color HighColorBlack
        {
            get { return (global::System.Drawing.Color)this["HighColorBlack"]; }
            set { this["HighColorBlack"] = value; }
        }

        /// <summary>
        /// One text holds all the hot keys; this class does not split or parse it.
        /// </summary>
        [global::System.Configuration.UserScopedSetting]
        [global::System.Configuration.DefaultSettingValue("")]
        public string HotKeysString
        {
            get { return (string)this["HotKeysString"]; }
            set { this["HotKeysString"] = value; }
        }

        [global::System.Configuration.UserScopedSetting]
        [global::System.Configuration.DefaultSettingValue("")]
        public string IQMessageSoundPath
        {
            get { return (string)this["IQMessageSoundPath"]; }
            set { this["IQMessageSoundPath"] = value; }
        }

        [global::System.Configuration.UserScopedSetting]
        [global::System.Configuration.DefaultSettingValue("2")]
        public int JellyLogLevel
        {
            get { return (int)this["JellyLogLevel"]; }
            set { this["JellyLogLevel"] = value; }
        }

        [global::System.Configuration.UserScopedSetting]
        [global::System.Configuration.DefaultSettingValue("-1")]
        public int LangId
        {
            get { return (int)this["LangId"]; }
            set { this["LangId"] = value; }
        }

        /// <summary>
        /// Position and size are kept as text, not as a Point or Size the way TrPanelLocation is;
        /// this class does not parse them.
        /// </summary>
        [global::System.Configuration.UserScopedSetting]
        [global::System.Configuration.DefaultSettingValue("")]
        public string LastPos
        {
            get { return (string)this["LastPos"]; }
            set { this["LastPos"] = value; }
        }

        [global::System.Configuration.UserScopedSetting]
        [global::System.Configuration.DefaultSettingValue("")]
        public string LastSize
        {
            get { return (string)this["LastSize"]; }
            set { this["LastSize"] = value; }
        }

        [global::System.Configuration.UserScopedSetting]
        [global::System.Configuration.DefaultSettingValue("")]
        public string LastWorkspace
        {
            get { return (string)this["LastWorkspace"]; }
            set { this["LastWorkspace"] = value; }
        }

        [global::System.Configuration.UserScopedSetting]
        [global::System.Configuration.DefaultSettingValue("False")]
        public bool LogErrors
        {
            get { return (bool)this["LogErrors"]; }
            set { this["LogErrors"] = value; }
        }

        /// <summary>
        /// The five Lot settings are declared in name order, so Lot100 comes before Lot5. Their
        /// defaults equal the number in each name, 5, 10, 50, 100 and 500, but each can be set to
        /// any int on its own.
        /// </summary>
        [global::System.Configuration.UserScopedSetting]
        [global::System.Configuration.DefaultSettingValue("10")]
        public int Lot10
        {
            get { return (int)this["Lot10"]; }
            set { this["Lot10"] = value; }
        }

        [global::System.Configuration.UserScopedSetting]
        [global::System.Configuration.DefaultSettingValue("100")]
        public int Lot100
        {
            get { return (int)this["Lot100"]; }
            set { this["Lot100"] = value; }
        }

        [global::System.Configuration.UserScopedSetting]
        [global::System.Configuration.DefaultSettingValue("5")]
        public int Lot5
        {
            get { return (int)this["Lot5"]; }
            set { this["Lot5"] = value; }
        }

        [global::System.Configuration.UserScopedSetting]
        [global::System.Configuration.DefaultSettingValue("50")]
        public int Lot50
        {
            get { return (int)this["Lot50"]; }
            set { this["Lot50"] = value; }
        }

        [global::System.Configuration.UserScopedSetting]
        [global::System.Configuration.DefaultSettingValue("500")]
        public int Lot500
        {
            get { return (int)this["Lot500"]; }
            set { this["Lot500"] = value; }
        }

        [global::System.Configuration.UserScopedSetting]
        [global::System.Configuration.DefaultSettingValue("Red")]
        public global::System.Drawing.Color LowColor
        {
            get { return (global::System.Drawing.Color)this["LowColor"]; }
            set { this["LowColor"] = value; }
        }

        [global::System.Configuration.UserScopedSetting]
        [global::System.Configuration.DefaultSettingValue("Tomato")]
        public global::System.Drawing.Color LowColorBlack
        {
            get { return (global::System.Drawing.Color)this["LowColorBlack"]; }
            set { this["LowColorBlack"] = value; }
        }

        [global::System.Configuration.UserScopedSetting]
        [global::System.Configuration.DefaultSettingValue("20")]
        public int MaxLoadPortfolios
        {
            get { return (int)this["MaxLoadPortfolios"]; }
            set { this["MaxLoadPortfolios"] = value; }
        }

        [global::System.Configuration.UserScopedSetting]
        [global::System.Configuration.DefaultSettingValue("False")]
        public bool MessagesToLog
        {
            get { return (bool)this["MessagesToLog"]; }
            set { this["MessagesToLog"] = value; }
        }

        [global::System.Configuration.UserScopedSetting]
        [global::System.Configuration.DefaultSettingValue("0")]
        public int MinDisplayVolume
        {
            get { return (int)this["MinDisplayVolume"]; }
            set { this["MinDisplayVolume"] = value; }
        }

        /// <summary>
        /// NegativeValueColor and PositiveValueColor reuse the Red/Tomato and Green/LimeGreen
        /// defaults of several other pairs, but each is still its own setting.
        /// </summary>
        [global::System.Configuration.UserScopedSetting]
        [global::System.Configuration.DefaultSettingValue("Red")]
        public global::System.Drawing.Color NegativeValueColor
        {
            get { return (global::System.Drawing.Color)this["NegativeValueColor"]; }
            set { this["NegativeValueColor"] = value; }
        }

        [global::System.Configuration.UserScopedSetting]
        [global::System.Configuration.DefaultSettingValue("Tomato")]
        public global::System.Drawing.Color NegativeValueColorBlack
        {
            get { return (global::System.Drawing.Color)this["NegativeValueColorBlack"]; }
            set { this["NegativeValueColorBlack"] = value; }
        }

        [global::System.Configuration.UserScopedSetting]
        [global::System.Configuration.DefaultSettingValue("False")]
        public bool OneClickTradingTypeB
        {
            get { return (bool)this["OneClickTradingTypeB"]; }
            set { this["OneClickTradingTypeB"] = value; }
        }

        [global::System.Configuration.UserScopedSetting]
        [global::System.Configuration.DefaultSettingValue("False")]
        public bool OrderMassCancelAll
        {
            get { return (bool)this["OrderMassCancelAll"]; }
            set { this["OrderMassCancelAll"] = value; }
        }

        [global::System.Configuration.UserScopedSetting]
        [global::System.Configuration.DefaultSettingValue("Green")]
        public global::System.Drawing.Color OwnBuyColor
        {
            get { return (global::System.Drawing.Color)this["OwnBuyColor"]; }
            set { this["OwnBuyColor"] = value; }
        }

        [global::System.Configuration.UserScopedSetting]
        [global::System.Configuration.DefaultSettingValue("LimeGreen")]
        public global::System.Drawing.Color OwnBuyColorBlack
        {
            get { return (global::System.Drawing.Color)this["OwnBuyColorBlack"]; }
            set { this["OwnBuyColorBlack"] = value; }
        }

        [global::System.Configuration.UserScopedSetting]
        [global::System.Configuration.DefaultSettingValue("Red")]
        public global::System.Drawing.Color OwnSellColor
        {
            get { return (global::System.Drawing.Color)this["OwnSellColor"]; }
            set { this["OwnSellColor"] = value; }
        }

        [global::System.Configuration.UserScopedSetting]
        [global::System.Configuration.DefaultSettingValue("Tomato")]
        public global::System.Drawing.Color OwnSellColorBlack
        {
            get { return (global::System.Drawing.Color)this["OwnSellColorBlack"]; }
            set { this["OwnSellColorBlack"] = value; }
        }

        [global::System.Configuration.UserScopedSetting]
        [global::System.Configuration.DefaultSettingValue("DarkCyan")]
        public global::System.Drawing.Color PartialOrderColor
        {
            get { return (global::System.Drawing.Color)this["PartialOrderColor"]; }
            set { this["PartialOrderColor"] = value; }
        }

        [global::System.Configuration.UserScopedSetting]
        [global::System.Configuration.DefaultSettingValue("Cyan")]
        public global::System.Drawing.Color PartialOrderColorBlack
        {
            get { return (global::System.Drawing.Color)this["PartialOrderColorBlack"]; }
            set { this["PartialOrderColorBlack"] = value; }
        }

        [global::System.Configuration.UserScopedSetting]
        [global::System.Configuration.DefaultSettingValue("")]
        public string Password
        {
            get { return (string)this["Password"]; }
            set { this["Password"] = value; }
        }

        /// <summary>
        /// The order colours, Active, Canceled, Filled, Partial, Pending and Rejected, each have a
        /// Black twin. DarkOrange and Orange here are also the CorrTrade defaults, yet the settings
        /// are separate.
        /// </summary>
        [global::System.Configuration.UserScopedSetting]
        [global::System.Configuration.DefaultSettingValue("DarkOrange")]
        public global::System.Drawing.Color PendingOrderColor
        {
            get { return (global::System.Drawing.Color)this["PendingOrderColor"]; }
            set { this["PendingOrderColor"] = value; }
        }

        [global::System.Configuration.UserScopedSetting]
        [global::System.Configuration.DefaultSettingValue("Orange")]
        public global::System.Drawing.Color PendingOrderColorBlack
        {
            get { return (global::System.Drawing.Color)this["PendingOrderColorBlack"]; }
            set { this["PendingOrderColorBlack"] = value; }
        }

        /// <summary>
        /// PlayDealSound and DealSoundPath are separate settings, and this class does not tie the
        /// flag to a path.
        /// </summary>
        [global::System.Configuration.UserScopedSetting]
        [global::System.Configuration.DefaultSettingValue("False")]
        public bool PlayDealSound
        {
            get { return (bool)this["PlayDealSound"]; }
            set { this["PlayDealSound"] = value; }
        }

        [global::System.Configuration.UserScopedSetting]
        [global::System.Configuration.DefaultSettingValue("False")]
        public bool PlayIQMessagesSound
        {
            get { return (bool)this["PlayIQMessagesSound"]; }
            set { this["PlayIQMessagesSound"] = value; }
        }

        [global::System.Configuration.UserScopedSetting]
        [global::System.Configuration.DefaultSettingValue("False")]
        public bool PosResultBidAsk
        {
            get { return (bool)this["PosResultBidAsk"]; }
            set { this["PosResultBidAsk"] = value; }
        }

        [global::System.Configuration.UserScopedSetting]
        [global::System.Configuration.DefaultSettingValue("Green")]
        public global::System.Drawing.Color PositiveValueColor
        {
            get { return (global::System.Drawing.Color)this["PositiveValueColor"]; }
            set { this["PositiveValueColor"] = value; }
        }

        [global::System.Configuration.UserScopedSetting]
        [global::System.Configuration.DefaultSettingValue("LimeGreen")]
        public global::System.Drawing.Color PositiveValueColorBlack
        {
            get { return (global::System.Drawing.Color)this["PositiveValueColorBlack"]; }
            set { this["PositiveValueColorBlack"] = value; }
        }

        /// <summary>
        /// Default 10 as a plain int, so the limit holds whole numbers only and a value such as 2.5
        /// cannot be kept.
        /// </summary>
        [global::System.Configuration.UserScopedSetting]
        [global::System.Configuration.DefaultSettingValue("10")]
        public int PriceVariationLimitPers
        {
            get { return (int)this["PriceVariationLimitPers"]; }
            set { this["PriceVariationLimitPers"] = value; }
        }

        [global::System.Configuration.UserScopedSetting]
        [global::System.Configuration.DefaultSettingValue("0")]
        public int QuoteInactiveTimeMin
        {
            get { return (int)this["QuoteInactiveTimeMin"]; }
            set { this["QuoteInactiveTimeMin"] = value; }
        }

        [global::System.Configuration.UserScopedSetting]
        [global::System.Configuration.DefaultSettingValue("LightCoral")]
        public global::System.Drawing.Color RejectedOrderColor
        {
            get { return (global::System.Drawing.Color)this["RejectedOrderColor"]; }
            set { this["RejectedOrderColor"] = value; }
        }

        [global::System.Configuration.UserScopedSetting]
        [global::System.Configuration.DefaultSettingValue("IndianRed")]
        public global::System.Drawing.Color RejectedOrderColorBlack
        {
            get { return (global::System.Drawing.Color)this["RejectedOrderColorBlack"]; }
            set { this["RejectedOrderColorBlack"] = value; }
        }

        [global::System.Configuration.UserScopedSetting]
        [global::System.Configuration.DefaultSettingValue("")]
        public string RemovePluinsPath
        {
            get { return (string)this["RemovePluinsPath"]; }
            set { this["RemovePluinsPath"] = value; }
        }

        [global::System.Configuration.UserScopedSetting]
        [global::System.Configuration.DefaultSettingValue("False")]
        public bool ReplaceVolumeInsteadOfAdd
        {
            get { return (bool)this["ReplaceVolumeInsteadOfAdd"]; }
            set { this["ReplaceVolumeInsteadOfAdd"] = value; }
        }

        [global::System.Configuration.UserScopedSetting]
        [global::System.Configuration.DefaultSettingValue("")]
        public string RiskManagment
        {
            get { return (string)this["RiskManagment"]; }
            set { this["RiskManagment"] = value; }
        }

        /// <summary>
        /// SaveLogin and SavePswd default to True. They are separate from the Username and Password
        /// settings, and this class does not link them.
        /// </summary>
        [global::System.Configuration.UserScopedSetting]
        [global::System.Configuration.DefaultSettingValue("True")]
        public bool SaveLogin
        {
            get { return (bool)this["SaveLogin"]; }
            set { this["SaveLogin"] = value; }
        }

        [global::System.Configuration.UserScopedSetting]
        [global::System.Configuration.DefaultSettingValue("True")]
        public bool SavePswd
        {
            get { return (bool)this["SavePswd"]; }
            set { this["SavePswd"] = value; }
        }

        [global::System.Configuration.UserScopedSetting]
        [global::System.Configuration.DefaultSettingValue("True")]
        public bool SaveWorkspaceOnClose
        {
            get { return (bool)this["SaveWorkspaceOnClose"]; }
            set { this["SaveWorkspaceOnClose"] = value; }
        }

        [global::System.Configuration.UserScopedSetting]
        [global::System.Configuration.DefaultSettingValue("5")]
        public int ScrollStep
        {
            get { return (int)this["ScrollStep"]; }
            set { this["ScrollStep"] = value; }
        }

        [global::System.Configuration.UserScopedSetting]
        [global::System.Configuration.DefaultSettingValue("Red")]
        public global::System.Drawing.Color SellTradeColor
        {
            get { return (global::System.Drawing.Color)this["SellTradeColor"]; }
            set { this["SellTradeColor"] = value; }
        }

        [global::System.Configuration.UserScopedSetting]
        [global::System.Configuration.DefaultSettingValue("Tomato")]
        public global::System.Drawing.Color SellTradeColorBlack
        {
            get { return (global::System.Drawing.Color)this["SellTradeColorBlack"]; }
            set { this["SellTradeColorBlack"] = value; }
        }

        [global::System.Configuration.UserScopedSetting]
        [global::System.Configuration.DefaultSettingValue("5")]
        public int ServerCheckPeriodSec
        {
            get { return (int)this["ServerCheckPeriodSec"]; }
            set { this["ServerCheckPeriodSec"] = value; }
        }

        [global::System.Configuration.UserScopedSetting]
        [global::System.Configuration.DefaultSettingValue("True")]
        public bool ShowCanceledOrders
        {
            get { return (bool)this["ShowCanceledOrders"]; }
            set { this["ShowCanceledOrders"] = value; }
        }

        [global::System.Configuration.UserScopedSetting]
        [global::System.Configuration.DefaultSettingValue("True")]
        public bool ShowFilledOrders
        {
            get { return (bool)this["ShowFilledOrders"]; }
            set { this["ShowFilledOrders"] = value; }
        }

        [global::System.Configuration.UserScopedSetting]
        [global::System.Configuration.DefaultSettingValue("False")]
        public bool ShowLogConsole
        {
            get { return (bool)this["ShowLogConsole"]; }
            set { this["ShowLogConsole"] = value; }
        }

        [global::System.Configuration.UserScopedSetting]
        [global::System.Configuration.DefaultSettingValue("False")]
        public bool ShowTradesByPrices
        {
            get { return (bool)this["ShowTradesByPrices"]; }
            set { this["ShowTradesByPrices"] = value; }
        }

        [global::System.Configuration.UserScopedSetting]
        [global::System.Configuration.DefaultSettingValue("LightGray")]
        public global::System.Drawing.Color SpredColor
        {
            get { return (global::System.Drawing.Color)this["SpredColor"]; }
            set { this["SpredColor"] = value; }
        }

        /// <summary>
        /// Style, Symbol and TrPanelType are free text; no list of allowed values is kept here.
        /// </summary>
        [global::System.Configuration.UserScopedSetting]
        [global::System.Configuration.DefaultSettingValue("")]
        public string Style
        {
            get { return (string)this["Style"]; }
            set { this["Style"] = value; }
        }

        [global::System.Configuration.UserScopedSetting]
        [global::System.Configuration.DefaultSettingValue("")]
        public string Symbol
        {
            get { return (string)this["Symbol"]; }
            set { this["Symbol"] = value; }
        }

        [global::System.Configuration.UserScopedSetting]
        [global::System.Configuration.DefaultSettingValue("8")]
        public int TableFont
        {
            get { return (int)this["TableFont"]; }
            set { this["TableFont"] = value; }
        }

        [global::System.Configuration.UserScopedSetting]
        [global::System.Configuration.DefaultSettingValue("False")]
        public bool TrPanelAutoHide
        {
            get { return (bool)this["TrPanelAutoHide"]; }
            set { this["TrPanelAutoHide"] = value; }
        }

        /// <summary>
        /// "0, 0" is parsed by the Point converter into Point(0, 0). Point is a struct, so the
        /// getter returns a copy: changing X on it leaves the setting as it was, and a new Point
        /// must be assigned through the setter.
        /// </summary>
        [global::System.Configuration.UserScopedSetting]
        [global::System.Configuration.DefaultSettingValue("0, 0")]
        public global::System.Drawing.Point TrPanelLocation
        {
            get { return (global::System.Drawing.Point)this["TrPanelLocation"]; }
            set { this["TrPanelLocation"] = value; }
        }

        [global::System.Configuration.UserScopedSetting]
        [global::System.Configuration.DefaultSettingValue("False")]
        public bool TrPanelTopMost
        {
            get { return (bool)this["TrPanelTopMost"]; }
            set { this["TrPanelTopMost"] = value; }
        }

        [global::System.Configuration.UserScopedSetting]
        [global::System.Configuration.DefaultSettingValue("")]
        public string TrPanelType
        {
            get { return (string)this["TrPanelType"]; }
            set { this["TrPanelType"] = value; }
        }

        /// <summary>
        /// Default 100000, well within int range; as with the other ints, no bound is enforced
        /// here.
        /// </summary>
        [global::System.Configuration.UserScopedSetting]
        [global::System.Configuration.DefaultSettingValue("100000")]
        public int TradeCircularBufferCapacity
        {
            get { return (int)this["TradeCircularBufferCapacity"]; }
            set { this["TradeCircularBufferCapacity"] = value; }
        }

        [global::System.Configuration.UserScopedSetting]
        [global::System.Configuration.DefaultSettingValue("False")]
        public bool TradingPanelPosition
        {
            get { return (bool)this["TradingPanelPosition"]; }
            set { this["TradingPanelPosition"] = value; }
        }

        [global::System.Configuration.UserScopedSetting]
        [global::System.Configuration.DefaultSettingValue("0")]
        public int TradingPanelSetLotType
        {
            get { return (int)this["TradingPanelSetLotType"]; }
            set { this["TradingPanelSetLotType"] = value; }
        }

        [global::System.Configuration.UserScopedSetting]
        [global::System.Configuration.DefaultSettingValue("Green")]
        public global::System.Drawing.Color UpPriceColor
        {
            get { return (global::System.Drawing.Color)this["UpPriceColor"]; }
            set { this["UpPriceColor"] = value; }
        }

        [global::System.Configuration.UserScopedSetting]
        [global::System.Configuration.DefaultSettingValue("LimeGreen")]
        public global::System.Drawing.Color UpPriceColorBlack
        {
            get { return (global::System.Drawing.Color)this["UpPriceColorBlack"]; }
            set { this["UpPriceColorBlack"] = value; }
        }

        /// <summary>
        /// The two UseDebug… flags default to false, and like every bool here they read their
        /// default until a value is set.
        /// </summary>
        [global::System.Configuration.UserScopedSetting]
        [global::System.Configuration.DefaultSettingValue("False")]
        public bool UseDebugPluginPath
        {
            get { return (bool)this["UseDebugPluginPath"]; }
            set { this["UseDebugPluginPath"] = value; }
        }

        [global::System.Configuration.UserScopedSetting]
        [global::System.Configuration.DefaultSettingValue("False")]
        public bool UseDebugUpdateUrl
        {
            get { return (bool)this["UseDebugUpdateUrl"]; }
            set { this["UseDebugUpdateUrl"] = value; }
        }

        [global::System.Configuration.UserScopedSetting]
        [global::System.Configuration.DefaultSettingValue("False")]
        public bool UseDefaultPortfolio
        {
            get { return (bool)this["UseDefaultPortfolio"]; }
            set { this["UseDefaultPortfolio"] = value; }
        }

        [global::System.Configuration.UserScopedSetting]
        [global::System.Configuration.DefaultSettingValue("True")]
        public bool UseHotKeys
        {
            get { return (bool)this["UseHotKeys"]; }
            set { this["UseHotKeys"] = value; }
        }

        [global::System.Configuration.UserScopedSetting]
        [global::System.Configuration.DefaultSettingValue("False")]
        public bool UseLocalSymbolCache
        {
            get { return (bool)this["UseLocalSymbolCache"]; }
            set { this["UseLocalSymbolCache"] = value; }
        }

        [global::System.Configuration.UserScopedSetting]
        [global::System.Configuration.DefaultSettingValue("False")]
        public bool UseOpenBarTime
        {
            get { return (bool)this["UseOpenBarTime"]; }
            set { this["UseOpenBarTime"] = value; }
        }

        [global::System.Configuration.UserScopedSetting]
        [global::System.Configuration.DefaultSettingValue("")]
        public string Username
        {
            get { return (string)this["Username"]; }
            set { this["Username"] = value; }
        }

        [global::System.Configuration.UserScopedSetting]
        [global::System.Configuration.DefaultSettingValue("True")]
        public bool VolumeInLots
        {
            get { return (bool)this["VolumeInLots"]; }
            set { this["VolumeInLots"] = value; }
        }

        /// <summary>
        /// "Normal" is parsed by the enum converter into FormWindowState.Normal; the text must
        /// match a member name of the enum.
        /// </summary>
        [global::System.Configuration.UserScopedSetting]
        [global::System.Configuration.DefaultSettingValue("Normal")]
        public global::System.Windows.Forms.FormWindowState WindowState
        {
            get { return (global::System.Windows.Forms.FormWindowState)this["WindowState"]; }
            set { this["WindowState"] = value; }
        }

        /// <summary>
        /// There is no DefaultSettingValue, so with nothing saved the indexer holds null and the
        /// cast passes it through; readers must allow for a null collection. Because
        /// StringCollection is a reference type, the getter hands out the held collection itself,
        /// so Add or Remove on it changes the setting's value in memory.
        /// </summary>
        [global::System.Configuration.UserScopedSetting]
        public global::System.Collections.Specialized.StringCollection Workspaces
        {
            get { return (global::System.Collections.Specialized.StringCollection)this["Workspaces"]; }
            set { this["Workspaces"] = value; }
        }
    }
}
