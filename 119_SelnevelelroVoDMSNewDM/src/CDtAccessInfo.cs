using Selnevel.iW.Common.Library.Data;
using Selnevel.elroVo.DMS.Logging;
using Selnevel.elroVo.Common.Data;
using Selnevel.elroVo.DMS;
using Selnevel.elroVo.DMS.Exception;
using Selnevel.elroVo.DMS.Utility;
using Selnevel.elroVo.Library.UI;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.IO;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Security.Permissions;
using System.Text;
using System.Windows;
using System.Windows.Interop;
using System.Xml;
using System.Xml.XPath;

namespace Selnevel.elroVo.DMS.NewDM
{
	/// <summary>Access informatioin registration user interface</summary>
	public class CDtAccessInfo : IDtAccessInfoDMSV430, IDtAccessInfoDMSV420, IDtAccessInfoDMSV410, IDtAccessInfoDMSV340, IDtAccessInfoDMSV330, IDtAccessInfoDMSV310, IDtAccessInfoDMS
	{
		/// <summary>Glossary resource relative path</summary>
		private const string GLOSSARY_RESOURCE_NAME = "gl_elrovo_plugin_newdm.xaml";

		/// <summary>Access information capability file name</summary>
		private const string CAPABILITY_FILE_NAME = "AccessInfoCapability.xml";

		/// <summary>Access information capability file path</summary>
		private const string PLUGIN_FOLDER = "Plugin\\iWDS";

		/// <summary>Current plugin version</summary>
		private const string ADDIN_PLUGIN_VERSION = "3.1.4.0";

		/// <summary>Access information registration dialog</summary>
		private CDtAccessInfoRegisterDialog m_dialog;

		/// <summary>
		/// Filled lazily by CastedConnectionManger from ConnectionManager; it stays null until a
		/// cast succeeds.
		/// </summary>
		private IDtConnectionManager m_castedConnectionManger;

		/// <summary>There is a possibility to change from the outside of DMS</summary>
		private bool m_isRecyclerAccessRightAndDeleteTimeWarningMessages;

		/// <summary>Glossary resource dictionary</summary>
		private static System.Windows.ResourceDictionary s_glossaryResourceDic;

		/// <summary>Validation for a library name or path.</summary>
		private CDtLibraryValidator m_libraryValidator;

		/// <summary>[EN]
		/// Execute the dialog for accessing the library.
		/// </summary>
		/// <returns>Information of registered libraries (List&lt;CDtLibraryAccessInfo&gt;)</returns>
		/// <exception cref="System.ArgumentNullException">case: AccessInformationList is null, DefaultAccessInformation is null.</exception>
		/// <exception cref="System.ArgumentException">If you have an error.</exception>
		/// <exception cref="System.ArgumentException">case: Some property of i_ownerWindow is null.</exception>
		/// <exception cref="System.ApplicationException">If you have an error.</exception>
		/// <exception cref="System.ApplicationException">case: Some property of i_ownerWindow is null.</exception>
		/// <exception cref="System.OperationCanceledException">case: Canceling registration.</exception>
		/// <exception cref="Selnevel.elroVo.Common.Exception.CDtLocationNotFoundException">if library location can not access.</exception>
		/// <exception cref="Selnevel.elroVo.Common.Exception.CDtDMSException">If your communication parameter are not enough</exception>
		/// <exception cref="Selnevel.elroVo.Common.Exception.CDtDMSException">case:Failure DMS authentication,Communication with DMS server has failed.</exception>
		/// <exception cref="Selnevel.elroVo.DMS.Exception.CDtDMSException">If you have an error</exception>
		/// <exception cref="Selnevel.elroVo.DMS.Exception.CDtLoginNotCompleteException">if login is not complete</exception>
		[CDtApiId("DMN", "70")]
		[SecurityPermission(SecurityAction.Demand, UnmanagedCode = true)]
		public IList<CDtLibraryAccessInfo> Execute()
		{
			// Uses this process's main window as the owner. MainWindowHandle is IntPtr.Zero when
			// the process has no main window, and an owner handle of zero leaves the dialog
			// without an owner.
			int mainWindowHandle = Process.GetCurrentProcess().MainWindowHandle.ToInt32();
			return Execute(mainWindowHandle);
		}

