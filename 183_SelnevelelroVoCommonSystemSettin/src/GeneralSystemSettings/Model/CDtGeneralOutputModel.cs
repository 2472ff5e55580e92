using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using Selnevel.elroVo.Common.PaperUtility;
using Selnevel.elroVo.Common.SystemSettings.Common;
using Selnevel.elroVo.Common.SystemSettings.GeneralSystemSettings.Common;

namespace Selnevel.elroVo.Common.SystemSettings.GeneralSystemSettings.Model
{
    /// <summary>
    /// Class modelling General Output Settings.
    /// </summary>
    public class CDtGeneralOutputModel : ViewModelBase
    {
        /// <summary>
        /// Constructor
        /// </summary>
        public CDtGeneralOutputModel()
        {
            // Refresh runs before initializeGeneralOutputModel reads the manager's properties.
            CDtOutputSystemSettingsManager.Refresh(false);
            // Initialization ends by clearing NeedSave, so a new model starts clean even though
            // its setters notified.
            initializeGeneralOutputModel();
        }

        /// <summary>
        /// Property name for the AlwaysShowPrintDialog
        /// </summary>
        public const string GENERAL_OUTPUT_ALWAYS_SHOW_PRINTDIALOG = "AlwaysShowPrintDialog";

        /// <summary>
        /// Property name for the FaxNumberConfirmEnabled
        /// </summary>
        public const string GENERAL_OUTPUT_FAX_NUMBER_CONFIRM_ENABLED = "FaxNumberConfirmEnabled";
        /// <summary>
        /// Property name for the CustomPaperSetting
        /// </summary>
        public const string GENERAL_OUTPUT_CUSTOM_PAPER_SETTING = "CustomPaperSetting";
        /// <summary>
        /// Property name for the IsSelected
        /// </summary>
        public const string GENERAL_OUTPUT_OUTPUT_IS_SELECTED = "IsSelected";
        /// <summary>
        /// Property name for the PrintingAsImage
        /// </summary>
        public const string GENERAL_OUTPUT_PRINTING_AS_IMAGE = "PrintingAsImage";
        /// <summary>
        /// Property name for the ResolutionOfPrintingAsImage
        /// </summary>
        public const string GENERAL_OUTPUT_RESOLUTION_OF_PRINTING_AS_IMAGE = "ResolutionOfPrintingAsImage";

        private bool _needSave;
        /// <summary>
        /// Property indicating if any changes have been done to the settings
        /// </summary>
        public bool NeedSave
        {
            get
            {
                // Reading this property has a side effect. It compares the paper lists and stores
                // the result, so once a difference is seen the field stays true until it is set to
                // false explicitly.
                this._needSave = this.isNeedSave();
                return this._needSave;
            }
            set { this._needSave = value; }
        }

        /// <summary>
        /// Always show print dialog setting
        /// </summary>
        private bool _alwaysShowPrintDialog;
        /// <summary>
        /// Property indicating the AlwaysShowPrintDialog setting
        /// </summary>
        public bool AlwaysShowPrintDialog
        {
            get
            {
                return this._alwaysShowPrintDialog;
            }
            set
            {
                if (!this._alwaysShowPrintDialog.Equals(value))
                {
                    this._alwaysShowPrintDialog = value;
                    this.NotifyPropertyChanged(GENERAL_OUTPUT_ALWAYS_SHOW_PRINTDIALOG);
                }
            }
        }

        /// <summary>
        /// Flag indicating whether fax number confirm is enabled
        /// </summary>
        private bool _faxNumberConfirmEnabled = true;
        /// <summary>
        /// Property indicating the FaxNumberConfirmEnabled setting
        /// </summary>
        public bool FaxNumberConfirmEnabled
        {
            get
            {
                return this._faxNumberConfirmEnabled;
            }
            set
            {
                if (!this._faxNumberConfirmEnabled.Equals(value))
                {
                    this._faxNumberConfirmEnabled = value;
                    this.NotifyPropertyChanged(GENERAL_OUTPUT_FAX_NUMBER_CONFIRM_ENABLED);
                }
            }
        }

