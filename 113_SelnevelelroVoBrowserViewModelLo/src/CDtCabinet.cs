using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Diagnostics;
using System.Globalization;
using System.Linq;
using System.Security.Permissions;
using System.Windows;
using System.Windows.Media;

using Selnevel.iW.Common.Exception;
using Selnevel.iW.Common.Library.Data;
using Selnevel.iW.Common.Library.Log;
using Selnevel.elroVo.Browser.Common;
using Selnevel.elroVo.Browser.ViewModel.Common;
using Selnevel.elroVo.Common.Data;
using Selnevel.elroVo.Common.Utility;
using Selnevel.elroVo.DMS;
using Selnevel.elroVo.DMS.DBManager.DAO.SMB.ProtocolHandler;
using Selnevel.elroVo.DMS.Exception;
using Selnevel.elroVo.DMS.Utility;

namespace Selnevel.elroVo.Browser.ViewModel.Logic
{
	/// <summary>
	/// This class is the Item information class of cabinet.
	/// </summary>
	public class CDtCabinet : CDtAbstractRootItemInfo
	{

		// **********
		// * Member Variables
		// **********
		private object m_syncObject = new object();

		/// <summary>Cabinet item number to display in navigation panel.</summary>
		private int m_itemCount = -1;

		/// <summary>The m_CabinetCapability field.</summary>
		private CDtCabinetCapability m_cabinetCapability;

		/// <summary>The m_CabinetItemPropertyDefinition field.</summary>
		private CDtCabinetItemPropertyDefinition m_cabinetItemPropertyDefinition;

		/// <summary>RestrictData field.</summary>
		private CDtRestrictData m_restrictData;

		/// <summary>The m_SearchCapability field.</summary>
		private CDtSearchCapability m_searchCapability;

		/// <summary>Declare member variable for retaining Fulltext search condition object</summary>
		private CDtItemProperty m_fullTextSearchConditonPiece;

		/// <summary>Declare member variable for retaining Cabinet Property list</summary>
		private IList<CDtItemProperty> m_cabinetProperties;

		/// <summary>Declare member variable for hold disable annotation properties</summary>
		private bool m_isDisableAnnotation;

		/// <summary>Declare member variable for retaining Cabinet Property list</summary>
		private IList<CDtItemProperty> m_disableAnnotationProperties;

		/// <summary>Declare member variable for properties Dictionary</summary>
		private CDtExceptionlessDictionary<string, object> m_propertiesDataDictionary;

		/// <summary>Declare member variable for flag that meaning confirmed "Memo" properties.</summary>
		private bool m_isCheckedMemoProperty;

		/// <summary>Declare member variable for IsCanMemo property.</summary>
		private bool m_isCanMemo;

		/// <summary>Declare member variable for retaining DBManager object</summary>
		private CDtCustomDBManager m_dbm;

		/// <summary>Navigation icon shown while the fax library is crawling.</summary>
		private ImageSource m_crawlingImage;

			// **********
			// * ctor
			// **********
			/// <summary>
			/// Constructor
		/// </summary>
		protected CDtCabinet()
		{
			// The factories overwrite the empty unique data whenever their input is not null.
			Title = null;
			m_lockObject = new object();
			m_processMonitorList = new Collection<CDtProcessMonitor>();
			m_cabinetUniqueData = new CDtCabinetUniqueData();
		}

			// **********
			// * Destructor
			// **********
			/// <summary>
			/// Destructor
		/// </summary>
		~CDtCabinet()
		{
			// This matches the plug-in by its AccessInfoType string, as the factories do when they
			// register the watcher, not by IsFaxLibrary. That keeps the two sides pairing on the
			// same test. The destructor runs on the finalizer thread.
			var isFaxPlugIn = m_libraryData != null && m_libraryData.AccessInfoType == "Selnevel.elroVo.DMS.Fax.CDtAccessInfo";
			if (isFaxPlugIn)
			{
				// Deletes the CrawlWatcher with Issuer is CDtCabinet.
				CDtFaxLibraryManager.GetFaxInstance().ClearCrawlWatcher();
			}
		}

		/// <summary>
		/// Create Instance.
		/// </summary>
		/// <returns>CDtCabinet</returns>
		[CLSCompliant(false)]
		public static CDtCabinet CreateInstance()
		{
			return new CDtCabinet();
		}

		/// <summary>
		/// It generates the item information of the specified library.
		/// </summary>
		/// <param name="i_libraryData"></param>
		[CLSCompliant(false)]
		public static CDtCabinet CreateInstance(CDtLibraryData i_libraryData)
		{
			CDtCabinet t_instance = null;
			// Libraries that pass IsThererfore are built as CDtCategory. The rest of this factory
			// then fills the subclass the same way.
			if (CDtCommonDataUtility.IsThererfore(i_libraryData))
			{
				t_instance = new CDtCategory();
			}
			else
			{
				t_instance = new CDtCabinet();
			}
			t_instance.m_libraryData = i_libraryData;
			if (i_libraryData != null)
			{
				// Both arguments are the library root path, because a configured library is its
				// own root.
				t_instance.m_cabinetUniqueData = new CDtCabinetUniqueData(i_libraryData.LibraryRootPath, i_libraryData.LibraryRootPath);
			}

			//プレビュー用のサムネイル情報を更新
			t_instance.updateThumbnailInformation(true);

			// Fax libraries get a crawl watcher so the navigation icon and count follow crawl
			// state. The destructor calls ClearCrawlWatcher under the same AccessInfoType test.
			var isFaxPlugIn = i_libraryData != null && i_libraryData.AccessInfoType == "Selnevel.elroVo.DMS.Fax.CDtAccessInfo";
			if (isFaxPlugIn)
			{
				// CrawlWatcherを追加する。Issuerは CDtCabinet。
				CDtFaxLibraryManager.GetFaxInstance().AddCrawlWatcher(t_instance.changeCrawlStateHandler);
			}

			return t_instance;
		}

		/// <summary>
		/// It generates the item information of the specified CDtLibraryItem.
		/// </summary>
		/// <param name="i_libraryItem"></param>
		/// <param name="i_protocolHandler"></param>
		/// <param name="i_connectionManager"></param>
		/// <param name="i_thumbnailsRequest"></param>
		/// <param name="i_rootNodePath"></param>
		/// <returns></returns>
		[CLSCompliant(false)]
		public static CDtCabinet CreateInstance(CDtLibraryItem i_libraryItem, IDtProtocolHandler i_protocolHandler,
		IDtConnectionManager i_connectionManager, CDtThumbnailsRequest i_thumbnailsRequest,
		string i_rootNodePath)
		{

			var t_instance = new CDtCabinet();

			t_instance.m_item = i_libraryItem;

			if (i_libraryItem != null)
			{
				t_instance.m_cabinetUniqueData = new CDtCabinetUniqueData(i_libraryItem.Location, i_rootNodePath);
			}

			t_instance.m_protocolHandler = i_protocolHandler;
			t_instance.m_connectionManager = i_connectionManager;
			t_instance.ThumbnailsRequest = i_thumbnailsRequest;

			//プレビュー用のサムネイル情報を更新
			t_instance.updateThumbnailInformation();

			var isFaxPlugIn = t_instance.m_libraryData != null && t_instance.m_libraryData.AccessInfoType == "Selnevel.elroVo.DMS.Fax.CDtAccessInfo";
			if (isFaxPlugIn)
			{
				// CrawlWatcherを追加する。Issuerは CDtCabinet。
				CDtFaxLibraryManager.GetFaxInstance().AddCrawlWatcher(t_instance.changeCrawlStateHandler);
			}

			return t_instance;
		}

