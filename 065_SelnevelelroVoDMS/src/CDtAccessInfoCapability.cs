namespace Selnevel.elroVo.DMS {
    #region using

    using System;
    using System.Globalization;
    using System.Text;
    #endregion

    /// <summary>
    /// Defines libraries' accessing configurations properties.
    /// </summary>
    public abstract class CDtAccessInfoCapability {
        /// <summary>
        /// This member is used for 'ToString'.
        /// Encapsulates a string buffer used to build a String object.
        /// </summary>
        private readonly StringBuilder m_sb = new StringBuilder();

        /// <summary>
        /// Constructor.
        /// </summary>
        protected CDtAccessInfoCapability() {
        }

        #region Public Properties(Classes' property)
        /// <summary>
        /// Property: DisplayName
        /// Gets or sets the text a UI will display for this library's protocol.
        /// This text is displayed on the ConfigurationDialog for configure a library's key.
        /// </summary>
        public string DisplayName {
            // All string properties in this class start as null, because no constructor or
            // initializer sets them. ToString prints a null text as empty brackets, so an unset
            // label and an empty label look the same in its output.
            get;
            set;
        }

        /// <summary>
        /// Property: LibraryPathLabel
        /// Gets or sets the text to describe a library's entire path field when displayed to users.
        /// This text is displayed on the ConfigurationDialog for configure a library's key.
        /// </summary>
        public string LibraryPathLabel {
            get;
            set;
        }

        /// <summary>
        /// Property: LibraryNameLabel
        /// Gets or sets the text to describe a library's library name field when displayed to users.
        /// This text is displayed on the ConfigurationDialog for configure a library's key.
        /// </summary>
        public string LibraryNameLabel {
            get;
            set;
        }

        /// <summary>
        /// Property: BrowseButton
        /// Gets or sets the text to describe the button to browse a library's entry name.
        /// This text is displayed on the ConfigurationDialog for configure a library's key.
        /// </summary>
        public string BrowseButton {
            get;
            set;
        }

        /// <summary>
        /// Property: TestConnectionButton
        /// Gets or sets the text to describe the button to testing connection a library.
        /// This text is displayed on the ConfigurationDialog for configure a library's key.
        /// </summary>
        public string TestConnectionButton {
            get;
            set;
        }

        /// <summary>
        /// Property: IconImageLabel
        /// Gets or sets the text to describe a icon image.
        /// This text is displayed on the ConfigurationDialog for configure a library's key.
        /// </summary>
        public string IconImageLabel {
            get;
            set;
        }

        /// <summary>
        /// Property: ConnectImageLabel
        /// Gets or sets the text to describe a library's connection image.
        /// This text is displayed on the ConfigurationDialog for configure a library's key.
        /// </summary>
        public string ConnectImageLabel {
            get;
            set;
        }

        /// <summary>
        /// Property: ConnectImageImportButton
        /// Gets or sets the text to describe the button to loading a image that will be using the connected library's icon image.
        /// This text is displayed on the ConfigurationDialog for configure a library's key.
        /// </summary>
        public string ConnectImageImportButton {
            get;
            set;
        }

        /// <summary>
        /// Property: DisconnectImageLabel
        /// Gets or sets the text to describe a library's disconnection image.
        /// This text is displayed on the ConfigurationDialog for configure a library's key.
        /// </summary>
        public string DisconnectImageLabel {
            get;
            set;
        }

        /// <summary>
        /// Property: DisconnectImageImportButton
        /// Gets or sets the text to describe the button to loading a image that will be using the disconnected library's icon image.
        /// This text is displayed on the ConfigurationDialog for configure a library's key.
        /// </summary>
        public string DisconnectImageImportButton {
            get;
            set;
        }

        /// <summary>
        /// Property: DefaultConnectImageButton
        /// Gets or sets the text to describe the button to setting the default image that will be using the connected library's icon image.
        /// This text is displayed on the ConfigurationDialog for configure a library's key.
        /// </summary>
        public string DefaultConnectImageButton {
            get;
            set;
        }

        /// <summary>
        /// Property: DefaultDisconnectImageButton
        /// Gets or sets the text to describe the button to setting the default image that will be using the disconnected library's icon image.
        /// This text is displayed on the ConfigurationDialog for configure a library's key.
        /// </summary>
        public string DefaultDisconnectImageButton {
            get;
            set;
        }

        /// <summary>
        /// Property: OKButton
        /// Gets or sets the text to describe the OK button.
        /// This text is displayed on the ConfigurationDialog for configure a library's key.
        /// </summary>
        public string OKButton {
            get;
            set;
        }

        /// <summary>
        /// Property: CancelButton
        /// Gets or sets the text to describe the Cancel button.
        /// This text is displayed on the ConfigurationDialog for configure a library's key.
        /// </summary>
        public string CancelButton {
            get;
            set;
        }

        /// <summary>
        /// Property: ScaledImageConnectDisplayName
        /// Gets or sets the descriptive text.
        /// This text is displayed on the scaled image ConfigurationDialog for configure a library's key.
        /// </summary>
        public string ScaledImageConnectDisplayName {
            get;
            set;
        }

        /// <summary>
        /// Property: ScaledImageDisconnectDisplayName
        /// Gets or sets the descriptive text.
        /// This text is displayed on the scaled image ConfigurationDialog for configure a library's key.
        /// </summary>
        public string ScaledImageDisconnectDisplayName {
            get;
            set;
        }

        /// <summary>
        /// Property: ScaledImageFiltersComboBox
        /// Gets or sets the image file format's name.
        /// This text is displayed on the ConfigurationDialog for configure a library's key.
        /// </summary>
        public string ScaledImageFiltersComboBox {
            get;
            set;
        }

        /// <summary>
        /// Property: UsedDataBaseCheckBox
        /// Gets or sets the text to describe the UsedDataBase checkbox
        /// This text is displayed on the ConfigurationDialog for configure a library's key.
        /// </summary>
        public string UsedDataBaseCheckBox {
            get;
            set;
        }

        /// <summary>
        /// Property: UsedRecycleBinCheckBox
        /// Gets or sets the text to describe the UsedRecycleBin checkbox
        /// This text is displayed on the ConfigurationDialog for configure a library's key.
        /// </summary>
        public string UsedRecycleBinCheckBox {
            get;
            set;
        }

        /// <summary>
        /// Property: UsedRecycleBinLabel
        /// Gets or sets the text to describe the UsedRecycleBin label
        /// This text is displayed on the ConfigurationDialog for configure a library's key.
        /// </summary>
        public string UsedRecycleBinLabel {
            get;
            set;
        }

        /// <summary>
        /// Property: LocalRecycleBinRadioButton
        /// Gets or sets the text to describe the Local Recycle Bin radiobutton
        /// This text is displayed on the ConfigurationDialog for configure a library's key.
        /// </summary>
        public string LocalRecycleBinRadioButton {
            get;
            set;
        }

        /// <summary>
        /// Property: NetworkRecycleBinRadioButton
        /// Gets or sets the text to describe the Network Recycle Bin radiobutton
        /// This text is displayed on the ConfigurationDialog for configure a library's key.
        /// </summary>
        public string NetworkRecycleBinRadioButton {
            get;
            set;
        }

        /// <summary>
        /// Property: DefaultLibraryFolderName
        /// Gets or sets the library(s) default folder name.
        /// </summary>
        public string DefaultLibraryFolderName {
            // This value is held and printed like the dialog texts around it. It is stored as
            // given, and nothing checks it against the file system.
            get;
            set;
        }

        /// <summary>
        /// Property: ChangeLibraryPath
        /// Gets or sets the boolean flag that can change a library's path.
        /// This text is displayed on the ConfigurationDialog for configure a library's key.
        /// </summary>
        public bool ChangeLibraryPath {
            // The four bool flags below start as false until a derived class sets them, because
            // the protected constructor assigns nothing.
            get;
            set;
        }

        /// <summary>
        /// Property: ChangeLibraryName
        /// Gets or sets the boolean flag that can change a library's Name.
        /// This text is displayed on the ConfigurationDialog for configure a library's key.
        /// </summary>
        public bool ChangeLibraryName {
            get;
            set;
        }

        /// <summary>
        /// Property: DisplayBrowseButton
        /// Gets or sets the boolean flag that enable/disable the button that describe the library's key.
        /// This text is displayed on the ConfigurationDialog for configure a library's key.
        /// </summary>
        public bool DisplayBrowseButton {
            get;
            set;
        }

        /// <summary>
        /// Property: DisplayTestConnectionButton
        /// Gets or sets the boolean flag that enable/disable the button that describe the library's key.
        /// This text is displayed on the ConfigurationDialog for configure a library's key.
        /// </summary>
        public bool DisplayTestConnectionButton {
            get;
            set;
        }

        /// <summary>
        /// Property: LibraryPathMaxLength
        /// Gets or sets the maximum length of a library's path.
        /// </summary>
        public int LibraryPathMaxLength {
            // No check keeps this value positive. It starts at 0 and is stored exactly as given,
            // the same as LibraryNameMaxLength below.
            get;
            set;
        }

        /// <summary>
        /// Property: LibraryNameMaxLength
        /// Gets or sets the maximum length of a library's name.
        /// </summary>
        public int LibraryNameMaxLength {
            get;
            set;
        }

        /// <summary>
        /// Property: DefaultIconPath_ON
        /// Gets or sets the default on image files' directory.
        /// This text is displayed on the ConfigurationDialog for configure a library's key.
        /// </summary>
        public string DefaultIconPath_ON {
            // The icon paths come in ON and OFF pairs and are plain strings. Nothing checks here
            // that a path exists or that both halves of a pair are set.
            get;
            set;
        }

        /// <summary>
        /// Property: DefaultIconPath_OFF
        /// Gets or sets the default off image files' directory.
        /// This text is displayed on the ConfigurationDialog for configure a library's key.
        /// </summary>
        public string DefaultIconPath_OFF {
            get;
            set;
        }

        /// <summary>
        /// Property: DefaultExtensionIconPath_ON
        /// Gets or sets the default extension images' directory.
        /// This text is displayed on the ConfigurationDialog for configure a library's key.
        /// </summary>
        public string DefaultExtensionIconPath_ON {
            get;
            set;
        }

        /// <summary>
        /// Property: DefaultExtensionIconPath_OFF
        /// Gets or sets the default extension images' directory.
        /// This text is displayed on the ConfigurationDialog for configure a library's key.
        /// </summary>
        public string DefaultExtensionIconPath_OFF {
            get;
            set;
        }

        /// <summary>
        /// Property: DefaultRecycleBinIconPath_OFF
        /// Gets or sets the default off image files' directory.
        /// This text is displayed on the ConfigurationDialog for configure a library's key.
        /// </summary>
        public string DefaultRecycleBinIconPath_OFF {
            get;
            set;
        }

        /// <summary>
        /// Property: DefaultRecycleBinIconPath_ON
        /// Gets or sets the default on image files' directory.
        /// This text is displayed on the ConfigurationDialog for configure a library's key.
        /// </summary>
        public string DefaultRecycleBinIconPath_ON {
            get;
            set;
        }

        /// <summary>
        /// Property: DefaultExtensionRecycleBinIconPath_ON
        /// Gets or sets the default extension images' directory.
        /// This text is displayed on the ConfigurationDialog for configure a library's key.
        /// </summary>
        public string DefaultExtensionRecycleBinIconPath_ON {
            get;
            set;
        }

        /// <summary>
        /// Property: DefaultExtensionRecycleBinIconPath_OFF
        /// Gets or sets the default extension images' directory.
        /// This text is displayed on the ConfigurationDialog for configure a library's key.
        /// </summary>
        public string DefaultExtensionRecycleBinIconPath_OFF {
            get;
            set;
        }
        #endregion

        #region Public Methods

        #region  Override 'ToString'.
        /// <summary>
        /// Convert this library's accessing configuration to a string.
        /// </summary>
        /// <returns>A string that represents the current Object. </returns>
        public override string ToString() {
            // Clearing the shared buffer first keeps text from an earlier call out of the result.
            // The buffer is one field per instance, so ToString on the same object must not run on
            // two threads at once, or their output would mix.
            m_sb.Length = 0;
            // Entries are appended with no separator, so the whole result is one run of text like
            // DisplayName=[a]LibraryPathLabel=[b]LibraryNameLabel=[c]. Only the brackets mark
            // where one value ends.
            m_sb.AppendFormat(CultureInfo.InvariantCulture, "DisplayName=[{0}]", this.DisplayName);
            m_sb.AppendFormat(CultureInfo.InvariantCulture, "LibraryPathLabel=[{0}]", this.LibraryPathLabel);
            m_sb.AppendFormat(CultureInfo.InvariantCulture, "LibraryNameLabel=[{0}]", this.LibraryNameLabel);
            m_sb.AppendFormat(CultureInfo.InvariantCulture, "BrowseButton=[{0}]", this.BrowseButton);
            m_sb.AppendFormat(CultureInfo.InvariantCulture, "TestConnectionButton=[{0}]", this.TestConnectionButton);
            m_sb.AppendFormat(CultureInfo.InvariantCulture, "IconImageLabel=[{0}]", this.IconImageLabel);
            m_sb.AppendFormat(CultureInfo.InvariantCulture, "ConnectImageLabel=[{0}]", this.ConnectImageLabel);
            m_sb.AppendFormat(CultureInfo.InvariantCulture, "ConnectImageImportButton=[{0}]", this.ConnectImageImportButton);
            m_sb.AppendFormat(CultureInfo.InvariantCulture, "DisconnectImageLabel=[{0}]", this.DisconnectImageLabel);
            m_sb.AppendFormat(CultureInfo.InvariantCulture, "DisconnectImageImportButton=[{0}]", this.DisconnectImageImportButton);
            m_sb.AppendFormat(CultureInfo.InvariantCulture, "DefaultConnectImageButton=[{0}]", this.DefaultConnectImageButton);
            m_sb.AppendFormat(CultureInfo.InvariantCulture, "DefaultDisconnectImageButton=[{0}]", this.DefaultDisconnectImageButton);
            m_sb.AppendFormat(CultureInfo.InvariantCulture, "OKButton=[{0}]", this.OKButton);
            m_sb.AppendFormat(CultureInfo.InvariantCulture, "CancelButton=[{0}]", this.CancelButton);
            m_sb.AppendFormat(CultureInfo.InvariantCulture, "ScaledImageConnectDisplayName=[{0}]", this.ScaledImageConnectDisplayName);
            m_sb.AppendFormat(CultureInfo.InvariantCulture, "ScaledImageDisconnectDisplayName=[{0}]", this.ScaledImageDisconnectDisplayName);
            m_sb.AppendFormat(CultureInfo.InvariantCulture, "ScaledImageFiltersComboBox=[{0}]", this.ScaledImageFiltersComboBox);
            m_sb.AppendFormat(CultureInfo.InvariantCulture, "UsedDataBaseCheckBox=[{0}]", this.UsedDataBaseCheckBox);
            m_sb.AppendFormat(CultureInfo.InvariantCulture, "UsedRecycleBinCheckBox=[{0}]", this.UsedRecycleBinCheckBox);
            m_sb.AppendFormat(CultureInfo.InvariantCulture, "UsedRecycleBinLabel=[{0}]", this.UsedRecycleBinLabel);
            m_sb.AppendFormat(CultureInfo.InvariantCulture, "LocalRecycleBinRadioButton=[{0}]", this.LocalRecycleBinRadioButton);
            m_sb.AppendFormat(CultureInfo.InvariantCulture, "NetworkRecycleBinRadioButton=[{0}]", this.NetworkRecycleBinRadioButton);
            m_sb.AppendFormat(CultureInfo.InvariantCulture, "DefaultLibraryFolderName=[{0}]", this.DefaultLibraryFolderName);
            // bool.ToString gives "True" or "False", which is the same text that formatting the
            // bool directly would give.
            m_sb.AppendFormat(CultureInfo.InvariantCulture, "ChangeLibraryPath=[{0}]", this.ChangeLibraryPath.ToString());
            m_sb.AppendFormat(CultureInfo.InvariantCulture, "ChangeLibraryName=[{0}]", this.ChangeLibraryName.ToString());
            m_sb.AppendFormat(CultureInfo.InvariantCulture, "DisplayBrowseButton=[{0}]", this.DisplayBrowseButton.ToString());
            m_sb.AppendFormat(CultureInfo.InvariantCulture, "DisplayTestConnectionButton=[{0}]", this.DisplayTestConnectionButton.ToString());
            // The max lengths are formatted with the invariant culture, like every other entry, so
            // the text does not depend on the machine's regional settings.
            m_sb.AppendFormat(CultureInfo.InvariantCulture, "LibraryPathMaxLength=[{0}]", this.LibraryPathMaxLength);
            m_sb.AppendFormat(CultureInfo.InvariantCulture, "LibraryNameMaxLength=[{0}]", this.LibraryNameMaxLength);
            m_sb.AppendFormat(CultureInfo.InvariantCulture, "DefaultIconPath_ON=[{0}]", this.DefaultIconPath_ON);
            m_sb.AppendFormat(CultureInfo.InvariantCulture, "DefaultIconPath_OFF=[{0}]", this.DefaultIconPath_OFF);
            m_sb.AppendFormat(CultureInfo.InvariantCulture, "DefaultExtensionIconPath_ON=[{0}]", this.DefaultExtensionIconPath_ON);
            m_sb.AppendFormat(CultureInfo.InvariantCulture, "DefaultExtensionIconPath_OFF=[{0}]", this.DefaultExtensionIconPath_OFF);
            // The recycle bin paths are written ON before OFF, the reverse of the order in which
            // the properties are declared. The output order follows these lines, not the
            // declarations.
            m_sb.AppendFormat(CultureInfo.InvariantCulture, "DefaultRecycleBinIconPath_ON=[{0}]", this.DefaultRecycleBinIconPath_ON);
            m_sb.AppendFormat(CultureInfo.InvariantCulture, "DefaultRecycleBinIconPath_OFF=[{0}]", this.DefaultRecycleBinIconPath_OFF);
            m_sb.AppendFormat(CultureInfo.InvariantCulture, "DefaultExtensionRecycleBinIconPath_ON=[{0}]", this.DefaultExtensionRecycleBinIconPath_ON);
            m_sb.AppendFormat(CultureInfo.InvariantCulture, "DefaultExtensionRecycleBinIconPath_OFF=[{0}]", this.DefaultExtensionRecycleBinIconPath_OFF);

            // The returned string is a new copy, so a later call that clears the buffer does not
            // change a result already handed out.
            return m_sb.ToString();
        }
        #endregion Override 'ToString'.
        #endregion Public Methods
    }
}