        /// <summary>
        /// Custom paper setting
        /// </summary>
        private DtCustomPaperMode _customPaperSetting;
        /// <summary>
        /// Property indicating the CustomPaperSetting setting
        /// </summary>
        [CLSCompliant(false)]
        public DtCustomPaperMode CustomPaperSetting
        {
            get
            {
                return this._customPaperSetting;
            }
            set
            {
                if (!this._customPaperSetting.Equals(value))
                {
                    this._customPaperSetting = value;
                    this.NotifyPropertyChanged(GENERAL_OUTPUT_CUSTOM_PAPER_SETTING);
                }
            }
        }

        /// <summary>
        /// The paper items for output
        /// </summary>
        private ObservableCollection<CDtMatchingPaper> _outputPaperItems;
        /// <summary>
        /// Property indicating the OutputPaperIDs setting
        /// </summary>
        [CLSCompliant(false)]
        public ObservableCollection<CDtMatchingPaper> OutputPaperItems
        {
            // There is no setter. The instance is created once by SetOutputPaperItems and its
            // contents are replaced in place. Edits to the collection do not call
            // NotifyPropertyChanged; isNeedSave detects them instead.
            get
            {
                return this._outputPaperItems;
            }
        }

        private bool _printingAsImage;
        /// <summary>
        /// Property indicating the PrintingAsImage setting
        /// </summary>
        public bool PrintingAsImage
        {
            get
            {
                return this._printingAsImage;
            }
            set
            {
                if (!this._printingAsImage.Equals(value))
                {
                    this._printingAsImage = value;
                    this.NotifyPropertyChanged(GENERAL_OUTPUT_PRINTING_AS_IMAGE);
                }
            }
        }

        private int _resolutionOfPrintingAsImage;
        /// <summary>
        /// Property indicating the ResolutionOfPrintingAsImage setting
        /// </summary>
        public int ResolutionOfPrintingAsImage
        {
            get
            {
                return this._resolutionOfPrintingAsImage;
            }
            set
            {
                if (!this._resolutionOfPrintingAsImage.Equals(value))
                {
                    this._resolutionOfPrintingAsImage = value;
                    this.NotifyPropertyChanged(GENERAL_OUTPUT_RESOLUTION_OF_PRINTING_AS_IMAGE);
                }
            }
        }

        /// <summary>
        /// Implementation of ToString method
        /// </summary>
        /// <returns>The string representation of this class</returns>
        public override string ToString()
        {
            // This reads NeedSave, so it runs the paper comparison and may latch the flag.
            // OutputPaperItems is formatted with the collection's own ToString.
            return string.Format(System.Globalization.CultureInfo.CurrentCulture,
                "Base: {0}, NeedSave: {1}, AlwaysShowPrintDialog: {2}, CustomPaperSetting: {3}, OutputPaperItems: {4}, PrintingAsImage: {5}, ResolutionOfPrintingAsImage: {6}, FaxNumberConfirmEnabled: {7}",
                base.ToString(),
                this.NeedSave,
                this.AlwaysShowPrintDialog,
                this.CustomPaperSetting,
                this.OutputPaperItems,
                this.PrintingAsImage,
                this.ResolutionOfPrintingAsImage,
                this.FaxNumberConfirmEnabled);
        }

        /// <summary>
        /// Method to update all properties (firing a PropertyChanged event)
        /// </summary>
        public void Update()
        {

            // Reading NeedSave runs isNeedSave here, so a paper-list difference also counts as a
            // pending change and survives the reset below.
            bool needSave = this.NeedSave;
            // OutputPaperItems is not raised here. The collection reports its own changes.
            this.NotifyPropertyChanged(GENERAL_OUTPUT_ALWAYS_SHOW_PRINTDIALOG);
            this.NotifyPropertyChanged(GENERAL_OUTPUT_FAX_NUMBER_CONFIRM_ENABLED);
            this.NotifyPropertyChanged(GENERAL_OUTPUT_CUSTOM_PAPER_SETTING);
            this.NotifyPropertyChanged(GENERAL_OUTPUT_PRINTING_AS_IMAGE);
            this.NotifyPropertyChanged(GENERAL_OUTPUT_RESOLUTION_OF_PRINTING_AS_IMAGE);
            //Required because the base class raising the INotifyPropertyChanged event of the properties
            //will cause this.NeedSave to be true
            //However, the ViewModel is being updated to the Output Model, so NeedSave should be false in this case.
            if (!needSave)
            {
                this.NeedSave = false;
            }
        }