		/// <summary>
		/// It generates the item information of the specified CDtUnconfirmedRootItemInfo.
		/// </summary>
		/// <param name="i_unconfirmedRootItemInfo"></param>
		/// <returns></returns>
		[CLSCompliant(false)]
		public static CDtCabinet CreateInstance(CDtUnconfirmedRootItemInfo i_unconfirmedRootItemInfo)
		{

			var t_instance = new CDtCabinet();

			if (i_unconfirmedRootItemInfo == null)
			{
				i_unconfirmedRootItemInfo = CDtBrowserUtility.ValidateArgument<CDtUnconfirmedRootItemInfo>(i_unconfirmedRootItemInfo, "i_unconfirmedRootItemInfo");
			}

			t_instance.m_item = i_unconfirmedRootItemInfo.UnconfirmedRootItem as CDtLibraryItem;

			// The library data is written back through the library manager and then read again by
			// root path. If that read throws not-found or timeout, m_libraryData ends up null and
			// the cabinet continues without library data.
			t_instance.m_libraryData = i_unconfirmedRootItemInfo.LibraryData;
			if (i_unconfirmedRootItemInfo.LibraryData != null)
			{
				#region Update Library Data
				t_instance.m_libraryData.LibraryType = (int)t_instance.m_item.FileType;
				//Update Icon information
				foreach (string t_libraryKey in t_instance.LibraryItem.IconGroup.Keys)
				{
					string t_thumbnailData = t_instance.LibraryItem.IconGroup[t_libraryKey];
					// Icons the user chose are kept. Only non-empty icon paths reported by the
					// item replace the non-user ones.
					if (!string.IsNullOrEmpty(t_thumbnailData) && !t_instance.m_libraryData.IconGroupEx[t_libraryKey].IsUserIcon)
					{
						t_instance.m_libraryData.IconGroupEx[t_libraryKey].Path = t_thumbnailData;
					}
				}

				var t_libraryManager = CDtLibraryManager.GetInstance();
				if (t_libraryManager != null)
				{
					t_libraryManager.UpdateLibrary(t_instance.m_libraryData);
					CDtLibraryData t_updatedLibraryData = null;
					try
					{
						// Gets a library data object from LibraryRootPath.
						t_updatedLibraryData = t_libraryManager.GetLibrary(t_instance.m_libraryData.LibraryRootPath);
					}
					catch (CDtLibraryNotFoundException)
					{
						// Prepare for the case that exception is occurred in downsider.
						t_updatedLibraryData = null;
					}
					catch (CDtLibraryResolveTimeoutException)
					{
						// Prepare for the case that exception is occurred in downsider.
						t_updatedLibraryData = null;
					}
					t_instance.m_libraryData = t_updatedLibraryData;
				}
				#endregion

				// This is built from the argument's library data, not from m_libraryData. It is
				// therefore still set when the re-read above returned null.
				t_instance.m_cabinetUniqueData = new CDtCabinetUniqueData(i_unconfirmedRootItemInfo.LibraryData.LibraryRootPath, i_unconfirmedRootItemInfo.LibraryData.LibraryRootPath);
			}

			t_instance.m_protocolHandler = i_unconfirmedRootItemInfo.ProtocolHandler;
			t_instance.m_connectionManager = i_unconfirmedRootItemInfo.ConnectionManager;
			t_instance.ThumbnailsRequest = i_unconfirmedRootItemInfo.ThumbnailsRequest;

			// The result of the initial fetch is discarded. A failure here does not stop creation,
			// and the caches stay empty until a later connect or getter fills them.
			t_instance.getInitialInfo(new CDtResultData());

			//プレビュー用のサムネイル情報を更新
			t_instance.updateThumbnailInformation();

			return t_instance;
		}

#region Methods

		/// <summary>
		/// It is a process that connects with a cabinet.
		/// If the connection has already been established, it returns CDtResultProcessType.SUCCESS.
		/// </summary>
		/// <param name="i_ownerWindowInfo">The CDtBrowserDialogOwnerWindowInfo instance for configuring dialog owner window.</param>
		/// <param name="i_logicViewModel">The logic ViewModel layer.</param>
		/// <returns></returns>
		[SecurityPermissionAttribute(SecurityAction.Demand, Flags = SecurityPermissionFlag.UnmanagedCode)]
		public override CDtResultData Connect(CDtBrowserDialogOwnerWindowInfo i_ownerWindowInfo, CDtLogicViewModel i_logicViewModel)
		{
			if (this.IsFaxLibrary)
			{
				var certificationResult = CDtCabinetHelper.doFaxLibLicenseCertification(i_ownerWindowInfo, i_logicViewModel);

				var resultData = new CDtResultData();

				//認証成功はスキーマ作成に移行
				if (certificationResult != DtFaxLicenseResult.Success)
				{
					resultData.Result = DtResultType.Information;
					//If license certification was cancel. Delete the registry.
					if (certificationResult == DtFaxLicenseResult.CertificationCancel)
					{
						CDtCabinetHelper.deleteRegistry(resultData);
					}
					return resultData;
				}

				Process t_process = new Process();
				try
				{
					// Registers the fax library registry key only when it does not exist yet.
					if (!CDtBrowserUtility.ExistsFaxLibraryRegistryKey())
					{
						t_process.StartInfo.FileName = CIwAppEnvironment.GetInstallPath() + "elroVo.Common.RegistryEdit.exe";
						t_process.StartInfo.Arguments = "set";
						t_process.Start();
						t_process.WaitForExit();
						if (t_process.ExitCode == 0)
						{
							resultData.Result = DtResultType.Success;
						}
						else
						{
							// A non-zero exit code ends the connect with error code 221. An
							// exception while starting the tool, such as a missing executable,
							// ends it with 241 instead.
							resultData.Result = DtResultType.Failure;
							resultData.ErrorMessageData = CDtBrowserMessageBoxHelper.GetMessageData("MG_FHL_0033",
								CDtBrowserErrorCodeManager.Instance.GetProperty("221"));
							return resultData;
						}
					}
				}
				catch (Exception ex)
				{
					CDtDefines.Logger.LogErrorException(ex);
					resultData.Result = DtResultType.Failure;
					resultData.ErrorMessageData = CDtBrowserMessageBoxHelper.GetMessageData("MG_FHL_0033",
								CDtBrowserErrorCodeManager.Instance.GetProperty("241"));
					return resultData;
				}
				finally
				{
					// The Process is disposed on every path, including the early returns above.
					if (t_process != null) t_process.Dispose();
				}

				//ライセンス認証はここまで
			}

			//認証成功したらスキーマ作成
			return base.Connect(i_ownerWindowInfo, i_logicViewModel);
		}

