/*
 * Holds the fax cooperation settings edited on a settings panel, loaded from the static
 * CDtFaxCooperationSystemSettingManager when the model is constructed. Each property setter raises
 * a change notification only when the new value differs from the stored one. That notification
 * goes through this class's NotifyPropertyChanged, which marks the model as needing a save.
 * Loading therefore clears NeedSave at its end, so a freshly loaded model starts clean. Update
 * re-raises notifications for all seven settings so bound views redraw, while a model that was
 * clean stays clean.
 */
using System.Globalization;
using System.Windows.Controls;
using Selnevel.iW.Common.Library.Log;
using Selnevel.elroVo.Browser.Common;
using Selnevel.elroVo.Common.SystemSettings.Common;
using Selnevel.elroVo.Common.SystemSettings.Plugin;
using Selnevel.elroVo.Library.UI;

namespace Selnevel.elroVo.Common.FaxCooperationSystemSettingsPlugin
{
    /// <summary>
    /// Model Class of FaxCooperation。
    /// </summary>
    public class CDtFaxCooperationModel : ViewModelBase
    {
        #region fields
        /// <summary>
        /// FaxSendKey.
        /// </summary>
        public const string FAX_SEND_KEY_ID = "FaxCooperationPaperID";

        /// <summary>
        /// SplitCharacter.
        /// </summary>
        public const string SPLIT_CHARACTER_ID = "SplitCharacterID";

        /// <summary>
        /// AreaCode.
        /// </summary>
        public const string AREA_CODE_ID = "AreaCodeID";

        /// <summary>
        /// targetAddressBook.
        /// </summary>
        public const string TARGET_ADDRESS_BOOK_ID = "TargetAddressBookID";

        /// <summary>
        /// SelectedDocumentNamePosition.
        /// </summary>
        public const string SELECTED_DOCUMENT_NAME_POSITION_ID = "SelectedDocumentNamePositionID";

        /// <summary>
        /// DocumentNameMatching.
        /// </summary>
        public const string DOCUMENT_NAME_MATCHING_ID = "DocumentNameMatchingID";

        /// <summary>
        /// FaxSettings.
        /// </summary>
        public const string FAX_SETTINGS_ID = "FaxSettingsID";

        /// <summary>
        /// Need Save flag.
        /// </summary>
        private bool _needSave = false;

        /// <summary>
        /// Fax send key.
        /// </summary>
        private string _faxSendKey = string.Empty;

        /// <summary>
        /// Split character.
        /// </summary>
        private string _splitCharacter = string.Empty;

        /// <summary>
        /// Area code.
        /// </summary>
        private string _areaCode = string.Empty;

        /// <summary>
        /// Target address book.
        /// </summary>
        private int _targetAddressBook = 0;

        /// <summary>
        /// Selected document name position.
        /// </summary>
        private string _selectedDocumentNamePosition = string.Empty;

        /// <summary>
        /// Document name matching flag.
        /// </summary>
        private bool _documentNameMatching = false;

        /// <summary>
        /// Fax settings flag.
        /// </summary>
        private bool _faxSettings = false;
        #endregion

        #region constructors
        /// <summary>
        /// Constructor.
        /// </summary>
        public CDtFaxCooperationModel()
        {
            // The manager is refreshed before the initializer copies its values into this model;
            // swapping these two calls would load the values as they stood before the refresh.
            CDtFaxCooperationSystemSettingManager.Refresh(false);
            this.initializeCDtFaxCooperationModel();
        }
        #endregion

        #region Properties
        /// <summary>
        /// Gets the need to save or not.
        /// </summary>
        public bool NeedSave
        {
            get { return _needSave; }
            set
            {
                // Setting this flag raises no notification of its own; the property setters set it
                // to true indirectly, while loading, Update and outside callers clear it.
                _needSave = value;
            }
        }

        public string FaxSendKey
        {
            get
            {
                return this._faxSendKey;
            }

            set
            {
                // Comparing with the stored value means that assigning the same key again raises
                // no notification and leaves NeedSave untouched; for example, setting "A" when "A"
                // is already stored does nothing.
                if (!this._faxSendKey.Equals(value))
                {
                    this._faxSendKey = value;
                    this.NotifyPropertyChanged(FAX_SEND_KEY_ID);
                }
            }
        }

        public string SplitCharacter
        {
            get
            {
                return this._splitCharacter;
            }

            set
            {
                if (!this._splitCharacter.Equals(value))
                {
                    this._splitCharacter = value;
                    this.NotifyPropertyChanged(SPLIT_CHARACTER_ID);
                }
            }
        }

        public string AreaCode
        {
            get
            {
                return this._areaCode;
            }

            set
            {
                if (!this._areaCode.Equals(value))
                {
                    this._areaCode = value;
                    this.NotifyPropertyChanged(AREA_CODE_ID);
                }
            }
        }

        public int TargetAddressBook
        {
            get
            {
                return this._targetAddressBook;
            }

            set
            {
                // Int32.Equals compares by value, so only a different number, such as going from 0
                // to 3, notifies and marks the model as needing a save.
                if (!this._targetAddressBook.Equals(value))
                {
                    this._targetAddressBook = value;
                    this.NotifyPropertyChanged(TARGET_ADDRESS_BOOK_ID);
                }
            }
        }

