using System;
using Selnevel.elroVo.DMS;
using System.Xml;
using Selnevel.iW.Common.Library.Data;
using System.IO;
using System.Xml.XPath;
using System.Diagnostics;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Security.Permissions;
using System.Windows;
using System.Windows.Interop;
using Selnevel.elroVo.Common.Data;
using Selnevel.elroVo.DMS.Exception;
using Selnevel.elroVo.DMS.Utility;
using Selnevel.elroVo.DMS.Utility.IwzToolkit.Fax;
using Selnevel.elroVo.Library.UI;

namespace Selnevel.elroVo.DMS.Fax
{
    /************************************************************************//**
    ///  @brief elroVo-DMS用プラグイン インタフェースの実装クラスです。
    ///
    /// 設定ダイアログの表示や表示項目の取得を行います。
    ///****************************************************************************/
    public class CDtAccessInfo : IDtAccessInfoDMS
    {
        #region Member variables

        /// <summary>
        /// CabinetIcon to Static JpegImage Resolution X.
        /// </summary>
        private const int RESOLUTION_X = 16;

        /// <summary>
        /// CabinetIcon to Static JpegImage Resolution Y.
        /// </summary>
        private const int RESOLUTION_Y = 16;


        private static readonly string PLUGIN_FOLDER = @"Plugin\Fax";
        /// <summary>
        /// Static initializers run in textual order, so PLUGIN_FOLDER must stay above this line and
        /// this line above the icon paths that use PLUGIN_PATH; reordering would read null and
        /// build paths without the folder part.
        /// </summary>
        private static readonly string PLUGIN_PATH = CIwAppEnvironment.GetAppDataRootPath(AppDataType.Common) + Path.DirectorySeparatorChar + PLUGIN_FOLDER;

        /// <summary>
        /// Get default icon path on.
        /// </summary>
        internal static readonly string DEFAULT_ICON_PATH_ON = PLUGIN_PATH + Path.DirectorySeparatorChar + "Neutral" + Path.DirectorySeparatorChar + "Image" + Path.DirectorySeparatorChar + "ico_fax_library.png";

        /// <summary>
        /// Get defalut icon path off.
        /// </summary>
        internal static readonly string DEFAULT_ICON_PATH_OFF = PLUGIN_PATH + Path.DirectorySeparatorChar + "Neutral" + Path.DirectorySeparatorChar + "Image" + Path.DirectorySeparatorChar + "ico_fax_library_off.png";

        /// <summary>
        /// Glossary plugin resouce file name
        /// </summary>
        private const string GLOSSARY_PLUGIN_RESOURCE_NAME = "gl_elrovo_plugin_fax.xaml";

        /// <summary>
        /// Capability file name
        /// </summary>
        private const string CAPABILITY_FILE_NAME = "AccessInfoCapability.xml";

        /// <summary>
        /// Shadow library plugin version
        /// </summary>
        private const string ADDIN_PLUGIN_VERSION = "3.1.1.0";

        /// <summary>
        /// Validator
        /// </summary>
        private CDtLibraryValidator m_libraryValidator;

        /// <summary>
        /// glossary 
        /// </summary>
        private static ResourceDictionary s_glossaryResourceDic = null;

        #endregion

        #region Method

        /// <summary>
        /// It executes a module by Owner window handler.
        /// </summary>
        /// <returns>AccessInformation list</returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        [CDtApiId("FAX", "70")]
        [SecurityPermission(SecurityAction.Demand, UnmanagedCode = true)]
        public IList<CDtLibraryAccessInfo> Execute()
        {
            // Fix-up the review result(CheckID=2736), handle can be 0
            IntPtr handle = System.Diagnostics.Process.GetCurrentProcess().MainWindowHandle;
            // Get the plug-in's GUI, whether its modal dialog box
            if (this.ShowDialog(handle) == true)
            {
                // Return for user input, not cancel
                return this.AccessInformationList;
            }
            // When the Cancel return to empty list
            return new List<CDtLibraryAccessInfo>();
        }