		/// <summary>
		///         [JP]
		///         ライブラリにアクセスするためのダイアログを実行する。
		/// </summary>
		/// <param name="i_owner">
		/// Window handle of owner window(int).<br />
		///     Receive the value of type int, This is the value casting the window handle of
		///     owner window to the int type.
		/// </param>
		/// <returns>List&lt;CDtLibraryAccessInfo&gt;</returns>
		/// <exception cref="System.ArgumentNullException">Raised if i_listTarget is NULL.</exception>
		/// <exception cref="System.ArgumentException">Raised if i_listTarget.Count is 0.</exception>
		/// <exception cref="System.ArgumentNullException">If your receiving argument is NULL.</exception>
		/// <exception cref="System.ApplicationException">Raised if your link server error, this exception will be raised.</exception>
		/// <exception cref="System.ApplicationException">Case: AccessInformationList is null, DefaultAccessInformation is null.</exception>
		/// <exception cref="System.OperationCanceledException">Case: Canceling registration.</exception>
		/// <exception cref="Selnevel.elroVo.Common.Exception.CDtLocationNotFoundException">if library location can not access.</exception>
		/// <exception cref="Selnevel.elroVo.Common.Exception.CDtDMSException">If your communication parameter are not enough</exception>
		/// <exception cref="Selnevel.elroVo.Common.Exception.CDtDMSException">Case:Failure DMS authentication,Communication with DMS server has failed.</exception>
		[CDtApiId("DMN", "70")]
		public IList<CDtLibraryAccessInfo> Execute(int i_owner)
		{
			Logging.CDtLogging.LogFunctionStart(MethodBase.GetCurrentMethod().Name, "");

			// Must run before the owner is set, because it creates m_dialog when none exists and
			// gives it the default access info, connection manager and validator.
			prepareShowDialog();

			// Set the dialog owner.
			WindowInteropHelper helper = new WindowInteropHelper(m_dialog);
			// The host passes the handle narrowed to int; wrapping it back in an IntPtr restores
			// it for WindowInteropHelper.
			IntPtr ptr = new IntPtr(i_owner);
			helper.Owner = ptr;

			// Execute the dialog for access the library.
			bool revelance = showDialogEngine();

			Logging.CDtLogging.LogFunctionEnd(MethodBase.GetCurrentMethod().Name, "");

			// On cancel an empty list is returned, never null, and AccessInformationList keeps
			// whatever it held before.
			if (revelance)
			{
				// This is the list the dialog produced, returned by reference, so the caller and
				// this instance share the same list.
				return AccessInformationList;
			}
			else
			{
				return new List<CDtLibraryAccessInfo>(0);
			}
		}

		/// <summary>
		///         ダイアログの起動前に、Ownerを指定するメソッドを追加
		/// </summary>
		/// <param name="i_ownerWindow"></param>
		/// <returns></returns>
		[CDtApiId("DMN", "70")]
		public IList<CDtLibraryAccessInfo> Execute(Window i_ownerWindow)
		{
			Logging.CDtLogging.LogFunctionStart(MethodBase.GetCurrentMethod().Name, "");

			// As in Execute(int), the dialog must exist before its Owner can be assigned.
			prepareShowDialog();

			// Set the dialog owner.
			m_dialog.Owner = i_ownerWindow;

			// Execute the dialog for access the library.
			bool revelance = showDialogEngine();

			Logging.CDtLogging.LogFunctionEnd(MethodBase.GetCurrentMethod().Name, "");

			if (revelance)
			{
				return AccessInformationList;
			}
			else
			{
				return new List<CDtLibraryAccessInfo>(0);
			}
		}

		/// <summary>
		/// Set item name restriction. 
		/// If you set restrictions, check item value (library path) avoid
		/// </summary>
		/// <param name="i_restricts">Restrictions (List&lt;string&gt;)</param>
		[CDtApiId("DMN", "70")]
		public void SetNameRestrict(IList<string> i_restricts)
		{
			// Null becomes an empty list so IsValidFolderName can always iterate it. A non-null
			// list is kept by reference, so later changes by the caller apply to the next
			// validation.
			LibraryValidator().NameRestrict = (i_restricts == null) ? new List<string>(0) : i_restricts;
		}