		/// <summary>
		/// Reconnect using user information.
		/// Reconnect only if connected.
		/// </summary>
		/// <param name="i_ownerWindowInfo">The CDtBrowserDialogOwnerWindowInfo instance for configuring dialog owner window.</param>
		/// <param name="i_logicViewModel">The logic ViewModel layer.</param>
		/// <returns></returns>
		public override CDtResultData ConnectWithOtherUser(CDtBrowserDialogOwnerWindowInfo i_ownerWindowInfo, CDtLogicViewModel i_logicViewModel)
		{
			// All reconnects on this cabinet are serialized on m_lockObject.
			lock (m_lockObject)
			{
				var t_resultData = new CDtResultData();

				try
				{
					CDtDefines.Logger.LogFunctionStart(this.GetType().Name + "." + CIwLogger.GetMethodName("ConnectWithOtherUser"));

					// This fails only when neither a protocol handler nor a connection manager can
					// be obtained. One of the two is enough to continue.
					if (tryGetProtocolHandler() == null && tryGetConnectionManager() == null)
					{
						t_resultData.Result = DtResultType.Failure;
						t_resultData.ErrorType = DtResultErrorType.SystemError;
						t_resultData.ErrorMessageData = CDtMessageDataCommon.CreateBrowserMessageData(null, "MG_FLV_0019", CDtBrowserErrorCodeManager.Instance.GetProperty("211"));
						return t_resultData;
					}

					//Connect only if the connection is established.
					if (this.IsConnected)
					{
						var oldCabinetCapability = m_cabinetCapability;
						var oldCabinetProperties = m_cabinetProperties;
						var oldCabinetItemPropertyDefinition = m_cabinetItemPropertyDefinition;
						var oldRestrictData = m_restrictData;
						var oldSearchCapability = m_searchCapability;
						var oldFullTextSearchConditonPiece = m_fullTextSearchConditonPiece;
						// The caches are cleared so connectExecute fetches them again as the new
						// user. For library-data cabinets this also makes IsConnected read false
						// until the fetch succeeds.
						m_cabinetCapability = null;
						m_cabinetProperties = null;
						m_cabinetItemPropertyDefinition = null;
						m_restrictData = null;
						m_searchCapability = null;
						m_fullTextSearchConditonPiece = null;
						m_isCheckedMemoProperty = false;
						m_isCanMemo = false;

						t_resultData = this.connectExecute(i_ownerWindowInfo, i_logicViewModel, true);
						if (!DtResultType.Success.Equals(t_resultData.Result))
						{
							// Restore data 。
							m_cabinetCapability = oldCabinetCapability;
							m_cabinetProperties = oldCabinetProperties;
							m_cabinetItemPropertyDefinition = oldCabinetItemPropertyDefinition;
							m_restrictData = oldRestrictData;
							m_searchCapability = oldSearchCapability;
							m_fullTextSearchConditonPiece = oldFullTextSearchConditonPiece;
							updateThumbnailInformation();
						}
					}
					else
					{
						t_resultData = this.connectExecute(i_ownerWindowInfo, i_logicViewModel, false);
					}

					return t_resultData;
				}
				catch (CDtPlugInNotFoundException ex)
				{
					t_resultData.Result = DtResultType.Failure;
					t_resultData.ErrorType = DtResultErrorType.SystemError;
					t_resultData.ErrorMessageData = CDtMessageDataCommon.CreateBrowserMessageData(ex, "MG_FLV_0163", CDtBrowserErrorCodeManager.Instance.GetProperty(ex._ReturnCode));
					return t_resultData;
				}
				catch (CIwException ex)
				{
					//Create error message data.
					CDtMessageDataCommon.SetErrorMessage(ex, DtWorkerProcessType.None, ref t_resultData, this);
					return t_resultData;
				}
				finally
				{
					CDtDefines.Logger.LogFunctionEnd(this.GetType().Name + "." + CIwLogger.GetMethodName("ConnectWithOtherUser"));
				}
			}
		}

		/// <summary>
		/// It disconnects.
		/// DMS plug-ins is deleted by this.
		/// </summary>
		public override void Disconnect()
		{
			Disconnect(DtDisconnectReason.UserClosing);
		}

		/// <summary>
		/// It disconnects.
		/// DMS plug-ins is deleted by this.
		/// </summary>
		///<param name="i_disconnectReason">Reason for disconnection</param>
		public override void Disconnect(DtDisconnectReason i_disconnectReason)
		{
			base.Disconnect(i_disconnectReason);

			// The search capability is cleared along with the connect-time caches, so it is
			// fetched again after the next connect.
			m_cabinetCapability = null;
			m_cabinetProperties = null;
			m_cabinetItemPropertyDefinition = null;
			m_restrictData = null;
			m_isCheckedMemoProperty = false;
			m_isCanMemo = false;
			m_searchCapability = null;
		}

#endregion

		/// <summary>
		/// Refresh
		/// </summary>
		/// <param name="i_data"></param>
		public override void UpdateData(IDtViewItemInfo i_data)
		{
			base.UpdateData(i_data);

			// The dictionary is rebuilt before the notice so bindings read the new entries.
			// Updates from other item types only go through the base.
			if (i_data is CDtCabinet)
			{
				createPropertiesDictionary();
				this.onNotifyPropertyChanged(null);
			}
		}

		/// <summary>
		/// Clear Instance.
		/// </summary>
		public void ClearInstance()
		{
			if (this.m_libraryData != null)
			{
				// DL-filing or SMB
				if (CDtCommonFunctions.IsSMBLibrary(this.m_libraryData.ProtoclolHandlerAssemblyFile))
				{
					// Only SMB libraries, recognised by their handler assembly file, drop the
					// handler and the connection manager. The plug-in-not-found flags are reset
					// together with the objects they describe.
					this.m_connectionManager = null;
					this.m_isPluginNotFoundAtConnectionManagerCreate = false;
					this.m_protocolHandler = null;
					this.m_isPluginNotFoundAtProtocolHandlerCreate = false;
				}

			}

		}

		/// <summary>
		/// Gets the DB manager of the cabinet, initializing it when it is not usable.
		/// </summary>
		/// <returns></returns>
		[CLSCompliant(false)]
		public CDtCustomDBManager GetDBManagerInstance()
		{
			// The manager is created once and then reused. It is initialized again with Address
			// whenever it reports that its DB data can no longer be used.
			if (m_dbm == null)
			{
				m_dbm = new CDtCustomDBManager();
				m_dbm.Intialize(Address);
			}
			else if (!m_dbm.CanUseDBData)
			{
				m_dbm.Intialize(Address);
			}

			return m_dbm;
		}

		#region Fax条件取得


		/// <summary>
		/// Obtains the supported function of DMS for the cabinet.
		/// </summary>
		/// <returns></returns>
		private CDtResultData getCabinetCapability()
		{
			var t_resultData = new CDtResultData();

			try
			{
				CDtDefines.Logger.LogFunctionStart(this.GetType().Name + "." + CIwLogger.GetMethodName("getCabinetCapability"));

				CDtCabinetCapability t_cabinetCapability = null;
				CDtLibraryItem t_libraryItem;
				// The cabinet's own item is used when present. Otherwise a library item is built
				// from the root path, which needs m_libraryData.
				if (m_item != null)
				{
					t_libraryItem = m_item as CDtLibraryItem;
				}
				else
				{
					t_libraryItem = new CDtLibraryItem(this.m_libraryData.LibraryRootPath);
				}

				try
				{
					CDtDefines.Logger.LogComment(15u, "IDtProtocolHandler:GetCabinetCapability at {0}", this.GetType().Name + "." + CIwLogger.GetMethodName("getCabinetCapability"));
					t_cabinetCapability = this.CreateCabinetCapability(t_libraryItem);
				}
				// Even if an exception occurs, if the SearchCapability cannot be acquired, it needs to function as an CategoryRootItem
				catch (Exception ex)
				{
					// A thrown error becomes a result built by the helper instead of propagating.
					// The cached value changes only when a capability was actually returned, so a
					// failure keeps the earlier cache.
					t_resultData = CDtCabinetHelper.setCabinetCapabilityAcquisitionErrorData(ex, this);
				}

				if (t_cabinetCapability == null)
				{
					return t_resultData;
				}

				m_cabinetCapability = t_cabinetCapability;
				t_resultData.Result = DtResultType.Success;

				return t_resultData;
			}
			finally
			{
				CDtDefines.Logger.LogFunctionEnd(this.GetType().Name + "." + CIwLogger.GetMethodName("getCabinetCapability"));
			}
		}