        public string SelectedDocumentNamePosition
        {
            get
            {
                // The position is kept as text; the initializer converts the manager's integer
                // with the invariant culture, so a position of 2 is held here as "2".
                return this._selectedDocumentNamePosition;
            }

            set
            {
                if (!this._selectedDocumentNamePosition.Equals(value))
                {
                    this._selectedDocumentNamePosition = value;
                    this.NotifyPropertyChanged(SELECTED_DOCUMENT_NAME_POSITION_ID);
                }
            }
        }

        public bool DocumentNameMatching
        {
            get
            {
                return this._documentNameMatching;
            }

            set
            {
                if (!this._documentNameMatching.Equals(value))
                {
                    this._documentNameMatching = value;
                    this.NotifyPropertyChanged(DOCUMENT_NAME_MATCHING_ID);
                }
            }
        }

        public bool FaxSettings
        {
            get
            {
                return this._faxSettings;
            }

            set
            {
                if (!this._faxSettings.Equals(value))
                {
                    this._faxSettings = value;
                    this.NotifyPropertyChanged(FAX_SETTINGS_ID);
                }
            }
        }
        #endregion

        #region Methods
        /// <summary>
        /// Returns a string that represents the current object.
        /// </summary>
        /// <returns>String that represents the current object.</returns>
        public override string ToString()
        {
            // The arguments follow the label order in the format string, not the order in which
            // the properties are declared; keep the two in step when adding a setting.
            return string.Format(CultureInfo.CurrentCulture,
                "Base: {0}, FaxCooperationPaperID : {1}, SplitCharacterID : {2}, DocumentNameMatchingID : {3}, FaxSettingsID : {4}, AreaCodeID : {5}, TargetAddressBookID : {6}, SelectedDocumentNamePositionID : {7}, NeedSave : {8}",
                (object)base.ToString(), (object)this.FaxSendKey, (object)this.SplitCharacter, (object)this.DocumentNameMatching, (object)this.FaxSettings, (object)this.AreaCode, (object)this.TargetAddressBook, (object)this.SelectedDocumentNamePosition, (object)this.NeedSave);
        }

        /// <summary>
        /// Update property.
        /// </summary>
        public void Update()
        {
            // NeedSave is captured before the notifications because each call below sets it to
            // true.
            bool needSave = this.NeedSave;
            // All seven settings are announced again even though none of them changed here, so
            // bound controls re-read every value, for instance after the fields were reloaded from
            // the manager.
            this.NotifyPropertyChanged(FAX_SEND_KEY_ID);
            this.NotifyPropertyChanged(SPLIT_CHARACTER_ID);
            this.NotifyPropertyChanged(DOCUMENT_NAME_MATCHING_ID);
            this.NotifyPropertyChanged(AREA_CODE_ID);
            this.NotifyPropertyChanged(TARGET_ADDRESS_BOOK_ID);
            this.NotifyPropertyChanged(SELECTED_DOCUMENT_NAME_POSITION_ID);
            this.NotifyPropertyChanged(FAX_SETTINGS_ID);
            // Only a clean model is reset: if NeedSave was false it goes back to false, and if it
            // was true it stays true, so pending edits still count as unsaved.
            if (!needSave)
            {
                this.NeedSave = false;
            }
        }
        /// <summary>
        /// Marks the model as needing a save and notifies the property change.
        /// </summary>
        /// <param name="i_propertyName">Property name.</param>
        protected void NotifyPropertyChanged(string i_propertyName)
        {
            // Every property change in this class passes through here, which is how edits mark the
            // model as needing a save; the flag is set before the base notification, so handlers
            // already see it as true.
            this.NeedSave = true;
            base.NotifyPropertyChanged(i_propertyName);
        }

        /// <summary>
        /// Initialize FaxCooperation model.
        /// </summary>
        private void initializeCDtFaxCooperationModel()
        {
            // Each assignment goes through its setter, so any value that differs from the field
            // defaults (empty strings, 0, false) raises a notification and sets NeedSave.
            this.DocumentNameMatching = CDtFaxCooperationSystemSettingManager.IsDocumentNameMatchingChecked;
            this.SplitCharacter = CDtFaxCooperationSystemSettingManager.SelectedSplitCharacter;
            this.FaxSendKey = CDtFaxCooperationSystemSettingManager.SelectedFAXSendKey;
            this.AreaCode = CDtFaxCooperationSystemSettingManager.AreaCode;
            this.TargetAddressBook = CDtFaxCooperationSystemSettingManager.TargetAddressBook;
            // The integer is converted with the invariant culture so the stored text holds plain
            // digits regardless of the user's regional settings.
            this.SelectedDocumentNamePosition = CDtFaxCooperationSystemSettingManager.SelectedDocumentNamePosition.ToString(CultureInfo.InvariantCulture);
            // Cleared last because the assignments above may have set it to true; a model just
            // loaded from the manager has nothing to save.
            this.NeedSave = false;
        }
        #endregion
    }
}
