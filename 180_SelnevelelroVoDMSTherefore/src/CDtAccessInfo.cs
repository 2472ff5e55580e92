namespace Selnevel.elroVo.DMS.Therefore
{
    using System;
    using System.Collections.Generic;
    using System.Diagnostics;
    using System.Diagnostics.CodeAnalysis;
    using System.Globalization;
    using System.IO;
    using System.Runtime.CompilerServices;
    using System.Text;
    using System.Windows;
    using System.Windows.Interop;
    using System.Xml;
    using System.Xml.XPath;

    using Selnevel.iW.Common.Library.Data;
    using Selnevel.iW.Common.Library.IO;
    using Selnevel.iW.Common.Library.Log;
    using Selnevel.elroVo.Common.Data;
    using Selnevel.elroVo.DMS.Exception;
    using Selnevel.elroVo.DMS.Utility;
    using Selnevel.elroVo.Library.UI;

    /// <summary>
    /// The Therefore access information class.
    /// </summary>
    [CDtClassId(0x05, 0x01, 0x01)]
    public class CDtAccessInfo : IDtAccessInfoDMSV430
    {
        #region constant values

        /// <summary>
        /// Relative folder passed to CIwAppEnvironment.GetCommonAppDataPath; the result becomes
        /// PLUGIN_PATH, under which the icons and the capability file are looked up.
        /// </summary>
        private const string PLUGIN_FOLDER = "Plugin\\Therefore";
        private const string GLOSSARY_RESOURCE_NAME = "gl_elrovo_plugin_therefore.xaml";

        /// <summary>
        /// Looked up directly under PLUGIN_PATH by GetCapability; if the file is absent the plug-in
        /// reports no capability.
        /// </summary>
        private const string CAPABILITY_FILE_NAME = "AccessInfoCapability.xml";

        /// <summary>
        /// The current version of this plugin.
        /// </summary>
        private const string ADDIN_PLUGIN_VERSION = "4.3.0.0";

        /// <summary>
        /// Icon resolution on x axis
        /// </summary>
        internal const int RESOLUTION_X = 16;

        /// <summary>
        /// Icon resolution on y axis
        /// </summary>
        internal const int RESOLUTION_Y = 16;

        /// <summary>
        /// Evaluated once, when the type is first used, and shared by every instance; all plug-in
        /// file paths below are built from it.
        /// </summary>
        internal static readonly string PLUGIN_PATH = CIwAppEnvironment.GetCommonAppDataPath(PLUGIN_FOLDER);

        /// <summary>
        /// On Windows this yields PLUGIN_PATH followed by \Image\ico_therefore_library.png; also
        /// handed to the capability as DefaultIconPath_ON.
        /// </summary>
        internal static readonly string DEFAULT_ICON_PATH_ON =
                PLUGIN_PATH + Path.DirectorySeparatorChar + "Image" + Path.DirectorySeparatorChar + "ico_therefore_library.png";

        /// <summary>
        /// Same folder as the connected icon; also handed to the capability as DefaultIconPath_OFF.
        /// </summary>
        internal static readonly string DEFAULT_ICON_PATH_OFF =
                PLUGIN_PATH + Path.DirectorySeparatorChar + "Image" + Path.DirectorySeparatorChar + "ico_therefore_library_off.png";

        #endregion

        #region private fields

        /// <summary>
        /// external library regist dialog
        /// </summary>
        private CDtAccessInfoRegisterDialog m_dialog;

        /// <summary>
        /// the casted value of connection manager
        /// </summary>
        private IDtConnectionManager m_castedConnectionManager;

        /// <summary>
        /// the validator
        /// </summary>
        private CDtLibraryValidator m_libraryValidator;

        /// <summary>
        /// Static, so the glossary is fetched once and then shared by every instance and every
        /// dialog; it is only read through GlossaryResourceDic.
        /// </summary>
        private static ResourceDictionary s_glossaryResourceDic = null;

        private bool m_isRecyclerAccessRightAndDeleteTimeWarningMessages;

        #endregion

        #region public properties

        /// <summary>
        /// Gets or sets the connection manager.
        /// </summary>
        /// <value>The connection manager.</value>
        public object ConnectionManager { get; set; }

        /// <summary>
        /// Gets or sets the default value of access information.
        /// </summary>
        /// <value>The default value of access information.</value>
        /// <seealso cref="CDtLibraryAccessInfo"/>
        public CDtLibraryAccessInfo DefaultAccessInformation { get; set; }

        /// <summary>
        /// Gets or sets the access informations to register.
        /// </summary>
        /// <value>The access informations to register.</value>
        /// <seealso cref="CDtLibraryAccessInfo"/>
        public IList<CDtLibraryAccessInfo> AccessInformationList { get; private set; }

        /// <summary>
        /// Gets casted connection manager.
        /// </summary>
        /// <value>casted connection manager.</value>
        /// <seealso cref="ConnectionManager"/>
        internal IDtConnectionManager CastedConnectionManager
        {
            // The first successful cast is kept, so assigning ConnectionManager afterwards does
            // not change what is returned. A failed cast yields null and is retried on the next
            // read.
            get
            {
                if (this.m_castedConnectionManager == null)
                {
                    this.m_castedConnectionManager = this.ConnectionManager as IDtConnectionManager;
                }

                return this.m_castedConnectionManager;
            }
        }

        /// <summary>
        /// Gets the library validator.
        /// </summary>
        /// <value>The library validator.</value>
        private CDtLibraryValidator LibraryValidator
        {
            // Created on first use, so a list set through SetNameRestrict before any dialog is
            // shown stays on the same validator the dialog receives.
            get
            {
                if (this.m_libraryValidator == null)
                {
                    this.m_libraryValidator = new CDtLibraryValidator();
                }

                return this.m_libraryValidator;
            }
        }

        private static ResourceDictionary GlossaryResourceDic
        {
            // Lazy and unlocked; the lookup runs again only while the cached value is still null.
            get
            {
                if (s_glossaryResourceDic == null)
                {
                    s_glossaryResourceDic = 
                        CDtPluginGlossary.Instance.GetGlossaryResource(GLOSSARY_RESOURCE_NAME);
                }

                return s_glossaryResourceDic;
            }
        }

        public bool IsTrialConnection { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether the recycler warning messages are shown.
        /// This plugin always reports <c>false</c>.
        /// </summary>
        public bool IsRecyclerAccessRightAndDeleteTimeWarningMessages
        {
            get
            {
                // The getter ignores the stored value; only ToString reads the field.
                return false;
            }

            set
            {
                this.m_isRecyclerAccessRightAndDeleteTimeWarningMessages = value;
            }
        }

        #endregion

        #region IDtAccessInfo methods

        /// <summary>
        /// Executes this instance.
        /// (Synchronous processing)
        /// </summary>
        /// <returns>the created values of access information.</returns>
        /// <remarks>Display the registration dialog, creating an <see cref="CDtLibraryAccessInfo" />.</remarks>
        [MethodImpl(MethodImplOptions.NoInlining)]
        [CDtApiId("DMT", "70")]
        public IList<CDtLibraryAccessInfo> Execute()
        {
            // The process main window handle is the owner candidate when the caller supplies none.
            var intPtr = Process.GetCurrentProcess().MainWindowHandle;

            // Get the owner window object
            if (this.ShowDialog(intPtr))
            {
                // Each call starts a new list, so it holds only the entry of this confirmed
                // dialog; entries from earlier calls are not returned again.
                return this.AccessInformationList;
            }
            else
            {
                // Return empty list.
                return new List<CDtLibraryAccessInfo>();
            }
        }

        /// <summary>
        /// Executes this instance.
        /// (Synchronous processing)
        /// </summary>
        /// <returns>the created values of access information.</returns>
        /// <remarks>Display the registration dialog, creating an <see cref="CDtLibraryAccessInfo" />.</remarks>
        [MethodImpl(MethodImplOptions.NoInlining)]
        [CDtApiId("DMT", "70")]
        public IList<CDtLibraryAccessInfo> Execute(int i_owner)
        {
            // Get the owner window object
            if (this.ShowDialog(i_owner))
            {
                // The integer is taken as a Win32 window handle and applied through
                // WindowInteropHelper in initializeDialog.
                return this.AccessInformationList;
            }
            else
            {
                // Return empty list.
                return new List<CDtLibraryAccessInfo>();
            }
        }

        /// <summary>
        /// Executes this instance.
        /// (Synchronous processing)
        /// </summary>
        /// <returns>the created values of access information.</returns>
        /// <remarks>Display the registration dialog, creating an <see cref="CDtLibraryAccessInfo" />.</remarks>
        [MethodImpl(MethodImplOptions.NoInlining)]
        [CDtApiId("DMT", "70")]
        public IList<CDtLibraryAccessInfo> Execute(Window i_ownerWindow)
        {
            // A WPF owner is assigned directly to the dialog's Owner property.
            if (this.ShowDialog(i_ownerWindow))
            {
                return this.AccessInformationList;
            }
            else
            {
                // Return empty list.
                return new List<CDtLibraryAccessInfo>();
            }
        }

        /// <summary>
        /// Executes this instance.
        /// (Synchronous processing)
        /// </summary>
        /// <returns>the created values of access information.</returns>
        /// <remarks>Display the registration dialog, creating an <see cref="CDtLibraryAccessInfo" />.</remarks>
        [MethodImpl(MethodImplOptions.NoInlining)]
        [CDtApiId("DMT", "80")]
        public CDtLibraryAccessInfo Execute(CDtLibraryAccessInfo i_libAccess, bool i_force)
        {
            throw CDtDMSNotImplementedException.NewInstance("This method is not suppoerted by plugin.");
        }

        /// <summary>
        /// Sets the restrict name for validate register dialog.
        /// </summary>
        /// <param name="i_restricts">The list of restrict name to set.</param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        [CDtApiId("DMT", "70")]
        public void SetNameRestrict(IList<string> i_restricts)
        {
            // Replaces the whole list; a null list is swapped for an empty one when the next
            // dialog is set up.
            this.LibraryValidator.NameRestrict = i_restricts;
        }

        /// <summary>
        /// Deletes the specified index.
        /// </summary>
        /// <param name="i_target">the target object to delete</param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        [CDtApiId("DMT", "71")]
        public void Delete(CDtLibraryAccessInfo i_target)
        {
        }

        /// <summary>
        /// Version upgrade processing of access information to be used after the next version.
        /// </summary>
        /// <param name="i_optionsNode">nodes to be included in the RestApiResult of call GetServerOptions.</param>
        /// <returns>No value is returned.</returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        [CDtApiId("DMT", "72")]
        public IList<XmlNode> Upgrade(IXPathNavigable i_optionsNode)
        {
            return null;
        }

        /// <summary>
        /// Gets the plugin version.
        /// </summary>
        /// <returns>The version of plugin</returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        [CDtApiId("DMT", "73")]
        public string GetPluginVersion()
        {
            return ADDIN_PLUGIN_VERSION;
        }

        /// <summary>
        /// Gets the capability.
        /// </summary>
        /// <returns>The capability data</returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        [CDtApiId("DMT", "74")]
        public CDtAccessInfoCapability GetCapability()
        {
            // Example: PLUGIN_PATH followed by \AccessInfoCapability.xml.
            string capabilityFilePath = PLUGIN_PATH + Path.DirectorySeparatorChar + CAPABILITY_FILE_NAME;
            if (File.Exists(capabilityFilePath))
            {
                // Loads the glossary first if needed, because the capability texts are resolved
                // through it.
                return CDtAccessInfoCapabilityManager.GetCapability(
                    capabilityFilePath,
                    GlossaryResourceDic);
            }
            else
            {
                // A missing capability file is not an error here; callers receive null.
                return null;
            }
        }

        /// <summary>
        /// Determines whether the specified library name is valid.
        /// </summary>
        /// <param name="libraryName">Name of the library.</param>
        /// <returns>
        ///   <c>true</c> if the specified library name is valid; otherwise, <c>false</c>.
        /// </returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        [CDtApiId("DMT", "75")]
        public bool IsValidLibraryName(string libraryName)
        {
             // Shows a message box as a side effect when the name is rejected.
             return CDtLibraryValidator.IsValidLibraryName(libraryName);
        }

        /// <summary>
        /// Determines whether the specified library path is valid.
        /// </summary>
        /// <param name="libraryPath">The library path.</param>
        /// <returns>
        ///   <c>true</c> if the specified library path is valid; otherwise, <c>false</c>.
        /// </returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        [CDtApiId("DMT", "76")]
        public bool IsValidLibraryPath(string libraryPath)
        {
            // Inverts the duplicate check, so an unreadable cabinet list also reports the path as
            // invalid, while a missing cabinet list reports it as valid.
            return !CDtLibraryValidator.IsDuplicatedPath(libraryPath);
        }

        /// <summary>
        /// Creates the library root.
        /// </summary>
        /// <param name="i_libAccess">The i_lib access.</param>
        /// <returns>the  create access information</returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        [CDtApiId("DMT", "77")]
        public CDtLibraryAccessInfo CreateLibraryRoot(CDtLibraryAccessInfo i_libAccess)
        {
            // Null in gives null out; otherwise the same instance is changed and returned.
            if (i_libAccess == null)
            {
                return null;
            }

            i_libAccess.LibraryType = (int)DtItemType.LIBRARY;
            return i_libAccess;
        }

        /// <summary>
        /// Changes the path from library.
        /// </summary>
        /// <param name="i_libraryRoot">The i_library root.</param>
        /// <returns>converting result string</returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        [CDtApiId("DMT", "78")]
        public string ChangePathFromLibrary(string i_libraryRoot)
        {
             return i_libraryRoot;
        }

        /// <summary>
        /// Gets the host data.
        /// </summary>
        /// <param name="i_path">The path.</param>
        /// <param name="i_timeout">The timeout.</param>
        /// <returns>Host data of document</returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        [CDtApiId("DMT", "79")]
        public CDtHostData GetHostData(string i_path, int i_timeout)
        {
            // Only http and https addresses are accepted; the plug-in version is passed along with
            // the request.
            return CDtCommonFunctions.GetHostDataForUri(i_path, i_timeout, new [] { Uri.UriSchemeHttp, Uri.UriSchemeHttps },  GetPluginVersion());
        }

        /// <summary>
        /// Shows the detail config dialog.
        /// </summary>
        /// <param name="i_detailData"></param>
        /// <param name="i_owner">The i_owner.</param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        [CDtApiId("DMT", "81")]
        public CDtDetailData ShowDetailConfigDialog(CDtDetailData i_detailData, Window i_owner)
        {
            return null;
        }

        /// <summary>
        /// Checks the library import.
        /// </summary>
        /// <param name="i_libraryPath">The library path.</param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        [CDtApiId("DMT", "82")]
        public void CheckLibraryImport(string i_libraryPath)
        {
        }

        /// <summary>
        /// Loads the glossary.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        [CDtApiId("DMT", "83")]
        public void LoadGlossary()
        {
            // Loads under the same resource name that GlossaryResourceDic reads from.
            CDtPluginGlossary.Instance.LoadGlossary(GLOSSARY_RESOURCE_NAME);
        }

        #endregion

        #region public method

        /// <summary>
        /// Debug用の文字列化メソッド
        /// </summary>
        /// <returns>name と value を集めた文字列</returns>
        public override string ToString()
        {
            StringBuilder sb = new System.Text.StringBuilder();

            sb.AppendFormat(CultureInfo.CurrentCulture, "ConnectionManager=[{0}],", this.ConnectionManager);
            sb.AppendFormat(CultureInfo.CurrentCulture, "IsTrialConnection=[{0}]", this.IsTrialConnection);
            // Uses the backing field because the property always returns false.
            sb.AppendFormat(CultureInfo.CurrentCulture, "IsRecyclerAccessRightAndDeleteTimeWarningMessages=[{0}]", this.m_isRecyclerAccessRightAndDeleteTimeWarningMessages);
            sb.AppendFormat(
                CultureInfo.CurrentCulture, "DefaultAccessInformation=[{0}],", this.DefaultAccessInformation);
            sb.AppendFormat(
                CultureInfo.CurrentCulture, "AccessInformationList=[{0}],", this.AccessInformationList);

            return sb.ToString();
        }

        #endregion

        #region protected and internal method

        /// <summary>
        /// Shows the dialog.
        /// </summary>
        /// <param name="i_owner">The owner.</param>
        /// <returns><c>true</c> if ok is clicked, otherwise <c>false</c>.</returns>
        protected virtual bool ShowDialog(object i_owner)
        {
            // Not reached by LogFunctionEnd when the dialog throws, because the end entry is
            // logged only after the try block.
            CDtLogging.LogFunctionStart(CIwLogger.GetMethodName("ShowDialog"), string.Empty);

            // Initialize the properties.
            this.initializeInformation();

            // access to host and dialog display.
            bool isOK = false;
            try
            {
                // After a normal show, showRegisterDialog has already cleared m_dialog, so the
                // finally block closes a dialog only when initializeDialog threw before that
                // method's own try.
                isOK = this.showRegisterDialog(i_owner);
            }
            finally
            {
                // Close the dialog.
                if (this.m_dialog != null)
                {
                    // Close has to run while m_dialog still refers to the dialog; the field is not
                    // reset here.
                    this.m_dialog.Close();
                }
            }

            CDtLogging.LogFunctionEnd(CIwLogger.GetMethodName("ShowDialog"), string.Empty);
            return isOK;
        }

        #endregion

        #region private method

        /// <summary>
        /// Initializes the properties.
        /// </summary>
        private void initializeInformation()
        {
            // Start from an empty list.
            this.AccessInformationList = new List<CDtLibraryAccessInfo>();

            // Assert the default value of access information.
            if (this.DefaultAccessInformation == null)
            {
                // A caller-supplied default is used as is; only a missing one is created here.
                this.DefaultAccessInformation = new CDtLibraryAccessInfo();

                // Fill the icon image path.
                this.DefaultAccessInformation.IconGroupEx.Add("on", null);
                // Null "on"/"off" entries make initializeDialog load the default icon files.
                this.DefaultAccessInformation.IconGroupEx.Add("off", null);
            }
        }

        /// <summary>
        /// Shows the register dialog.
        /// </summary>
        /// <param name="i_owner">The i_owner.</param>
        /// <returns><c>true</c> when the ok button is clicked, otherwise <c>false</c>.</returns>
        private bool showRegisterDialog(object i_owner)
        {
            // Initialize the dialog.
            this.initializeDialog(i_owner);

            // A WPF window cannot be shown again after it closes, so a new dialog is built on each
            // call and the reference is always dropped in the finally block.
            try
            {
                // Show the dialog.
                var isOk = this.m_dialog.ShowDialog().Value;

                // Add the creaed library to the list
                if (isOk)
                {
                    // Read only after OK; a cancelled dialog adds nothing.
                    var libAccess = this.m_dialog.AccessInformation;
                    this.AccessInformationList.Add(libAccess);
                }

                return isOk;
            }
            finally
            {
                this.m_dialog = null;
            }
        }

        /// <summary>
        /// Initializes the dialog.
        /// </summary>
        /// <param name="i_owner">The i_owner.</param>
        private void initializeDialog(object i_owner)
        {
            // A new dialog is built on every call, with the shared glossary.
            this.m_dialog = newDialog();

            // Set the owner of the dialog.
            if (i_owner is int)
            {
                // A Win32 handle has no WPF Window object, so ownership is set through the interop
                // helper instead.
                WindowInteropHelper interopHelper = new WindowInteropHelper(this.m_dialog);
                IntPtr handle = new IntPtr((int)i_owner);
                interopHelper.Owner = handle;
            }
            else
            {
                Window win = i_owner as Window;
                if (win != null)
                {
                    this.m_dialog.Owner = win;
                }

                // else we will not set the owner window.
            }

            // Pre-fills the address and display name from the default access information; null
            // leaves the boxes empty.
            this.m_dialog.TextBoxLibraryURL.Text = this.DefaultAccessInformation.LibraryRootPath;
            this.m_dialog.TextBoxLibraryName.Text = this.DefaultAccessInformation.DisplayName;
            
            // Guarantees the dialog never receives a null restriction list.
            this.LibraryValidator.NameRestrict = this.LibraryValidator.NameRestrict ?? new List<string>();
            this.m_dialog.LibraryValidator = this.LibraryValidator;

            // connected icon
            CDtIconData dtIconDataConnect = this.DefaultAccessInformation.IconGroupEx["on"] as CDtIconData;
            if (dtIconDataConnect != null)
            {
                // The preview always shows the stored icon path, whether or not it is a user icon.
                this.m_dialog.ImageConnect.Source = CDtIconManager.LoadIcon(dtIconDataConnect.Path, RESOLUTION_X, RESOLUTION_Y);
                if (dtIconDataConnect.IsUserIcon)
                {
                    // The user icon is loaded into the dialog before RemoveUserIcon is called on
                    // the same path.
                    this.m_dialog.IconImage_ON = CDtIconManager.LoadIcon(dtIconDataConnect.Path, RESOLUTION_X, RESOLUTION_Y);
                    CDtIconManager.RemoveUserIcon(dtIconDataConnect.Path);
                }
            }
            else
            {
                // No stored icon data: the preview falls back to the plug-in's default connected
                // icon.
                this.m_dialog.ImageConnect.Source = CDtIconManager.LoadIcon(DEFAULT_ICON_PATH_ON, RESOLUTION_X, RESOLUTION_Y);
            }

            // disconnected icon
            CDtIconData dtIconDataDisconnect = this.DefaultAccessInformation.IconGroupEx["off"] as CDtIconData;
            if (dtIconDataDisconnect != null)
            {
                // Same handling as the connected icon, for the disconnected state.
                this.m_dialog.ImageDisconnect.Source = CDtIconManager.LoadIcon(dtIconDataDisconnect.Path, RESOLUTION_X, RESOLUTION_Y);
                if (dtIconDataDisconnect.IsUserIcon)
                {
                    this.m_dialog.IconImage_OFF = CDtIconManager.LoadIcon(dtIconDataDisconnect.Path, RESOLUTION_X, RESOLUTION_Y);
                    // RemoveUserIcon runs only after both loads of this path.
                    CDtIconManager.RemoveUserIcon(dtIconDataDisconnect.Path);
                }
            }
            else
            {
                // No stored icon data: the preview falls back to the plug-in's default
                // disconnected icon.
                this.m_dialog.ImageDisconnect.Source = CDtIconManager.LoadIcon(DEFAULT_ICON_PATH_OFF, RESOLUTION_X, RESOLUTION_Y);
            }

            // Assigned last; it is null when ConnectionManager is not an IDtConnectionManager.
            this.m_dialog.ConnectionManager = this.CastedConnectionManager;
        }

        private static CDtAccessInfoRegisterDialog newDialog()
        {
            return new CDtAccessInfoRegisterDialog(GlossaryResourceDic);
        }
        #endregion
    }
}