		/// <summary>
		/// Retrieves the property list of the cabinet itself.
		/// This process sets the m_CabinetProperties member variable with the returned values.
		/// </summary>
		/// <returns></returns>
		private CDtResultData getCabinetProperties()
		{
			var t_resultData = new CDtResultData();

			try
			{
				CDtDefines.Logger.LogFunctionStart(this.GetType().Name + "." + CIwLogger.GetMethodName("getCabinetProperties"));

				IList<CDtItemProperty> t_cabinetProperties = null;

				CDtItem t_libraryItem;
				if (m_item != null)
				{
					t_libraryItem = m_item;
				}
				else
				{
					t_libraryItem = CDtCommonDataUtility.CreateItem(this.m_libraryData.LibraryRootPath, DtItemType.LIBRARY);
				}

				try
				{
					// [For DL-filing] Fixed library(libraries from Settings.xml)
					if (m_libraryData != null)
					{
						CDtDefines.Logger.LogComment(15u, "IDtProtocolHandler:GetCabinetProperties at {0}", this.GetType().Name + "." + CIwLogger.GetMethodName("getCabinetProperties"));
						t_cabinetProperties = this.m_protocolHandler.GetCabinetProperties(t_libraryItem);
					}
					else
					{
						// Although the information acquired by the CabinetCapability is inherited, update is done because the installation instance is created in the CDtCategory class in Connect.
						m_item = GetItem(null, this.ThumbnailsRequest, t_libraryItem);
					}
				}
				// Note: Even if an exception occurs, if the cabinet property list can not be acquired, it needs to be treated as an CategoryRootItem
				catch (Exception ex)
				{
					t_resultData = CDtCabinetHelper.setCabinetPropertiesAcquisitionErrorData(ex, this);
				}

				// 2012/05/16  Modified for FWK2012 Security enhancement CATEGORY_NOT_FOUND(Connection Error)
				if (m_libraryData != null && t_cabinetProperties == null)
				{
					return t_resultData;
				}

				if (m_libraryData != null)
				{
					m_cabinetProperties = t_cabinetProperties;
				}

				t_resultData.Result = DtResultType.Success;

				return t_resultData;
			}
			finally
			{
				CDtDefines.Logger.LogFunctionEnd(this.GetType().Name + "." + CIwLogger.GetMethodName("getCabinetProperties"));
			}

		}

		/// <summary>
		/// Acquires the property definition information of all items of the library.
		/// This process sets the m_CabinetItemPropertyDefinition member variable with the returned value.
		/// </summary>
		private CDtResultData getCabinetItemPropertyDefinition()
		{
			var t_resultData = new CDtResultData();

			CDtLibraryItem t_libraryItem;
			if (m_item != null)
			{
				t_libraryItem = m_item as CDtLibraryItem;
			}
			else
			{
				t_libraryItem = new CDtLibraryItem(this.m_libraryData.LibraryRootPath);
			}

			try
			{
				CDtDefines.Logger.LogFunctionStart(this.GetType().Name + "." + CIwLogger.GetMethodName("getCabinetItemPropertyDefinition"));

				CDtCabinetItemPropertyDefinition t_cabinetItemPropertyDefinition = null;
				try
				{
					CDtDefines.Logger.LogComment(15u, "IDtProtocolHandler:GetItemPropertyDefinitions at {0}", this.GetType().Name + "." + CIwLogger.GetMethodName("getCabinetItemPropertyDefinition"));
					t_cabinetItemPropertyDefinition = this.GetItemPropertyDefinitions(t_libraryItem);
				}
				// Note: Even if an exception occurs, it is necessary to handle the property definition information of the cabinet items as an CategoryRootItem.
				catch (Exception ex)
				{
					t_resultData = CDtCabinetHelper.setCabinetItemPropertyDefinitionAcquisitionErrorData(ex, this);
				}

				if (t_cabinetItemPropertyDefinition == null)
				{
					return t_resultData;
				}

				m_cabinetItemPropertyDefinition = t_cabinetItemPropertyDefinition;
				// By default the annotation-filtered list is the full extension list. It is
				// narrowed only when the library configuration sets DisableAnnotation to true.
				m_disableAnnotationProperties = m_cabinetItemPropertyDefinition.ExtensionProperties;

				//Make list with annotation properties
				try
				{
					var libConfig = CDtLibraryConfigurationManager.GetLibraryConfigurations(this.m_libraryData);
					string value;
					if (libConfig.TryGetValue("DisableAnnotation", out value))
					{
						// An unparsable value throws here and is swallowed below, leaving the list
						// unfiltered. m_isDisableAnnotation is not reset when the key is absent or
						// invalid, so it keeps any earlier value.
						m_isDisableAnnotation = Convert.ToBoolean(value, CultureInfo.InvariantCulture);
						if (m_isDisableAnnotation)
						{
							var extensionProperties = new List<CDtItemProperty>();
							foreach (var prop in m_cabinetItemPropertyDefinition.ExtensionProperties)
							{
								//Setting a property which excluding 'Annotation' and 'HasAnnotaion' item to the display target list gradually
								if (!prop.IsVisible && !prop.IsSearchable ||
								(!(string.Compare(prop.Item, "Selnevel.elroVo.Annotation", StringComparison.OrdinalIgnoreCase) == 0) && !(string.Compare(prop.Item, "Selnevel.elroVo.HasAnnotation", StringComparison.OrdinalIgnoreCase) == 0)))
								{
									extensionProperties.Add(prop);
								}
							}
							m_disableAnnotationProperties = extensionProperties;
						}
					}
				}
				catch (Exception)
				{
					//Do not do anything 
				}

				t_resultData.Result = DtResultType.Success;

				return t_resultData;
			}
			finally
			{
				CDtDefines.Logger.LogFunctionEnd(this.GetType().Name + "." + CIwLogger.GetMethodName("getCabinetItemPropertyDefinition"));
			}
		}

		/// <summary>
		/// Name of the acquired item withstand value
		/// </summary>
		/// <returns></returns>
		private CDtResultData getRestrictData()
		{
			var t_resultData = new CDtResultData();

			try
			{
				CDtDefines.Logger.LogFunctionStart(this.GetType().Name + "." + CIwLogger.GetMethodName("getRestrictData"));

				string t_restrictValue = null;
				CDtRestrictData t_restrictData = null;
				try
				{
					CDtDefines.Logger.LogComment(15u, "IDtProtocolHandler:GetNameRestrict at {0}", this.GetType().Name + "." + CIwLogger.GetMethodName("getRestrictData"));
					t_restrictValue = this.GetNameRestrict();
					t_restrictData = new CDtRestrictData(t_restrictValue);
				}
				// Note: Even if an exception occurs, it is necessary to function the value of the acquired item as the CategoryRootItem.
				catch (Exception ex)
				{
					t_resultData = CDtCabinetHelper.setRestrictDataAcquisitionErrorData(ex, this);
				}

				// Error when failed in acquisition or Conversion
				if (t_restrictValue == null || t_restrictData == null)
				{
					return t_resultData;
				}

				m_restrictData = t_restrictData;
				t_resultData.Result = DtResultType.Success;

				return t_resultData;
			}
			finally
			{
				CDtDefines.Logger.LogFunctionEnd(this.GetType().Name + "." + CIwLogger.GetMethodName("getRestrictData"));
			}
		}

