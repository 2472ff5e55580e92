using System.Collections.Generic;
using System.ComponentModel;
using Selnevel.elroVo.Binder.Common;
using Selnevel.elroVo.Editor.Binder.Editor.BindingSource;
using Selnevel.elroVo.Editor.Binder.Editor.BindingSource.Items;

namespace Selnevel.elroVo.Editor.Binder.Editor.Dialog.PrintSettings
{
    /// <summary>
    /// This class manages the binder print decoration options like cover, inserted sheet and tab paper settings.
    /// </summary>
    public class CDtDecorationData : INotifyPropertyChanged
    {
        private const string LOG_CLASS_NAME = "CDtDecorationData";

        /// <summary>
        /// Both tables stay null until their Get method is first called.
        /// </summary>
        private IDictionary<DtAlternativeKind, CDtItemsControlData> m_alternativeItemTable = null;
        private IDictionary<DtAttribute, CDtToggleButtonControlData> m_attributeToggleItemTable = null;

        /// <summary>
        /// Property changed handler
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// The public constructor of <see cref="CDtDecorationData"/>
        /// </summary>
        public CDtDecorationData()
        {
            // Each property gets its own instance tied to its binding source key, so none is null
            // after construction unless a caller later assigns null. The two tables store whatever
            // the properties hold when they are first built, so a null assigned before then ends
            // up in a table.
            FrontCoverSource = new CDtPrintSettingsBasicItemsControlData(DtBindingSourceKey.DecorationDialog_FrontCoverSource);
            InsertedSheetSource = new CDtPrintSettingsBasicItemsControlData(DtBindingSourceKey.DecorationDialog_InsertedSheetSource);
            BackCoverSource = new CDtPrintSettingsBasicItemsControlData(DtBindingSourceKey.DecorationDialog_BackCoverSource);
            TabPaperSource = new CDtPrintSettingsBasicItemsControlData(DtBindingSourceKey.DecorationDialog_TabPaperSource);
            TabPaperFormat = new CDtSelectableControlData<CDtTabFormatItemData>(DtBindingSourceKey.DecorationDialog_TabPaperFormat);
            TabPaperOrder = new CDtPrintSettingsBasicItemsControlData(DtBindingSourceKey.DecorationDialog_TabPaperOrder);
            TabPaperType = new CDtPrintSettingsBasicItemsControlData(DtBindingSourceKey.DecorationDialog_TabPaperType);
            IsPrintChapterName = new CDtToggleButtonControlData(DtBindingSourceKey.DecorationDialog_IsPrintChapterName);
            TabPrintAlignment = new CDtPrintSettingsBasicItemsControlData(DtBindingSourceKey.DecorationDialog_TabPrintAlignment);
            FontName = new CDtSelectableControlData<CDtFontNameItemData>(DtBindingSourceKey.DecorationDialog_FontName);
            FontSize = new CDtPrintSettingsBasicItemsControlData(DtBindingSourceKey.DecorationDialog_FontSize);
            FontColor = new CDtSelectableControlData<CDtColorItemData>(DtBindingSourceKey.DecorationDialog_FontColor);
            PaperOrder = new CDtSelectableControlData<DtPaperOrderSelection>(DtBindingSourceKey.DecorationDialog_PaperOrder);
            //Cover setting
            IsFrontCoverPrint = new CDtToggleButtonControlData(DtBindingSourceKey.DecorationDialog_IsFrontCoverPrint);
            IsBackCoverPrint = new CDtToggleButtonControlData(DtBindingSourceKey.DecorationDialog_IsBackCoverPrint);
            IsInsertedSheetPrint = new CDtToggleButtonControlData(DtBindingSourceKey.DecorationDialog_IsInsertedSheetPrint);
        }

        #region Implementation of INotifyPropertyChanged

