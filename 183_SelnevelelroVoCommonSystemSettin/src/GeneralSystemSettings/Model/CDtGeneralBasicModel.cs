using System;
using System.Collections.ObjectModel;
using System.Reflection;
using Selnevel.iW.Common.Library.Data;
using Selnevel.elroVo.Common.SystemSettings.Common;

namespace Selnevel.elroVo.Common.SystemSettings.GeneralSystemSettings.Model
{
    using CDtDefines = Selnevel.elroVo.Common.SystemSettings.Common.CDtDefines;
    /// <summary>
    /// basic system setting model.
    /// </summary>
    public class CDtGeneralBasicModel : ViewModelBase
    {
        /// <summary>
        /// The property name of whether ImageWare Desktop standby checked.
        /// </summary>
        public const string PREPERTY_NAME_IS_IMAGEWARE_DESKTOP_STANDBY_CHECKED = "IsImageWareDesktopStandbyChecked";

        /// <summary>
        /// The property name of whether add-in toolbar enabled.
        /// </summary>
        public const string PREPERTY_NAME_IS_ADDIN_TOOLBAR_ENABLED = "IsAddInToolbarEnabled";

        /// <summary>
        /// The property name of whether add-in toolbar checked.
        /// </summary>
        public const string PREPERTY_NAME_IS_ADDIN_TOOLBAR_CHECKED = "IsAddInToolbarChecked";

        /// <summary>
        /// The property name of language combo box items.
        /// </summary>
        public const string PREPERTY_NAME_LANGUAGE_COMBO_BOX_ITEMS = "LanguageComboBoxItems";

        /// <summary>
        /// The property name of currnet user locale.
        /// </summary>
        public const string PREPERTY_NAME_CURRENT_USER_LOCALE = "CurrentUserLocale";

        /// <summary>
        /// The property name of selected browser window color.
        /// </summary>
        public const string PREPERTY_NAME_SELECTED_BROWSER_WINDOW_COLOR = "SelectedBrowserWindowColor";

        /// <summary>
        /// The property name of selected editor window color.
        /// </summary>
        public const string PREPERTY_NAME_SELECTED_EDITOR_WINDOW_COLOR = "SelectedEditorWindowColor";

        /// <summary>
        ///  the flag which indicates whether the need save.
        /// </summary>
        private bool m_needSave;

        /// <summary>
        /// Collection of language combo box items.
        /// </summary>
        private ObservableCollection<CIwLocaleData> m_languageComboBoxItems;

        /// <summary>
        /// Whether initialized or not.
        /// </summary>
        private bool m_isInitialized;

        #region Public Property
        /// <summary>
        /// Gets or sets a value indicating whether initialized.
        /// </summary>
        public bool IsInitialized
        {
            get
            {
                return this.m_isInitialized;
            }

            set
            {
                // Raises no change notification and does not mark the model as needing save.
                this.m_isInitialized = value;
            }
        }
        #endregion

        /// <summary>
        /// the flag which indicates whether the ImageWare Desktop standby is checked.
        /// </summary>
        private bool m_isImageWareDesktopStandbyChecked = true;

        /// <summary>
        /// the flag which indicates whether the add-in toolbar is enabled.
        /// </summary>
        private bool m_isAddInToolbarEnabled = true;

        /// <summary>
        /// the flag which indicates whether the add-in toolbar is checked.
        /// </summary>
        private bool m_isAddInToolbarChecked = true;

        /// <summary>
        /// Currnet user locale.
        /// </summary>
        private CIwLocaleData m_currentUserLocale = new CIwLocaleData();

        /// <summary>
        /// selected window color of browser.
        /// </summary>
        private string m_selectedBrowserWindowColor = string.Empty;

        /// <summary>
        /// selected window color of editor.
        /// </summary>
        private string m_selectedEditorWindowColor = string.Empty;

        /// <summary>
        /// Gets or sets a value indicating whether standard edition ?.
        /// </summary>
        public bool IsStandardEdition { get; set; } = true;