		/// <summary>
		/// It acquires the function supported by DMS about search.
		/// </summary>
		/// <returns></returns>
		private CDtResultData getSearchCapability()
		{
			var t_resultData = new CDtResultData();

			try
			{
				CDtDefines.Logger.LogFunctionStart(this.GetType().Name + "." + CIwLogger.GetMethodName("getSearchCapability"));

				CDtSearchCapability t_searchCapability = null;

				try
				{
					CDtDefines.Logger.LogComment(15u, "IDtProtocolHandler:GetSearchCapability at {0}", this.GetType().Name + "." + CIwLogger.GetMethodName("getSearchCapability"));
					// The search capability is not part of getInitialInfo. It is fetched only on
					// the first read of SearchCapability after a connect.
					t_searchCapability = this.CreateSearchCapability();
				}
				// Note: Even if an exception occurs, it is necessary to handle the function of the cabinet as an CategoryRootItem.
				catch (Exception ex)
				{
					t_resultData = CDtCabinetHelper.setSearchCapabilityAcquisitionErrorData(ex, this);
				}

				if (t_searchCapability == null)
				{
					return t_resultData;
				}

				m_searchCapability = t_searchCapability;
				t_resultData.Result = DtResultType.Success;

				return t_resultData;
			}
			finally
			{
				CDtDefines.Logger.LogFunctionEnd(this.GetType().Name + "." + CIwLogger.GetMethodName("getSearchCapability"));
			}
		}

		#endregion

		#region プロパティ(I/F)

		/// <summary>
		/// Item instance
		/// </summary>
		[CLSCompliant(false)]
		public CDtLibraryItem LibraryItem
		{
			get { return m_item as CDtLibraryItem; }
		}

		/// <summary>
		/// It confirms whether it is connected.
		/// In addition, when a library is added, the granted rights between the cabinet and the library are checked.
		/// </summary>
		public override bool IsConnected
		{
			get
			{
				if (m_libraryData != null)
				{
					// A library-data cabinet counts as connected only when all four connect-time
					// caches are filled. The search capability is not required. Because the
					// getters below check this first, their lazy fetch can only trigger for
					// cabinets without library data.
					if (m_cabinetCapability == null || m_cabinetProperties == null || m_cabinetItemPropertyDefinition == null || m_restrictData == null)
					{
						return false;
					}
				}

				// After successful, checks the binding status.
				return base.IsConnected;
			}
		}

		/// <summary>
		/// Whether there is a wound a peculiar output
		/// </summary>
		/// <returns></returns>
		public override bool CanOutput
		{
			get
			{
				if (this.IsConnected && !this.IsFaxLibrary)
				{
					return true;
				}

				return false;
			}
		}

		/// <summary>
		/// Determines whether can execute multiple output
		/// </summary>
		/// <returns></returns>
		public override bool CanMultiOutput
		{
			get
			{
				return false;
			}
		}

		/// <summary>
		/// It specifies whether shortcut registration is possible.
		/// </summary>
		public override bool CanShortcut
		{
			get
			{
				if (IsFaxLibrary)
				{
					return false;
				}
				return true;
			}
		}

		/// <summary>
		/// It specifies whether it can be sent from a hot folder.
		/// </summary>
		public override bool CanHotFolderSend
		{
			get
			{
				var result = false;

				// Determine Development / Upload privileges.
				if (CanUpload)
				{
					result = true;
				}

				return result;
			}
		}

		/// <summary>
		/// Get properties dictionary.
		/// </summary>
		public override CDtExceptionlessDictionary<string, object> PropertiesDataDictionary
		{
			get
			{
				createPropertiesDictionary();

				return m_propertiesDataDictionary;
			}
		}

		/// <summary>
		/// It is an item number displayed on a navigation.
		/// </summary>
		public override int ItemCount
		{
			get
			{
				return m_itemCount;
			}
			set
			{
				if (this.m_itemCount != value)
				{
					this.m_itemCount = value;
					onNotifyPropertyChanged("ItemCount");
				}
			}
		}

		/// <summary>
		/// When this instance returns to the primary element, it specifies whether to display the +/- button.
		/// </summary>
		public override bool IsVisibleExpandIconDependentItem
		{
			get
			{
				// +/- button does not show the dependent instance of the cabinet.
				return false;
			}
		}

		/// <summary>
		/// It specifies whether to display the +/- button.
		/// </summary>
		public override bool IsVisibleExpandIcon
		{
			get
			{
				return true;
			}
		}

		/// <summary>
		/// Gets or sets the title of library.
		/// </summary>
		public string Title
		{
			get;
			set;
		}

		/// <summary>
		/// Description of the library
		/// </summary>
		public string Description
		{
			get;
			set;
		}

		/// <summary>
		/// Library Manager information
		/// </summary>
		public string Author
		{
			get;
			set;
		}

		/// <summary>
		/// Type of item displayed on the navigation
		/// </summary>
		public override DtViewItemInfoType ViewItemInfoType
		{
			get
			{
				if (IsFaxLibrary)
				{
					return DtViewItemInfoType.FaxLibrary;
				}

				return DtViewItemInfoType.Cabinet;
			}
		}

		/// <summary>
		/// Display navigation image of Fax
		/// </summary>
		public override ImageSource NavigationImageSource
		{
			get
			{
				// CrawlIcon
				if (m_itemCount == -10)
				{
					return m_crawlingImage;
				}

				return base.NavigationImageSource;
			}
		}

		// **********
		// * ビジネスロジック
		// **********

		/// <summary>
		/// Cabinet capability
		/// If the connection is not directly followed listing CategoryRootItem, it obtained it at the close.
		/// When acquiring, it performs error value display (transition limit type: Close) at the same time
		/// </summary>
		[CLSCompliant(false)]
		public CDtCabinetCapability CabinetCapability
		{
			get
			{
				if (!this.IsConnected)
				{
					return null;
				}

				// The fetch happens only while the cache is empty. A failed fetch leaves it null
				// and shows its message, so each later read tries again and may show the message
				// again.
				if (m_cabinetCapability == null)
				{
					CDtResultData t_result = getCabinetCapability();

					// Reads the message of acquisition error processing (crawling of Fax library takes priority in that case).
					if (!DtResultType.Success.Equals(t_result.Result))
					{
						CDtCabinetHelper.showMessageInformationData(t_result);
					}
				}

				return m_cabinetCapability;
			}
		}

		/// <summary>
		/// Cabinet basic property information
		/// When acquiring, it performs error value display (transition limit type: Close) at the same time
		/// </summary>
		[CLSCompliant(false)]
		public IList<CDtItemProperty> BasicProperties
		{
			get
			{
				if (!this.IsConnected)
				{
					return null;
				}

				if (m_cabinetItemPropertyDefinition == null)
				{
					CDtResultData t_result = getCabinetItemPropertyDefinition();

					// Reads the message of acquisition error processing.
					if (!DtResultType.Success.Equals(t_result.Result))
					{
						CDtCabinetHelper.showMessageInformationData(t_result);
					}
				}

				// A failed fetch leaves the definition null, so the null-conditional returns null
				// instead of throwing.
				return m_cabinetItemPropertyDefinition?.BasicProperties;
			}
		}

		/// <summary>
		/// Cabinet expansion attribute information
		/// When acquiring, it performs error value display (transition limit type: Close) at the same time
		/// </summary>
		[CLSCompliant(false)]
		public IList<CDtItemProperty> ExtensionProperties
		{
			get
			{
				if (!this.IsConnected)
				{
					return null;
				}

				if (m_cabinetItemPropertyDefinition  == null)
				{
					CDtResultData t_result = getCabinetItemPropertyDefinition();

					// Reads the message of acquisition error processing.
					if (!DtResultType.Success.Equals(t_result.Result))
					{
						CDtCabinetHelper.showMessageInformationData(t_result);
					}
				}

				return m_cabinetItemPropertyDefinition?.ExtensionProperties;
			}
		}