		/// <summary>
		///         [JP]
		///         指定されたライブラリの情報を使用してライブラリへ接続を行う。<br />
		///         1つのライブラリ情報を、複数人で使用した場合、ライブラリへのアクセスは先着以外、失敗する可能性がある。
		/// </summary>
		/// <param name="i_libAccess">ライブラリアクセス情報(CDtLibraryAccessInfo)</param>
		/// <param name="i_force">同一端末 強制指定フラグ</param>
		/// <returns>ライブラリアクセス情報(CDtLibraryAccessInfo)</returns>
		[CDtApiId("DMN", "70")]
		[MethodImpl(MethodImplOptions.NoInlining)]
		public CDtLibraryAccessInfo Execute(CDtLibraryAccessInfo i_libAccess, bool i_force)
		{
			throw CDtDMSNotImplementedException.NewInstance("This method is not suppoerted by plugin.");
		}

		[CDtApiId("DMN", "71")]
		[MethodImpl(MethodImplOptions.NoInlining)]
		public void Delete(CDtLibraryAccessInfo i_target)
		{
		}

		/// <summary>
		/// Get and set the connection manager.
		/// </summary>
		public object ConnectionManager { get; set; }

		/// <summary>[EN]
		/// Upgrade the library information.
		/// </summary>
		/// <param name="i_optionsNode">options</param>
		/// <returns>
		/// Node information which needs to be update (List&lt;XmlNode&gt;)
		/// </returns>
		[CDtApiId("DMN", "72")]
		[MethodImpl(MethodImplOptions.NoInlining)]
		public IList<XmlNode> Upgrade(IXPathNavigable i_optionsNode)
		{
			return null;
		}

		/// <summary>[EN]
		/// Get the version of plug-in.
		/// </summary>
		/// <returns>
		/// Plug-in's version.
		/// </returns>
		[CDtApiId("DMN", "73")]
		[MethodImpl(MethodImplOptions.NoInlining)]
		public string GetPluginVersion()
		{
			return ADDIN_PLUGIN_VERSION;
		}

		/// <summary>[EN]
		/// Get the capability as a plug-in.
		/// </summary>
		/// <returns>
		/// CDtAccessInfoCapability
		/// </returns>
		[CDtApiId("DMN", "74")]
		[MethodImpl(MethodImplOptions.NoInlining)]
		public CDtAccessInfoCapability GetCapability()
		{
			string commonAppDataPath = CIwAppEnvironment.GetCommonAppDataPath(PLUGIN_FOLDER, LocaleType.Neutral);
			var path = commonAppDataPath + Path.DirectorySeparatorChar + CAPABILITY_FILE_NAME;
			// A missing capability file yields null instead of an exception, so callers must
			// accept a null capability. A file that exists but cannot be read or parsed throws
			// from GetCapability.
			if (File.Exists(path))
			{
				return CDtAccessInfoCapabilityManager.GetCapability(path, GlossaryResourceDic);
			}
			else
			{
				return null;
			}
		}

		#region メソッド[IsValidLibraryName], [IsValidLibraryPath], [CreateLibraryRoot]

		/// <summary>[EN]
		///  Method that check the name of the library.
		/// </summary>
		/// <return>
		/// CDtLibraryAccessInfo
		/// </return>
		[CDtApiId("DMN", "75")]
		[MethodImpl(MethodImplOptions.NoInlining)]
		public bool IsValidLibraryName(string libraryName)
		{
			return CDtLibraryValidator.IsValidLibraryName(libraryName);
		}

		/// <summary>[EN]
		/// Method that check the path of the library.
		/// </summary>
		/// <return>
		/// CDtLibraryAccessInfo
		/// </return>
		[CDtApiId("DMN", "76")]
		[MethodImpl(MethodImplOptions.NoInlining)]
		public bool IsValidLibraryPath(string libraryPath)
		{
			// Checks run in this order: format, reserved words, then duplicates in Cabinets.xml.
			// Only the format failure shows its message here; the two later checks show their own.
			// The duplicate check reads a file, so it runs last.
			if (!CDtLibraryValidator.IsValidLibraryPath(libraryPath))
			{
				CDtMessageBoxHelper.ShowMessageBox(false, "MG_FLV_0008", new object[] { "EDMS070003" });
				return false;
			}

			// IsValidFolderName iterates NameRestrict, which must be non-null; SetNameRestrict and
			// prepareShowDialog both guarantee that.
			if (!LibraryValidator().IsValidFolderName(libraryPath))
			{
				return false;
			}

			// IsDuplicatedPath also returns true when Cabinets.xml exists but cannot be read, so a
			// read failure blocks registration.
			if (CDtLibraryValidator.IsDuplicatedPath(libraryPath))
			{
				return false;
			}

			return true;
		}