        /// <summary>
        /// Initializes a new instance of the CDtGeneralBasicModel class.
        /// </summary>
        public CDtGeneralBasicModel()
        {
            try
            {
                CDtDefines.Logger.LogFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);
                // Stays false here. Only outside code sets it through IsInitialized.
                this.m_isInitialized = false;

                // The edition is read once, when the model is constructed.
                IsStandardEdition = CDtDefines.IsStandardEdition;
            }
            finally
            {
                // Runs in finally so the end is logged even if reading the edition throws.
                CDtDefines.Logger.LogFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether need save.
        /// </summary>
        /// <value>
        /// True when need save.
        /// false when do not need to save.
        /// </value>
        public bool NeedSave
        {
            get
            {
                return this.m_needSave;
            }

            set
            {
                // A plain setter with no notification, so clearing the flag does not mark the
                // model dirty again.
                this.m_needSave = value;
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether ImageWare Desktop standby checked.
        /// </summary>
        public bool IsImageWareDesktopStandbyChecked
        {
            get
            {
                return this.m_isImageWareDesktopStandbyChecked;
            }

            set
            {
                // Notifies only on a real change. Every notification also sets NeedSave.
                if (!this.m_isImageWareDesktopStandbyChecked.Equals(value))
                {
                    this.m_isImageWareDesktopStandbyChecked = value;
                    this.NotifyPropertyChanged(PREPERTY_NAME_IS_IMAGEWARE_DESKTOP_STANDBY_CHECKED);
                }
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether add-in toolbar enabled.
        /// </summary>
        public bool IsAddInToolbarEnabled
        {
            get
            {
                return this.m_isAddInToolbarEnabled;
            }

            set
            {
                if (!this.m_isAddInToolbarEnabled.Equals(value))
                {
                    this.m_isAddInToolbarEnabled = value;
                    this.NotifyPropertyChanged(PREPERTY_NAME_IS_ADDIN_TOOLBAR_ENABLED);
                }
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether add-in toolbar checked.
        /// </summary>
        public bool IsAddInToolbarChecked
        {
            get
            {
                return this.m_isAddInToolbarChecked;
            }

            set
            {
                if (!this.m_isAddInToolbarChecked.Equals(value))
                {
                    this.m_isAddInToolbarChecked = value;
                    this.NotifyPropertyChanged(PREPERTY_NAME_IS_ADDIN_TOOLBAR_CHECKED);
                }
            }
        }

        /// <summary>
        /// Gets registry of language combo box items.
        /// </summary>
        public ObservableCollection<CIwLocaleData> LanguageComboBoxItems
        {
            get
            {
                return this.m_languageComboBoxItems;
            }
        }

        /// <summary>
        /// Gets or sets currnet user locale.
        /// </summary>
        public CIwLocaleData CurrentUserLocale
        {
            get
            {
                return this.m_currentUserLocale;
            }

            set
            {
                // A null value is ignored and the previous locale is kept.
                if (null != value)
                {
                    // The three fields are compared rather than instances, so an equal locale in a
                    // new object raises nothing and the old instance is kept.
                    if ((this.m_currentUserLocale.LocaleCode != value.LocaleCode) ||
                        (this.m_currentUserLocale.LocaleId != value.LocaleId) ||
                        (this.m_currentUserLocale.LocaleString != value.LocaleString))
                    {
                        this.m_currentUserLocale = value;
                        this.NotifyPropertyChanged(PREPERTY_NAME_CURRENT_USER_LOCALE);
                    }
                }
            }
        }

        /// <summary>
        /// Gets or sets a value indicating selected browser window color selected in combo box.
        /// </summary>
        public string SelectedBrowserWindowColor
        {
            get
            {
                return this.m_selectedBrowserWindowColor;
            }

            set
            {
                // Notifies only when the colour name differs. Every notification also sets
                // NeedSave.
                if (!string.Equals(this.m_selectedBrowserWindowColor, value))
                {
                    this.m_selectedBrowserWindowColor = value;
                    this.NotifyPropertyChanged(PREPERTY_NAME_SELECTED_BROWSER_WINDOW_COLOR);
                }
            }
        }

        /// <summary>
        /// Gets or sets a value indicating selected editor window color selected in combo box.
        /// </summary>
        public string SelectedEditorWindowColor
        {
            get
            {
                return this.m_selectedEditorWindowColor;
            }

            set
            {
                if (!string.Equals(this.m_selectedEditorWindowColor, value))
                {
                    this.m_selectedEditorWindowColor = value;
                    this.NotifyPropertyChanged(PREPERTY_NAME_SELECTED_EDITOR_WINDOW_COLOR);
                }
            }
        }

        /// <summary>
        /// Set data to collection of language combo box items.
        /// </summary>
        /// <param name="i_languageComboBoxItems">collection of language combo box items.</param>
        public void SetLanguageComboBoxItems(ObservableCollection<CIwLocaleData> i_languageComboBoxItems)
        {
            // A null list is ignored and the previous list is kept. The list is held by reference,
            // so later changes to it are seen here.
            if (i_languageComboBoxItems != null)
            {
                this.m_languageComboBoxItems = i_languageComboBoxItems;
            }
        }

        /// <summary>
        /// Update the setting information.
        /// </summary>
        public void Update()
        {
            // Raises every property regardless of value, so the view refreshes all of them.
            // Through the override below, this also sets NeedSave.
            this.NotifyPropertyChanged(PREPERTY_NAME_IS_IMAGEWARE_DESKTOP_STANDBY_CHECKED);
            this.NotifyPropertyChanged(PREPERTY_NAME_IS_ADDIN_TOOLBAR_ENABLED);
            this.NotifyPropertyChanged(PREPERTY_NAME_IS_ADDIN_TOOLBAR_CHECKED);
            this.NotifyPropertyChanged(PREPERTY_NAME_LANGUAGE_COMBO_BOX_ITEMS);
            this.NotifyPropertyChanged(PREPERTY_NAME_CURRENT_USER_LOCALE);
            this.NotifyPropertyChanged(PREPERTY_NAME_SELECTED_BROWSER_WINDOW_COLOR);
            this.NotifyPropertyChanged(PREPERTY_NAME_SELECTED_EDITOR_WINDOW_COLOR);
        }

        /// <summary>
        /// Raises the PropertyChanged event.
        /// </summary>
        /// <param name="i_propertyName">the name of property changed.</param>
        protected new void NotifyPropertyChanged(string i_propertyName)
        {
            // Set before the event so that handlers already see the model as dirty. Nothing in
            // this class sets it back to false.
            this.NeedSave = true;
            base.NotifyPropertyChanged(i_propertyName);
        }
    }
}