		/// <summary>
		/// It specifies whether annotation is not being acquired
		/// When acquiring, it performs error value display (transition limit type: Close) at the same time
		/// </summary>
		public bool IsDisableAnnotation
		{
			get
			{
				if (!this.IsConnected) return false;
				if (m_cabinetItemPropertyDefinition == null)
				{
					CDtResultData t_result = getCabinetItemPropertyDefinition();

					// Reads the message of acquisition error processing.
					if (!DtResultType.Success.Equals(t_result.Result))
					{
						CDtCabinetHelper.showMessageInformationData(t_result);
					}
				}
				// This value is only as fresh as the last successful definition fetch, which reads
				// the DisableAnnotation setting.
				return m_isDisableAnnotation;
			}
		}

		/// <summary>
		/// Get Annotation Properties list.
		/// </summary>
		[CLSCompliant(false)]
		public IList<CDtItemProperty> DisableAnnotationProperties
		{
			get
			{
				if (!this.IsConnected) return null;
				if (m_cabinetItemPropertyDefinition == null)
				{
					CDtResultData t_result = getCabinetItemPropertyDefinition();

					// Reads the message of acquisition error processing.
					if (!DtResultType.Success.Equals(t_result.Result))
					{
						CDtCabinetHelper.showMessageInformationData(t_result);
					}
				}
				return m_disableAnnotationProperties;
			}
		}

		/// <summary>
		/// Cabinet name restriction value
		/// When acquiring, it performs error value display (transition limit type: Close) at the same time
		/// </summary>
		[CLSCompliant(false)]
		public CDtRestrictData RestrictData
		{
			get
			{
				if (!this.IsConnected)
				{
					return null;
				}

				if (m_restrictData == null)
				{
					CDtResultData t_result = getRestrictData();

					// Reads the message of acquisition error processing.
					if (!DtResultType.Success.Equals(t_result.Result))
					{
						CDtCabinetHelper.showMessageInformationData(t_result);
					}
				}

				return m_restrictData;
			}
		}

		/// <summary>
		/// Cabinet search capability
		/// If the connection is not directly followed listing CategoryRootItem, it obtained it at the close.
		/// When acquiring, it performs error value display (transition limit type: Close) at the same time
		/// </summary>
		[CLSCompliant(false)]
		public CDtSearchCapability SearchCapability
		{
			get
			{
				if (!this.IsConnected)
				{
					return null;
				}

				if (m_searchCapability == null)
				{
					CDtResultData t_result = getSearchCapability();

					// Reads the message of acquisition error processing (crawling of Fax library takes priority in that case).
					if (!DtResultType.Success.Equals(t_result.Result))
					{
						CDtCabinetHelper.showMessageInformationData(t_result);
					}

					// Read WDS acquisition error processing messageIt shows only when not not showing it again.
					if (m_searchCapability != null
					&& m_searchCapability.IsWDSSearchError
					&& !CDtUserSettings.SystemSettingXmlDocument.IsWdsNotSettingMessage)
					{
						CDtCabinetHelper.showMessageBox(CDtBrowserMessageBoxHelper.GetMessageData("MG_FLV_0067"));
					}
				}

				return m_searchCapability;
			}
		}

		/// <summary>
		/// Fulltext search condition object
		/// </summary>
		[CLSCompliant(false)]
		public CDtItemProperty FullTextSearchConditonPiece
		{
			get
			{
				// This does not depend on the connection and survives Disconnect. It is built once
				// by the helper and then reused.
				if (m_fullTextSearchConditonPiece == null)
				{
					m_fullTextSearchConditonPiece = CDtCabinetHelper.getFullTextSearchConditonPiece();
				}

				return m_fullTextSearchConditonPiece;
			}
		}

		/// <summary>
		/// Whether when registering，Check-out is required or not
		/// </summary>
		public bool RequireCheckout
		{
			get
			{
				// All capability flags below go through the helper's fallback capability, so none
				// of them checks for null here.
				return CDtCabinetHelper.getCabinetCapabilityOrDefault(this).RequireCheckout;
			}
		}

		/// <summary>
		/// It specifies whether the function to cancel the Check-Out state is part of the management scope.
		/// </summary>
		public bool UndoCheckoutManagement
		{
			get
			{
				return CDtCabinetHelper.getCabinetCapabilityOrDefault(this).UndoCheckoutManagement;
			}
		}

		/// <summary>
		/// It specifies whether the function to delete both versions of the item is part of the management scope.
		/// </summary>
		public bool CompleteDeleteManagement
		{
			get
			{
				return CDtCabinetHelper.getCabinetCapabilityOrDefault(this).CompleteDeleteManagement;
			}
		}

		/// <summary>
		/// It specifies whether you can check-in.
		/// </summary>
		public bool CheckinManagement
		{
			get
			{
				return CDtCabinetHelper.getCabinetCapabilityOrDefault(this).CheckinManagement;
			}
		}

		/// <summary>
		/// Comment Mode at the Check-In
		/// </summary>
		[CLSCompliant(false)]
		public DtCheckinCommentType CheckinCommentManagement
		{
			get
			{
				return CDtCabinetHelper.getCabinetCapabilityOrDefault(this).CheckinCommentManagement;
			}
		}

		/// <summary>
		/// It specifies whether the function to update the version by changing the property information after item is checked in is a management target.
		/// </summary>
		public bool VersionUpWithPropertyChanged
		{
			get
			{
				return CDtCabinetHelper.getCabinetCapabilityOrDefault(this).VersionUpWithPropertyChanged;
			}
		}

		/// <summary>
		/// Version history management
		/// </summary>
		[CLSCompliant(false)]
		public DtHistoryManagementType HistoryManagement
		{
			get
			{
				return CDtCabinetHelper.getCabinetCapabilityOrDefault(this).HistoryManagement;
			}
		}

		/// <summary>
		/// It specifies whether license management management is performed.
		/// </summary>
		public bool LicenseManagement
		{
			get
			{
				return CDtCabinetHelper.getCabinetCapabilityOrDefault(this).LicenseManagement;
			}
		}

		/// <summary>
		/// It specifies whether you are managing permission management.
		/// </summary>
		public bool AuthorizedFunction
		{
			get
			{
				return CDtCabinetHelper.getCabinetCapabilityOrDefault(this).AuthorizedFunction;
			}
		}

		/// <summary>
		/// It specifies whether to support the file direct reference function.
		/// </summary>
		public bool FileDirectReference
		{
			get
			{
				return CDtCabinetHelper.getCabinetCapabilityOrDefault(this).FileDirectReference;
			}
		}

		/// <summary>
		/// It specifies whether to use the folder color management.
		/// </summary>
		public bool FolderColorManagement
		{
			get
			{
				return CDtCabinetHelper.getCabinetCapabilityOrDefault(this).FolderColorManagement;
			}
		}

		/// <summary>
		/// It specifies whether to use the recycle-bin.
		/// </summary>
		public bool RecycleBinManagement
		{
			get
			{
				return CDtCabinetHelper.getCabinetCapabilityOrDefault(this).RecycleBinManagement;
			}
		}
		/// <summary>
		/// It specifies whether to use the Location Sharing.
		/// </summary>
		public bool AcceptLocationSharing
		{
			get
			{
				return CDtCabinetHelper.getCabinetCapabilityOrDefault(this).AcceptLocationSharing;
			}
		}

		/// <summary>
		/// Maximum number of items to hold in the item list.
		/// </summary>
		public int ItemListMaxCount
		{
			get
			{
				return CDtCabinetHelper.getCabinetCapabilityOrDefault(this).ItemListMaxCount;
			}
		}

		/// <summary>
		/// It specifies whether to record user information at the time of source processing in log viewer.
		/// </summary>
		public bool ViewLogOnUserName
		{
			get
			{
				return CDtCabinetHelper.getCabinetCapabilityOrDefault(this).ViewLogOnUserName;
			}
		}