		/// <summary>[EN]
		/// Method that create the library root.
		/// </summary>
		/// <return>
		/// CDtLibraryAccessInfo
		/// </return>
		[CDtApiId("DMN", "77")]
		[MethodImpl(MethodImplOptions.NoInlining)]
		public CDtLibraryAccessInfo CreateLibraryRoot(CDtLibraryAccessInfo i_libAccess)
		{
			// Null in gives null out. Otherwise the same instance is changed in place and
			// returned, not a copy.
			if (i_libAccess == null)
			{
				return null;
			}

			i_libAccess.LibraryType = 3;

			return i_libAccess;
		}
		#endregion

		#region メソッド[ChangePathFromLibrary],[GetHostData],[ShowDetailConfigDialog],[CheckLibraryImport],[LoadGlossary]

		/// <summary>
		/// Change library root path to library path
		/// </summary>
		/// <param name="i_libraryRoot">Library root path</param>
		/// <returns>Library path</returns>
		[CDtApiId("DMN", "78")]
		[MethodImpl(MethodImplOptions.NoInlining)]
		public string ChangePathFromLibrary(string i_libraryRoot)
		{
			return i_libraryRoot;
		}

		/// <summary>
		/// on instance of CDtHostData parse i_path
		/// </summary>
		/// <param name="i_path">Librarypath</param>
		/// <param name="i_timeout">Polling timeout [ms]</param>
		/// <returns>CDtHostData</returns>
		[CDtApiId("DMN", "79")]
		[MethodImpl(MethodImplOptions.NoInlining)]
		public CDtHostData GetHostData(string i_path, int i_timeout)
		{
			// Only http and https paths are accepted here; the plugin version is passed in as
			// well.
			return CDtCommonFunctions.GetHostDataForUri(i_path, i_timeout, new string[] { Uri.UriSchemeHttp, Uri.UriSchemeHttps }, GetPluginVersion());
		}

		[CDtApiId("DMN", "81")]
		[MethodImpl(MethodImplOptions.NoInlining)]
		public CDtDetailData ShowDetailConfigDialog(CDtDetailData i_detailData, Window i_owner)
		{
			return null;
		}