        /// <summary>
        ///  It executes a module by Owner window handler.
        /// </summary>
        /// <param name="i_owner">owner window handler.</param>
        /// <returns>AccessInformation list</returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        [CDtApiId("FAX", "70")]
        public IList<CDtLibraryAccessInfo> Execute(int i_owner)
        {
            // Get the plug-in's GUI, whether its modal dialog box
            if (this.ShowDialog(i_owner) == true)
            {
                // Return for user input, not cancel
                return this.AccessInformationList;
            }
            // At the time of the Cancel return to empty list
            return new List<CDtLibraryAccessInfo>();
        }

        /// <summary>
        ///  It executes a module by Owner window.
        /// </summary>
        /// <param name="i_ownerWindow">Owner window instance.</param>
        /// <returns>AccessInformation list</returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        [CDtApiId("FAX", "70")]
        public IList<CDtLibraryAccessInfo> Execute(Window i_ownerWindow)
        {
            // Get the plug-in's GUI, whether its modal dialog box
            if (this.ShowDialog(i_ownerWindow) == true)
            {
                // Return for user input, not cancel
                return this.AccessInformationList;
            }
            // At the time of the Cancel return to empty list
            return new List<CDtLibraryAccessInfo>();
        }

        #endregion

        #region GUI

        /// <summary>
        /// It Shows Dialog
        /// </summary>
        /// <param name="i_owner">Owner Window is int type or Window type</param>
        /// <returns>true:It could show a dialog safety / false:Any error has occurred and it didn't open</returns>
        protected virtual bool ShowDialog(object i_owner)
        {
            // LogFunctionEnd below is reached only on the normal path; handled errors return early
            // and edit-mode errors rethrow without it.
            CDtLogging.LogFunctionStart(System.Reflection.MethodBase.GetCurrentMethod().Name);
            //---------------------------------------------------------
            // Initialize Access Information
            //---------------------------------------------------------
            initializeInformation();

            //---------------------------------------------------------
            // Get Library Manager Instance
            //---------------------------------------------------------
            CDtLibraryManager manager = CDtFaxLibraryManager.GetFaxInstance();

            //---------------------------------------------------------
            // It determines whether library was registered.
            //---------------------------------------------------------
            bool isEdit = false;
            // isEdit turns true once a library exists, even if connecting later fails, so the
            // dialog can open in edit mode with isConnect false.
            bool isConnect = false;
            try
            {
                //------------------------------------------------------
                // It gets first one in registered library.
                //------------------------------------------------------
                IList<CDtLibraryData> libraires = manager.GetLibraryList();
                // Only the first registered fax library is loaded as the edit target; any further
                // entries are ignored here.
                CDtLibraryData firstLibrary = null;
                if (null != libraires && libraires.Count > 0)
                {
                    isEdit = true;
                    firstLibrary = libraires[0];
                    this.DefaultAccessInformation.DisplayName = firstLibrary.DisplayName;
                    this.DefaultAccessInformation.LibraryRootPath = firstLibrary.LibraryRootPath;

                    // The active span lookup needs the local path, while ProtocolHandler below
                    // keeps the cabinet id form.
                    string path = CDtCommonFunctions.ConvertFromCabinetIdToLocalPath(this.DefaultAccessInformation.LibraryRootPath);

                    //------------------------------------------------------
                    // It evaluates the connection.
                    //------------------------------------------------------
                    if (null != this.CastedConnectionManger)
                    {
                        // CabinetPath has to be set before Connect so the connection targets this
                        // library.
                        this.CastedConnectionManger.ProtocolHandler.CabinetPath = this.DefaultAccessInformation.LibraryRootPath;
                        if (false == this.CastedConnectionManger.Connected)
                        {
                            this.CastedConnectionManger.Connect(i_owner);
                        }

                        // Checked again because Connect can return without connecting and without
                        // throwing.
                        if (true == this.CastedConnectionManger.Connected)
                        {
                            //----------------------------------------------
                            // Getting active span information
                            //----------------------------------------------
                            m_originalActiveSpan = CDtCabinetIwz.GetActiveSpanSetting(path, typeof(CDtAccessInfoRegisterDialog));
                            // Kept so the edit branch can compare it with the span chosen in the
                            // dialog; without a connection it stays at its previous value, Normal
                            // on first use.
                            this.ActiveSpan = m_originalActiveSpan;
                            isConnect = true;
                        }
                    }
                }
            }
            catch (CDtLibraryConnectionException)
            {
                // A connection failure is not fatal; the dialog still opens, only without
                // connected edit settings.
                isConnect = false;
            }

            //---------------------------------------------------------
            // It creates Dialog and shows
            //---------------------------------------------------------
            bool rtn = false;
            try
            {
                rtn = showRegisterDialog(i_owner, isEdit, isConnect);
            }
            catch (CDtSecurityException se)
            {
                // In edit mode these exceptions go to the caller; in register mode the user sees
                // the selected path with a code per exception type (DMF070006, 07, 08) and false
                // is returned.
                if (true == isEdit) { throw; } // Edit mode

                CDtMessageBoxHelper.ShowMessageBox(
                    false
                        , "MG_FHL_0004"
                        , Dialog.SelectedPath
                        , "DMF070006"
                );
                CDtLogging.LogErrorException(se);
                return false;
            }
            catch (IOException ioe)
            {
                if (true == isEdit) { throw; } // Edit mode

                CDtMessageBoxHelper.ShowMessageBox(
                    false
                        , "MG_FHL_0004"
                        , Dialog.SelectedPath
                        , "DMF070007"
                );
                CDtLogging.LogErrorException(ioe);
                return false;
            }
            catch (UnauthorizedAccessException ue)
            {
                if (true == isEdit) { throw; } // Edit mode

                CDtMessageBoxHelper.ShowMessageBox(
                    false
                        , "MG_FHL_0004"
                        , Dialog.SelectedPath
                        , "DMF070008"
                );
                CDtLogging.LogErrorException(ue);
                return false;
            }
            finally
            {
                // Runs on every exit, including the rethrows in edit mode.
                if (null != Dialog)
                {
                    Dialog.Close();
                }
            }

            CDtLogging.LogFunctionEnd(System.Reflection.MethodBase.GetCurrentMethod().Name);
            return rtn;
        }