		/// <summary>
		/// Supports attribute search
		/// </summary>
		public bool CanAttributeSearch
		{
			get
			{
				return CDtCabinetHelper.getCabinetCapabilityOrDefault(this).CanAttributeSearch;
			}
		}

		/// <summary>
		/// Upload / Download availability
		/// </summary>
		public bool CanUpload
		{
			get
			{
				// Bit test: a capability carrying both Upload and Download still passes, because
				// only the Upload bit is compared.
				return (((int)CDtCabinetHelper.getCabinetCapabilityOrDefault(this).UploadDownloadCapability & (int)DtUploadDownloadCapability.Upload) == (int)DtUploadDownloadCapability.Upload);
			}
		}

		/// <summary>
		/// CreateFolder availability
		/// </summary>
		public bool CanCreateFolder
		{
			get
			{
				return CDtCabinetHelper.getCabinetCapabilityOrDefault(this).CanCreateFolder;
			}
		}

		/// <summary>
		/// Copy availability
		/// </summary>
		public bool CanInnerCopy
		{
			get
			{
				return (((int)CDtCabinetHelper.getCabinetCapabilityOrDefault(this).CopyMoveCapability & (int)DtCopyMoveCapability.InnerCopy) == (int)DtCopyMoveCapability.InnerCopy);
			}
		}

		/// <summary>
		/// Move availability
		/// </summary>
		public bool CanInnerMove
		{
			get
			{
				return (((int)CDtCabinetHelper.getCabinetCapabilityOrDefault(this).CopyMoveCapability & (int)DtCopyMoveCapability.InnerMove) == (int)DtCopyMoveCapability.InnerMove);
			}
		}

		/// <summary>
		/// Delete availability
		/// </summary>
		public bool CanMoveDelete
		{
			get
			{
				// Only the Move bit of the delete capability counts here, so other delete modes
				// alone give false.
				return ((int)CDtCabinetHelper.getCabinetCapabilityOrDefault(this).DeleteCapability & (int)DtDeleteCapability.MoveDelete) == (int)DtDeleteCapability.MoveDelete;
			}
		}

		/// <summary>
		/// Confirm whether of Move and Delete authority
		/// </summary>
		public bool CanInnerMoveDelete
		{
			get
			{
				// A move that removes the source needs both the copy-move Move bit and the delete
				// Move bit.
				return CanInnerMove && CanMoveDelete;
			}
		}

		/// <summary>
		/// Can Edit Property.
		/// </summary>
		public bool CanEditProperty
		{
			get
			{
				var result = false;
				var basicProperties = BasicProperties;
				if (basicProperties != null)
				{
					// Reading BasicProperties or ExtensionProperties may trigger a fetch and an
					// error message. The result is true as soon as any single property in either
					// list is user-editable.
					foreach (CDtItemProperty property in basicProperties)
					{
						if (property.IsUserEditable)
						{
							result = true;
							break;
						}
					}
				}
				if (!result)
				{
					var extProperties = ExtensionProperties;
					if (extProperties != null)
					{
						foreach (CDtItemProperty property in extProperties)
						{
							if (property.IsUserEditable)
							{
								result = true;
								break;
							}
						}
					}
				}

				return result;
			}
		}

		/// <summary>
		/// Can Edit Name Property.
		/// </summary>
		public bool CanEditNameProperty
		{
			get
			{
				// The default is editable. Only a FileLeafName property that is present and not
				// user-editable turns this false. A null list or a missing property leaves it
				// true.
				var result = true;

				// At UI Display, Define the display state of the specified width information value.
				var basicProperties = BasicProperties;
				if (basicProperties != null)
				{
					foreach (CDtItemProperty property in basicProperties)
					{
						if ("Selnevel.elroVo.FileLeafName".Equals(property.Item))
						{
							if (property.IsUserEditable)
							{
								break;
							}
							else
							{
								result = false;
								break;
							}
						}
					}
				}

				return result;
			}
		}

		/// <summary>
		/// Can Specify Folder-Color Property.
		/// </summary>
		public bool CanSpecifyFolderColorProperty
		{
			get
			{
				var result = false;

				// If Registered cabinet Capability folder color management, can specify folder color property.
				if (this.FolderColorManagement)
				{
					// The capability decides first. A FolderColor property that is not
					// system-editable overrides it to false, while an editable one leaves the
					// capability's answer unchanged.
					result = true;
				}

				// If item property definition folder color property is SystemEditable, can specify folder color property.
				var extProperties = ExtensionProperties;
				if (extProperties != null)
				{
					foreach (CDtItemProperty property in extProperties)
					{
						if ("Selnevel.elroVo.FolderColor".Equals(property.Item))
						{
							if (property.IsSystemEditable)
							{
								break;
							}
							else
							{
								result = false;
								break;
							}
						}
					}
				}

				return result;
			}
		}

		/// <summary>
		/// Whether the check-in comment dialog can be shown.
		/// </summary>
		public bool CanShowCheckinCommentDialog
		{
			get
			{
				if (!this.CheckinManagement)
				{
					return false;
				}

				if (this.HistoryManagement.Equals(DtHistoryManagementType.NONE))
				{
					return false;
				}

				if (this.CheckinCommentManagement.Equals(DtCheckinCommentType.Mondatory)
				|| this.CheckinCommentManagement.Equals(DtCheckinCommentType.Optional)
				|| this.CheckinCommentManagement.Equals(DtCheckinCommentType.DefaultInput))
				{
					// The system setting file is reloaded on every read, so a changed setting
					// takes effect without reconnecting.
					CDtUserSettings.LoadSystemSettingSettingFile();
					// The dialog is offered only for the three comment modes above and only while
					// IsCheckInCommentDialog is false.
					if (CDtUserSettings.SystemSettingXmlDocument.IsCheckInCommentDialog.Equals(false))
					{
						return true;
					}
					return false;
				}

				return false;
			}
		}

		/// <summary>
		/// Get isCanMemo property.
		/// </summary>
		public bool IsCanMemo
		{
			get
			{
				if (!m_isCheckedMemoProperty)
				{
					var extensionProperties = ExtensionProperties;
					// The memo property alone are expected to increase, so it set to CanMemo property value is true if the extended attributes the memo-related attributes exists.
					if (extensionProperties != null && extensionProperties.Count >= 3)
					{
						m_isCanMemo = extensionProperties.Any(x => x.Item == "Selnevel.elroVo.Memo") 
						&& extensionProperties.Any(x => x.Item == "Selnevel.elroVo.MemoColor") 
						&& extensionProperties.Any(x => x.Item == "Selnevel.elroVo.HasMemo");
						// Once checked, the answer is kept until Disconnect or a reconnect clears
						// the flag.
						m_isCheckedMemoProperty = true;
					}
				}

				return m_isCanMemo;
			}
		}

		/// <summary>
		/// Can delete memo.
		/// </summary>
		public bool CanDeleteMemo
		{
			get
			{
				if (this.IsCanMemo)
				{
					var canDeleteMemo = false;
					var extensionProperties = ExtensionProperties;
					if (extensionProperties != null)
					{
						// If the memo attribute value is user-change-able, can delete memo.
						foreach (CDtItemProperty property in extensionProperties)
						{
							// Only the first Memo property decides. If it is not user-editable,
							// memos cannot be deleted even though IsCanMemo is true.
							if ("Selnevel.elroVo.Memo".Equals(property.Item))
							{
								if (property.IsUserEditable)
								{
									canDeleteMemo = true;
								}
								break;
							}
						}
					}
					return canDeleteMemo;
				}
				return false;
			}
		}

