using System;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Windows;
using System.Windows.Media;
using Selnevel.iW.Common.Library.Data;
using Selnevel.elroVo.Common.SystemSettings.Common;
using Selnevel.elroVo.Common.SystemSettings.GeneralSystemSettings.Common;
using Selnevel.elroVo.Common.SystemSettings.GeneralSystemSettings.Model;

namespace Selnevel.elroVo.Common.SystemSettings.GeneralSystemSettings.ViewModel
{
    /// <summary>
    /// basic system setting view model.
    /// </summary>
    internal class CDtGeneralBasicViewModel : ViewModelBase, IViewModelInterFace
    {
        /// <summary>
        /// The property name of whether ImageWare Desktop standby checked.
        /// </summary>
        public const string SYSTEM_SETTING_PROPERTY_IS_IMAGEWARE_DESKTOP_STANDBY_CHECKED = "IsImageWareDesktopStandbyChecked";

        /// <summary>
        /// The property name of whether add-in toolbar enabled.
        /// </summary>
        public const string SYSTEM_SETTING_PROPERTY_IS_ADDIN_TOOLBAR_ENABLED = "IsAddInToolbarEnabled";

        /// <summary>
        /// The property name of whether add-in toolbar checked.
        /// </summary>
        public const string SYSTEM_SETTING_PROPERTY_IS_ADDIN_TOOLBAR_CHECKED = "IsAddInToolbarChecked";

        /// <summary>
        /// The property name of language combo box items.
        /// </summary>
        public const string SYSTEM_SETTING_PROPERTY_LANGUAGE_COMBO_BOX_ITEMS = "LanguageComboBoxItems";

        /// <summary>
        /// The property name of browser window color combo box items.
        /// </summary>
        public const string SYSTEM_SETTING_PROPERTY_BROWSER_WINDOW_COLOR_COMBO_BOX_ITEMS = "BrowserWindowColorComboBoxItems";

        /// <summary>
        /// The property name of editor window color combo box items.
        /// </summary>
        public const string SYSTEM_SETTING_PROPERTY_EDITOR_WINDOW_COLOR_COMBO_BOX_ITEMS = "EditorWindowColorComboBoxItems";

        /// <summary>
        /// The property name of currnet user locale.
        /// </summary>
        public const string SYSTEM_SETTING_PROPERTY_SELECTED_ITEM = "CurrentUserLocale";

        /// <summary>
        /// The property name of selected browser window color.
        /// </summary>
        public const string SYSTEM_SETTING_PROPERTY_SELECTED_BROWSER_WINDOW_COLOR = "SelectedBrowserWindowColor";

        /// <summary>
        /// The property name of selected editor window color.
        /// </summary>
        public const string SYSTEM_SETTING_PROPERTY_SELECTED_EDITOR_WINDOW_COLOR = "SelectedEditorWindowColor";

        /// <summary>
        /// Window color type of blue.
        /// </summary>
        public const string WINDOW_COLOR_BLUE = "Blue";

        /// <summary>
        /// Window color type of green.
        /// </summary>
        public const string WINDOW_COLOR_GREEN = "Green";

        /// <summary>
        /// Window color type of black.
        /// </summary>
        public const string WINDOW_COLOR_BLACK = "Black";

        /// <summary>
        /// Window color type of pink(trialware).
        /// </summary>
        public const string WINDOW_COLOR_PINK = "Pink";

        /// <summary>
        /// Window color type of red(Companion).
        /// </summary>
        public const string WINDOW_COLOR_RED = "Red";

        /// <summary>
        /// The basic system setting model.
        /// </summary>
        private CDtGeneralBasicModel m_generalBasicModel = null;

        /// <summary>
        /// Collection of language combo box items.
        /// </summary>
        private ObservableCollection<CDtLanguageComboBoxItemViewModel> m_languageComboBoxItems = null;

        /// <summary>
        /// Currnet user locale.
        /// </summary>
        private CDtLanguageComboBoxItemViewModel m_currentUserLocale = null;

        /// <summary>
        /// Collection of browser window color combo box items.
        /// </summary>
        private ObservableCollection<CDtWindowColorComboBoxItemViewModel> m_browserWindowColorComboBoxItems = null;

        /// <summary>
        /// Selected browser window color.
        /// </summary>
        private CDtWindowColorComboBoxItemViewModel m_selectedBrowserWindowColor = null;

