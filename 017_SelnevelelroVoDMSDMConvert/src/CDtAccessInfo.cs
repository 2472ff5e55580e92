namespace Selnevel.elroVo.DMS.DMConvert
{
    using System;
    using System.Collections.Generic;
    using System.IO;
    using System.Text;
    using System.Xml;
    using System.Xml.XPath;
    using Selnevel.elroVo.Common.Data;
    using Selnevel.elroVo.DMS.Exception;
    using Selnevel.elroVo.DMS.Utility;
    using System.Windows;
    using System.Globalization;
    using Selnevel.iW.Common.Library.Data;
    using System.Runtime.CompilerServices;
    using System.Security.Permissions;

    /// <summary>
    /// This class implements interface for converter (External Connection Plugin).
    /// </summary>
    public class CDtAccessInfo : IDtAccessInfoDMSV430, IDtAccessInfoDMSV420, IDtAccessInfoDMSV410, IDtAccessInfoDMSV340, IDtAccessInfoDMSV330, IDtAccessInfoDMSV310, IDtAccessInfoDMS
    {
        /// <summary>
        /// The Thumbnail Resolution.
        /// </summary>
        private const int RESOLUTION_X = 16;

        /// <summary>
        /// The Thumbnail Resolution.
        /// </summary>
        private const int RESOLUTION_Y = 16;

        /// <summary>
        /// Plugin Folder string.
        /// </summary>
        private const string PLUGIN_FOLDER = @"Plugin\Convert";

		/// <summary>
		/// UserInterface.DLLのログメッセージ出力で使用するモジュールID。
		/// </summary>
		internal const string MODULE_ID = "CNV";

        /// <summary>
        /// Glossary resource name.
        /// </summary>
        private const string GLOSSARY_RESOURCE_NAME = "gl_elrovo_plugin_convert.xaml";
        
        /// <summary>
        /// Capability filename.
        /// </summary>
        private const string CAPABILITY_FILE_NAME = @"AccessInfoCapability.xml";

        /// <summary>
        /// This plugin version.
        /// </summary>
        private const string ADDIN_PLUGIN_VERSION = "3.1.5.0";
        /// <summary>
        /// The flag, that is know how  to handle Recycler AccessRight and DeleteTime Warning Messages.
        /// </summary>
        private bool m_isRecyclerAccessRightAndDeleteTimeWarningMessages;

        /// <summary>
        /// Define the glossary resource dictonary.
        /// </summary>
        private static ResourceDictionary s_glossaryResourceDic;
        
		/// <summary>
		/// The library validator.
		/// </summary>
		private CDtLibraryValidator m_libraryValidator;

		/// <summary>
		/// Gets the LibraryValidator object.
		/// </summary>
		/// <value>The LibraryValidator object.</value>
		private CDtLibraryValidator LibraryValidator
		{
			get
			{
				// The validator is created on first use and then reused. This keeps the
				// NameRestrict list set through SetNameRestrict on the same validator that Execute
				// uses.
				if (this.m_libraryValidator != null)
				{
					return this.m_libraryValidator;
				}

				this.m_libraryValidator = new CDtLibraryValidator();

				return this.m_libraryValidator;
			}
		}

        /// <summary>
        /// Gets or sets the instance of Scanner Manager.
        /// </summary>
        /// <value>
        /// The instance of Scanner Manager;
        /// </value>
        public object ConnectionManager
        {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets a value indicating whether this instance is trial connection.
        /// </summary>
        /// <value>
        /// <c>true</c> if this instance is trial connection; otherwise, <c>false</c>.
        /// </value>
        public bool IsTrialConnection
        {
            get;
            set;
        }

        /// <summary>
        /// Indicates the which action to take, for recycler. 
        /// <returns>
        /// <c>true</c>, if we work undre the system recycler access right;
        /// <c>false</c>, if we work under the Writer group access right.
        /// </returns>
        /// </summary>
        /// <remarks>
        /// This property is ignored!
        /// </remarks>
        public bool IsRecyclerAccessRightAndDeleteTimeWarningMessages
        {
            get 
            {
                // The getter always returns false. The stored value is read only by ToString.
                return false;
            }
            set
            {
                m_isRecyclerAccessRightAndDeleteTimeWarningMessages = value;
            }
        }

        /// <summary>
        /// Gets glossary resource dictionary.
        /// </summary>
        /// <value>
        /// resource dictionary
        /// </value>
        private static ResourceDictionary GlossaryResourceDic
        {
            get
            {
                //// if member value hasn't been set yet, get glossary resource dictionary and set it.
                if (null == s_glossaryResourceDic)
                {
                    // This cache is separate from the one in CDtAccessInfoUtility, though both
                    // load the same resource name. Unlike that one, it is filled without a lock.
                    s_glossaryResourceDic = CDtPluginGlossary.Instance.GetGlossaryResource(GLOSSARY_RESOURCE_NAME);
                }

                return s_glossaryResourceDic;
            }
        }

        #region IDtAccessInfoDMSV430
        /// <summary>
        /// Execute when [Search Folder] button click.
        /// </summary>
        /// <returns>
        /// Converter access information.
        /// </returns>
        [CDtApiId(MODULE_ID, "70")]
        [SecurityPermission(SecurityAction.Demand, UnmanagedCode = true)]
        [MethodImpl(MethodImplOptions.NoInlining)]
        public IList<CDtLibraryAccessInfo> Execute()
        {
            // Folder search is not offered by this plugin; all three Execute overloads for it
            // throw.
            throw CDtDMSNotImplementedException.NewInstance("This method is not suppoerted by Convert-Plugin.");
        }

        /// <summary>
        /// Execute when [Search Folder] button click.
        /// </summary>
        /// <param name="i_owner">Owner window handle.</param>
        /// <returns>
        /// Converter access information.
        /// </returns>
        [CDtApiId(MODULE_ID, "70")]
        [MethodImpl(MethodImplOptions.NoInlining)]
        public IList<CDtLibraryAccessInfo> Execute(int i_owner)
        {
            throw CDtDMSNotImplementedException.NewInstance("This method is not suppoerted by Convert-Plugin.");
        }

        /// <summary>
        /// Execute when [Search Folder] button click.
        /// </summary>
        /// <param name="i_ownerWindow">Owner window instance.</param>
        /// <returns>
        /// Converter access information.
        /// </returns>
        [CDtApiId(MODULE_ID, "70")]
        [MethodImpl(MethodImplOptions.NoInlining)]
        public IList<CDtLibraryAccessInfo> Execute(Window i_ownerWindow)
        {
            throw CDtDMSNotImplementedException.NewInstance("This method is not suppoerted by Convert-Plugin.");
        }

        /// <summary>
        /// Executes the specified i_lib Access.
        /// </summary>
        /// <param name="i_libAccess">i_lib Access.</param>
        /// <param name="i_force">if set to <c>true</c> [i_force].</param>
        /// <returns>
        /// the exception occured in validation
        /// </returns>
        /// <exception cref="CDtDMSException">i_libAccess is null</exception>
        /// <exception cref="CDtDMSException">LibraryPath is not Uri</exception>
        /// <exception cref="CDtLibraryDuplicateException">Library is already exists, contained or including.</exception>
        /// <exception cref="CDtNotIndexingLocationException">No set indexing, folder different, or the drive template has not set up</exception>
        /// <exception cref="CDtIndexingServiceUnreadyException">Indexing service not exists</exception>
        /// <exception cref="CDtLibraryUsedException">The directory used by other instance</exception>
        /// <exception cref="CDtLibraryIncludingException">The target library including another library</exception>
        [CDtApiId(MODULE_ID, "70")]
		[MethodImpl(MethodImplOptions.NoInlining)]
		public CDtLibraryAccessInfo Execute(CDtLibraryAccessInfo i_libAccess, bool i_force)
        {
            // Is exists
			if (i_libAccess == null)
			{
				// Error code 10 identifies a null argument.
				throw new CDtDMSException("i_libAccess is null.", null, MODULE_ID, 10);
			}
			
			string path = i_libAccess.LibraryRootPath;
			Uri uri = null;
			// RelativeOrAbsolute also accepts relative strings, so only text that fails both forms
			// is rejected with code 11.
			if(!Uri.TryCreate(path, UriKind.RelativeOrAbsolute, out uri))
			{
				throw new CDtDMSException("LibraryPath is not Uri.", null, MODULE_ID, 11);
			}
			
			// The local path is used for the file-system checks. The cabinet id is used for the
			// duplicate check and is stored on the result.
			string localPath = CDtCommonFunctions.GetLocalUriString(uri);
            // If the path or duplicate checks throw, the owner check below is never reached. A
            // rejected library therefore never has its author rewritten in dtConverter.iwu.
            string cabinetId = CDtCommonFunctions.ConvertFromLocalPathToCabinetId(localPath);

			// Validate library path
			LibraryValidator.ValidateLibraryPath(localPath);

			// Duplicate check
            CDtLibraryValidator.CheckLibraryDuplicated(cabinetId);

			// Check Owner 
			CDtAccessInfoUtility.CheckLibraryOwner(localPath, i_force);

            // The caller's object is modified and returned; no copy is made.
            CDtLibraryAccessInfo convAccess = i_libAccess;

            // Cleared first so a warning from an earlier call does not survive.
            convAccess.InformationException = null;
            convAccess.LibraryType = (int)DtItemType.LIBRARY;
            // From here on, LibraryRootPath holds the cabinet id rather than the path the caller
            // passed in.
            convAccess.LibraryRootPath = cabinetId;

            // Indexing check
            DtIndexingStatus status = CDtAccessInfoUtility.CheckIndexing(localPath);
            // Indexing problems do not stop registration. They are attached as
            // InformationException, and for OK the field stays null.
            switch (status)
            {
                case DtIndexingStatus.NotIndexingLocation:
                    // Not indexing
                    CDtNotIndexingLocationException notIndException = CDtNotIndexingLocationException.NewInstance("not indexing location.");
                    notIndException.NotIndexingLocation = cabinetId;
                    convAccess.InformationException = notIndException;
                    break;
                case DtIndexingStatus.ServiceUnready:
                    // Indexer not exists.
                    CDtIndexingServiceUnreadyException serviceUnreadyException = CDtIndexingServiceUnreadyException.NewInstance("indexing service unready.");
                    convAccess.InformationException = serviceUnreadyException;
                    break;
            }
            
			return convAccess;
        }

        /// <summary>
        /// Set library name restrict.
        /// </summary>
        /// <param name="i_restricts">reserved name list</param>
        [CDtApiId("CNV", "70")]
		[MethodImpl(MethodImplOptions.NoInlining)]
		public void SetNameRestrict(IList<string> i_restricts)
		{
			// The list is stored by reference, so later changes to it by the caller affect
			// validation.
			this.LibraryValidator.NameRestrict = i_restricts;
        }

        /// <summary>
        /// Deletes the specified target Converter library.
        /// </summary>
        /// <param name="i_target">i_target Converter library Access information.</param>
        [CDtApiId("CNV", "71")]
		[MethodImpl(MethodImplOptions.NoInlining)]
		public void Delete(CDtLibraryAccessInfo i_target)
        {
        }
        #endregion IDtAccessInfoDMSV430

        #region IDtAccessInfoDMSV420
        /// <summary>
        /// Upgrade the Library Version when upgrade installation done.
        /// </summary>
        /// <param name="i_optionsNode">Converter library options node.</param>
        /// <returns>
        /// Converter library access information.
        /// </returns>
        [CDtApiId("CNV", "72")]
		[MethodImpl(MethodImplOptions.NoInlining)]
		public IList<XmlNode> Upgrade(IXPathNavigable i_optionsNode)
        {
            // not need.
            return null;
        }
        #endregion IDtAccessInfoDMSV420

        #region IDtAccessInfoDMSV410
        /// <summary>
        /// Return the version number of the plugin.
        /// </summary>
        /// <returns>
        /// Converter plugin version.
        /// </returns>
        [CDtApiId("CNV", "73")]
		[MethodImpl(MethodImplOptions.NoInlining)]
		public string GetPluginVersion()
        {
            // The version string is also passed to GetHostDataForUri.
            return ADDIN_PLUGIN_VERSION;
        }

        /// <summary>
        /// To acquire the property of plugin.
        /// </summary>
        /// <returns>
        /// CDtAccessInfoCapability Converter plugin capability.
        /// </returns>
        [CDtApiId("CNV", "74")]
		[MethodImpl(MethodImplOptions.NoInlining)]
		public CDtAccessInfoCapability GetCapability()
        {
            string dirPath = CIwAppEnvironment.GetCommonAppDataPath(PLUGIN_FOLDER, LocaleType.Current);
            string setFileName = dirPath + Path.DirectorySeparatorChar + CAPABILITY_FILE_NAME;

            // Null is returned when the capability file is absent. Parse and read errors from the
            // manager propagate to the caller.
            if (File.Exists(setFileName))
            {
                return CDtAccessInfoCapabilityManager.GetCapability(setFileName, GlossaryResourceDic);
            }

            return null;
        }

        /// <summary>
        /// Determine whether the library name is available.
        /// </summary>
        /// <param name="libraryName">Converter library name.</param>
        /// <returns>
        /// bool, True is available, False is unavaileble.
        /// </returns>
        [CDtApiId("CNV", "75")]
		[MethodImpl(MethodImplOptions.NoInlining)]
		public bool IsValidLibraryName(string libraryName)
        {
            return CDtLibraryValidator.IsValidLibraryName(libraryName);
        }

        /// <summary>
        /// Determine whether the library path is valid.
        /// </summary>
        /// <param name="libraryPath">Converter Library path.</param>
        /// <returns>
        /// bool, True is valid, False is invalid.
        /// </returns>
        [CDtApiId("CNV", "76")]
		[MethodImpl(MethodImplOptions.NoInlining)]
		public bool IsValidLibraryPath(string libraryPath)
        {
            return false;
        }

        /// <summary>
        /// Register Converter Library
        /// </summary>
        /// <param name="i_libAccess">Converter Library access information.</param>
        /// <returns>
        /// Converter Library access information.
        /// </returns>
        [CDtApiId("CNV", "77")]
		[MethodImpl(MethodImplOptions.NoInlining)]
		public CDtLibraryAccessInfo CreateLibraryRoot(CDtLibraryAccessInfo i_libAccess)
        {
            // not need.
            return null;
        }
        #endregion IDtAccessInfoDMSV410

        #region IDtAccessInfoDMSV340
        /// <summary>
        /// Get path for Converter Library.
        /// </summary>
        /// <param name="i_libraryRoot">Converter Library root path.</param>
        /// <returns>
        /// Converter library path.
        /// </returns>
        [CDtApiId("CNV", "78")]
		[MethodImpl(MethodImplOptions.NoInlining)]
		public string ChangePathFromLibrary(string i_libraryRoot)
        {
            try
            {
                // An IOException is logged and yields an empty string. Other exceptions propagate.
                return CDtCommonFunctions.ConvertFromCabinetIdToLocalPath(i_libraryRoot);
            }
            catch (IOException e)
            {
                //// invalid character exists in library id.
                CDtLogging.LogErrorException(e);
            }

            return string.Empty;
        }

        /// <summary>
        /// Get owner information of Converter Library.
        /// </summary>
        /// <param name="i_path">The query path.</param>
        /// <param name="i_timeout">The query timeout.</param>
        /// <returns>
        /// CDtHostData information of library.
        /// </returns>
        [CDtApiId("CNV", "79")]
		[MethodImpl(MethodImplOptions.NoInlining)]
		public CDtHostData GetHostData(string i_path, int i_timeout)
        {
            // Only file URIs are accepted as hosts.
            return CDtCommonFunctions.GetHostDataForUri(i_path, i_timeout, new string[] { Uri.UriSchemeFile }, GetPluginVersion());
        }
        #endregion IDtAccessInfoDMSV340

        #region IDtAccessInfoDMSV330
        /// <summary>
        /// Show the detail configuration dialog. Not supported by this plugin.
        /// </summary>
        /// <param name="i_detailData">Detail informations</param>
        /// <param name="i_owner">Self configure dialog owner</param>
        /// <returns>Detail informations</returns>
        [CDtApiId("CNV", "81")]
		[MethodImpl(MethodImplOptions.NoInlining)]
		public CDtDetailData ShowDetailConfigDialog(CDtDetailData i_detailData, Window i_owner)
        {
            // Convを含む親子関係は、IDtAccessInfoDMS.Executeで、登録時のみチェック。
            return null;
        }
		#endregion IDtAccessInfoDMSV330
		
		#region IDtAccessInfoDMSV310
        /// <summary>
        /// Confirm availability of external access information.
        /// </summary>
        /// <param name="i_libraryPath">Library root path.</param>
        /// <exception cref="CDtLibraryIncludingException">Exceptions occurred when parent or child directory's dt.iwu exists.</exception>
        [CDtApiId("CNV", "82")]
		[MethodImpl(MethodImplOptions.NoInlining)]
		public void CheckLibraryImport(string i_libraryPath)
        {
            // Format change from Cabinet ID to Local path.
            try
            {
                // Get target directory check dt.iwu.
                string targetDir = CDtCommonFunctions.ConvertFromCabinetIdToLocalPath(i_libraryPath);

                // The parent check runs before the child check, and either one throws
                // CDtLibraryIncludingException out of this method. That exception is not caught
                // below.
                if (System.IO.Directory.Exists(targetDir))
                {
					// Check parent folder
					CDtAccessInfoUtility.CheckExistsIwuInParent(targetDir);

					// Check children folder
					CDtAccessInfoUtility.CheckExistsIwuInChildren(targetDir);
				}
				else
				{
					// DirectoryNotFoundException derives from IOException, so it is caught and
					// logged below. A missing folder therefore does not fail the call.
					throw new DirectoryNotFoundException(i_libraryPath + " not exists.");
				}
            }
            catch (ArgumentException e)
            {
                CDtLogging.LogErrorException(e);
            }
            catch (IOException f)
            {
                CDtLogging.LogErrorException(f);
            }
            catch (UnauthorizedAccessException g)
            {
                CDtLogging.LogErrorException(g);
            }
        }
        #endregion IDtAccessInfoDMSV310

        #region IDtAccessInfoDMS
        /// <summary>
        /// Load glossaries.
        /// </summary>
        [CDtApiId("CNV", "83")]
		[MethodImpl(MethodImplOptions.NoInlining)]
		public void LoadGlossary()
        {
            CDtPluginGlossary.Instance.LoadGlossary(GLOSSARY_RESOURCE_NAME);
        }
        #endregion IDtAccessInfoDMS

        #region IO1
        /// <summary>
        /// Format this object properties to string.
        /// </summary>
        /// <returns>
        /// A string, who represents all properies of this object.
        /// </returns>
        public override string ToString()
        {
            StringBuilder readableStr = new StringBuilder();

            // CurrentCulture is used, so how the values are formatted follows the user's locale.
            readableStr.AppendFormat(CultureInfo.CurrentCulture, "ConnectionManager=[{0}],", this.ConnectionManager);
            readableStr.AppendFormat(CultureInfo.CurrentCulture, "IsTrialConnection=[{0}]", this.IsTrialConnection);
            readableStr.AppendFormat(CultureInfo.CurrentCulture, "IsRecyclerAccessRightAndDeleteTimeWarningMessages=[{0}]", this.m_isRecyclerAccessRightAndDeleteTimeWarningMessages);

            return readableStr.ToString();
        }
        #endregion IO1
    }
}