		/// <summary>
		/// Can convert annotation.
		/// </summary>
		public bool CanConvertAnnotation
		{
			get
			{
				var result = false;

				// From elroVo3 ST1 and Can upload permission, Can upload permission and Can annotation search is conversion target.
				if (this.CanUpload)
				{
					// Set in SearchCapability.
					if (this.SearchCapability != null)
					{
						if (this.SearchCapability.CanAttributeSearch || this.SearchCapability.CanAttributeSearchDirectly)
						{
							result = true;
						}
					}
					else
					{
						// If it is not set SearchCapability. (Not found SearchSupport element in the capability xml document.)
						//  Default value is true.
						result = true;
					}
				}

				return result;
			}
		}

		/// <summary>
		/// Cabinet properties.
		/// </summary>
		[CLSCompliant(false)]
		public IList<CDtItemProperty> CabinetProperties
		{
			get
			{
				return this.m_cabinetProperties;
			}
		}

		/// <summary>
		/// Cabinet ID.
		/// </summary>
		public string CabinetID
		{
			get
			{
				return this.Address;
			}
		}

		#endregion

		#region プロパティ（Fax機能用）

		/// <summary>
		/// IsFaxLibrary
		/// Whether the library is Fax library or not
		/// </summary>
		public bool IsFaxLibrary
		{
			get
			{
				// This is decided by the protocol handler's type, whereas crawl-watcher
				// registration is decided by the AccessInfoType string.
				return this.ProtocolHandler is IDtFaxProtocolHandler;
			}
		}

		#endregion

		#region EventHendler

		/// <summary>
		/// Cabinet state event processing during crawling.
		/// Update icon etc.
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void changeCrawlStateHandler(object sender, CDtFaxCrawlEventArgs e)
		{

			if (e.IsCrawling)
			{
				// -10 is the crawling marker that NavigationImageSource checks to swap in the
				// crawling icon. ItemCount reports -10 for as long as the crawl lasts. Setting -1
				// afterwards brings back the default "no count" value used at construction.
				m_itemCount = -10;
				if (m_crawlingImage == null)
				{
					// The crawl image is loaded on the first crawl event and then reused. It is
					// never released.
					m_crawlingImage = CDtBrowserImageUtility.CreateImageSource("ico_fax_library_crawling.png");
				}
			}
			else
			{
				m_itemCount = -1;
			}

			// Fields are written directly instead of through the ItemCount setter, so the change
			// notices are raised here by hand. Dispatcher.Invoke runs them on the WPF UI thread
			// and blocks until they finish.
			Application.Current.Dispatcher.Invoke(() =>
			{
				this.NotifyPropertyChanged("ItemCount");
				this.NotifyPropertyChanged("NavigationImageSource");
			});
		}

		#endregion

		#region Other protected method

		/// <summary>
		/// Performs retrieval and caching of cabinet basic information
		/// </summary>
		/// <returns></returns>
		protected override CDtResultData getInitialInfo(CDtResultData i_resultData)
		{
			try
			{
				// The caches are filled in a fixed order: capability, cabinet properties, property
				// definition, then name restriction. The first failure returns its result and the
				// later fetches are skipped. Caches that are already filled are not fetched again.
				if (this.m_cabinetCapability == null)
				{
					CDtResultData t_resultDataWk1 = this.getCabinetCapability();
					// item count retrieval processingReturns the result if it has failed even once.
					if (!DtResultType.Success.Equals(t_resultDataWk1.Result))
					{
						return t_resultDataWk1;
					}
				}

				// 2012/05/16  Modified for FWK2012 Security enhancement CATEGORY_NOT_FOUND(Connection Error)
				if ((m_libraryData != null && m_cabinetProperties == null) || m_libraryData == null && m_item == null)
				{
					CDtResultData t_resultDataWk2 = this.getCabinetProperties();
					if (!DtResultType.Success.Equals(t_resultDataWk2.Result))
					{
						return t_resultDataWk2;
					}
				}

				if (this.m_cabinetItemPropertyDefinition == null)
				{
					CDtResultData t_resultDataWk3 = this.getCabinetItemPropertyDefinition();
					if (!DtResultType.Success.Equals(t_resultDataWk3.Result))
					{
						return t_resultDataWk3;
					}
				}

				if (this.m_restrictData == null)
				{
					CDtResultData t_resultDataWk4 = this.getRestrictData();
					if (!DtResultType.Success.Equals(t_resultDataWk4.Result))
					{
						return t_resultDataWk4;
					}
				}

				// The search capability is deliberately not included. It is fetched lazily by its
				// getter.
				return new CDtResultData(DtResultType.Success);
			}
			finally
			{
				//Re-acquire because so-called Jusho thumbnail may have been acquired incomplete.
				updateThumbnailInformation();
			}
		}

		/// <summary>
		/// Acquires information of your own cabinet.
		/// </summary>
		protected override void getPropertiesOfOwn()
		{
			try
			{
				//Retrieves item information of cabinet.
				CDtItem t_itemInfo = CDtCommonDataUtility.CreateItem(this.Address, DtItemType.LIBRARY);
				// m_item is replaced only when an item comes back. Errors are logged and not
				// passed on, so the previous item stays in place.
				CDtItem t_item = this.GetItem(null, this.ThumbnailsRequest, t_itemInfo);
				// If successful, save
				if (t_item != null)
				{
					m_item = t_item;
				}
			}
			catch (Exception ex)
			{
				CDtDefines.Logger.LogErrorException(ex);
			}
		}

		/// <summary>
		/// Creates the properties dictionary displayed for the cabinet.
		/// </summary>
		/// <returns></returns>
		private bool createPropertiesDictionary()
		{
			var result = false;

			// The dictionary is rebuilt on every PropertiesDataDictionary read and on UpdateData,
			// and those can overlap. The lock keeps the rebuilds from interleaving.
			lock (m_syncObject)
			{
				// The dictionary is reused across calls. Entries are overwritten by key and never
				// removed.
				if (m_propertiesDataDictionary == null)
				{
					m_propertiesDataDictionary = new CDtExceptionlessDictionary<string, object>();
				}

				// Library-data cabinets show the three fixed entries plus their visible cabinet
				// properties. Other cabinets show the visible basic properties of their item.
				if (m_libraryData != null)
				{
					var fileLeafNameProperty = new CDtItemProperty("FileLeafName", typeof(string), FileLeafName, null, null, true, true, DtItemProprtyType.BASIC_ITEM_PROPERTY, false, false, false);
					var addressProperty = new CDtItemProperty("Address", typeof(string), Address, null, null, false, true, DtItemProprtyType.BASIC_ITEM_PROPERTY, false, false, false);
					var typeNameProperty = new CDtItemProperty("TypeName", typeof(string), TypeName, null, null, false, true, DtItemProprtyType.BASIC_ITEM_PROPERTY, false, false, false);
					m_propertiesDataDictionary[fileLeafNameProperty.Item] = fileLeafNameProperty;
					m_propertiesDataDictionary[addressProperty.Item] = addressProperty;
					m_propertiesDataDictionary[typeNameProperty.Item] = typeNameProperty;

					if (CabinetProperties != null)
					{
						foreach (CDtItemProperty property in CabinetProperties)
						{
							if (property.IsVisible)
							{
								m_propertiesDataDictionary[property.Item] = property;
							}
						}
					}
				}
				else if (m_item != null && m_item.BasicProperties != null)
				{
					foreach (CDtItemProperty property in m_item.BasicProperties)
					{
						if (property.IsVisible)
						{
							m_propertiesDataDictionary[property.Item] = property;
						}
					}
				}

				result = true;
			}

			// This is always true once the lock section completes.
			return result;
		}

	#endregion

	}

}