        /// <summary>
        /// The OnPropertyChanged event handler, it will be called as long as the property is notified changed.
        /// </summary>
        /// <param name="i_information">[in] The message information queue</param>
        protected void OnPropertyChanged(string i_information)
        {
            // With no subscribers nothing is raised, and the call returns quietly.
            if (null != PropertyChanged)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(i_information));
            }
        }
        #endregion //Implementation of INotifyPropertyChanged


        #region Functions

        /// <summary>
        /// Converts the current data to a readable string.
        /// </summary>
        /// <returns>The readable data.</returns>
        public override string ToString()
        {
            // Formatting uses the current culture. Each value is written through its own ToString,
            // and a property that has been set to null comes out as empty text rather than
            // throwing.
            return string.Format(System.Globalization.CultureInfo.CurrentCulture,
                                    "FrontCoverSource:{0}, InsertedSheetSource:{1}, BackCoverSource:{2}, TabPaperSource:{3}, " +
                                    "TabPaperFormat:{4}, TabPaperOrder:{5}, TabPaperType:{6}, IsPrintChapterName:{7}, TabPrintAlignment:{8}, " +
                                    "FontName:{9}, FontSize:{10}, FontColor:{11}, PaperOrder:{12}, " +
                                    "IsFrontCoverPrint:{13}, IsBackCoverPrint:{14}, IsInsertedSheetPrint:{15}",
                                    FrontCoverSource, InsertedSheetSource, BackCoverSource, TabPaperSource,
                                    TabPaperFormat, TabPaperOrder, TabPaperType, IsPrintChapterName, TabPrintAlignment,
                                    FontName, FontSize, FontColor, PaperOrder,
                                    IsFrontCoverPrint, IsBackCoverPrint, IsInsertedSheetPrint);
        }

        /// <summary>
        /// Table for decoration alternative items
        /// </summary>
        /// <returns>Dictionary key=alternative kind,value=item button data for decoration</returns>
        internal IDictionary<DtAlternativeKind, CDtItemsControlData> GetAlternativeItemTable()
        {
            try
            {
                CDtDefines.Logger.LogFunctionStart("CDtDecorationData.GetAlternativeItemTable");
                // Built once, on the first call, and then cached. The table keeps the property
                // instances as they were at that moment, so assigning a new object to one of these
                // properties afterwards leaves the table pointing at the old one.
                if (null == m_alternativeItemTable)
                {
                    // The field is set before the entries are added. If an Add throws, the field
                    // already holds the partly filled dictionary, and later calls return it as it
                    // is without filling it again.
                    m_alternativeItemTable = new Dictionary<DtAlternativeKind, CDtItemsControlData>();
                    // Add throws on a duplicate key, so each alternative kind may appear only
                    // once. PaperOrder and IsPrintChapterName have no kind here and cannot be
                    // reached through this table.
                    m_alternativeItemTable.Add(DtAlternativeKind.FrontCoverSource, FrontCoverSource);
                    m_alternativeItemTable.Add(DtAlternativeKind.InsertedSheetSource, InsertedSheetSource);
                    m_alternativeItemTable.Add(DtAlternativeKind.BackCoverSource, BackCoverSource);
                    m_alternativeItemTable.Add(DtAlternativeKind.TabPaperSource, TabPaperSource);
                    m_alternativeItemTable.Add(DtAlternativeKind.TabPaperFormat, TabPaperFormat);
                    m_alternativeItemTable.Add(DtAlternativeKind.TabPaperOrder, TabPaperOrder);
                    m_alternativeItemTable.Add(DtAlternativeKind.TabPaperType, TabPaperType);
                    m_alternativeItemTable.Add(DtAlternativeKind.IndexTabPrintAlignment, TabPrintAlignment);
                    m_alternativeItemTable.Add(DtAlternativeKind.Font, FontName);
                    m_alternativeItemTable.Add(DtAlternativeKind.FontSize, FontSize);
                    m_alternativeItemTable.Add(DtAlternativeKind.FontColor, FontColor);
                }
            }
            finally
            {
                // This runs in finally, so the end entry is written even when building the table
                // throws.
                CDtDefines.Logger.LogFunctionEnd("CDtDecorationData.GetAlternativeItemTable", @"Return = {0}", "m_alternativeItemTable");
            }
            return m_alternativeItemTable;
        }

        /// <summary>
        /// Table for decoration attribute toggle items
        /// </summary>
        /// <returns>Dictionary key=attribute,value=item button data for decoration</returns>
        internal IDictionary<DtAttribute, CDtToggleButtonControlData> GetAttributeToggleItemTable()
        {
            try
            {
                CDtDefines.Logger.LogFunctionStart("CDtDecorationData.GetAttributeToggleItemTable");
                // Same caching rule as the alternative table: built on the first call, holding the
                // toggle instances current at that time.
                if (null == m_attributeToggleItemTable)
                {
                    m_attributeToggleItemTable = new Dictionary<DtAttribute, CDtToggleButtonControlData>();
                    // Only the three cover and inserted sheet toggles are keyed by attribute.
                    // IsPrintChapterName is a toggle too, but it is not part of this table.
                    m_attributeToggleItemTable.Add(DtAttribute.FrontCover, IsFrontCoverPrint);
                    m_attributeToggleItemTable.Add(DtAttribute.BackCover, IsBackCoverPrint);
                    m_attributeToggleItemTable.Add(DtAttribute.InsertedSheet, IsInsertedSheetPrint);
                }
            }
            finally
            {
                // This runs in finally for the same reason as in the alternative table, so the end
                // entry is logged even on a failure.
                CDtDefines.Logger.LogFunctionEnd("CDtDecorationData.GetAttributeToggleItemTable", @"Return = {0}", "m_attributeToggleItemTable");
            }
            return m_attributeToggleItemTable;
        }
        #endregion //Functions

        #region Data Defines
        /// <summary>
        /// Gets or sets the bindable datasource and the current selected item of front cover paper source
        /// </summary>
        public CDtPrintSettingsBasicItemsControlData FrontCoverSource { get; set; }

        /// <summary>
        /// Gets or sets the bindable datasource and the current selected item of inserted sheet paper source
        /// </summary>
        public CDtPrintSettingsBasicItemsControlData InsertedSheetSource { get; set; }

        /// <summary>
        /// Gets or sets the bindable datasource and the current selected item of back cover paper source
        /// </summary>
        public CDtPrintSettingsBasicItemsControlData BackCoverSource { get; set; }

        /// <summary>
        /// Gets or sets the bindable datasource and the current selected item of tab paper source
        /// </summary>
        public CDtPrintSettingsBasicItemsControlData TabPaperSource { get; set; }

        /// <summary>
        /// Gets or sets the bindable datasource and the current selected item of tab paper format
        /// </summary>
        public CDtSelectableControlData<CDtTabFormatItemData> TabPaperFormat { get; set; }

        /// <summary>
        /// Gets or sets the bindable datasource and the current selected item of tab paper order
        /// </summary>
        public CDtPrintSettingsBasicItemsControlData TabPaperOrder { get; set; }

        /// <summary>
        /// Gets or sets the bindable datasource and the current selected item of tab paper type
        /// </summary>
        public CDtPrintSettingsBasicItemsControlData TabPaperType { get; set; }

        /// <summary>
        /// Gets or sets the bindable datasource and the current value of is print chapter name
        /// </summary>
        public CDtToggleButtonControlData IsPrintChapterName { get; set; }

        /// <summary>
        /// Gets or sets the bindable datasource and the current selected item of tab print alignment
        /// </summary>
        public CDtPrintSettingsBasicItemsControlData TabPrintAlignment { get; set; }

        /// <summary>
        /// Gets or sets the bindable datasource and the current selected item of font name
        /// </summary>
        public CDtSelectableControlData<CDtFontNameItemData> FontName { get; set; }

        /// <summary>
        /// Gets or sets the bindable datasource and the current selected item of font size
        /// </summary>
        public CDtPrintSettingsBasicItemsControlData FontSize { get; set; }

        /// <summary>
        /// Gets or sets the bindable datasource and the current selected item of font color
        /// </summary>
        public CDtSelectableControlData<CDtColorItemData> FontColor { get; set; }

        /// <summary>
        /// Gets or sets the bindable datasource and the current selected item of paper order
        /// </summary>
        public CDtSelectableControlData<DtPaperOrderSelection> PaperOrder { get; set; }

        //Cover setting
        /// <summary>
        /// Gets or sets the bindable datasource and the current value of is front cover
        /// </summary>
        public CDtToggleButtonControlData IsFrontCoverPrint { get; set; }

        /// <summary>
        /// Gets or sets the bindable datasource and the current value of is back cover
        /// </summary>
        public CDtToggleButtonControlData IsBackCoverPrint { get; set; }

        /// <summary>
        /// Gets or sets the bindable datasource and the current value of is inserted sheet
        /// </summary>
        public CDtToggleButtonControlData IsInsertedSheetPrint { get; set; }
        #endregion
    }
}