		/// <summary>
		/// CheckLibraryImport
		/// </summary>
		/// <param name="i_libraryPath">file path</param>
		[CDtApiId("DMN", "82")]
		[MethodImpl(MethodImplOptions.NoInlining)]
		[SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods", MessageId = "0")]
		public void CheckLibraryImport(string i_libraryPath)
		{
		}

		/// <summary>
		/// Loads the glossary resource.
		/// </summary>
		/// <exception cref="System.IO.FileNotFoundException">If some error occurs.</exception>
		[CDtApiId("DMN", "83")]
		[MethodImpl(MethodImplOptions.NoInlining)]
		public void LoadGlossary()
		{
			// Uses the same resource name as GlossaryResourceDic.
			CDtPluginGlossary.Instance.LoadGlossary(GLOSSARY_RESOURCE_NAME);
		}

		#endregion

		/// <summary>
		/// Return a <see cref="System.String"/> that represents this instance.
		/// </summary>
		/// <returns>
		/// A <see cref="System.String"/> that represents this instance.
		/// </returns>
		public override string ToString()
		{
			var result = new StringBuilder();
			result.AppendFormat(CultureInfo.CurrentCulture, "ConnectionManager=[{0}],", ConnectionManager);
			result.AppendFormat(CultureInfo.CurrentCulture, "IsTrialConnection=[{0}]", IsTrialConnection);
			result.AppendFormat(
				CultureInfo.CurrentCulture,
				"IsRecyclerAccessRightAndDeleteTimeWarningMessages=[{0}]",
				m_isRecyclerAccessRightAndDeleteTimeWarningMessages);
			result.AppendFormat(CultureInfo.CurrentCulture, "DefaultAccessInformation=[{0}],", DefaultAccessInformation);
			result.AppendFormat(CultureInfo.CurrentCulture, "AccessInformationList=[{0}],", AccessInformationList);
			result.AppendFormat(CultureInfo.CurrentCulture, "CastedConnectionManger=[{0}],", CastedConnectionManger);

			return result.ToString();
		}

		private void prepareShowDialog()
		{
			// Keeps the property non-null even before any dialog has been confirmed.
			AccessInformationList = AccessInformationList ?? new List<CDtLibraryAccessInfo>();
			// showDialogEngine always clears m_dialog, so each Execute gets a new window; a closed
			// WPF window cannot be shown again.
			m_dialog = m_dialog ?? new CDtAccessInfoRegisterDialog(GlossaryResourceDic);
			m_dialog.DefaultAccessInfo = DefaultAccessInformation;
			m_dialog.ConnectionManager = CastedConnectionManger;

			// Check a single character string restrictions.
			LibraryValidator().NameRestrict = LibraryValidator().NameRestrict ?? new List<string>();

			// The dialog shares this validator, so name restrictions set through SetNameRestrict
			// also apply inside the dialog.
			m_dialog.LibraryValidator = LibraryValidator();
		}

		private bool showDialogEngine()
		{
			// ShowDialog returns a nullable bool that holds a value once a modal dialog closes;
			// only a confirmed dialog replaces AccessInformationList.
			try
			{
				// Execute the dialog for access the library.
				var ret = m_dialog.ShowDialog().Value;
				if (ret)
				{
					AccessInformationList = m_dialog.AccessInfoList;
				}

				return ret;
			}
			finally
			{
				// Cleared even when ShowDialog throws, so the next call never reuses a closed or
				// failed window.
				m_dialog = null;
			}
		}

		/// <summary>
		/// Created once per instance on first use, then shared by SetNameRestrict,
		/// IsValidLibraryPath and the dialog.
		/// </summary>
		private CDtLibraryValidator LibraryValidator()
		{
			if (m_libraryValidator != null)
			{
				return m_libraryValidator;
			}

			m_libraryValidator = new CDtLibraryValidator();
			return m_libraryValidator;
		}

		/// <summary>The default library information</summary>
		public CDtLibraryAccessInfo DefaultAccessInformation { get; set; }

		/// <summary>[EN]
		/// Returns the information of registered libraries.
		/// </summary>
		/// <returns>Access information list</returns>
		public IList<CDtLibraryAccessInfo> AccessInformationList { get; private set; }

		/// <summary>Kind of connection manager (DMS class) type is changed from InstanceManager class.</summary>
		internal IDtConnectionManager CastedConnectionManger
		{
			get
			{
				// Once a non-null cast is cached, reassigning ConnectionManager does not change
				// it. A value that is not an IDtConnectionManager gives null, and the cast is
				// tried again on the next read.
				if (m_castedConnectionManger == null)
				{
					m_castedConnectionManger = ConnectionManager as IDtConnectionManager;
				}

				return m_castedConnectionManger;
			}
		}

		public bool IsTrialConnection { get; set; }

		/// <summary>
		/// IsRecyclerAccessRightAndDeleteTimeWarningMessages
		/// </summary>
		public bool IsRecyclerAccessRightAndDeleteTimeWarningMessages
		{
			get
			{
				return false;
			}

			set
			{
				m_isRecyclerAccessRightAndDeleteTimeWarningMessages = value;
			}
		}

		/// <summary>
		/// Gets the glossary resource dictionary from the resource file.
		/// </summary>
		private static System.Windows.ResourceDictionary GlossaryResourceDic
		{
			get
			{
				// Static, so every instance shares one dictionary loaded on first use; a null
				// result is requested again on the next read.
				if (s_glossaryResourceDic == null)
				{
					s_glossaryResourceDic = CDtPluginGlossary.Instance.GetGlossaryResource(GLOSSARY_RESOURCE_NAME);
				}

				return s_glossaryResourceDic;
			}
		}
	}
}
