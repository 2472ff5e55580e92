/*
 * Wraps one root entry of a browser tree: a library or cabinet described by CDtLibraryData, or a
 * plain CDtItem, and exposes it to the view layer as a view item with a name, an address, icons,
 * thumbnails and rename state. Library data, when present, takes precedence over the item in
 * nearly every getter. A protocol handler and then a connection manager are created lazily from
 * the library data through the library manager or the fax library manager, and Connect,
 * ConnectWithOtherUser and Disconnect drive that manager under a shared lock. Most document
 * operations (items, search, check-in, recycle bin, watchers) are forwarded to a
 * CDtProtocolHandlerHelper with this object passed in, and file-cache operations to the cabinet
 * cache classes. Property changes are raised on the UI dispatcher when they come from an MTA
 * thread.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.ComponentModel;
using System.IO;
using System.Net;
using System.Resources;
using System.Security;
using System.Threading;
using System.Windows;
using System.Windows.Media;
using System.Windows.Threading;
using Selnevel.iW.Common.Exception;
using Selnevel.iW.Common.Library.Log;
using Selnevel.elroVo.Browser.Common;
using Selnevel.elroVo.Browser.ViewModel.Common;
using Selnevel.elroVo.Common.Data;
using Selnevel.elroVo.Configuration.SystemSettingsCommon;
using Selnevel.elroVo.DMS;
using Selnevel.elroVo.DMS.Exception;

namespace Selnevel.elroVo.Browser.ViewModel.Logic
{
	/// <summary>
	/// Abstract base for a connectable root entry; subclasses override the many virtual members to
	/// change capabilities, icons and the hooks getInitialInfo and getPropertiesOfOwn that run
	/// after a successful connect.
	/// </summary>
	public abstract class CDtAbstractRootItemInfo : IDtRootItemInfo, IDtViewItemInfo, ICloneable, IDtLocationData, IDtRootItemConnectInfo, IDtRenameInfo, INotifyPropertyChanged
	{
		/// <summary>
		/// When non-null, this drives name, address, icons, renaming and connection creation; when
		/// null, the getters fall back to m_item.
		/// </summary>
		internal CDtLibraryData m_libraryData;

		/// <summary>
		/// Item-backed data, used only where m_libraryData is null; getPropertiesOfOwn replaces it
		/// after a successful connect.
		/// </summary>
		internal CDtItem m_item;

		/// <summary>
		/// Read without a lock by the getters and IsConnected, but only written inside the lock on
		/// m_connectionManagerLockObject in createConnectionManager; volatile keeps those unlocked
		/// reads current.
		/// </summary>
		internal volatile global::Selnevel.elroVo.DMS.IDtConnectionManager m_connectionManager;

		/// <summary>
		/// Guards creation of m_connectionManager so two threads cannot both build one.
		/// </summary>
		private object m_connectionManagerLockObject = new object();

		/// <summary>
		/// Created once by createConnectionManager's prerequisite step or by createProtocolHandler,
		/// and needed before a connection manager can be built.
		/// </summary>
		internal IDtProtocolHandler m_protocolHandler;

		/// <summary>
		/// Guards creation of m_protocolHandler, separately from the connection manager lock.
		/// </summary>
		private object m_protocolHandlerLockObject = new object();

		/// <summary>
		/// Set when a plug-in lookup failed while building the connection manager; while it stays
		/// true and no protocol handler exists, the ConnectionManager getter stops retrying and
		/// returns null. A successful connect clears it.
		/// </summary>
		internal bool m_isPluginNotFoundAtConnectionManagerCreate;

		/// <summary>
		/// Same role as the connection manager flag, for the ProtocolHandler getter.
		/// </summary>
		internal bool m_isPluginNotFoundAtProtocolHandlerCreate;

		/// <summary>
		/// Return code from the last plug-in-not-found exception seen by a getter; reset to 0 after
		/// a successful connect.
		/// </summary>
		internal int m_plugInNotFountExceptionRetrunCode;

		/// <summary>
		/// Only the initializer assigns this in this class, so ItemOpacity reports 1.0 unless a
		/// subclass changes the field.
		/// </summary>
		private double m_itemOpacity = 1.0;

		/// <summary>
		/// Exposed as-is through ProcessMonitorList; this class never assigns or fills it.
		/// </summary>
		internal Collection<CDtProcessMonitor> m_processMonitorList;

		internal CDtCabinetUniqueData m_cabinetUniqueData;

		/// <summary>
		/// Locked by Connect, ConnectWithOtherUser, Disconnect and connectExecute; the constructor
		/// does not assign it, so it must be set before those run, since locking a null reference
		/// throws ArgumentNullException.
		/// </summary>
		internal object m_lockObject;

		private bool m_isEditMode;

		private string m_editText = string.Empty;

		private string m_oldText = string.Empty;

		internal bool m_isExpanded;

		/// <summary>
		/// Upper bound on a display name, exposed through the overridable DisplayNameMaxLength.
		/// </summary>
		protected const int DISPLAY_NAME_MAX_LENGTH = 255;

		private const double DEFAULT_ITEM_OPACITY = 1.0;

		/// <summary>
		/// Created in the constructor and shared by every forwarding method below.
		/// </summary>
		private CDtProtocolHandlerHelper m_protocolHandlerHelper;

		public event PropertyChangedEventHandler PropertyChanged;

		public virtual CDtCabinetUniqueData CabinetUniqueData => m_cabinetUniqueData;

		[CLSCompliant(false)]
		public virtual CDtLibraryData LibraryData => m_libraryData;

		[CLSCompliant(false)]
		public virtual IDtConnectionManager ConnectionManager
		{
			get
			{
				if (m_libraryData != null)
				{
					// Short-circuit: after a recorded plug-in failure with no handler, repeating
					// creation would just throw and log again.
					if (m_isPluginNotFoundAtConnectionManagerCreate && m_protocolHandler == null)
					{
						return null;
					}
					try
					{
						// createConnectionManager returns at once when the manager already exists,
						// so repeated reads are cheap.
						createConnectionManager();
					}
					catch (CDtPlugInNotFoundException ex)
					{
						m_isPluginNotFoundAtConnectionManagerCreate = true;
						m_plugInNotFountExceptionRetrunCode = ex._ReturnCode;
						CDtDefines.Logger.LogErrorException(ex);
					}
					catch (Exception ex2)
					{
						CDtDefines.Logger.LogErrorException(ex2);
					}
				}
				return m_connectionManager;
			}
		}

		[CLSCompliant(false)]
		public virtual IDtProtocolHandler ProtocolHandler
		{
			get
			{
				if (m_libraryData != null)
				{
					if (m_isPluginNotFoundAtProtocolHandlerCreate && m_protocolHandler == null)
					{
						return null;
					}
					try
					{
						createProtocolHandler();
					}
					catch (CDtPlugInNotFoundException ex)
					{
						m_isPluginNotFoundAtProtocolHandlerCreate = true;
						m_plugInNotFountExceptionRetrunCode = ex._ReturnCode;
						CDtDefines.Logger.LogErrorException(ex);
					}
					catch (Exception ex2)
					{
						CDtDefines.Logger.LogErrorException(ex2);
					}
				}
				return m_protocolHandler;
			}
		}

		/// <summary>
		/// Library-backed instances are connected only if a manager already exists and reports
		/// Connected; this check reads the field, so it never triggers creation. Item-only
		/// instances count as always connected, and an empty instance as never.
		/// </summary>
		public virtual bool IsConnected
		{
			get
			{
				if (m_libraryData != null && m_connectionManager != null)
				{
					return ConnectionManager.Connected;
				}
				if (m_item != null)
				{
					return true;
				}
				return false;
			}
		}

		/// <summary>
		/// Unlike IsConnected, reading ConnectionManager here may create the handler and manager as
		/// a side effect. If that yields null, a library-backed instance that also has an item
		/// still answers true through the item branch.
		/// </summary>
		public virtual bool CanConnect
		{
			get
			{
				if (m_libraryData != null && ConnectionManager != null)
				{
					return LibraryData.CanConnect;
				}
				if (m_item != null)
				{
					return true;
				}
				return false;
			}
		}

		/// <summary>
		/// Reads ConnectionManager up to three times; each read may retry creation, so a manager
		/// that appears between reads is still used.
		/// </summary>
		public virtual bool CanExecuteConnect
		{
			get
			{
				if (m_libraryData == null)
				{
					return false;
				}
				if (ConnectionManager == null)
				{
					return false;
				}
				if (ConnectionManager.CanConnect)
				{
					return true;
				}
				return false;
			}
		}

		public virtual bool CanExecuteDisconnect
		{
			get
			{
				if (m_libraryData == null)
				{
					return false;
				}
				if (ConnectionManager == null)
				{
					return false;
				}
				if (ConnectionManager.CanDisconnect)
				{
					return true;
				}
				return false;
			}
		}

		public virtual Collection<CDtProcessMonitor> ProcessMonitorList => m_processMonitorList;

		public virtual object ItemInfo => m_item;

		/// <summary>
		/// Reading prefers the library display name; writing updates both sources when both exist
		/// and then raises a change for this property.
		/// </summary>
		public virtual string FileLeafName
		{
			get
			{
				if (m_libraryData != null)
				{
					return m_libraryData.DisplayName;
				}
				if (m_item != null)
				{
					return m_item.FileLeafName;
				}
				return string.Empty;
			}
			set
			{
				if (m_libraryData != null)
				{
					m_libraryData.DisplayName = value;
				}
				if (m_item != null)
				{
					m_item.FileLeafName = value;
				}
				onNotifyPropertyChanged("FileLeafName");
			}
		}

		public virtual DtFileType ViewItemType => DtFileType.Library;

		/// <summary>
		/// Fixed plug-in name for the base class; subclasses may override it.
		/// </summary>
		public virtual string PlugInName => "CabinetPlugIn";

		/// <summary>
		/// Library root path for libraries, item location otherwise, or an empty string; Location
		/// and IdLocation both return this value.
		/// </summary>
		public virtual string Address
		{
			get
			{
				if (m_libraryData != null)
				{
					return m_libraryData.LibraryRootPath;
				}
				if (m_item != null)
				{
					return m_item.Location;
				}
				return string.Empty;
			}
		}

		public virtual string Location => Address;

		public virtual string IdLocation => Address;

		/// <summary>
		/// Fixed capability answers for a root entry; each is virtual so subclasses can widen or
		/// narrow them.
		/// </summary>
		public virtual bool CanExpand => true;

		public virtual bool CanOutput => false;

		public virtual bool CanMultiOutput => false;

		public virtual bool CanShortcut => true;

		public virtual bool CanHotFolderSend => false;

		/// <summary>
		/// Picks the normal, disconnected-state icon. Libraries use the "off" entry of IconGroupEx;
		/// items use the "on" entry of a library or site item's icon group. Access or I/O errors
		/// while loading fall back to the undefined-library image, and if loading that image fails
		/// too, the outer handlers log and return null.
		/// </summary>
		public virtual ImageSource IconImageSource
		{
			get
			{
				try
				{
					string filePath = "";
					if (m_libraryData != null)
					{
						try
						{
							CDtIconData value = null;
							// TryGetValue leaves value null when the key is absent; the load is
							// then attempted through value.Path regardless.
							m_libraryData.IconGroupEx.TryGetValue("off", out value);
							return CDtIconManager.Instance.GetLibraryIcon(value.Path);
						}
						catch (UnauthorizedAccessException ex)
						{
							CDtDefines.Logger.LogComment(CDtLogLevel.Error, "GetLibraryIcon failed (1): {0} ", new object[1]
							{
								ex.ToString()
							});
							filePath = CDtBrowserDataFileConstants.IMAGE_DATA_FOLDER_PATH + "ico_library_undefined.png";
							return CDtIconManager.Instance.GetLibraryIcon(filePath);
						}
						catch (IOException ex2)
						{
							CDtDefines.Logger.LogComment(CDtLogLevel.Error, "GetLibraryIcon failed (2): {0} ", new object[1]
							{
								ex2.ToString()
							});
							filePath = CDtBrowserDataFileConstants.IMAGE_DATA_FOLDER_PATH + "ico_library_undefined.png";
							return CDtIconManager.Instance.GetLibraryIcon(filePath);
						}
					}
					if (m_item != null)
					{
						try
						{
							CDtLibraryItem cDtLibraryItem = m_item as CDtLibraryItem;
							CDtSiteItem cDtSiteItem = m_item as CDtSiteItem;
							if (cDtLibraryItem != null)
							{
								filePath = cDtLibraryItem.IconGroup["on"];
							}
							else if (cDtSiteItem != null)
							{
								filePath = cDtSiteItem.IconGroup["on"];
							}
							return CDtIconManager.Instance.GetLibraryIcon(filePath);
						}
						catch (UnauthorizedAccessException ex3)
						{
							CDtDefines.Logger.LogComment(CDtLogLevel.Error, "GetLibraryIcon failed (3): {0} ", new object[1]
							{
								ex3.ToString()
							});
							filePath = CDtBrowserDataFileConstants.IMAGE_DATA_FOLDER_PATH + "ico_library_undefined.png";
							return CDtIconManager.Instance.GetLibraryIcon(filePath);
						}
						catch (IOException ex4)
						{
							CDtDefines.Logger.LogComment(CDtLogLevel.Error, "GetLibraryIcon failed (4): {0} ", new object[1]
							{
								ex4.ToString()
							});
							filePath = CDtBrowserDataFileConstants.IMAGE_DATA_FOLDER_PATH + "ico_library_undefined.png";
							return CDtIconManager.Instance.GetLibraryIcon(filePath);
						}
					}
					// Reached when neither library data nor an item is set.
					filePath = CDtBrowserDataFileConstants.IMAGE_DATA_FOLDER_PATH + "ico_library_undefined.png";
					return CDtIconManager.Instance.GetLibraryIcon(filePath);
				}
				catch (UnauthorizedAccessException ex5)
				{
					CDtDefines.Logger.LogComment(CDtLogLevel.Error, "GetLibraryIcon failed (5): {0} ", new object[1]
					{
						ex5.ToString()
					});
					return null;
				}
				catch (IOException ex6)
				{
					CDtDefines.Logger.LogComment(CDtLogLevel.Error, "GetLibraryIcon failed (6): {0} ", new object[1]
					{
						ex6.ToString()
					});
					return null;
				}
			}
		}

		/// <summary>
		/// Thumbnail slots are plain stored values; updateThumbnailInformation fills or clears
		/// them.
		/// </summary>
		public virtual ImageSource LargeThumbnailImageSource
		{
			get;
			set;
		}

		public virtual ImageSource MiddleThumbnailImageSource
		{
			get;
			set;
		}

		public virtual ImageSource SmallThumbnailImageSource
		{
			get;
			set;
		}

		public virtual ImageSource LargeThumbnailIconImageSource
		{
			get;
			set;
		}

		public virtual ImageSource MiddleThumbnailIconImageSource
		{
			get;
			set;
		}

		public virtual ImageSource SmallThumbnailIconImageSource
		{
			get;
			set;
		}

		/// <summary>
		/// Libraries use the "on" entry of IconGroupEx, with the same fallback and null-on-failure
		/// handling as IconImageSource; item-only and empty instances simply reuse IconImageSource.
		/// </summary>
		public virtual ImageSource NavigationExpandedIconImageSource
		{
			get
			{
				try
				{
					string filePath = "";
					if (m_libraryData != null)
					{
						try
						{
							CDtIconData value = null;
							m_libraryData.IconGroupEx.TryGetValue("on", out value);
							return CDtIconManager.Instance.GetLibraryIcon(value.Path);
						}
						catch (UnauthorizedAccessException ex)
						{
							CDtDefines.Logger.LogComment(CDtLogLevel.Error, "GetLibraryIcon failed (7): {0} ", new object[1]
							{
								ex.ToString()
							});
							filePath = CDtBrowserDataFileConstants.IMAGE_DATA_FOLDER_PATH + "ico_library_undefined.png";
							return CDtIconManager.Instance.GetLibraryIcon(filePath);
						}
						catch (IOException ex2)
						{
							CDtDefines.Logger.LogComment(CDtLogLevel.Error, "GetLibraryIcon failed (8): {0} ", new object[1]
							{
								ex2.ToString()
							});
							filePath = CDtBrowserDataFileConstants.IMAGE_DATA_FOLDER_PATH + "ico_library_undefined.png";
							return CDtIconManager.Instance.GetLibraryIcon(filePath);
						}
					}
					return IconImageSource;
				}
				catch (UnauthorizedAccessException ex3)
				{
					CDtDefines.Logger.LogComment(CDtLogLevel.Error, "GetLibraryIcon failed (9): {0} ", new object[1]
					{
						ex3.ToString()
					});
					return null;
				}
				catch (IOException ex4)
				{
					CDtDefines.Logger.LogComment(CDtLogLevel.Error, "GetLibraryIcon failed (10): {0} ", new object[1]
					{
						ex4.ToString()
					});
					return null;
				}
			}
		}

		/// <summary>
		/// Collapsed and expanded share one icon unless a subclass overrides one of them.
		/// </summary>
		public virtual ImageSource NavigationCollapsedIconImageSource => NavigationExpandedIconImageSource;

		public virtual ImageSource NavigationDisconnectIconImageSource => IconImageSource;

		/// <summary>
		/// Monitoring, auto-execution and organising icons do not apply to a root entry and default
		/// to null.
		/// </summary>
		public virtual ImageSource AutoExecutionMonitoringFolderIconImageSource => null;

		public virtual ImageSource AutoExecutionFolderThumbnailIconImageSource => null;

		public virtual ImageSource MonitoringThumbnailIconImageSource => null;

		public virtual ImageSource SeitonMonitoringIconImageSource => null;

		public virtual ImageSource SeitonIconImageSource => null;

		public virtual ImageSource SeitonLargeThumbnailIconImageSource => null;

		public virtual ImageSource SeitonMediumThumbnailIconImageSource => null;

		public virtual ImageSource SeitonSmallThumbnailIconImageSource => null;

		public virtual bool IsSearchResult
		{
			get;
			set;
		}

		/// <summary>
		/// Root entries are never shown as cut; assignments are ignored.
		/// </summary>
		public bool IsCutItem
		{
			get
			{
				return false;
			}
			set
			{
			}
		}

		/// <summary>
		/// Only library-backed instances have a type name, taken from the access info display name.
		/// </summary>
		public virtual string TypeName
		{
			get
			{
				if (m_libraryData != null)
				{
					return m_libraryData.AccessInfoDisplayName;
				}
				return string.Empty;
			}
		}

		public virtual FontWeight TextFontWeight => FontWeights.Normal;

		public double ItemOpacity => m_itemOpacity;

		public virtual CDtExceptionlessDictionary<string, object> PropertiesDataDictionary => null;

		/// <summary>
		/// Always reports extension properties as acquired; assignments are ignored.
		/// </summary>
		public bool IsExtensionPropertyCompletedAcquisition
		{
			get
			{
				return true;
			}
			set
			{
			}
		}

		/// <summary>
		/// Comes only from the item; library-only instances return an empty string. It is also
		/// passed to the recycle bin lookup below.
		/// </summary>
		public virtual string LogOnUserName
		{
			get
			{
				if (m_item != null)
				{
					return m_item.LogOnUserName;
				}
				return string.Empty;
			}
		}

		/// <summary>
		/// Activity equals connection state, which NavigationImageSource uses to choose the
		/// disconnected icon.
		/// </summary>
		public virtual bool IsActive => IsConnected;

		public virtual bool IsExpanded
		{
			get
			{
				return m_isExpanded;
			}
			set
			{
				m_isExpanded = value;
			}
		}

		/// <summary>
		/// Example: a disconnected library shows NavigationDisconnectIconImageSource (its "off"
		/// icon); once connected and expanded it shows the "on" icon, and collapsed it shows the
		/// same "on" icon through NavigationCollapsedIconImageSource.
		/// </summary>
		public virtual ImageSource NavigationImageSource
		{
			get
			{
				if (!IsActive)
				{
					return NavigationDisconnectIconImageSource;
				}
				if (IsExpanded)
				{
					return NavigationExpandedIconImageSource;
				}
				return NavigationCollapsedIconImageSource;
			}
		}

		public virtual int DisplayNameMaxLength => DISPLAY_NAME_MAX_LENGTH;

		/// <summary>
		/// Removes the extension only for File-type items when the "isExtension" setting is false,
		/// e.g. "report.pdf" becomes "report". The base ViewItemType is Library, so this applies
		/// only in subclasses that report File.
		/// </summary>
		public virtual string DisplayFileLeafName
		{
			get
			{
				string result = FileLeafName;
				if (DtFileType.File.Equals(ViewItemType))
				{
					try
					{
						bool value = true;
						// The default of true is kept when the setting is absent, so names keep
						// their extensions unless told otherwise; configuration and argument
						// errors are logged and the full name is returned.
						CDtUserSettings.SystemConfigurationXmlDocument.GetValue<string, bool>("isExtension", ref value);
						if (!value)
						{
							result = Path.GetFileNameWithoutExtension(result);
						}
					}
					catch (CDtSystemConfigurationException ex)
					{
						CDtDefines.Logger.LogErrorException(ex);
					}
					catch (ArgumentException ex2)
					{
						CDtDefines.Logger.LogErrorException(ex2);
					}
				}
				return result;
			}
		}

		public virtual bool IsMonitorSettingFolder => false;

		public virtual bool IsMonitoringFolder => false;

		public virtual bool IsAutoExecutionFolder => false;

		public virtual bool IsSuspended
		{
			get;
			set;
		}

		public virtual bool IsEnabledMonitoringFolder => IsMonitoringFolder;

		public virtual ImageSource UnreadStatusImageSource => null;

		public virtual Visibility UnreadStatusVisibility => Visibility.Collapsed;

		public virtual DtAutoExecutionItemStatus AutoExecutionStatus => DtAutoExecutionItemStatus.Stop;

		public virtual ImageSource AutoExecutionStatusIconImageSource => null;

		public virtual Visibility AutoExecutionStatusIconVisibility => Visibility.Collapsed;

		public virtual Visibility AutoExecutionStatusToolTipVisibility => Visibility.Collapsed;

		public virtual string AutoExecutionStatusToolTipText => string.Empty;

		public virtual string ToolTipFileLeafName => FileLeafName;

		/// <summary>
		/// -1 reports an unknown count; assignments are ignored.
		/// </summary>
		public virtual int ItemCount
		{
			get
			{
				return -1;
			}
			set
			{
			}
		}

		public virtual bool IsVisibleExpandIconDependentItem => false;

		public virtual bool IsVisibleExpandIcon => false;

		public virtual DtViewItemInfoType ViewItemInfoType => DtViewItemInfoType.Cabinet;

		/// <summary>
		/// Only library-backed instances can be renamed; item-only instances cannot.
		/// </summary>
		public virtual bool CanRename
		{
			get
			{
				if (m_libraryData != null)
				{
					return true;
				}
				return false;
			}
		}

		/// <summary>
		/// The edit state, edit text and previous text each raise their own change notification so
		/// bound editors refresh.
		/// </summary>
		public bool IsEditMode
		{
			get
			{
				return m_isEditMode;
			}
			set
			{
				m_isEditMode = value;
				onNotifyPropertyChanged("IsEditMode");
			}
		}

		public string EditName
		{
			get
			{
				return m_editText;
			}
			set
			{
				m_editText = value;
				onNotifyPropertyChanged("EditName");
			}
		}

		public string OldName
		{
			get
			{
				return m_oldText;
			}
			set
			{
				m_oldText = value;
				onNotifyPropertyChanged("OldName");
			}
		}

		[CLSCompliant(false)]
		public CDtThumbnailsRequest ThumbnailsRequest
		{
			get;
			set;
		}

		/// <summary>
		/// Exposes the same helper instance that the forwarding methods use.
		/// </summary>
		public CDtProtocolHandlerHelper ProtocolHandlerHelper => m_protocolHandlerHelper;

		public virtual bool IsThereforeLibrary => false;

		public virtual string DefaultCheckinComment => string.Empty;

		/// <summary>
		/// Only the helper is built here; the handler and connection manager are created later, on
		/// demand.
		/// </summary>
		protected CDtAbstractRootItemInfo()
			: base()
		{
			m_protocolHandlerHelper = new CDtProtocolHandlerHelper();
		}

		[CLSCompliant(false)]
		public virtual void UpdateLibraryData(CDtLibraryData i_libraryData)
		{
			m_libraryData = i_libraryData;
			updateThumbnailInformation();
		}

		/// <summary>
		/// Requires both a protocol handler and a connection manager; if either is missing, an
		/// error with code "201" is returned. An already connected instance returns a new result
		/// without reconnecting. A plug-in-not-found exception rethrown by the tryGet methods
		/// becomes message MG_FLV_0163 with its return code.
		/// </summary>
		public virtual CDtResultData Connect(CDtBrowserDialogOwnerWindowInfo i_ownerWindowInfo, CDtLogicViewModel i_logicViewModel)
		{
			CDtDefines.Logger.LogPerformanceStart("Connect Library");
			lock (m_lockObject)
			{
				CDtResultData cDtResultData = new CDtResultData();
				try
				{
					CDtDefines.Logger.LogFunctionStart(GetType().Name + "." + CIwLogger.GetMethodName("Connect"));
					// Short-circuit evaluation means the connection manager is only attempted once
					// a protocol handler exists.
					if (tryGetProtocolHandler() == null || tryGetConnectionManager() == null)
					{
						cDtResultData.Result = DtResultType.Error;
						cDtResultData.ErrorType = DtResultErrorType.Error;
						cDtResultData.ErrorMessageData = CDtMessageDataCommon.CreateBrowserMessageData(null, "MG_FLV_0019", CDtBrowserErrorCodeManager.Instance.GetProperty("201"));
						return cDtResultData;
					}
					if (IsConnected)
					{
						return cDtResultData;
					}
					cDtResultData = connectExecute(i_ownerWindowInfo, i_logicViewModel, i_isConnectOtherUser: false);
					return cDtResultData;
				}
				catch (CDtPlugInNotFoundException ex)
				{
					cDtResultData.Result = DtResultType.Error;
					cDtResultData.ErrorType = DtResultErrorType.Error;
					cDtResultData.ErrorMessageData = CDtMessageDataCommon.CreateBrowserMessageData(ex, "MG_FLV_0163", CDtBrowserErrorCodeManager.Instance.GetProperty(ex._ReturnCode));
					return cDtResultData;
				}
				catch (CIwException ex2)
				{
					CDtMessageDataCommon.SetErrorMessage(ex2, DtWorkerProcessType.None, ref cDtResultData, this);
					return cDtResultData;
				}
				finally
				{
					CDtDefines.Logger.LogFunctionEnd(GetType().Name + "." + CIwLogger.GetMethodName("Connect"));
					CDtDefines.Logger.LogPerformanceEnd("Connect Library");
				}
			}
		}

		/// <summary>
		/// If already connected, reconnects as another user through ConnectAs; otherwise performs a
		/// normal connect. Unlike Connect, it refuses only when both the handler and the manager
		/// are missing (code "211"), and a reconnection exception is returned as an error with the
		/// exception in DetailData.
		/// </summary>
		public virtual CDtResultData ConnectWithOtherUser(CDtBrowserDialogOwnerWindowInfo i_ownerWindowInfo, CDtLogicViewModel i_logicViewModel)
		{
			lock (m_lockObject)
			{
				CDtResultData cDtResultData = new CDtResultData();
				try
				{
					CDtDefines.Logger.LogFunctionStart(GetType().Name + "." + CIwLogger.GetMethodName("ConnectWithOtherUser"));
					if (tryGetProtocolHandler() == null && tryGetConnectionManager() == null)
					{
						cDtResultData.Result = DtResultType.Error;
						cDtResultData.ErrorType = DtResultErrorType.Error;
						cDtResultData.ErrorMessageData = CDtMessageDataCommon.CreateBrowserMessageData(null, "MG_FLV_0019", CDtBrowserErrorCodeManager.Instance.GetProperty("211"));
						return cDtResultData;
					}
					// The other-user flag also tells connectExecute not to tear down an existing
					// session when the reconnect fails.
					cDtResultData = ((!IsConnected) ? connectExecute(i_ownerWindowInfo, i_logicViewModel, i_isConnectOtherUser: false) : connectExecute(i_ownerWindowInfo, i_logicViewModel, i_isConnectOtherUser: true));
					return cDtResultData;
				}
				catch (CDtPlugInNotFoundException ex)
				{
					cDtResultData.Result = DtResultType.Error;
					cDtResultData.ErrorType = DtResultErrorType.Error;
					cDtResultData.ErrorMessageData = CDtMessageDataCommon.CreateBrowserMessageData(ex, "MG_FLV_0163", CDtBrowserErrorCodeManager.Instance.GetProperty(ex._ReturnCode));
					return cDtResultData;
				}
				catch (CDtThereforeReconnectionException ex2)
				{
					CDtDefines.Logger.LogErrorException(ex2);
					cDtResultData.Result = DtResultType.Error;
					cDtResultData.DetailData = ex2;
					return cDtResultData;
				}
				catch (CIwException ex3)
				{
					CDtMessageDataCommon.SetErrorMessage(ex3, DtWorkerProcessType.None, ref cDtResultData, this);
					return cDtResultData;
				}
				finally
				{
					CDtDefines.Logger.LogFunctionEnd(GetType().Name + "." + CIwLogger.GetMethodName("ConnectWithOtherUser"));
				}
			}
		}

		public virtual void Disconnect()
		{
			Disconnect(DtDisconnectReason.UserClosing);
		}

		/// <summary>
		/// Calls the manager only when connected and logs any failure instead of throwing. The
		/// navigation icon change is raised in either case, so the tree redraws even if nothing was
		/// disconnected.
		/// </summary>
		public virtual void Disconnect(DtDisconnectReason i_disconnectReason)
		{
			lock (m_lockObject)
			{
				try
				{
					CDtDefines.Logger.LogFunctionStart(GetType().Name + "." + CIwLogger.GetMethodName("Disconnect"), "Argument1 = {0}", new object[1]
					{
						i_disconnectReason
					});
					if (IsConnected)
					{
						try
						{
							CDtDefines.Logger.LogComment(CDtLogLevel.Error, "IDtConnectionManager:Disconnect at {0}", new object[1]
							{
								GetType().Name + "." + CIwLogger.GetMethodName("Disconnect")
							});
							ConnectionManager.Disconnect(i_disconnectReason);
						}
						catch (Exception ex)
						{
							CDtDefines.Logger.LogErrorException(ex);
						}
					}
					onNotifyPropertyChanged("NavigationImageSource");
				}
				finally
				{
					CDtDefines.Logger.LogFunctionEnd(GetType().Name + "." + CIwLogger.GetMethodName("Disconnect"));
				}
			}
		}

		/// <summary>
		/// These operations forward to the shared helper with this instance as the first argument;
		/// their results and exceptions are the helper's.
		/// </summary>
		[CLSCompliant(false)]
		public virtual IList<CDtItem> RemoveExceededLocationLengthItem(IList<CDtItem> io_itemList)
		{
			return m_protocolHandlerHelper.RemoveExceededLocationLengthItem(this, io_itemList);
		}

		[CLSCompliant(false)]
		public virtual void CheckOut(CDtItem i_item)
		{
			m_protocolHandlerHelper.CheckOut(this, i_item);
		}

		[CLSCompliant(false)]
		public virtual CDtItem CheckIn(CDtItem i_item, DtVersionType i_versionUpType, string i_checkinComment)
		{
			return m_protocolHandlerHelper.CheckIn(this, i_item, i_versionUpType, i_checkinComment);
		}

		[CLSCompliant(false)]
		public virtual void UndoCheckOut(CDtItem i_item)
		{
			m_protocolHandlerHelper.UndoCheckOut(this, i_item);
		}

		[CLSCompliant(false)]
		public virtual bool CanUseExtensionFunction(CDtAbstractRootItemInfo i_destCabinet)
		{
			return m_protocolHandlerHelper.CanUseExtensionFunction(this, i_destCabinet);
		}

		[CLSCompliant(false)]
		public virtual void ExtensionCopy(CDtItem i_sourceItem, CDtItem i_destItem, bool i_force)
		{
			m_protocolHandlerHelper.ExtensionCopy(this, i_sourceItem, i_destItem, i_force);
		}

		[CLSCompliant(false)]
		public virtual void ExtensionMove(CDtItem i_sourceItem, CDtItem i_destItem, bool i_force, CDtLogicViewModel i_logicViewModel)
		{
			m_protocolHandlerHelper.ExtensionMove(this, i_sourceItem, i_destItem, i_force, i_logicViewModel);
		}

		[CLSCompliant(false)]
		public virtual void Download(CDtItem i_sourceItem, string i_destPath, bool i_force)
		{
			m_protocolHandlerHelper.Download(this, i_sourceItem, i_destPath, i_force);
		}

		/// <summary>
		/// Keeps the first entry in place and reverses the rest, e.g. a list A, B, C, D is returned
		/// as A, D, C, B. A null list is returned unchanged.
		/// </summary>
		[CLSCompliant(false)]
		public virtual IList<CDtHistoryInfo> GetVersions(CDtItem i_item)
		{
			IList<CDtHistoryInfo> list = m_protocolHandlerHelper.GetVersions(this, i_item);
			if (list != null)
			{
				IList<CDtHistoryInfo> reorderedList = new List<CDtHistoryInfo>();
				reorderedList.Add(list[0]);
				for (int index = list.Count - 1; index > 0; index--)
				{
					reorderedList.Add(list[index]);
				}
				return reorderedList;
			}
			return list;
		}

		[CLSCompliant(false)]
		public virtual void RestoreVersion(CDtItem i_item, string i_versionValue)
		{
			m_protocolHandlerHelper.RestoreVersion(this, i_item, i_versionValue);
		}

		[CLSCompliant(false)]
		public virtual void DownloadVersion(CDtItem i_sourceItem, string i_destPath, string i_versionValue, bool i_force)
		{
			m_protocolHandlerHelper.DownloadVersion(this, i_sourceItem, i_destPath, i_versionValue, i_force);
		}

		[CLSCompliant(false)]
		public virtual void CreateFolder(CDtItem i_newItem)
		{
			m_protocolHandlerHelper.CreateFolder(this, i_newItem);
		}

		[CLSCompliant(false)]
		public virtual void RestoreRecycleBinItems(IList<CDtRecycleBinItem> i_restoreItems, IProgress<string> i_progress, CancellationToken i_cancellationToken)
		{
			m_protocolHandlerHelper.RestoreRecycleBinItems(this, i_restoreItems, i_progress, i_cancellationToken);
		}

		[CLSCompliant(false)]
		public virtual void DeleteRecycleBinItems(IList<CDtRecycleBinItem> i_deleteItems)
		{
			m_protocolHandlerHelper.DeleteRecycleBinItems(this, i_deleteItems);
		}

		public virtual void DeleteRecycleBinItemsAll()
		{
			m_protocolHandlerHelper.DeleteRecycleBinItemsAll(this);
		}

		[CLSCompliant(false)]
		public virtual string GetDirectReferencePath(CDtItem i_item)
		{
			return m_protocolHandlerHelper.GetDirectReferencePath(this, i_item);
		}

		[CLSCompliant(false)]
		public virtual CDtItem GetItem(IList<CDtItemProperty> i_requestingProperties, CDtThumbnailsRequest i_thumbnail, CDtItem i_item)
		{
			return m_protocolHandlerHelper.GetItem(this, i_requestingProperties, i_thumbnail, i_item);
		}

		[CLSCompliant(false)]
		public virtual IList<CDtItem> GetItemList(CDtItem i_item, IList<CDtItemProperty> i_requestingProperties, CDtThumbnailsRequest i_thumbnail, int i_maxCount, ref string i_pagingKey, ref IList<CDtItem> o_removeExceededLocationLengthItems)
		{
			return m_protocolHandlerHelper.GetItemList(this, i_item, i_requestingProperties, i_thumbnail, i_maxCount, ref i_pagingKey, ref o_removeExceededLocationLengthItems);
		}

		[CLSCompliant(false)]
		public virtual IList<CDtItem> GetSearchItemList(CDtItem i_item, int i_maxCount, ref IList<CDtItem> o_removeExceededLocationLengthItems)
		{
			return m_protocolHandlerHelper.GetSearchItemList(this, i_item, i_maxCount, ref o_removeExceededLocationLengthItems);
		}

		[CLSCompliant(false)]
		public virtual IList<CDtItem> GetRecipientList(CDtItem i_item)
		{
			return m_protocolHandlerHelper.GetRecipientList(this, i_item);
		}

		[CLSCompliant(false)]
		public virtual void Update(CDtItem i_item, IList<CDtItemProperty> i_updateProperties)
		{
			m_protocolHandlerHelper.Update(this, i_item, i_updateProperties);
		}

		[CLSCompliant(false)]
		public virtual IList<CDtItemProperty> GetItemProperties(IList<CDtItemProperty> i_requestingProperties, CDtThumbnailsRequest i_thumbnailsRequest, CDtItem i_item)
		{
			return m_protocolHandlerHelper.GetItemProperties(this, i_requestingProperties, i_thumbnailsRequest, i_item);
		}

		[CLSCompliant(false)]
		public virtual bool CanRemove(CDtItem i_item, bool i_throwCDtPathTooLongException, bool i_throwCDtNotVisibleItemFoundException)
		{
			return m_protocolHandlerHelper.CanRemove(this, i_item, i_throwCDtPathTooLongException, i_throwCDtNotVisibleItemFoundException);
		}

		[CLSCompliant(false)]
		public virtual IList<CDtItem> SimpleSearch(CDtSearchCondition i_searchCondition, CDtItem i_folder, IList<CDtItemProperty> i_requestProperties, CDtThumbnailsRequest i_thumbnailsRequest, int i_maxCount, ref string io_pagingKey, ref bool io_cancel, bool i_usedDB, bool i_usedIndexToSimple)
		{
			return m_protocolHandlerHelper.SimpleSearch(this, i_searchCondition, i_folder, i_requestProperties, i_thumbnailsRequest, i_maxCount, ref io_pagingKey, ref io_cancel, i_usedDB, i_usedIndexToSimple);
		}

		[CLSCompliant(false)]
		public virtual IList<CDtItem> AttributeSearchDirectly(CDtSearchCondition i_searchCondition, CDtItem i_folder, IList<CDtItemProperty> i_requestProperties, CDtThumbnailsRequest i_thumbnailsRequest, int i_maxCount, ref string io_pagingKey, ref bool io_cancel)
		{
			return m_protocolHandlerHelper.AttributeSearchDirectly(this, i_searchCondition, i_folder, i_requestProperties, i_thumbnailsRequest, i_maxCount, ref io_pagingKey, ref io_cancel);
		}

		[CLSCompliant(false)]
		public virtual IList<CDtItem> AttributeSearch(CDtSearchCondition i_searchCondition, CDtItem i_folder, IList<CDtItemProperty> i_requestProperties, CDtThumbnailsRequest i_thumbnailsRequest, int i_maxCount, ref string io_pagingKey, ref bool io_cancel, bool i_usedDB)
		{
			return m_protocolHandlerHelper.AttributeSearch(this, i_searchCondition, i_folder, i_requestProperties, i_thumbnailsRequest, i_maxCount, ref io_pagingKey, ref io_cancel, i_usedDB);
		}

		[CLSCompliant(false)]
		public virtual CDtCabinetCapability CreateCabinetCapability(CDtItem i_item)
		{
			return m_protocolHandlerHelper.GetCabinetCapability(this, i_item);
		}

		[CLSCompliant(false)]
		public virtual CDtCabinetItemPropertyDefinition GetItemPropertyDefinitions(CDtItem i_item)
		{
			return m_protocolHandlerHelper.GetItemPropertyDefinitions(this, i_item);
		}

		public virtual string GetNameRestrict()
		{
			return m_protocolHandlerHelper.GetNameRestrict(this);
		}

		[CLSCompliant(false)]
		public virtual CDtSearchCapability CreateSearchCapability()
		{
			return m_protocolHandlerHelper.GetSearchCapability(this);
		}

		[CLSCompliant(false)]
		public virtual IList<CDtRecycleBinItem> GetRecycleBinItemList(CDtItem i_item, int i_maxCount, ref string io_pagingKey)
		{
			return m_protocolHandlerHelper.GetRecycleBinItemList(this, i_item, i_maxCount, ref io_pagingKey);
		}

		[CLSCompliant(false)]
		[SecurityCritical]
		public virtual CDtRecycleBin GetRecycleBinViewItemInfo(string i_cabinetAddress, CDtThumbnailsRequest i_thumbnailsRequest)
		{
			// Static helper call: it uses the given address and this instance's LogOnUserName
			// rather than this object's own address.
			return CDtProtocolHandlerHelper.GetRecycleBinViewItemInfo(i_cabinetAddress, i_thumbnailsRequest, LogOnUserName);
		}

		[CLSCompliant(false)]
		public virtual void AddFileSystemWatcher(string i_path, NotifyFilters i_notifyFilters, EventHandler<CDtFileSystemEventArgs> i_fileSystemEventHandler)
		{
			m_protocolHandlerHelper.AddFileSystemWatcher(this, i_path, i_notifyFilters, i_fileSystemEventHandler);
		}

		public virtual void RemoveFileSystemWatcher(string i_path)
		{
			m_protocolHandlerHelper.RemoveFileSystemWatcher(this, i_path);
		}

		public virtual void ClearFileSystemWatcher()
		{
			m_protocolHandlerHelper.ClearFileSystemWatcher(this);
		}

		public virtual IList<string> GetFileSystemWatcherPathList()
		{
			return m_protocolHandlerHelper.GetFileSystemWatcherPathList(this);
		}

		[CLSCompliant(false)]
		public virtual void AddItemsWatcher(string i_path, CDtItem i_searchItem, EventHandler<CDtItemsChangedEventArgs> i_itemsChangedEventHandler)
		{
			m_protocolHandlerHelper.AddItemsWatcher(this, i_path, i_searchItem, i_itemsChangedEventHandler);
		}

		[CLSCompliant(false)]
		public virtual void RemoveItemsWatcher(string i_path, CDtItem i_searchItem)
		{
			m_protocolHandlerHelper.RemoveItemsWatcher(this, i_path, i_searchItem);
		}

		public virtual void InvokeItemsChangedEvent()
		{
			// Raises the items-changed notification for this root's own Address.
			m_protocolHandlerHelper.InvokeItemsChangedEvent(this, Address);
		}

		[CLSCompliant(false)]
		public virtual ICollection<CDtItem> GetItemsWatcherList()
		{
			return m_protocolHandlerHelper.GetItemsWatcherList(this);
		}

		public virtual bool IsDBExcludeFolder(string i_location, bool isFile)
		{
			return m_protocolHandlerHelper.IsDBExcludeFolder(this, i_location, isFile);
		}

		[CLSCompliant(false)]
		public virtual bool CanReplaceOuterMoveWithInnerMove(CDtAbstractRootItemInfo i_destCabinet)
		{
			return m_protocolHandlerHelper.CanReplaceOuterMoveWithInnerMove(this, i_destCabinet);
		}

		[CLSCompliant(false)]
		public virtual void Upload(string i_sourcePath, CDtItem i_destItem, bool i_force, bool i_bUpdateThumbnailCache, IList<CDtItemProperty> i_properties, bool i_extractAnnotation, CDtLogicViewModel i_logicViewModel, bool i_isLockMySelf, string i_annotationText)
		{
			m_protocolHandlerHelper.Upload(this, i_sourcePath, i_destItem, i_force, i_bUpdateThumbnailCache, i_properties, i_extractAnnotation, i_logicViewModel, i_isLockMySelf, i_annotationText);
		}

		[CLSCompliant(false)]
		public virtual void Upload(string i_sourcePath, CDtItem i_destItem, bool i_force, bool i_bUpdateThumbnailCache, IList<CDtItemProperty> i_properties, bool i_extractAnnotation, bool i_isLockMySelf)
		{
			m_protocolHandlerHelper.Upload(this, i_sourcePath, i_destItem, i_force, i_bUpdateThumbnailCache, i_properties, i_extractAnnotation, i_isLockMySelf);
		}

		[CLSCompliant(false)]
		public virtual void UpdateItemProperties(CDtItem i_item, IList<CDtItemProperty> i_properties, CDtLogicViewModel i_logicViewModel)
		{
			m_protocolHandlerHelper.UpdateItemProperties(this, i_item, i_properties, i_logicViewModel);
		}

		[CLSCompliant(false)]
		public virtual void InnerCopy(CDtItem i_sourceItem, CDtItem i_destItem, bool i_force, CDtLogicViewModel i_logicViewModel, IList<CDtItemProperty> i_properties)
		{
			m_protocolHandlerHelper.InnerCopy(this, i_sourceItem, i_destItem, i_force, i_logicViewModel, i_properties);
		}

		[CLSCompliant(false)]
		public virtual void InnerMove(CDtItem i_sourceItem, CDtItem i_destItem, bool i_force, CDtLogicViewModel i_logicViewModel, IList<CDtItemProperty> i_properties)
		{
			m_protocolHandlerHelper.InnerMove(this, i_sourceItem, i_destItem, i_force, i_logicViewModel, i_properties);
		}

		[CLSCompliant(false)]
		public virtual void Delete(CDtItem i_item, bool i_force, DtRecycleBinOperation i_operationKind, CDtLogicViewModel i_logicViewModel, bool i_isLockCheck, IProgress<string> i_progress, CancellationToken i_cancellationToken)
		{
			m_protocolHandlerHelper.Delete(this, i_item, i_force, i_operationKind, i_logicViewModel, i_isLockCheck, i_progress, i_cancellationToken);
		}

		/// <summary>
		/// File cache work goes to the static cabinet cache manager with this instance as the
		/// owning cabinet.
		/// </summary>
		[CLSCompliant(false)]
		public virtual string GetFileCache(CDtFileItemWrapper i_fileItemWrapper, bool i_isForce)
		{
			return CDtCabinetFileCacheManager.GetFileCache(i_fileItemWrapper, this, i_isForce);
		}

		/// <summary>
		/// Fetches the item again with no properties or thumbnails and, if it comes back as a file
		/// item, builds the cache from that fresher copy. If that yields no item or no path, it
		/// retries with the caller's wrapper. A null wrapper returns null.
		/// </summary>
		public virtual string GetNewCacheFile(CDtFileItemWrapper i_fileItemWrapper, bool i_isForce)
		{
			string cacheFilePath = null;
			if (i_fileItemWrapper != null)
			{
				CDtFileItem cDtFileItem = GetItem(null, null, i_fileItemWrapper.Item) as CDtFileItem;
				if (cDtFileItem != null)
				{
					cacheFilePath = GetFileCache(CDtFileItemWrapper.CreateInstance(cDtFileItem, this), i_isForce);
				}
				if (cacheFilePath == null)
				{
					cacheFilePath = GetFileCache(i_fileItemWrapper, i_isForce);
				}
			}
			return cacheFilePath;
		}

		/// <summary>
		/// Returns the target path it was given, whatever the cache manager did; the export file
		/// name type is not used here.
		/// </summary>
		[CLSCompliant(false)]
		public virtual string SetFileFromCache(CDtFileItem i_fileItem, string i_targetFilePath, bool i_isForce, DtExportFileNameType i_exportFileNameType)
		{
			CDtCabinetFileCacheManager.SetFileFromCache(i_fileItem, i_targetFilePath, this, i_isForce);
			return i_targetFilePath;
		}

		public virtual CDtResultData CheckCacheModifiedAndSize(CDtFileItemWrapper i_fileItemWrapper)
		{
			return CDtCabinetFileCacheManager.CheckCacheModifiedAndSize(this, i_fileItemWrapper);
		}

		public virtual bool CheckIncludeIwe(IList<IDtViewItemInfo> i_targetListViewItems, CDtTreeItemViewModel i_directoryItem)
		{
			return CDtCabinetFileCacheManager.CheckIncludeIwe(i_targetListViewItems, i_directoryItem);
		}

		public virtual StringCollection GetFileFolderPath(IList<IDtViewItemInfo> i_selectedListViewItems, CDtTreeItemViewModel i_directoryItem, bool i_isIncludeIwe)
		{
			return CDtCabinetFileCacheManager.GetFileFolderPath(i_selectedListViewItems, i_directoryItem, i_isIncludeIwe);
		}

		public virtual string GetFilePath(CDtCabinet i_cabinet, IDtViewItemInfo i_parentItemInfo, CDtFileItemWrapper i_fileItemWrapper, bool i_isIncludeIweAtDrag)
		{
			return CDtCabinetFileCacheManager.GetFilePath(i_cabinet, i_parentItemInfo, i_fileItemWrapper, i_isIncludeIweAtDrag);
		}

		public virtual CDtResultData SetTemporaryFile(IList<IDtViewItemInfo> i_fileListViewItemList, CDtTreeItemViewModel i_directoryItem, bool i_isIncludeIwe, bool i_doDownload, bool i_isFolderImport, CDtLogicViewModel i_logicViewModel)
		{
			return CDtCabinetFileCacheManager.SetTemporaryFile(i_fileListViewItemList, i_directoryItem, i_isIncludeIwe, i_doDownload, i_isFolderImport, i_useSummary: false, i_logicViewModel);
		}

		public virtual CDtResultData SetTemporaryFile(CDtTreeItemViewModel i_directoryItem, bool i_isIncludeIwe, bool i_isFolderImport, CDtLogicViewModel i_logicViewModel)
		{
			return CDtCabinetFileCacheManager.SetTemporaryFile(i_directoryItem, i_isIncludeIwe, i_isFolderImport, i_logicViewModel);
		}

		[CLSCompliant(false)]
		public virtual IList<CDtFileItemWrapper> GetFileItemsForCabinet(string i_folderPath, CDtCabinet i_cabinet, IList<CDtItemProperty> i_extensionProperties)
		{
			return CDtCabinetFileCacheManager.GetFileItemsForCabinet(i_folderPath, i_cabinet, i_extensionProperties);
		}

		[CLSCompliant(false)]
		public virtual void CopyUpdateCacheMngFile(string i_sourceFilePath, CDtItem i_uploadFileItem)
		{
			CDtCabinetFileCacheManager.CopyUpdateCacheMngFile(i_sourceFilePath, i_uploadFileItem);
		}

		public virtual bool IsPreviewWithCache(string i_fileName)
		{
			// The cast yields null when this instance is not a CDtCabinet, and the cache manager
			// receives that null.
			return CDtCabinetFileCacheManager.IsPreviewWithCache(this as CDtCabinet, i_fileName);
		}

		[CLSCompliant(false)]
		public virtual void CopyUpdateCacheMngFile(CDtItem i_uploadFileItem, DateTime i_dateTime, CDtFileItemWrapper i_fileItemWrapper)
		{
			CDtCabinetFileCacheManager.CopyUpdateCacheMngFile(i_uploadFileItem, i_dateTime, this, i_fileItemWrapper);
		}

		public virtual void RemoveFileCache(CDtAbstractItemWrapper i_fileItemWrapper)
		{
			RemoveFileCache(i_fileItemWrapper, i_removeFileToManageXml: true);
		}

		public virtual void RemoveFileCache(CDtAbstractItemWrapper i_fileItemWrapper, bool i_removeFileToManageXml)
		{
			CDtCabinetFileCacheUtility.RemoveFileCache(i_fileItemWrapper, i_removeFileToManageXml);
		}

		[CLSCompliant(false)]
		public virtual void RemoveCacheFileFolder(IList<IDtViewItemInfo> i_removeItemWrapperList)
		{
			CDtCabinetFileCacheUtility.RemoveCacheFileFolder(i_removeItemWrapperList);
		}

		[CLSCompliant(false)]
		public virtual void RemoveCacheFileFolder(CDtItem i_item)
		{
			CDtCabinetFileCacheUtility.RemoveCacheFileFolder(i_item);
		}

		/// <summary>
		/// Null or empty input is returned unchanged. Otherwise the trailing separator is removed
		/// and the last segment taken, e.g. a folder path ending in "docs" plus a separator gives
		/// "docs". An ArgumentException is logged and yields an empty string.
		/// </summary>
		public virtual string GetDisplayItemName(string i_location)
		{
			if (string.IsNullOrEmpty(i_location))
			{
				return i_location;
			}
			string result = string.Empty;
			try
			{
				result = Path.GetFileName(CDtBrowserPathUtility.RemoveLastSeparator(i_location));
			}
			catch (ArgumentException ex)
			{
				CDtDefines.Logger.LogErrorException(ex);
			}
			return result;
		}

		/// <summary>
		/// Two root entries are the same item when their addresses match case-insensitively; any
		/// other view item type is never equal.
		/// </summary>
		public virtual bool EqualsItem(IDtViewItemInfo i_data)
		{
			CDtAbstractRootItemInfo cDtAbstractRootItemInfo = i_data as CDtAbstractRootItemInfo;
			if (cDtAbstractRootItemInfo != null && Address.Equals(cDtAbstractRootItemInfo.Address, StringComparison.OrdinalIgnoreCase))
			{
				return true;
			}
			return false;
		}

		/// <summary>
		/// Copies the name (whose setter already notifies), the thumbnail request and the derived
		/// thumbnails from another root entry. A null property name raises a change for every
		/// property, except when the source is a CDtCabinet.
		/// </summary>
		public virtual void UpdateData(IDtViewItemInfo i_data)
		{
			CDtAbstractRootItemInfo cDtAbstractRootItemInfo = i_data as CDtAbstractRootItemInfo;
			if (cDtAbstractRootItemInfo != null)
			{
				FileLeafName = cDtAbstractRootItemInfo.FileLeafName;
				ThumbnailsRequest = cDtAbstractRootItemInfo.ThumbnailsRequest;
				updateThumbnailInformation();
				if (!(cDtAbstractRootItemInfo is CDtCabinet))
				{
					onNotifyPropertyChanged(null);
				}
			}
		}

		public virtual void NotifyPropertyChanged(string i_propertyName)
		{
			onNotifyPropertyChanged(i_propertyName);
		}

		public virtual void SetEmphasis(bool i_isEmphasis)
		{
		}

		public virtual void ClearCacheData()
		{
		}

		public virtual bool EqualsLocation(string i_location)
		{
			return EqualsLocation(i_location, StringComparison.OrdinalIgnoreCase);
		}

		/// <summary>
		/// Adjusts the argument's trailing separator to match this Location before comparing.
		/// Example: Location ends with a separator and the argument does not, so one is appended
		/// and the two compare equal. A null argument is never equal; with an empty Location the
		/// argument is compared as given.
		/// </summary>
		public virtual bool EqualsLocation(string i_location, StringComparison i_stringComparison)
		{
			if (i_location != null)
			{
				string comparedLocation = i_location;
				if (!string.IsNullOrEmpty(Location))
				{
					if (CDtBrowserPathUtility.EndsWithSeparator(Location))
					{
						comparedLocation = CDtBrowserPathUtility.ConcatSeparator(i_location);
					}
					else
					{
						comparedLocation = CDtBrowserPathUtility.RemoveLastSeparator(i_location);
					}
				}
				if (comparedLocation.Equals(Location, i_stringComparison))
				{
					return true;
				}
			}
			return false;
		}

		/// <summary>
		/// Returns this same instance, not a copy, so changes through the "clone" affect the
		/// original.
		/// </summary>
		public virtual object Clone()
		{
			return this;
		}

		/// <summary>
		/// Does nothing without subscribers. On an MTA thread the event is posted to the
		/// application dispatcher at DataBind priority and subscribers are checked again when it
		/// runs; if there is no application or dispatcher, the notification is dropped. On any
		/// other thread it is raised synchronously.
		/// </summary>
		protected virtual void onNotifyPropertyChanged(string i_propertyName)
		{
			if (this.PropertyChanged == null)
			{
				return;
			}
			if (Thread.CurrentThread == null)
			{
				return;
			}
			if (Thread.CurrentThread.GetApartmentState() == ApartmentState.MTA)
			{
				Application currentApp = Application.Current;
				if (currentApp == null || currentApp.Dispatcher == null)
				{
					return;
				}
				currentApp.Dispatcher.BeginInvoke(new Action(delegate
				{
					if (this.PropertyChanged != null)
					{
						this.PropertyChanged(this, new PropertyChangedEventArgs(i_propertyName));
					}
				}), DispatcherPriority.DataBind);
				return;
			}
			this.PropertyChanged(this, new PropertyChangedEventArgs(i_propertyName));
		}

		/// <summary>
		/// Libraries clear all six thumbnail slots unless only the collapsed navigation icon is
		/// being refreshed, in which case nothing changes. Items clear the image slots and then
		/// fill exactly one, and only when exactly one size is requested: L alone sets the large
		/// image, while L and M together set none. Icon slots are always cleared for items and for
		/// empty instances.
		/// </summary>
		protected virtual void updateThumbnailInformation(bool isNavigationCollapsedIconImageOnly)
		{
			if (m_libraryData != null)
			{
				if (!isNavigationCollapsedIconImageOnly)
				{
					LargeThumbnailImageSource = null;
					MiddleThumbnailImageSource = null;
					SmallThumbnailImageSource = null;
					LargeThumbnailIconImageSource = null;
					MiddleThumbnailIconImageSource = null;
					SmallThumbnailIconImageSource = null;
				}
			}
			else if (m_item != null)
			{
				LargeThumbnailImageSource = null;
				MiddleThumbnailImageSource = null;
				SmallThumbnailImageSource = null;
				if (ThumbnailsRequest != null)
				{
					if (ThumbnailsRequest.Thumbnails_L && !ThumbnailsRequest.Thumbnails_M && !ThumbnailsRequest.Thumbnails_S)
					{
						if (m_item.ThumbnailL != null)
						{
							LargeThumbnailImageSource = m_item.ThumbnailL.Thumbnail;
						}
					}
					else if (ThumbnailsRequest.Thumbnails_M && !ThumbnailsRequest.Thumbnails_L && !ThumbnailsRequest.Thumbnails_S)
					{
						if (m_item.ThumbnailM != null)
						{
							MiddleThumbnailImageSource = m_item.ThumbnailM.Thumbnail;
						}
					}
					else if (ThumbnailsRequest.Thumbnails_S && !ThumbnailsRequest.Thumbnails_L && !ThumbnailsRequest.Thumbnails_M && m_item.ThumbnailS != null)
					{
						SmallThumbnailImageSource = m_item.ThumbnailS.Thumbnail;
					}
				}
				LargeThumbnailIconImageSource = null;
				MiddleThumbnailIconImageSource = null;
				SmallThumbnailIconImageSource = null;
			}
			else
			{
				LargeThumbnailImageSource = null;
				MiddleThumbnailImageSource = null;
				SmallThumbnailImageSource = null;
				LargeThumbnailIconImageSource = null;
				MiddleThumbnailIconImageSource = null;
				SmallThumbnailIconImageSource = null;
			}
		}

		protected virtual void updateThumbnailInformation()
		{
			updateThumbnailInformation(isNavigationCollapsedIconImageOnly: false);
		}

		/// <summary>
		/// Plug-in-not-found is logged and rethrown so Connect can report its return code; every
		/// other failure is logged and swallowed, leaving a possibly null handler.
		/// </summary>
		[CLSCompliant(false)]
		protected virtual IDtProtocolHandler tryGetProtocolHandler()
		{
			try
			{
				createProtocolHandler();
			}
			catch (CDtPlugInNotFoundException ex)
			{
				CDtDefines.Logger.LogErrorException(ex);
				throw;
			}
			catch (Exception ex2)
			{
				CDtDefines.Logger.LogErrorException(ex2);
			}
			return m_protocolHandler;
		}

		/// <summary>
		/// Builds the handler at most once under its own lock, and only when the library manager
		/// exists and library data is set. Libraries whose access info type names the fax access
		/// class go through the fax library manager; all others go through the regular library
		/// manager.
		/// </summary>
		private void createProtocolHandler()
		{
			lock (m_protocolHandlerLockObject)
			{
				if (m_protocolHandler == null && CDtLibraryManager.GetInstance() != null && m_libraryData != null)
				{
					if (!m_libraryData.AccessInfoType.Equals("Selnevel.elroVo.DMS.Fax.CDtAccessInfo"))
					{
						CDtDefines.Logger.LogComment(CDtLogLevel.Error, "CDtLibraryManager:CreateProtocolHandler {0} at {1}", new object[2]
						{
							m_libraryData.LibraryRootPath,
							GetType().Name + "." + CIwLogger.GetMethodName("createProtocolHandler")
						});
						m_protocolHandler = CDtLibraryManager.GetInstance().CreateProtocolHandler(m_libraryData);
					}
					else
					{
						CDtDefines.Logger.LogComment(CDtLogLevel.Error, "CDtLibraryManager:CreateProtocolHandler {0} at {1}", new object[2]
						{
							m_libraryData.LibraryRootPath,
							GetType().Name + "." + CIwLogger.GetMethodName("createProtocolHandler")
						});
						m_protocolHandler = CDtFaxLibraryManager.GetFaxInstance().CreateProtocolHandler(m_libraryData);
					}
				}
			}
		}

		/// <summary>
		/// Skips creation when a manager already exists. Exception handling matches
		/// tryGetProtocolHandler: plug-in-not-found is rethrown, anything else is logged and may
		/// leave null.
		/// </summary>
		[CLSCompliant(false)]
		protected virtual IDtConnectionManager tryGetConnectionManager()
		{
			if (m_connectionManager == null)
			{
				try
				{
					createConnectionManager();
				}
				catch (CDtPlugInNotFoundException ex)
				{
					CDtDefines.Logger.LogErrorException(ex);
					throw;
				}
				catch (Exception ex2)
				{
					CDtDefines.Logger.LogErrorException(ex2);
				}
			}
			return m_connectionManager;
		}

		/// <summary>
		/// Makes sure a protocol handler exists first, outside the manager lock, because the
		/// manager is built from it. A plug-in-not-found from that step propagates to the caller.
		/// Without a handler, library data or library manager, the field stays null.
		/// </summary>
		private void createConnectionManager()
		{
			if (m_protocolHandler == null)
			{
				tryGetProtocolHandler();
			}
			lock (m_connectionManagerLockObject)
			{
				if (m_connectionManager == null && CDtLibraryManager.GetInstance() != null && m_libraryData != null && m_protocolHandler != null)
				{
					if (!m_libraryData.AccessInfoType.Equals("Selnevel.elroVo.DMS.Fax.CDtAccessInfo"))
					{
						CDtDefines.Logger.LogComment(CDtLogLevel.Error, "CDtLibraryManager:CreateConnectionManager at {0}", new object[1]
						{
							GetType().Name + "." + CIwLogger.GetMethodName("createConnectionManager")
						});
						m_connectionManager = CDtLibraryManager.GetInstance().CreateConnectionManager(m_libraryData, m_protocolHandler);
					}
					else
					{
						CDtDefines.Logger.LogComment(CDtLogLevel.Error, "CDtFaxLibraryManager:CreateConnectionManager at {0}", new object[1]
						{
							GetType().Name + "." + CIwLogger.GetMethodName("createConnectionManager")
						});
						m_connectionManager = CDtFaxLibraryManager.GetFaxInstance().CreateConnectionManager(m_libraryData, m_protocolHandler);
					}
				}
			}
		}

		[CLSCompliant(false)]
		protected virtual CDtResultData connectExecute(CDtBrowserDialogOwnerWindowInfo i_ownerWindowInfo, CDtLogicViewModel i_logicViewModel, bool i_isConnectOtherUser)
		{
			lock (m_lockObject)
			{
				CDtResultData cDtResultData = new CDtResultData();
				try
				{
					CDtDefines.Logger.LogFunctionStart(GetType().Name + "." + CIwLogger.GetMethodName("connectExecute"));
					bool isHostIDToBeSet = false;
					// Whether to record a host ID is decided before connecting: library data with
					// no host ID, a logic view model supplied, and a name that is not a fax
					// library name.
					if (m_libraryData != null && string.IsNullOrEmpty(m_libraryData.HostID) && i_logicViewModel != null && !CDtBrowserCheckUtility.IsFaxLibraryName(FileLeafName))
					{
						isHostIDToBeSet = true;
					}
					Window ownerWindow;
					if (i_ownerWindowInfo != null)
					{
						ownerWindow = i_ownerWindowInfo.OwnerWindow;
					}
					else
					{
						ownerWindow = null;
					}
					try
					{
						bool isConnected;
						if (i_isConnectOtherUser)
						{
							CDtDefines.Logger.LogComment(CDtLogLevel.Error, "IDtConnectionManager:ConnectAs at {0}", new object[1]
							{
								GetType().Name + "." + CIwLogger.GetMethodName("connectExecute")
							});
							isConnected = ConnectionManager.ConnectAs(ownerWindow);
						}
						else
						{
							CDtDefines.Logger.LogComment(CDtLogLevel.Error, "IDtConnectionManager:Connect at {0}", new object[1]
							{
								GetType().Name + "." + CIwLogger.GetMethodName("connectExecute")
							});
							// Uses the existing manager directly when present and otherwise goes
							// through the getter, which tries to create it.
							isConnected = ((m_connectionManager != null) ? m_connectionManager.Connect(ownerWindow) : ConnectionManager.Connect(ownerWindow));
						}
						// A false return means the user or the manager declined, which is reported
						// as Cancel rather than an error.
						if (!isConnected)
						{
							cDtResultData.Result = DtResultType.Cancel;
						}
						else
						{
							// After a real connection, earlier plug-in failures no longer apply,
							// so the getters are allowed to retry creation again.
							m_isPluginNotFoundAtConnectionManagerCreate = false;
							m_isPluginNotFoundAtProtocolHandlerCreate = false;
							m_plugInNotFountExceptionRetrunCode = 0;
							if (isHostIDToBeSet)
							{
								CDtLibraryManager.GetInstance().SetLibraryHostID(m_libraryData);
							}
						}
					}
					catch (CDtLibraryConnectionException ex)
					{
						CDtDefines.Logger.LogErrorException(ex);
						cDtResultData.Result = DtResultType.Cancel;
					}
					catch (WebException ex2)
					{
						CDtDefines.Logger.LogErrorException(ex2);
						cDtResultData.Result = DtResultType.Cancel;
					}
					catch (CDtThereforeReconnectionException ex3)
					{
						CDtDefines.Logger.LogErrorException(ex3);
						cDtResultData.ErrorMessageData = CDtMessageDataCommon.CreateBrowserMessageData(ex3, "MG_FLV_0019", CDtBrowserErrorCodeManager.Instance.GetProperty("231"));
						cDtResultData.Result = DtResultType.Error;
						cDtResultData.ErrorType = DtResultErrorType.Error;
						cDtResultData.DetailData = ex3;
					}
					catch (Exception ex4)
					{
						CDtDefines.Logger.LogErrorException(ex4);
						cDtResultData.ErrorMessageData = CDtMessageDataCommon.CreateBrowserMessageData(ex4, "MG_FLV_0019", CDtBrowserErrorCodeManager.Instance.GetProperty("221"));
						cDtResultData.Result = DtResultType.Error;
						cDtResultData.ErrorType = DtResultErrorType.Error;
					}
					if (DtResultType.Success.Equals(cDtResultData.Result))
					{
						// Subclass hook that can add to the result or turn it into a failure,
						// which then triggers the disconnect below.
						cDtResultData = getInitialInfo(cDtResultData);
					}
					if (!DtResultType.Success.Equals(cDtResultData.Result))
					{
						// A normal connect that ended unsuccessfully but left a live session is
						// torn down with reason CanNotConnect; for an other-user reconnect the
						// existing session is kept.
						if (IsConnected && !i_isConnectOtherUser)
						{
							try
							{
								CDtDefines.Logger.LogComment(CDtLogLevel.Error, "IDtConnectionManager:Disconnect at {0}", new object[1]
								{
									GetType().Name + "." + CIwLogger.GetMethodName("connectExecute")
								});
								ConnectionManager.Disconnect(DtDisconnectReason.CanNotConnect);
							}
							catch (Exception ex5)
							{
								CDtDefines.Logger.LogErrorException(ex5);
							}
						}
					}
					else
					{
						// Refreshes m_item from the server only on success.
						getPropertiesOfOwn();
					}
					// Raised on every outcome so the navigation icon reflects the new connection
					// state.
					onNotifyPropertyChanged("NavigationImageSource");
					return cDtResultData;
				}
				finally
				{
					CDtDefines.Logger.LogFunctionEnd(GetType().Name + "." + CIwLogger.GetMethodName("connectExecute"));
				}
			}
		}

		/// <summary>
		/// Base hook that returns the result unchanged.
		/// </summary>
		protected virtual CDtResultData getInitialInfo(CDtResultData i_resultData)
		{
			return i_resultData;
		}

		protected virtual void getPropertiesOfOwn()
		{
			// Builds a bare item for this root's Address and fetches it with the current thumbnail
			// request; a null result keeps the previous m_item.
			CDtItem i_item = CDtCommonDataUtility.CreateItem(Address);
			CDtItem cDtItem = GetItem(null, ThumbnailsRequest, i_item);
			if (cDtItem != null)
			{
				m_item = cDtItem;
			}
		}
	}
}