        /// <summary>
        /// It shows register dialog.
        /// </summary>
        /// <param name="owner">Owner Window.</param>
        /// <param name="i_isEdit">At the time of editing IsEdit True.</param>
        /// <param name="i_isConnect">At the time of connection  IsConnect True.</param>
        /// <returns>true:DialogBox:OKButtonClicked / false:CancelButtonClicked</returns>
        private bool showRegisterDialog(object owner
            , bool i_isEdit
            , bool i_isConnect)
        {
            //------------------------------------------------------
            // It creates Dialog.
            //------------------------------------------------------
            initializeDialog(owner, i_isEdit, i_isConnect);

            //------------------------------------------------------
            // It does not have to Show, Clicked Cancel Button
            //------------------------------------------------------
            if (false == Dialog.ShowDialog().Value)
            {
                return false;
            }
            // LibraryRootPath is in local path form here; it is turned into a cabinet id before
            // the capacity check and before it is stored.
            CDtLibraryAccessInfo accessInfo = Dialog.AccessInformation;

            //------------------------------------------------------
            // In the event of a registration that is not edited.
            //------------------------------------------------------
            if (false == i_isEdit)
            {
                //------------------------------------------------------
                // Can you here to check whether it is possible to register a library
                //   -Maximum registration of the library-
                // Do you want to register a library
                //------------------------------------------------------
                CDtLibraryManager libManager = CDtLibraryManager.GetInstance();
                // Only the cabinet id is filled in; the other fields are null, as the check needs
                // only the path.
                CDtLibraryData checkLibraryData = new CDtLibraryData(null, null, CDtCommonFunctions.ConvertFromLocalPathToCabinetId(accessInfo.LibraryRootPath), false, null, null);
                if (false == libManager.CanAddNewLibrary(checkLibraryData))
                {
                    // Max item
                    CDtMessageBoxHelper.ShowMessageBox(
                        false
                        , "MG_FHL_0006"
                        , checkLibraryData.LibraryRootPath
                        , "DMF070027"
                    );

                    // restore
                    restoreAccessInformation();

                    // Each rejection reopens a new dialog by recursion with the restored input;
                    // this ends only when the user cancels or the input passes every check.
                    return showRegisterDialog(owner, i_isEdit, i_isConnect);
                }

                //------------------------------------------------------
                //  Checks whether the parent and child libraries. 
                //------------------------------------------------------
                if (((false == CDtAccessInfoUtility.RelativeLibrariesCheckBreak)
                    && (CDtAccessInfoUtility.ExistsLibrarySettingsInParent(accessInfo.LibraryRootPath, GlossaryResourceDic, true, false) == true))
                        || (CDtAccessInfoUtility.ExistsLibrarySettingsInParent(accessInfo.LibraryRootPath, GlossaryResourceDic, false, true) == true))
                {
                    // restore
                    restoreAccessInformation();

                    // Reached when the first parent check (skipped while
                    // RelativeLibrariesCheckBreak is set) or the second check, which always runs,
                    // finds existing settings; no message is shown here, unlike the other
                    // rejections.
                    return showRegisterDialog(owner, i_isEdit, i_isConnect);
                }

                //------------------------------------------------------
                // Evaluates whether there are hidden item and/or system item in the item you want
                // to register as a browse library.
                //------------------------------------------------------
                if (true == CDtAccessInfoUtility.ExistsHiddenOrSystemItems(accessInfo.LibraryRootPath))
                {
                    // Hidden or system items in the chosen folder block registration.
                    CDtMessageBoxHelper.ShowMessageBox(
                        false 
                        , "MG_FHL_0007"
                        , "DMF070025"
                    );

                    // restore
                    restoreAccessInformation();

                    return showRegisterDialog(owner, i_isEdit, i_isConnect);
                }

                // Create Library ID
                string libraryId = CDtAccessInfoUtility.CreateLibraryId();

                //------------------------------------------------------
                // It calls create setting.
                //------------------------------------------------------
                if (CDtAccessInfoUtility.CreateLibrarySettings(
                    accessInfo,
                    (int)Dialog.ActiveSpan,
                    libraryId,
                    true,
                    Dialog.ActiveSpanDisplayTable) == true)
                {
                    // Only successful settings are added; when CreateLibrarySettings returns false
                    // the method still returns true with nothing added.
                    setCabinetAccessInfomation(accessInfo);
                }
            }
            //------------------------------------------------------
            // For editing
            //------------------------------------------------------
            else
            {
                //------------------------------------------------------
                // Whether or not there are differences in the active span confirmation message
                //   There is a difference in active span is edited
                //------------------------------------------------------
                if (m_originalActiveSpan != Dialog.ActiveSpan)
                {
                    // Unlike the register branch, restoreAccessInformation is not called, so the
                    // reopened dialog starts from the previous defaults and active span.
                    if (CDtMessageBoxHelper.ShowMessageBox(false, "MG_FHL_0012", "DMF070026").MessageResult == DtMessageResult.No)
                    {
                        return showRegisterDialog(owner, i_isEdit, i_isConnect);
                    }

                    //----------------------------------------------
                    // It calls create setting.
                    //----------------------------------------------
                    if (CDtAccessInfoUtility.CreateLibrarySettings(
                        accessInfo,
                        (int)Dialog.ActiveSpan,
                        null, 
                        false,
                        null) == true)
                    {
                        setCabinetAccessInfomation(accessInfo);
                    }
                }
                else
                {
                    // An edit with an unchanged active span counts as a cancel, so Execute returns
                    // an empty list and other edits are not returned.
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// Restore Access Information.
        /// </summary>
        private void restoreAccessInformation()
        {
            // Keeps what the user typed so the reopened dialog shows it; the path goes back to
            // cabinet id form, the same form used when defaults come from a registered library.
            this.DefaultAccessInformation = Dialog.AccessInformation;
            this.DefaultAccessInformation.LibraryRootPath = CDtCommonFunctions.ConvertFromLocalPathToCabinetId(this.DefaultAccessInformation.LibraryRootPath);
            this.ActiveSpan = Dialog.ActiveSpan;

            //------------------------------------------------------
            // Delete the folder you created while in edit
            //------------------------------------------------------
            Dialog.DeleteCreatedFolder();
        }

        /// <summary>
        /// It Initializes Dialog.
        /// </summary>
        /// <param name="owner">Owner Window</param>
        /// <param name="i_isEdit">At the time of editing IsEdit True.</param>
        /// <param name="i_isConnect">At the time of connection  IsConnect True.</param>
        private void initializeDialog(object owner
            , bool i_isEdit
            , bool i_isConnect)
        {
            // A new dialog replaces the previous one on every call, including each recursive
            // reopen.
            Dialog = createDialog(i_isEdit);

            // An int owner is a Win32 handle and is attached through WindowInteropHelper; a Window
            // is set directly; any other value, null included, leaves the dialog without an owner.
            if (owner is int)
            {
                WindowInteropHelper helper = new WindowInteropHelper(Dialog);
                IntPtr owner_h = new IntPtr((int)owner);
                helper.Owner = owner_h;
            }
            else
            {
                Window ownerWin = owner as Window;
                if (null != ownerWin)
                {
                    Dialog.Owner = ownerWin;
                }
            }

            // Defaults and span must be set before SetEditSetting so edit mode starts from them.
            Dialog.DefaultAccessInformation = this.DefaultAccessInformation;
            Dialog.ActiveSpan = this.ActiveSpan;

            if (i_isEdit == true)
            {
                Dialog.SetEditSetting(i_isConnect);
            }

            // SetNameRestrict may store null; the dialog always gets a list, empty when nothing is
            // restricted.
            this.LibraryValidator().NameRestrict = this.LibraryValidator().NameRestrict ?? new List<string>();
            Dialog.LibraryValidator = this.LibraryValidator();
        }

        /// <summary>
        /// It creates register dialog instance.
        /// </summary>
        /// <param name="i_isEdit">
        /// If the value of this parameter true then create dialog for edit mode.
        /// </param>
        /// <returns>It created instance.</returns>
        private static CDtAccessInfoRegisterDialog createDialog(bool i_isEdit)
        {
            // In edit mode the path is fixed, so path validation and folder creation are turned
            // off; sample data is never copied.
            CDtAccessInfoRegisterDialog dialog = new CDtAccessInfoRegisterDialog(GlossaryResourceDic);
            dialog.ButtonOkClickedInspector.IHaveToDoValidFolderPath
                = (i_isEdit == false);
            dialog.ButtonOkClickedInspector.IHaveToDoCreateFolder
                = (i_isEdit == false);
            dialog.ButtonOkClickedInspector.IHaveToDoCopySampleDatas = false;
            dialog.BrowseDialogRunOverInspector.IHaveToDoValidFolderPath
                = (i_isEdit == false);
            CDtLogging.LogComment("CreateDialog Success.");
            return dialog;
        }

        /// <summary>
        /// It gets creates dialog.
        /// </summary>
        private CDtAccessInfoRegisterDialog Dialog
        {
            get;
            set;
        }

        /// <summary>
        /// It gets Shadow Librry Name Validator
        /// </summary>
        /// <returns>It gets instance.</returns>
        private CDtLibraryValidator LibraryValidator()
        {
            // Created once and reused, so restrictions from SetNameRestrict are still there when
            // the dialog is built.
            if (null != m_libraryValidator)
            {
                return m_libraryValidator;
            }
            m_libraryValidator = new CDtLibraryValidator();
            return m_libraryValidator;
        }

        #endregion

        #region Data

        /// <summary>
        /// It initializes information.
        /// </summary>
        private void initializeInformation()
        {
            // Each Execute starts from a new list, so a second Execute on the same instance does
            // not return entries added before.
            this.AccessInformationList = new List<CDtLibraryAccessInfo>();
            if (null == this.DefaultAccessInformation)
            {
                this.DefaultAccessInformation = new CDtLibraryAccessInfo();
                // Added only when the object is new, so the "on" and "off" keys are never added
                // twice.
                this.DefaultAccessInformation.IconGroupEx.Add("on", null);
                this.DefaultAccessInformation.IconGroupEx.Add("off", null);
            }

            // Each show starts from the last span read from a connected library.
            this.ActiveSpan = m_originalActiveSpan;
        }

        /// <summary>
        /// Set library access information.
        /// </summary>
        /// <param name="info">Access information.</param>
        private void setCabinetAccessInfomation(
            CDtLibraryAccessInfo info)
        {
            // Callers always receive the root path as a cabinet id, not as a local path.
            info.LibraryRootPath = CDtCommonFunctions.ConvertFromLocalPathToCabinetId(info.LibraryRootPath);
            this.AccessInformationList.Add(info);
        }

        /// <summary>
        /// Set defalut access information.
        /// </summary>
        protected CDtLibraryAccessInfo DefaultAccessInformation
        {
            get;
            set;
        }

        /// <summary>
        /// It gets list of access information.
        /// </summary>
        protected IList<CDtLibraryAccessInfo> AccessInformationList
        {
            get;
            private set;
        }

        /// <summary>
        /// It gets / sets propery that determines an absence of the library connection from this module.
        /// </summary>
        public bool IsTrialConnection
        {
            get;
            set;
        }

        /// <summary>
        ///  It gets the original active span.
        /// </summary>
        private DtActiveSpan m_originalActiveSpan = DtActiveSpan.Months12;

        /// <summary>
        ///  It gets / sets active span.
        /// </summary>
        private DtActiveSpan ActiveSpan
        {
            get;
            set;
        }

        /// <summary>
        ///  It gets Glossary Limit Dictionary.
        /// </summary>
        private static ResourceDictionary GlossaryResourceDic
        {
            get
            {
                // Built once and then shared by every instance and by GetCapability.
                if (null == s_glossaryResourceDic)
                {
                    s_glossaryResourceDic = new ResourceDictionary();
                    CDtGlossaryHelper.AddGlossaryResource(
                        s_glossaryResourceDic.MergedDictionaries
                        , GLOSSARY_PLUGIN_RESOURCE_NAME);
                }
                return s_glossaryResourceDic;
            }
        }

        #endregion

        #region Converter

        /// <summary>
        /// It gets connection manager.
        /// </summary>
        public object ConnectionManager
        {
            get;
            set;
        }

        /// <summary>
        /// It gets connection IDtConnectionManager
        /// </summary>
        private IDtConnectionManager CastedConnectionManger
        {
            // Null when ConnectionManager is unset or of another type; the connection step is then
            // skipped and isConnect stays false.
            get { return this.ConnectionManager as IDtConnectionManager; }
        }

        #endregion

        #region Delete

        /// <summary>
        /// Implement your associated module code that deletes the specified shadow library 
        /// of registration information in cabinet manager.
        /// </summary>
        /// <param name="i_target">Access information to delete.</param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        [CDtApiId("FAX", "71")]
        public void Delete(CDtLibraryAccessInfo i_target)
        {
            /* There is no delete process it does not create it 
             * --------------------------------------------------------------------------*/
        }

        #endregion

        #region Upgrade

        /// <summary>
        /// It creates a Setting file for Shadow Library from Retention Setting file.
        /// </summary>
        /// <param name="i_optionsNode">
        /// Upgrade targeted options
        /// </param>
        /// <returns>
        /// Created list of Shadow Library's Options(xml)
        /// </returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        [CDtApiId("FAX", "72")]
        public IList<XmlNode> Upgrade(IXPathNavigable i_optionsNode)
        {
            /* Since there is no shadow library, do nothing
             * --------------------------------------------------------------------------*/

            return null;
        }

        #endregion

        #region Bridge library plugin version

        /// <summary>
        /// Bridge library plugin version
        /// </summary>
        /// <returns>Version of Bridge library plugin</returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        [CDtApiId("FAX", "73")]
        public string GetPluginVersion()
        {
            // The same version is handed to GetHostDataForUri.
            return ADDIN_PLUGIN_VERSION;
        }

        #endregion

        #region Capability

        /// <summary>
        /// It returns capability information of bridge library plugin
        /// </summary>
        /// <returns>Capability</returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        [CDtApiId("FAX", "74")]
        public CDtAccessInfoCapability GetCapability()
        {
            // AccessInfoCapability.XMLlfullpath
            string capabilityFullPath = CIwAppEnvironment.GetCommonAppDataPath(PLUGIN_FOLDER, LocaleType.Neutral)
                + Path.DirectorySeparatorChar + CAPABILITY_FILE_NAME;
            // A missing file returns null instead of throwing; this path uses the common app data
            // root, not PLUGIN_PATH.
            if (File.Exists(capabilityFullPath))
            {
                return CDtAccessInfoCapabilityManager.GetCapability(capabilityFullPath, GlossaryResourceDic);
            }
            else
            {
                return null;
            }
        }

        #endregion

        #region Validater

        /// <summary>
        /// It validates library name.
        /// </summary>
        /// <param name="libraryName">library name.</param>
        /// <returns>true:Validation result is normal / false:Validation result is abnormality</returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        [CDtApiId("FAX", "75")]
        public bool IsValidLibraryName(string libraryName)
        {
            // Files add by the specification checks are not performed.
            return true;
        }

        /// <summary>
        /// It validates library path.
        /// </summary>
        /// <param name="libraryPath">library path.</param>
        /// <returns>true:Validation result is normal / false:Validation result is abnormality</returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        [CDtApiId("FAX", "76")]
        public bool IsValidLibraryPath(string libraryPath)
        {
            // Static check of the path only; NameRestrict has no effect here.
            return CDtLibraryValidator.IsValidLibraryPath(libraryPath);
        }

        #endregion

        #region Other APIs

        /// <summary>
        /// This API create library root path.
        /// </summary>
        /// <param name="i_libAccess">specify library path.</param>
        /// <returns>create library root path.</returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        [CDtApiId("FAX", "77")]
        public CDtLibraryAccessInfo CreateLibraryRoot(CDtLibraryAccessInfo i_libAccess)
        {
            // do actually nothing.
            return i_libAccess;
        }

        /// <summary>
        /// New change library path host
        /// </summary>
        /// <param name="i_libraryRoot">library path</param>
        /// <returns>New change library path host</returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        [CDtApiId("FAX", "78")]
        public string ChangePathFromLibrary(string i_libraryRoot)
        {
            try
            {
                // Only IOException is logged and mapped to an empty string; any other exception
                // reaches the caller.
                return CDtCommonFunctions.ConvertFromCabinetIdToLocalPath(i_libraryRoot);
            }
            catch (IOException exIo)
            {
                // In the plug-in of the DMS, you can catch by Exception, but not recommended.
                // Because there is a need for warning and user control of other Exception
                CDtLogging.LogErrorException(exIo);
            }
            return string.Empty;
        }

        /// <summary>
        /// It gets host data.
        /// </summary>
        /// <param name="i_path">target path.</param>
        /// <param name="i_timeout">time out value.</param>
        /// <returns>host data.</returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        [CDtApiId("FAX", "79")]
        public CDtHostData GetHostData(
            string i_path
            , int i_timeout)
        {
            // Only the file URI scheme is accepted for this library.
            return CDtCommonFunctions.GetHostDataForUri(
                i_path
                , i_timeout
                , new string[]{
                    Uri.UriSchemeFile
                }
                , GetPluginVersion());
        }

        #endregion

        #region SetNameRestrict

        /// <summary>
        /// It sets the name restriction.
        /// </summary>
        /// <param name="i_restricts">List of name string</param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        [CDtApiId("FAX", "70")]
        public void SetNameRestrict(IList<string> i_restricts)
        {
            // Replaces the whole list; null is allowed and becomes an empty list when the dialog
            // is set up.
            this.LibraryValidator().NameRestrict = i_restricts;
        }

        #endregion
    }
}