        /// <summary>
        /// Method to set the paper items
        /// </summary>
        /// <param name="i_setItemList">the items to be added</param>
        [CLSCompliant(false)]
        public void SetOutputPaperItems(IList<CDtMatchingPaper> i_setItemList)
        {
            // The same instance is kept across calls, so views bound to it see Clear and Add
            // events rather than a new object.
            if (this._outputPaperItems == null)
            {
                this._outputPaperItems = new ObservableCollection<CDtMatchingPaper>();
            }
            // A null or empty list leaves the collection empty. Each Add raises its own
            // CollectionChanged event.
            this._outputPaperItems.Clear();
            if (i_setItemList != null)
            {
                foreach (CDtMatchingPaper paper in i_setItemList)
                {
                    this._outputPaperItems.Add(paper);
                }
            }
        }

        /// <summary>
        /// Method to notify property changes to observers and set the NeedSave flag
        /// </summary>
        /// <param name="i_propertyName">Name of the changed property</param>
        protected void NotifyPropertyChanged(string i_propertyName)
        {
            // The flag is set before the event is raised. This method hides the base method, so
            // notifications raised through ViewModelBase do not set the flag.
            this.NeedSave = true;
            base.NotifyPropertyChanged(i_propertyName);
        }

        /// <summary>
        /// Private Method to check if the StoredSettings and viewmodel values are equal
        /// </summary>
        /// <returns></returns>
        private bool isNeedSave()
        {
            // If a change is already flagged, the list comparison is skipped.
            bool needSave = this._needSave;
            if (!needSave)
            {
                // The check ignores order. It fails if the item counts differ or a stored item has
                // no equal item in the model. For example, stored [A,B] against model [B,A] is no
                // change, while stored [A,B] against model [A] or [B,A,C] is a change.
                IList<CDtMatchingPaper> currentPaperIdsList = CDtOutputPaperMatchingManager.GetPaperItems();
                if (currentPaperIdsList.Count != this.OutputPaperItems.Count)
                {
                    needSave = true;
                }
                foreach(CDtMatchingPaper CurrentPaper in currentPaperIdsList)
                {
                    bool hasChanged = true;
                    foreach (CDtMatchingPaper ModelPaper in this.OutputPaperItems)
                    {
                        // A match uses CDtMatchingPaper's Equals.
                        if (ModelPaper.Equals(CurrentPaper))
                        {
                            hasChanged = false;
                            break;
                        }
                    }
                    if (hasChanged)
                    {
                        needSave = true;
                        // The first stored item without a match decides the result.
                        break;
                    }
                }
            }

            return needSave;
        }

        /// <summary>
        /// Private Method to initialize the view model
        /// </summary>
        private void initializeGeneralOutputModel()
        {
            // Each setter below notifies and sets NeedSave to true.
            this.AlwaysShowPrintDialog = CDtOutputSystemSettingsManager.AlwaysShowPrintDialog;
            this.FaxNumberConfirmEnabled = CDtOutputSystemSettingsManager.FaxNumberConfirmEnabled;
            this.CustomPaperSetting = CDtOutputSystemSettingsManager.CustomPaperSetting;
            this.SetOutputPaperItems(CDtOutputPaperMatchingManager.GetPaperItems());
            this.PrintingAsImage = CDtOutputSystemSettingsManager.PrintingAsImage;
            this.ResolutionOfPrintingAsImage = CDtOutputSystemSettingsManager.ResolutionOfPrintingAsImage;
            // This must stay last so the assignments above do not leave the model flagged.
            this.NeedSave = false;

        }
    }
}