        /// <summary>
        /// Collection of editor window color combo box items.
        /// </summary>
        private ObservableCollection<CDtWindowColorComboBoxItemViewModel> m_editorWindowColorComboBoxItems = null;

        /// <summary>
        /// Selected editor window color.
        /// </summary>
        private CDtWindowColorComboBoxItemViewModel m_selectedEditorWindowColor = null;

        /// <summary>
        /// Icon Brush of Black.
        /// </summary>
        private SolidColorBrush m_iconBrush_Black = null;

        /// <summary>
        /// Icon Brush of Blue.
        /// </summary>
        private SolidColorBrush m_iconBrush_Blue = null;

        /// <summary>
        /// Icon Brush of Green.
        /// </summary>
        private SolidColorBrush m_iconBrush_Green = null;

        /// <summary>
        /// Icon Brush of Red.
        /// </summary>
        private SolidColorBrush m_iconBrush_Red = null;

        /// <summary>
        /// Icon Brush of Pink.
        /// </summary>
        private SolidColorBrush m_iconBrush_Pink = null;

        #region Public Property

        /// <summary>
        /// Gets or sets a value indicating whether ImageWare Desktop standby checked.
        /// </summary>
        public bool IsImageWareDesktopStandbyChecked
        {
            get
            {
                return this.m_generalBasicModel.IsImageWareDesktopStandbyChecked;
            }

            set
            {
                // The view model raises nothing here. The model notifies only when the value
                // really changes, and generalBasicModel_PropertyChanged passes that notification
                // on under the same name.
                this.m_generalBasicModel.IsImageWareDesktopStandbyChecked = value;
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether add-in toolbar enabled.
        /// </summary>
        public bool IsAddInToolbarEnabled
        {
            get
            {
                return this.m_generalBasicModel.IsAddInToolbarEnabled;
            }

            set
            {
                // The view hears of this change only through the model's PropertyChanged, relayed
                // by generalBasicModel_PropertyChanged.
                this.m_generalBasicModel.IsAddInToolbarEnabled = value;
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether add-in toolbar checked.
        /// </summary>
        public bool IsAddInToolbarChecked
        {
            get
            {
                return this.m_generalBasicModel.IsAddInToolbarChecked;
            }

            set
            {
                this.m_generalBasicModel.IsAddInToolbarChecked = value;
            }
        }

        /// <summary>
        /// Gets a value indicating whether to show the language combo box.
        /// </summary>
        /// <returns>Display the language combo box when there are two or more languages</returns>
        public bool IsShowLanguageComboBox
        {
            get
            {
                bool result = true;

                // Reading LanguageComboBoxItems here also builds the list on first access. With a
                // single language the combo box is hidden.
                if (LanguageComboBoxItems.Count >= 2)
                {
                    result = true;
                }
                else
                {
                    result = false;
                }

                return result;
            }
        }

        /// <summary>
        /// Gets registry of language combo box items.
        /// </summary>
        public ObservableCollection<CDtLanguageComboBoxItemViewModel> LanguageComboBoxItems
        {
            get
            {
                // The first access builds the list from the model and selects the entry matching
                // the model's locale. That sets CurrentUserLocale, which writes the locale back to
                // the model.
                if (null == this.m_languageComboBoxItems)
                {
                    this.initializeLanguageComboBoxItems();
                }

                return this.m_languageComboBoxItems;
            }
        }

        /// <summary>
        /// Gets the items of the browser window color combo box.
        /// </summary>
        /// <value>List of the browser window color</value>
        public ObservableCollection<CDtWindowColorComboBoxItemViewModel> BrowserWindowColorComboBoxItems
        {
            get
            {
                if (this.m_browserWindowColorComboBoxItems == null)
                {
                    this.initializeBrowserWindowColorComboBoxItems();
                }

                return this.m_browserWindowColorComboBoxItems;
            }
        }

        /// <summary>
        /// Gets the items of the editor window color combo box.
        /// </summary>
        /// <value>List of editor display font color.</value>
        public ObservableCollection<CDtWindowColorComboBoxItemViewModel> EditorWindowColorComboBoxItems
        {
            get
            {
                if (this.m_editorWindowColorComboBoxItems == null)
                {
                    this.initializeEditorWindowColorComboBoxItems();
                }

                return this.m_editorWindowColorComboBoxItems;
            }
        }

        /// <summary>
        /// Gets or sets currnet user locale.
        /// </summary>
        public CDtLanguageComboBoxItemViewModel CurrentUserLocale
        {
            get
            {
                return this.m_currentUserLocale;
            }

            set
            {
                // A null selection is ignored. The first other assignment always passes because
                // the field starts null. Later assignments pass only when Equals reports a
                // different item.
                if ((null != value) && ((null == this.m_currentUserLocale) ||
                    (!this.m_currentUserLocale.Equals(value))))
                {
                    this.m_currentUserLocale = value;
                    this.NotifyPropertyChanged(SYSTEM_SETTING_PROPERTY_SELECTED_ITEM);

                    // This echoes back through the model's PropertyChanged to selectComboboxItem.
                    // That method finds the same item again, so the Equals check above stops the
                    // round trip.
                    this.m_generalBasicModel.CurrentUserLocale = this.m_currentUserLocale.Language;
                }
            }
        }

        /// <summary>
        /// Gets or sets the browser window color selected on the combo box.
        /// </summary>
        /// <value>the browser window color selected on the combo box</value>
        public CDtWindowColorComboBoxItemViewModel SelectedBrowserWindowColor
        {
            get
            {
                return this.m_selectedBrowserWindowColor;
            }

            set
            {
                // A null selection is ignored. The first other assignment always passes because
                // the field starts null.
                if ((null != value) && ((null == this.m_selectedBrowserWindowColor) ||
                    (!this.m_selectedBrowserWindowColor.Equals(value))))
                {
                    // The field must be set before the model is written. The model's change event
                    // comes back through selectBrowserWindowColorComboboxItem and sets this
                    // property to the same item, which the Equals check above then ignores.
                    this.m_selectedBrowserWindowColor = value;
                    // Content holds a WINDOW_COLOR_* name such as "Green", and the model stores
                    // only that name. The model compares names, so an unchanged name raises
                    // nothing.
                    this.m_generalBasicModel.SelectedBrowserWindowColor = this.m_selectedBrowserWindowColor.Content as string;
                    this.NotifyPropertyChanged(SYSTEM_SETTING_PROPERTY_SELECTED_BROWSER_WINDOW_COLOR);
                }
            }
        }

        /// <summary>
        /// Gets or sets the editor window color selected on the combo box.
        /// </summary>
        /// <value>the editor window color selected on the combo box</value>
        public CDtWindowColorComboBoxItemViewModel SelectedEditorWindowColor
        {
            get
            {
                return this.m_selectedEditorWindowColor;
            }

            set
            {
                if ((null != value) && ((null == this.m_selectedEditorWindowColor) ||
                    (!this.m_selectedEditorWindowColor.Equals(value))))
                {
                    // As with the browser colour, the field must be updated before the model is
                    // written, so that the echoed selection is seen as no change.
                    this.m_selectedEditorWindowColor = value;
                    this.m_generalBasicModel.SelectedEditorWindowColor = this.m_selectedEditorWindowColor.Content as string;
                    this.NotifyPropertyChanged(SYSTEM_SETTING_PROPERTY_SELECTED_EDITOR_WINDOW_COLOR);
                }
            }
        }

        /// <summary>
        /// Gets a value indicating whether this's standard edition
        /// </summary>
        public bool IsStandardEdition
        {
            get
            {
                return this.m_generalBasicModel.IsStandardEdition;
            }
        }
        #endregion

        /// <summary>
        /// Initializes a new instance of the CDtGeneralBasicViewModel class.
        /// External access is prohibited.
        /// </summary>
        /// <param name="i_model">A CDtGeneralBasicModel class object.</param>
        public CDtGeneralBasicViewModel(CDtGeneralBasicModel i_model)
        {
            // Every model change reaches the view through this subscription, including the full
            // set raised by the model's Update.
            this.m_generalBasicModel = i_model;
            this.m_generalBasicModel.PropertyChanged += new PropertyChangedEventHandler(this.generalBasicModel_PropertyChanged);
        }

        #region IViewModelInterFace_member

        /// <summary>
        /// Check the selected information.
        /// </summary>
        /// <returns>
        /// Returns false if an error occured.
        /// Returns true if no error occured.
        /// </returns>
        public bool IsValid()
        {
            // Always reports valid. Every value on this page is chosen from a fixed list or a
            // check box.
            return true;
        }
        #endregion

        #region Private Method

        /// <summary>
        /// Handle the property changed event happened in the model used by this view model.
        /// </summary>
        /// <param name="i_sender">The instance model raise the event.</param>
        /// <param name="i_args">the argument of the event.</param>
        private void generalBasicModel_PropertyChanged(object i_sender, PropertyChangedEventArgs i_args)
        {
            string propertyName = i_args.PropertyName;

            // The case labels match only because the view model constants hold the same strings as
            // the model's PREPERTY_NAME_* constants. Renaming either side silently stops the
            // relay.
            switch (propertyName)
            {
                case SYSTEM_SETTING_PROPERTY_IS_IMAGEWARE_DESKTOP_STANDBY_CHECKED:
                    this.NotifyPropertyChanged(SYSTEM_SETTING_PROPERTY_IS_IMAGEWARE_DESKTOP_STANDBY_CHECKED);
                    break;
                case SYSTEM_SETTING_PROPERTY_IS_ADDIN_TOOLBAR_ENABLED:
                    this.NotifyPropertyChanged(SYSTEM_SETTING_PROPERTY_IS_ADDIN_TOOLBAR_ENABLED);
                    break;
                case SYSTEM_SETTING_PROPERTY_IS_ADDIN_TOOLBAR_CHECKED:
                    this.NotifyPropertyChanged(SYSTEM_SETTING_PROPERTY_IS_ADDIN_TOOLBAR_CHECKED);
                    break;
                // Selection changes are not relayed by name. They are turned into the matching
                // item from this view model's own list, so the combo box receives an instance it
                // contains.
                case SYSTEM_SETTING_PROPERTY_SELECTED_ITEM:
                    this.selectComboboxItem(this.m_generalBasicModel.CurrentUserLocale);
                    break;
                case SYSTEM_SETTING_PROPERTY_SELECTED_BROWSER_WINDOW_COLOR:
                    this.selectBrowserWindowColorComboboxItem(this.m_generalBasicModel.SelectedBrowserWindowColor);
                    break;
                case SYSTEM_SETTING_PROPERTY_SELECTED_EDITOR_WINDOW_COLOR:
                    this.selectEditorWindowColorComboboxItem(this.m_generalBasicModel.SelectedEditorWindowColor);
                    break;
                // LanguageComboBoxItems notifications from the model land here, so a list that has
                // already been built is not rebuilt.
                default:
                    break;
            }
        }

        /// <summary>
        /// Initialize collection of language combo box items.
        /// </summary>
        private void initializeLanguageComboBoxItems()
        {
            // An existing collection is cleared rather than replaced, so controls bound to it keep
            // the same instance.
            if (null == this.m_languageComboBoxItems)
            {
                this.m_languageComboBoxItems = new ObservableCollection<CDtLanguageComboBoxItemViewModel>();
            }
            else
            {
                this.m_languageComboBoxItems.Clear();
            }

            // The model's list must already be set through SetLanguageComboBoxItems. One item is
            // added per locale, in the model's order.
            foreach (CIwLocaleData i in this.m_generalBasicModel.LanguageComboBoxItems)
            {
                this.m_languageComboBoxItems.Add(new CDtLanguageComboBoxItemViewModel() { Language = i, LanguageString = i.LocaleString });
            }

            foreach (CDtLanguageComboBoxItemViewModel comboBoxItems in this.m_languageComboBoxItems)
            {
                // Items are matched on code, id and string, the same three fields the model's
                // setter compares. If nothing matches, CurrentUserLocale stays null.
                if (comboBoxItems.Language.LocaleCode.Equals(this.m_generalBasicModel.CurrentUserLocale.LocaleCode) &&
                    comboBoxItems.Language.LocaleId.Equals(this.m_generalBasicModel.CurrentUserLocale.LocaleId) &&
                    comboBoxItems.Language.LocaleString.Equals(this.m_generalBasicModel.CurrentUserLocale.LocaleString))
                {
                    // The model receives this item's Language. Its three fields equal the model's
                    // current locale, so the model raises no change.
                    this.CurrentUserLocale = comboBoxItems;
                    break;
                }
            }
        }

        /// <summary>
        /// Initialize collection of browser window color combo box items.
        /// </summary>
        private void initializeBrowserWindowColorComboBoxItems()
        {
            if (this.m_browserWindowColorComboBoxItems == null)
            {
                this.m_browserWindowColorComboBoxItems = new ObservableCollection<CDtWindowColorComboBoxItemViewModel>();
            }
            else
            {
                this.m_browserWindowColorComboBoxItems.Clear();
            }

            if (this.m_generalBasicModel == null)
            {
                this.m_generalBasicModel.SelectedBrowserWindowColor = CDtBasicSystemSettingManager.SelectedBrowserWindowColor;
            }

            // Headers come from application resources by key. A missing key yields a null header.
            ResourceDictionary resDictionary = Application.Current.Resources;

            #region Machine Identification Color

            // Blue.
            CDtWindowColorComboBoxItemViewModel blueItem = new CDtWindowColorComboBoxItemViewModel();
            // The order of the Add calls sets the display order: Blue, Green, Red, Pink, Black.
            blueItem.Header = resDictionary["GL_SSD_0001_0062"] as string;
            // Content, not Header, is the value stored in the model and used for matching, so it
            // must equal a WINDOW_COLOR_* name.
            blueItem.Content = WINDOW_COLOR_BLUE;
            blueItem.Color = this.createWindowColorBrush(WINDOW_COLOR_BLUE);
            this.m_browserWindowColorComboBoxItems.Add(blueItem);

            // Green.
            CDtWindowColorComboBoxItemViewModel greenItem = new CDtWindowColorComboBoxItemViewModel();
            greenItem.Header = resDictionary["GL_SSD_0001_0063"] as string;
            greenItem.Content = WINDOW_COLOR_GREEN;
            greenItem.Color = this.createWindowColorBrush(WINDOW_COLOR_GREEN);
            this.m_browserWindowColorComboBoxItems.Add(greenItem);

            // Red.
            CDtWindowColorComboBoxItemViewModel redItem = new CDtWindowColorComboBoxItemViewModel();
            redItem.Header = resDictionary["GL_SSD_0001_0070"] as string;
            redItem.Content = WINDOW_COLOR_RED;
            redItem.Color = this.createWindowColorBrush(WINDOW_COLOR_RED);
            this.m_browserWindowColorComboBoxItems.Add(redItem);
            #endregion

            #region Trialware
            // Pink.
            CDtWindowColorComboBoxItemViewModel pinkItem = new CDtWindowColorComboBoxItemViewModel();
            pinkItem.Header = resDictionary["GL_SSD_0001_0064"] as string;
            pinkItem.Content = WINDOW_COLOR_PINK;
            pinkItem.Color = this.createWindowColorBrush(WINDOW_COLOR_PINK);
            this.m_browserWindowColorComboBoxItems.Add(pinkItem);
            #endregion

            #region Other
            // Black.
            CDtWindowColorComboBoxItemViewModel blackItem = new CDtWindowColorComboBoxItemViewModel();
            blackItem.Header = resDictionary["GL_SSD_0001_0061"] as string;
            blackItem.Content = WINDOW_COLOR_BLACK;
            blackItem.Color = this.createWindowColorBrush(WINDOW_COLOR_BLACK);
            this.m_browserWindowColorComboBoxItems.Add(blackItem);
            #endregion

            // Runs after all items are added. If the model's colour matches no Content, nothing is
            // selected.
            this.selectBrowserWindowColorComboboxItem(this.m_generalBasicModel.SelectedBrowserWindowColor);
        }

        /// <summary>
        /// Initialize collection of editor window color combo box items.
        /// </summary>
        private void initializeEditorWindowColorComboBoxItems()
        {
            if (this.m_editorWindowColorComboBoxItems == null)
            {
                this.m_editorWindowColorComboBoxItems = new ObservableCollection<CDtWindowColorComboBoxItemViewModel>();
            }
            else
            {
                this.m_editorWindowColorComboBoxItems.Clear();
            }

            if (this.m_generalBasicModel == null)
            {
                this.m_generalBasicModel.SelectedEditorWindowColor = CDtBasicSystemSettingManager.SelectedEditorWindowColor;
            }

            // The editor list uses its own header resource keys but the same colour names and
            // brushes as the browser list.
            ResourceDictionary resDictionary = Application.Current.Resources;

            #region Machine Identification Color

            // Blue.
            CDtWindowColorComboBoxItemViewModel blueItem = new CDtWindowColorComboBoxItemViewModel();
            blueItem.Header = resDictionary["GL_SSD_0001_0066"] as string;
            blueItem.Content = WINDOW_COLOR_BLUE;
            blueItem.Color = this.createWindowColorBrush(WINDOW_COLOR_BLUE);
            this.m_editorWindowColorComboBoxItems.Add(blueItem);

            // Green.
            CDtWindowColorComboBoxItemViewModel greenItem = new CDtWindowColorComboBoxItemViewModel();
            greenItem.Header = resDictionary["GL_SSD_0001_0067"] as string;
            greenItem.Content = WINDOW_COLOR_GREEN;
            greenItem.Color = this.createWindowColorBrush(WINDOW_COLOR_GREEN);
            this.m_editorWindowColorComboBoxItems.Add(greenItem);

            // Red.
            CDtWindowColorComboBoxItemViewModel redItem = new CDtWindowColorComboBoxItemViewModel();
            redItem.Header = resDictionary["GL_SSD_0001_0071"] as string;
            redItem.Content = WINDOW_COLOR_RED;
            redItem.Color = this.createWindowColorBrush(WINDOW_COLOR_RED);
            this.m_editorWindowColorComboBoxItems.Add(redItem);
            #endregion

            #region Trialware
            // Pink.
            CDtWindowColorComboBoxItemViewModel pinkItem = new CDtWindowColorComboBoxItemViewModel();
            pinkItem.Header = resDictionary["GL_SSD_0001_0068"] as string;
            pinkItem.Content = WINDOW_COLOR_PINK;
            pinkItem.Color = this.createWindowColorBrush(WINDOW_COLOR_PINK);
            this.m_editorWindowColorComboBoxItems.Add(pinkItem);
            #endregion

            #region Other
            // Black.
            CDtWindowColorComboBoxItemViewModel blackItem = new CDtWindowColorComboBoxItemViewModel();
            blackItem.Header = resDictionary["GL_SSD_0001_0065"] as string;
            blackItem.Content = WINDOW_COLOR_BLACK;
            blackItem.Color = this.createWindowColorBrush(WINDOW_COLOR_BLACK);
            this.m_editorWindowColorComboBoxItems.Add(blackItem);
            #endregion

            // Runs after all items are added. If the model's colour matches no Content, nothing is
            // selected.
            this.selectEditorWindowColorComboboxItem(this.m_generalBasicModel.SelectedEditorWindowColor);
        }

        /// <summary>
        /// Select the corresponding language combobox item when the current user locale changed.
        /// </summary>
        /// <param name="i_Language">Currnet user locale that was changed.</param>
        private void selectComboboxItem(CIwLocaleData i_Language)
        {
            // Goes through the property, so a locale change that arrives before the list exists
            // builds the list first.
            foreach (CDtLanguageComboBoxItemViewModel comboBoxItems in this.LanguageComboBoxItems)
            {
                // If no item matches, the current selection is left unchanged.
                if (comboBoxItems.Language.LocaleCode.Equals(i_Language.LocaleCode) && comboBoxItems.Language.LocaleId.Equals(i_Language.LocaleId) && comboBoxItems.Language.LocaleString.Equals(i_Language.LocaleString))
                {
                    this.CurrentUserLocale = comboBoxItems;
                    break;
                }
            }
        }

        /// <summary>
        /// Select an item of the browser window color combo box.
        /// </summary>
        /// <param name="i_windowColor">Selected window color</param>
        private void selectBrowserWindowColorComboboxItem(string i_windowColor)
        {
            // The model may report a colour before the list has been built. In that case nothing
            // happens, and the list picks up the model's value when it is built.
            if (this.m_browserWindowColorComboBoxItems != null)
            {
                foreach (CDtWindowColorComboBoxItemViewModel comboBoxItem in this.m_browserWindowColorComboBoxItems)
                {
                    // The comparison is exact and case-sensitive, so "blue" would not select the
                    // "Blue" item.
                    if (comboBoxItem.Content.Equals(i_windowColor))
                    {
                        this.SelectedBrowserWindowColor = comboBoxItem;
                        break;
                    }
                }
            }
        }

        /// <summary>
        /// Select an item of the editor window color combo box.
        /// </summary>
        /// <param name="i_windowColor">Selected window color</param>
        private void selectEditorWindowColorComboboxItem(string i_windowColor)
        {
            if (this.m_editorWindowColorComboBoxItems != null)
            {
                foreach (CDtWindowColorComboBoxItemViewModel comboBoxItem in this.m_editorWindowColorComboBoxItems)
                {
                    // The comparison is exact and case-sensitive against the WINDOW_COLOR_* names.
                    if (comboBoxItem.Content.Equals(i_windowColor))
                    {
                        this.SelectedEditorWindowColor = comboBoxItem;
                        break;
                    }
                }
            }
        }

        /// <summary>
        /// Create a browing window color.
        /// </summary>
        /// <param name="i_windowColorIconType">type of window color icon</param>
        /// <returns>the window color icon</returns>
        private SolidColorBrush createWindowColorBrush(string i_windowColorIconType)
        {
            // An unrecognised name returns this blank brush. A known name returns the cached
            // brush, which is null if its style dictionary lacks a SolidColorBrush under the key.
            SolidColorBrush solidColorBrush = new SolidColorBrush();

            // Each style dictionary is loaded at most once per view model, so the browser and
            // editor items share the same brush instances.
            this.setRGB();

            switch (i_windowColorIconType)
            {
                case WINDOW_COLOR_BLUE:
                    solidColorBrush = this.m_iconBrush_Blue;
                    break;
                case WINDOW_COLOR_GREEN:
                    solidColorBrush = this.m_iconBrush_Green;
                    break;
                case WINDOW_COLOR_BLACK:
                    solidColorBrush = this.m_iconBrush_Black;
                    break;
                case WINDOW_COLOR_PINK:
                    solidColorBrush = this.m_iconBrush_Pink;
                    break;
                case WINDOW_COLOR_RED:
                    solidColorBrush = this.m_iconBrush_Red;
                    break;
                default:
                    break;
            }

            if (solidColorBrush != null)
            {
                return solidColorBrush;
            }

            return null;
        }

        /// <summary>
        /// Set Brush according to RGB value
        /// </summary>
        private void setRGB()
        {
            if (null == this.m_iconBrush_Blue)
            {
                // Get brush of Blue
                Uri resourceLocater = new Uri("/elroVo.CommonUI.Style;component/StyleColor02.xaml", UriKind.Relative);
                // LoadComponent throws if the style assembly or file cannot be found, and the cast
                // requires the XAML root to be a ResourceDictionary.
                var resourceDictionary = (ResourceDictionary)Application.LoadComponent(resourceLocater);
                // Every colour reads the same key from a different style file. If the result is
                // not a SolidColorBrush, the field stays null and the next call loads the file
                // again.
                this.m_iconBrush_Blue = resourceDictionary["RbnWin_HeadFootBarBG"] as SolidColorBrush;
            }

            if (null == this.m_iconBrush_Green)
            {
                // Get brush of Green
                Uri resourceLocater = new Uri("/elroVo.CommonUI.Style;component/StyleColor03.xaml", UriKind.Relative);
                var resourceDictionary = (ResourceDictionary)Application.LoadComponent(resourceLocater);
                this.m_iconBrush_Green = resourceDictionary["RbnWin_HeadFootBarBG"] as SolidColorBrush;
            }

            if (null == this.m_iconBrush_Black)
            {
                // Get brush of black
                Uri resourceLocater = new Uri("/elroVo.CommonUI.Style;component/StyleColor01.xaml", UriKind.Relative);
                var resourceDictionary = (ResourceDictionary)Application.LoadComponent(resourceLocater);
                this.m_iconBrush_Black = resourceDictionary["RbnWin_HeadFootBarBG"] as SolidColorBrush;
            }

            if (null == this.m_iconBrush_Red)
            {
                // Get brush of red
                Uri resourceLocater = new Uri("/elroVo.CommonUI.Style;component/StyleColor04.xaml", UriKind.Relative);
                var resourceDictionary = (ResourceDictionary)Application.LoadComponent(resourceLocater);
                this.m_iconBrush_Red = resourceDictionary["RbnWin_HeadFootBarBG"] as SolidColorBrush;
            }

            if (null == this.m_iconBrush_Pink)
            {
                // Get brush of pink
                Uri resourceLocater = new Uri("/elroVo.CommonUI.Style;component/StyleColor05.xaml", UriKind.Relative);
                var resourceDictionary = (ResourceDictionary)Application.LoadComponent(resourceLocater);
                this.m_iconBrush_Pink = resourceDictionary["RbnWin_HeadFootBarBG"] as SolidColorBrush;
            }
        }
        #endregion
    }
}
