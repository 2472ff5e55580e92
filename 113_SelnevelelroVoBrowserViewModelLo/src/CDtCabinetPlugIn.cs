/*
 * Builds the cabinet and fax-folder navigation trees from the configured library lists and hands
 * out business workers and commands whose types are read from an XML-loaded dictionary keyed by
 * index. A static list of CDtRootItem wrappers is shared by every instance, so getRootElement can
 * hand back an existing root for a library instead of creating a second one. The first cabinet-tab
 * call that finds navigation data binds the instance to its logic view model, and later calls with
 * another view model get empty lists. canGetInitialData intercepts three method-argument types
 * that update or remove entries in the shared list instead of building a tree. Shutdown and
 * SaveUserSettings save grid view info, and Shutdown also disconnects the connected roots.
 */
namespace Selnevel.elroVo.Browser.ViewModel.Logic
{
	using System;
	using System.Globalization;
	using System.Collections.Generic;
	using System.Collections.ObjectModel;
	using System.ComponentModel;
	using System.IO;

	using Selnevel.iW.Common.Library.Log;
	using Selnevel.elroVo.Browser.Common;
	using Selnevel.elroVo.Browser.ViewModel.Common;
	using Selnevel.elroVo.Common.Data;
	using Selnevel.elroVo.DMS;
	using Selnevel.elroVo.DMS.Exception;
	using Selnevel.elroVo.Common.SystemSettings.GeneralSystemSettings.Common;
	using Selnevel.elroVo.Library.UI;

	using elroVo.DMS.Utility;

	/// <summary>
	/// Class to manager the Cabinet function.
	/// </summary>
	public class CDtCabinetPlugIn : IDtNavigationPanePlugIn
	{
		/// <summary>
		/// LogicViewModel
		/// </summary>
		private CDtLogicViewModel m_logicViewModel;

		/// <summary>
		/// Dictionary of Managing Light Weight Business Worker
		/// </summary>
		private Dictionary<string, System.Type> m_businessWorkerDictionary;

		#region Private Static Fields

		/// <summary>
		/// List of CabinetItem
		/// </summary>
		private static volatile Collection<CDtRootItem> s_cabinetItemList;

		#endregion

		#region Public Property

		/// <summary>
		/// Gets BusinessWorkerDictionary.
		/// </summary>
		/// <value>Dictionary of Business Worker.</value>
		private Dictionary<string, System.Type> BusinessWorkerDictionary
		{
			// Loads lazily on first access from the plug-in's business worker XML file. Keys are
			// index numbers written as invariant-culture strings. If the load returns null, the
			// field stays null and the next access tries the load again.
			get
			{
				if (m_businessWorkerDictionary == null)
				{
					m_businessWorkerDictionary = CDtBrowserUtility.GetBusinessWorkerDictionary(CDtCabinetPlugInConstants.CABINET_PLUG_IN_BUSINESS_WORKER_XML_FILE_PATH);
				}

				return m_businessWorkerDictionary;
			}
		}

		#endregion Public Property
		#region Public Constructors and Destructor

		/// <summary>
		/// Initializes a new instance of the CDtCabinetPlugIn class.
		/// </summary>
		public CDtCabinetPlugIn()
		{
			// The list is static and shared by every instance. Only the first constructor creates
			// it; later instances keep its entries, so roots registered by one instance stay
			// visible to getRootElement, Shutdown and DisconnectLibrary in another.
			if(s_cabinetItemList == null)
			{
				s_cabinetItemList = new Collection<CDtRootItem>();
			}
		}

		#endregion Public Constructorsand Destructor
		#region Public Function (Interface)

		/// <summary>
		/// Get the initial data.
		/// </summary>
		/// <param name="i_logicViewModel">LogicViewModel or Method Arguments for GetInitialData</param>
		/// <param name="i_tabId">The tab Id.</param>
		/// <returns>The initial data for the Plug in. It means the navigation pane data</returns>
		public Collection<object> GetInitialData(object i_logicViewModel, DtTabId i_tabId)
		{
			try
			{
				CDtDefines.Logger.LogFunctionStart(GetType().Name + "." + CIwLogger.GetMethodName("GetInitialData"));
				Collection<object> TreeViewItemList = new Collection<object>();
				// Default browser type, used until a view model is bound; the branches below
				// overwrite it from the bound view model.
				DtBrowserType type = DtBrowserType.InternalEditor;

				// canGetInitialData returns false for the three method-argument types after doing
				// their update or removal, so those calls end here with an empty list. Any other
				// object goes on to the tab checks.
				if (!this.canGetInitialData(i_logicViewModel))
				{
					return TreeViewItemList;
				}

				if (DtTabId.CabinetTab.Equals(i_tabId))
				{
					// Anything that is not a CDtLogicViewModel gets an empty list here.
					if (i_logicViewModel == null || !typeof(CDtLogicViewModel).IsAssignableFrom(i_logicViewModel.GetType()))
					{
						return TreeViewItemList;
					}
					bool isInitialized = false;
					CDtLogicViewModel logicViewModel = i_logicViewModel as CDtLogicViewModel;
					// 113's getTabId asks once before it inserts the tab (whether there is data) and again
					// after; the roots are built and registered on the call that finds the tab.
					if (logicViewModel.Agent.NavigationHelper.GetNavigationData(DtTabId.CabinetTab) == null)
					{
						return TreeViewItemList;
					}
					// Binding happens only once per instance. isInitialized marks this call as the
					// one that wires the dialog handlers, the editor process manager and the
					// system-setting callback, and later registers the built roots into the
					// cabinet tab's navigation data.
					if (this.m_logicViewModel == null)
					{
						this.m_logicViewModel = logicViewModel;
						createDialogEventHandler(this.m_logicViewModel);
						setEditorProcessManager(this.m_logicViewModel);

						if (this.m_logicViewModel != null &&
							this.m_logicViewModel.Agent != null &&
							this.m_logicViewModel.Agent.Browser.Type == DtBrowserType.MainBrowser &&
							this.m_logicViewModel.Agent.MainBrowserController != null)
						{
							// Routes the main browser's setting-change callback to
							// updateBrowserSystemSetting, which restarts the watcher worker with
							// freshly read settings.
							this.m_logicViewModel.Agent.MainBrowserController.UpdateBrowserSystemSettingDelegate = new System.Action(updateBrowserSystemSetting);
						}
						isInitialized = true;
					}
					else if ((this.m_logicViewModel != i_logicViewModel))
					{
						// A view model other than the bound one gets an empty list, so each
						// instance serves the single browser it first bound to.
						return TreeViewItemList;
					}

					if (this.m_logicViewModel != null)
					{
						type = this.m_logicViewModel.Agent.Browser.Type;
					}

					// Only the main browser gets the working folder item (when the user setting
					// shows it) and the checkout folder item. Both are added before getLibrary
					// appends the library roots, so they come first in the tree.
					if (DtBrowserType.MainBrowser.Equals(logicViewModel.Agent.Browser.Type))
					{
						if (CDtMainWindowUserSettings.CheckWorkingFolderShow())
						{
							CDtWorkingFolder workingFolder = new CDtWorkingFolder();
							CDtTreeItemViewModel workingFolderTreeItem =
								logicViewModel.CabinetPlugInDataManager.CreateNavigationPaneDirectoryItem(null, workingFolder, type);
							TreeViewItemList.Add(workingFolderTreeItem);
						}

						//Create working folder if not exists
						if (!CDtWorkingFolderConstants.ExistsWorkingFolder())
						{
							// The working folder is created on disk even when its tree item is
							// hidden. An empty path is logged as an error and no folder is
							// created.
							string strWrkingFolderPath = CDtWorkingFolderConstants.GetWorkingFolderPath();
							if (!string.IsNullOrEmpty(strWrkingFolderPath))
							{
								CDtDefines.Logger.LogComment(15u, "CreateDirectory:{0} at {1}", strWrkingFolderPath, GetType().Name + "." + CIwLogger.GetMethodName("GetInitialData"));
								CDtWorkingFolderConstants.CreateWorkingFolder(strWrkingFolderPath);
							}
							else
							{
								CDtDefines.Logger.LogError("GetWorkingFolderPath Fail.");
							}
						}

						//Create LocalUserErrorFiles folder if not exists.
						if (!Directory.Exists(CDtWorkingFolderConstants.LOCAL_USER_ERRORFILES_FOLDER_PATH))
						{
							// A failure to create the error-files folder is logged and does not
							// stop the tree from being built.
							try
							{
								CDtDefines.Logger.LogComment(15u, "CreateDirectory:{0} at {1}",
									CDtWorkingFolderConstants.LOCAL_USER_ERRORFILES_FOLDER_PATH, GetType().Name + "." + CIwLogger.GetMethodName("GetInitialData"));

								Directory.CreateDirectory(CDtWorkingFolderConstants.LOCAL_USER_ERRORFILES_FOLDER_PATH);
							}
							catch (System.Exception exp)
							{
								CDtDefines.Logger.LogErrorException(exp);
							}
						}

						CDtCheckoutFolder checkoutFolder = CDtCheckoutFolder.CreateInstance();
						CDtTreeItemViewModel checkoutFolderTreeItem =
							this.m_logicViewModel.CabinetPlugInDataManager.CreateNavigationPaneDirectoryItem(null, checkoutFolder, type);
						TreeViewItemList.Add(checkoutFolderTreeItem);
					}

					try
					{
						// Appends one root item per configured library. With isInitialized true
						// and an empty shared list, getRootElement skips the lookup and creates
						// every root fresh. In every other case it first searches the shared list.
						getLibrary(TreeViewItemList, type, isInitialized);
						// For a portal-site browser, only cabinet roots are kept whose library
						// passes IsSMBLibrary and is in default mode. All other roots, including
						// sites, are removed. The items are first collected and then removed,
						// because removing while the foreach runs would throw.
						if (DtBrowserType.MyPortalSite.Equals(type))
						{
							Collection<object> deletedRootItems = new Collection<object>();
							foreach (CDtTreeItemViewModel navPanRootItem in TreeViewItemList)
							{
								CDtCabinet cabinet = navPanRootItem.ViewItem as CDtCabinet;
								if (cabinet == null ||
									!(cabinet.LibraryData != null &&
									CDtCommonFunctions.IsSMBLibrary(cabinet.LibraryData.ProtoclolHandlerAssemblyFile) &&
									cabinet.LibraryData.LibraryMode == (int)DtLibraryMode.Default))
								{
									deletedRootItems.Add(navPanRootItem);
								}
							}
							foreach (object deletedRootItem in deletedRootItems)
							{
								TreeViewItemList.Remove(deletedRootItem);
							}
						}
					}
					catch (CDtBrowserXmlLoadException exp)
					{
						CDtDefines.Logger.LogErrorException(exp);
					}
					// Only the binding call sets the list comparer and adds the roots to the
					// cabinet tab's navigation data. Later calls only return the items.
					if (isInitialized)
					{
						this.m_logicViewModel.Agent.Browser.Status.FileListData.Sort.ListViewComparer = new CDtListItemComparer();

						CDtNavigationTreeData navigationTreeData = this.m_logicViewModel.Agent.NavigationHelper.GetNavigationData(DtTabId.CabinetTab) as CDtNavigationTreeData;
						foreach (object rootTreeItem in TreeViewItemList)
						{
							navigationTreeData.RootNodes.Add(rootTreeItem as CDtTreeItemViewModel);
						}
					}
				}
				else if (DtTabId.FaxFolderTab.Equals(i_tabId))
				{
					// The fax tab never binds a view model. It only borrows the bound one's
					// browser type when there is one.
					if (i_logicViewModel == null || !typeof(CDtLogicViewModel).IsAssignableFrom(i_logicViewModel.GetType()))
					{
						return TreeViewItemList;
					}
					CDtTreeItemViewModel faxFolderTreeItem = null;
					try
					{
						if (this.m_logicViewModel != null)
						{
							type = this.m_logicViewModel.Agent.Browser.Type;
						}
						// getFaxLibrary writes the out value for each fax library, so when several
						// are configured the last one's item is returned.
						getFaxLibrary(out faxFolderTreeItem, type, true);
					}
					catch (CDtBrowserXmlLoadException exp)
					{
						CDtDefines.Logger.LogErrorException(exp);
					}
					if (faxFolderTreeItem != null)
					{
						// Fills the fax root's children from the saved filter settings before the
						// root is handed back.
						updateFaxFilterSetting(faxFolderTreeItem);
						TreeViewItemList.Add(faxFolderTreeItem);
					}
				}

				return TreeViewItemList;
			}
			finally
			{
				CDtDefines.Logger.LogFunctionEnd(GetType().Name + "." + CIwLogger.GetMethodName("GetInitialData"));
			}
		}

		/// <summary>
		/// Can get initial data judge.
		/// </summary>
		/// <param name="i_logicViewModel"> i_logicViewModel</param>
		/// <returns>true or false</returns>
		private bool canGetInitialData(object i_logicViewModel)
		{
			// Returns true for anything other than the three argument types. For those it does the
			// requested work and returns false, also when that work throws, since result is set to
			// false before it starts and the exception is only logged.
			bool result = true;
			if (i_logicViewModel != null && typeof(CDtGetInitialDataMethodArgument).Equals(i_logicViewModel.GetType()))
			{
				try
				{
					result = false;
					CDtGetInitialDataMethodArgument argument = i_logicViewModel as CDtGetInitialDataMethodArgument;
					// Passing false for isInitialize forces a search of the shared list. A new
					// root is created and registered only if none matches. The root goes back on
					// the argument, and Cabinet is set only when that root is a CDtCabinet.
					IDtRootItemInfo rootItem = getRootElement(argument.LibraryData, false, true);
					argument.RootItemInfo = rootItem;
					CDtCabinet cabinet = rootItem as CDtCabinet;
					if (cabinet == null)
					{
						argument.Cabinet = null;
						return result;
					}
					else
					{
						argument.Cabinet = cabinet;
					}
				}
				catch (System.Exception exp)
				{
					CDtDefines.Logger.LogErrorException(exp);
				}
			}
			else if (i_logicViewModel != null && typeof(CDtGetInitialDataMethodCustomArgument).Equals(i_logicViewModel.GetType()))
			{
				try
				{
					result = false;
					CDtGetInitialDataMethodCustomArgument argument = i_logicViewModel as CDtGetInitialDataMethodCustomArgument;
					IDtRootItemInfo rootItem = getRootElement(argument.LibraryData, false, true);
					CDtTreeItemViewModel treeItemViewModel;
					if (argument.TreeItemViewModel != null)
					{
						treeItemViewModel = argument.TreeItemViewModel;
					}
					else
					{
						// When the caller gave no tree item, the root folder item is found by the
						// root's address through the bound view model.
						treeItemViewModel = CDtCabinetGetListCommon.GetRootFolderTreeItem(rootItem.Address, this.m_logicViewModel, false);
					}

					// An unconfirmed root is turned into the requested site or cabinet. A root
					// that already has a type is only cast, and the result is assigned to the tree
					// item and raised through the ViewItem change notification.
					CDtUnconfirmedRootItemInfo unconfirmedRoot = rootItem as CDtUnconfirmedRootItemInfo;
					if (DtItemType.SITE.Equals(argument.ItemType))
					{
						CDtSite siteRoot = null;
						if (unconfirmedRoot != null)
						{
							siteRoot = CDtSite.CreateInstance(unconfirmedRoot);
						}
						else
						{
							siteRoot = rootItem as CDtSite;
						}

						rootItem = siteRoot;
						treeItemViewModel.ViewItem = siteRoot;
						treeItemViewModel.LogicalRootNode = null;
						treeItemViewModel.NotifyPropertyChanged("ViewItem");
					}
					else if (DtItemType.LIBRARY.Equals(argument.ItemType))
					{
						CDtCabinet cabinetRoot = null;
						if (unconfirmedRoot != null)
						{
							cabinetRoot = CDtCabinet.CreateInstance(unconfirmedRoot);
						}
						else
						{
							cabinetRoot = rootItem as CDtCabinet;
						}
						rootItem = cabinetRoot;
						treeItemViewModel.ViewItem = cabinetRoot;
						treeItemViewModel.NotifyPropertyChanged("ViewItem");
					}
					// Replaces the stored root in the first entry whose library root path matches
					// case-insensitively, so later lookups return the converted site or cabinet
					// instead of the unconfirmed one.
					foreach (CDtRootItem cabinetItem in s_cabinetItemList)
					{
						if (cabinetItem.RootItemInfo.LibraryData.LibraryRootPath.Equals(rootItem.LibraryData.LibraryRootPath, StringComparison.OrdinalIgnoreCase))
						{
							cabinetItem.RootItemInfo = rootItem;
							break;
						}
					}
				}
				catch (System.Exception exp)
				{
					CDtDefines.Logger.LogErrorException(exp);
				}
			}
			else if (i_logicViewModel != null && typeof(CDtGetInitialDataMethodRemoveRootItemArgument).Equals(i_logicViewModel.GetType()))
			{
				try
				{
					result = false;
					CDtGetInitialDataMethodRemoveRootItemArgument argument = i_logicViewModel as CDtGetInitialDataMethodRemoveRootItemArgument;
					CDtRootItem removeRootItem = null;

					// Matches on library root path and access-info assembly file with ordinal,
					// case-sensitive comparison. If no entry matches, Remove is called with null
					// and the list is left as it was.
					if (argument.LibraryData != null)
					{
						foreach (CDtRootItem cabinetItem in s_cabinetItemList)
						{
							if (cabinetItem.RootItemInfo.LibraryData.LibraryRootPath.Equals(argument.LibraryData.LibraryRootPath)
								&& cabinetItem.RootItemInfo.LibraryData.AccessInfoAssemblyFile.Equals(argument.LibraryData.AccessInfoAssemblyFile))
							{
								removeRootItem = cabinetItem;
								break;
							}
						}

						s_cabinetItemList.Remove(removeRootItem);
					}
				}
				catch (System.Exception exp)
				{
					CDtDefines.Logger.LogErrorException(exp);
				}
			}
			return result;
		}

		/// <summary>
		/// Check whether you can run the Command.
		/// </summary>
		/// <param name="i_commandId">The command Id.</param>
		/// <returns>Execution availability</returns>
		public bool CanExecute(int i_commandId)
		{
			// The plug-in offers no executable commands, and Execute does nothing.
			return false;
		}

		/// <summary>
		/// Execute the Command.
		/// </summary>
		/// <param name="i_commandId">The Command Id.</param>
		[System.Security.Permissions.SecurityPermissionAttribute(System.Security.Permissions.SecurityAction.Demand, UnmanagedCode=true)]
		public void Execute(int i_commandId)
		{
		}

		/// <summary>
		/// Gets the BackgroundWorker for Business Logic.
		/// </summary>
		/// <param name="i_index">The Index of the Business Worker.</param>
		/// <returns>The ObjectValue.</returns>
		public BackgroundWorker GetBusinessWorker(int i_index)
		{
			// The index is written as an invariant-culture string to key the dictionary. An
			// unknown index, or a type that is not a BackgroundWorker, returns null.
			BackgroundWorker backgroundWorker = null;
			try
			{
				CDtDefines.Logger.LogFunctionStart(GetType().Name + "." + CIwLogger.GetMethodName("GetBusinessWorker"), "Index={0}", i_index);

				if (BusinessWorkerDictionary != null && BusinessWorkerDictionary.ContainsKey(i_index.ToString(CultureInfo.InvariantCulture)))
				{
					backgroundWorker =
					CDtAssemblyHelper.CreateInstance(BusinessWorkerDictionary[i_index.ToString(CultureInfo.InvariantCulture)])
					 as BackgroundWorker;

					// Workers built on the outer cabinet base share the bound view model and its
					// data manager. Before any binding they get a new, unshared data manager and
					// no view model.
					CDtOuterCabinetBusinessWorkerBase outerCabinetBusinessWorkerBase = backgroundWorker as CDtOuterCabinetBusinessWorkerBase;
					if (outerCabinetBusinessWorkerBase != null)
					{
						if (this.m_logicViewModel == null)
						{
							outerCabinetBusinessWorkerBase.CabinetPlugInDataManager = new CDtCabinetPlugInDataManager();
						}
						else
						{
							outerCabinetBusinessWorkerBase.LogicViewModel = this.m_logicViewModel;
							outerCabinetBusinessWorkerBase.CabinetPlugInDataManager = this.m_logicViewModel.CabinetPlugInDataManager;
						}
					}

					// Workers built on the cabinet base get an undefined command id with the bound
					// browser type, or MainBrowser before binding.
					CDtCabinetBusinessWorkerBase cabinetBusinessWorkerBase = backgroundWorker as CDtCabinetBusinessWorkerBase;
					if (cabinetBusinessWorkerBase != null)
					{
						if (this.m_logicViewModel == null)
						{
							cabinetBusinessWorkerBase.CommandParameter = new CDtCommandParameter(DtCommandId.UnDefined, DtBrowserType.MainBrowser, false);
						}
						else
						{
							cabinetBusinessWorkerBase.CommandParameter = new CDtCommandParameter(DtCommandId.UnDefined, this.m_logicViewModel.Agent.Browser.Type, false);
						}
					}
				}

				return backgroundWorker;
			}
			catch (CDtCreateInstanceException exp)
			{
				// A failed instantiation is logged and returns null. The finally block still logs
				// the end, with "Null" as the result.
				CDtDefines.Logger.LogErrorException(exp);
				return null;
			}
			finally
			{
				CDtDefines.Logger.LogFunctionEnd(GetType().Name + "." + CIwLogger.GetMethodName("GetBusinessWorker"), "backgroundWorker={0}", backgroundWorker == null ? "Null" : "GetOK");
			}
		}

		/// <summary>
		/// Gets the Command for Business Logic.
		/// </summary>
		/// <param name="i_index">The Index of the Command.</param>
		/// <returns>The ObjectValue.</returns>
		public object GetCommand(int i_index)
		{
			CDtCommandBase command = null;
			try
			{
				CDtDefines.Logger.LogFunctionStart(GetType().Name + "." + CIwLogger.GetMethodName("GetCommand"), "Index={0}", i_index);

				if (BusinessWorkerDictionary != null && BusinessWorkerDictionary.ContainsKey(i_index.ToString(CultureInfo.InvariantCulture)))
				{
					// Same lookup as GetBusinessWorker, but the instance is used as a
					// CDtCommandBase. It gets the bound view model, which may still be null, and a
					// command parameter whose browser type defaults to MainBrowser.
					command = CDtAssemblyHelper.CreateInstance(BusinessWorkerDictionary[i_index.ToString(CultureInfo.InvariantCulture)]) as CDtCommandBase;
					command.LogicViewModel = this.m_logicViewModel;
					if (this.m_logicViewModel == null)
					{
						command.CommandParameter = new CDtCommandParameter(DtCommandId.UnDefined, DtBrowserType.MainBrowser, false);
					}
					else
					{
						command.CommandParameter = new CDtCommandParameter(DtCommandId.UnDefined, this.m_logicViewModel.Agent.Browser.Type, false);
					}
				}

				return command;
			}
			catch (CDtCreateInstanceException exp)
			{
				CDtDefines.Logger.LogErrorException(exp);
				return null;
			}
			finally
			{
				CDtDefines.Logger.LogFunctionEnd(GetType().Name + "." + CIwLogger.GetMethodName("GetCommand"), "Index={0}", i_index);
			}
		}

		/// <summary>
		/// Shutdown
		/// </summary>
		/// <param name="i_logicViewModel">LogicViewModel</param>
		public void Shutdown(Object i_logicViewModel)
		{
			try
			{
				CDtDefines.Logger.LogFunctionStart(GetType().Name + "." + CIwLogger.GetMethodName("Shutdown"));
				//save the view info
				if (this.m_logicViewModel != null)
				{
					// View info is saved only when a view model is bound, because saveViewInfo
					// reads its data manager directly.
					this.saveViewInfo();
				}

				// Disconnects every connected root in the shared list with the browser-shutdown
				// reason, including roots registered by other instances. A failure on one root is
				// logged and the loop moves on to the next.
				foreach (CDtRootItem cabinetItem in s_cabinetItemList)
				{
					IDtRootItemInfo rootElement = cabinetItem.RootItemInfo;
					if (rootElement.LibraryData != null && rootElement.IsConnected)
					{
						try
						{
							CDtDefines.Logger.LogComment(15u, "IDtConnectionManager:Disconnect at {0}", GetType().Name + "." + CIwLogger.GetMethodName("Shutdown"));
							rootElement.ConnectionManager.Disconnect(DtDisconnectReason.BrowserShutdown);
						}
						catch (System.Exception exp)
						{
							CDtDefines.Logger.LogErrorException(exp);
						}
					}
				}

				return;
			}
			finally
			{
				CDtDefines.Logger.LogFunctionEnd(GetType().Name + "." + CIwLogger.GetMethodName("Shutdown"));
			}
		}

		/// <summary>
		/// Save the UserSetting.
		/// </summary>
		public void SaveUserSettings()
		{
			try
			{
				CDtDefines.Logger.LogFunctionStart(GetType().Name + "." + CIwLogger.GetMethodName("SaveUserSettings"));

				// Skips saving when the main browser controller reports that the file was already
				// saved at external closing.
				if (m_logicViewModel != null && !this.m_logicViewModel.Agent.MainBrowserController.IsSavedFileAtExternalClosing)
				{
					this.saveViewInfo();
				}
			}
			finally
			{
				CDtDefines.Logger.LogFunctionEnd(GetType().Name + "." + CIwLogger.GetMethodName("SaveUserSettings"));
			}
		}

		/// <summary>
		/// Disconnect library
		/// </summary>
		/// <param name="i_libraryRootPath">The cabinet library.</param>
		/// <param name="i_libraryPath">The ccabinet physical path.</param>
		public void DisconnectLibrary(string i_libraryRootPath, string i_libraryPath)
		{
			// i_libraryRootPath is compared with the root's RootNodePath and i_libraryPath with
			// its LibraryRootPath, both case-insensitively. The first entry matching both is used.
			IDtRootItemInfo rootElement = null;
			foreach (CDtRootItem cabinetItem in s_cabinetItemList)
			{
				IDtRootItemInfo rootElementTemp = cabinetItem.RootItemInfo;
				if (rootElementTemp != null &&
					rootElementTemp.CabinetUniqueData.RootNodePath.Equals(i_libraryRootPath, StringComparison.OrdinalIgnoreCase)
					&& rootElementTemp.CabinetUniqueData.LibraryRootPath.Equals(i_libraryPath, StringComparison.OrdinalIgnoreCase))
				{
					rootElement = rootElementTemp;
					break;
				}
			}

			if (rootElement != null)
			{
				try
				{
					// Only the two cabinet types tested here are disconnected, with the
					// setup-dialog reason. A matched root of any other type, or one with no
					// connection manager, is left untouched.
					if (rootElement.LibraryData.LibraryType.Equals(DtCabinetType.SmartBox) ||
							rootElement.LibraryData.LibraryType.Equals(DtCabinetType.DocuWorksCabinet))
					{
						if (rootElement.ConnectionManager != null)
						{
							rootElement.ConnectionManager.Disconnect(DtDisconnectReason.SetupDialog);
						}
					}
				}
				catch (System.Exception exp)
				{
					CDtDefines.Logger.LogErrorException(exp);
				}
			}
		}

		/// <summary>
		/// Get the library.
		/// </summary>
		/// <param name="io_treeViewItemList">The treeview item list (out).</param>
		/// <param name="i_browserType">The browser type.</param>
		/// <param name="i_isInitialize">The IsInitialize</param>
		private void getLibrary(Collection<object> io_treeViewItemList, DtBrowserType i_browserType, bool i_isInitialize)
		{
			// Without a library manager no library roots are added. Items already in the list,
			// such as the working and checkout folders, stay.
			CDtLibraryManager libraryManager = CDtLibraryManager.GetInstance();
			if(libraryManager == null)
			{
				return;
			}
			try
			{
				CDtDefines.Logger.LogComment(15u, "CDtLibraryManager:GetLibraryList at {0}", GetType().Name + "." + CIwLogger.GetMethodName("getLibrary"));
				IList<CDtLibraryData> libraryList = null;
				bool isCheckEntried;

				try
				{
					//Get all libraries data
					libraryList = libraryManager.GetLibraryList();
				}
				catch (CDtXmlLoadException exp)
				{
					// When the library settings file cannot be loaded or holds duplicates, the
					// user is asked whether to remove all libraries. Either way no roots are added
					// on this call.
					CDtDefines.Logger.LogErrorException(exp);
					// Confirm the content of the library setting file.
					CDtMessageBoxResultData messageBoxResultData = CDtXmlFileAccess.ShowMessageBoxYesNo(91, "Cabinets.xml");
					if (DtMessageResult.Yes == messageBoxResultData.MessageResult)
					{
						CDtLibraryManager.GetInstance().RemoveAllLibrary();
					}
					return;
				}
				catch (CDtLibraryDuplicatedException exp)
				{
					CDtDefines.Logger.LogErrorException(exp);
					CDtMessageBoxResultData messageBoxResultData = CDtXmlFileAccess.ShowMessageBoxYesNo(92, "Cabinets.xml");
					if (DtMessageResult.Yes == messageBoxResultData.MessageResult)
					{
						CDtLibraryManager.GetInstance().RemoveAllLibrary();
					}
					return;
				}

				if (libraryList == null)
				{
					return;
				}

				// Lookup is turned on whenever the shared list already has entries. For example, a
				// second browser built after the first registered three roots reuses those roots
				// instead of adding duplicates.
				isCheckEntried = false;
				if (s_cabinetItemList.Count > 0)
{
					isCheckEntried = true;
				}
				foreach (CDtLibraryData library in libraryList)
				{
					//Create root element
					IDtRootItemInfo rootItem = getRootElement(library, i_isInitialize, isCheckEntried);

					if (rootItem != null)
					{
						// Uses the bound view model's data manager, which GetInitialData sets
						// before calling here. An exception inside the loop is logged, and the
						// items added so far are kept.
						CDtTreeItemViewModel cabinetTreeItem = this.m_logicViewModel.CabinetPlugInDataManager.CreateNavigationPaneDirectoryItem(null, rootItem, i_browserType);
						io_treeViewItemList.Add(cabinetTreeItem);
					}
				}
			}
			catch (System.Exception exp)
			{
				CDtDefines.Logger.LogErrorException(exp);
			}
		}

		/// <summary>
		/// Get the library.
		/// </summary>
		/// <param name="o_faxLibTreeItemViewModel">The TreeItemViewModel (out).</param>
		/// <param name="i_browserType">The browser type.</param>
		/// <param name="i_isInitialize">The IsInitialize</param>
		private void getFaxLibrary(out CDtTreeItemViewModel o_faxLibTreeItemViewModel, DtBrowserType i_browserType, bool i_isInitialize)
		{
			o_faxLibTreeItemViewModel = null;
			// Fax version of getLibrary. On the same two load errors, a Yes answer also clears the
			// saved fax library condition settings.
			CDtFaxLibraryManager libraryManager = CDtFaxLibraryManager.GetFaxInstance();
			if (libraryManager == null)
			{
				return;
			}
			try
			{
				CDtDefines.Logger.LogComment(15u, "CDtLibraryManager:GetLibraryList at {0}", GetType().Name + "." + CIwLogger.GetMethodName("getFaxLibrary"));
				IList<CDtLibraryData> libraryList = null;
				bool isCheckEntried;

				try
				{
					// Get all libraries data
					libraryList = libraryManager.GetLibraryList();
				}
				catch (CDtXmlLoadException exp)
				{
					CDtDefines.Logger.LogErrorException(exp);
					// Confirm the content of the library setting file.
					CDtMessageBoxResultData messageBoxResultData = CDtXmlFileAccess.ShowMessageBoxYesNo(93, "FaxCabinets.xml");
					if (DtMessageResult.Yes == messageBoxResultData.MessageResult)
					{
						CDtFaxLibraryManager.GetFaxInstance().RemoveAllLibrary();
						CDtUserSettings.ClearFaxLibraryConditionXmlDocument(true);
					}
					return;
				}
				catch (CDtLibraryDuplicatedException exp)
				{
					CDtDefines.Logger.LogErrorException(exp);
					CDtMessageBoxResultData messageBoxResultData = CDtXmlFileAccess.ShowMessageBoxYesNo(94, "FaxCabinets.xml");
					if (DtMessageResult.Yes == messageBoxResultData.MessageResult)
					{
						CDtFaxLibraryManager.GetFaxInstance().RemoveAllLibrary();
						CDtUserSettings.ClearFaxLibraryConditionXmlDocument(true);
					}
					return;
				}

				if (libraryList == null)
				{
					return;
				}

				isCheckEntried = false;
				if (s_cabinetItemList.Count > 0)
				{
					isCheckEntried = true;
				}
				foreach (CDtLibraryData library in libraryList)
				{
					//Create root element
					IDtRootItemInfo rootItem = getRootElement(library, i_isInitialize, isCheckEntried);

					if (rootItem != null)
					{
						// Before any binding, each fax root gets a new, unshared data manager.
						CDtCabinetPlugInDataManager dataManager = this.m_logicViewModel != null ? this.m_logicViewModel.CabinetPlugInDataManager : new CDtCabinetPlugInDataManager();
						CDtTreeItemViewModel libTreeItem = dataManager.CreateNavigationPaneDirectoryItem(null, rootItem, i_browserType);
						o_faxLibTreeItemViewModel = libTreeItem;
					}
				}
			}
			catch (System.Exception exp)
			{
				CDtDefines.Logger.LogErrorException(exp);
			}
		}

		/// <summary>
		/// Get the rootElement.
		/// </summary>
		/// <param name="i_libraryData">The librayt data.</param>
		/// <param name="i_isInitialize">The isInitialize.</param>
		/// <param name="i_isCheckEntried">The Library check.</param>
		/// <returns>IDtRootItemInfo.</returns>
		private static IDtRootItemInfo getRootElement(CDtLibraryData i_libraryData, bool i_isInitialize, bool i_isCheckEntried)
		{
			// A match needs an equal display name, root path and recycle-bin flag. The stored root
			// then takes the new library data and is returned. For example, same name and path but
			// a different RecycleBinUsed flag gives no match, so a second root is created and
			// added next to the old entry.
			bool isExist = false;
			IDtRootItemInfo rootItem = null;

			if (!i_isInitialize || i_isCheckEntried)
			{
				foreach (CDtRootItem cabinetItem in s_cabinetItemList)
				{
					IDtRootItemInfo cabinet = cabinetItem.RootItemInfo;

					if (cabinet.LibraryData.AccessInfoDisplayName.Equals(i_libraryData.AccessInfoDisplayName)
						&& cabinet.LibraryData.LibraryRootPath.Equals(i_libraryData.LibraryRootPath))
					{
						if (cabinet.LibraryData.RecycleBinUsed.Equals(i_libraryData.RecycleBinUsed))
						{
							cabinet.UpdateLibraryData(i_libraryData);
							isExist = true;
							rootItem = cabinet;
							break;
						}
					}

				}
			}

			if (!isExist)
			{
				// A SITE library becomes a site and a LIBRARY one a cabinet. Any other library type
				// is kept as an unconfirmed root, which the custom argument path in
				// canGetInitialData can later turn into a site or cabinet.
				if (i_libraryData.LibraryType == (int)DtItemType.SITE)
				{
					rootItem = CDtSite.CreateInstance(i_libraryData);
				}
				else if (i_libraryData.LibraryType == (int)DtItemType.LIBRARY)
				{
					rootItem = CDtCabinet.CreateInstance(i_libraryData);
				}
				else
				{
					rootItem = CDtUnconfirmedRootItemInfo.CreateInstance(i_libraryData);
				}
				// Every newly created root is registered in the shared list, which the lookups,
				// the argument paths, DisconnectLibrary and Shutdown all search.
				CDtRootItem cabinetItem = new CDtRootItem(rootItem);
				s_cabinetItemList.Add(cabinetItem);
			}

			return rootItem;
		}

		/// <summary>
		/// Create dialog event handler.
		/// </summary>
		/// <param name="i_logicViewModel">The logicViewModel.</param>
		private static void createDialogEventHandler(CDtLogicViewModel i_logicViewModel)
		{
			// Binds the version-history dialog's restore and download handlers to this view
			// model's data manager.
			i_logicViewModel.CabinetPlugInDataManager.VersionHistoryDialogRestoreVersionEventHandler =
				new CDtRestoreVersionEventHandlers(i_logicViewModel);
			i_logicViewModel.CabinetPlugInDataManager.VersionHistoryDialogDownloadVersionEventHandler =
				new CDtDownloadVersionEventHandlers(i_logicViewModel);
		}

		/// <summary>
		/// Save View info.
		/// </summary>
		private void saveViewInfo()
		{
			try
			{
				CDtDefines.Logger.LogLocalFunctionStart(GetType().Name + "." + CIwLogger.GetMethodName("saveViewInfo"));

				// Each grid view manager that exists saves its own view info, and null managers
				// are skipped. The caller must make sure a view model is bound.
				if (this.m_logicViewModel.CabinetPlugInDataManager.SiteGridViewManager != null)
				{
					this.m_logicViewModel.CabinetPlugInDataManager.SiteGridViewManager.SaveViewInfo();
				}

				if (this.m_logicViewModel.CabinetPlugInDataManager.CabinetGridViewManager != null)
				{
					this.m_logicViewModel.CabinetPlugInDataManager.CabinetGridViewManager.SaveViewInfo();
				}

				if (this.m_logicViewModel.CabinetPlugInDataManager.RecycleBinGridViewManager != null)
				{
					this.m_logicViewModel.CabinetPlugInDataManager.RecycleBinGridViewManager.SaveViewInfo();
				}

				if (this.m_logicViewModel.CabinetPlugInDataManager.CheckoutFolderGridViewManager != null)
				{
					this.m_logicViewModel.CabinetPlugInDataManager.CheckoutFolderGridViewManager.SaveViewInfo();
				}

				if (this.m_logicViewModel.CabinetPlugInDataManager.WorkingFolderGridViewManager != null)
				{
					this.m_logicViewModel.CabinetPlugInDataManager.WorkingFolderGridViewManager.SaveViewInfo();
				}

				if (this.m_logicViewModel.CabinetPlugInDataManager.CategoryRecycleBinGridViewManager != null)
				{
					this.m_logicViewModel.CabinetPlugInDataManager.CategoryRecycleBinGridViewManager.SaveViewInfo();
				}

			}
			finally
			{
				CDtDefines.Logger.LogLocalFunctionEnd(GetType().Name + "." + CIwLogger.GetMethodName("saveViewInfo"));
			}
		}

		/// <summary>
		/// Set EditorProcessManager.
		/// </summary>
		/// <param name="i_logicViewModel">The logicViewModel.</param>
		private static void setEditorProcessManager(CDtLogicViewModel i_logicViewModel)
		{
			try
			{
				CDtDefines.Logger.LogFunctionStart("CDtCabinetPlugIn." + CIwLogger.GetMethodName("setEditorProcessManager"));

				if (i_logicViewModel != null)
				{
					// Only a main browser that has an editor process manager passes it the
					// re-preview delegate and shares it with the action command invoker.
					if (DtBrowserType.MainBrowser.Equals(i_logicViewModel.Agent.Browser.Type)	&& i_logicViewModel.EditorProcessManager != null)
					{
						i_logicViewModel.EditorProcessManager.RePreviewForDisplaySettingsChangedDelegate = i_logicViewModel.RePreviewForDisplaySettingsChangedDelegate;
						i_logicViewModel.ActionCommandInvoker.EditorProcessManager = i_logicViewModel.EditorProcessManager;
					}
				}
			}
			finally
			{
				CDtDefines.Logger.LogFunctionEnd("CDtCabinetPlugIn." + CIwLogger.GetMethodName("setEditorProcessManager"));
			}
		}

		/// <summary>
		/// Update browser system setting.
		/// </summary>
		private void updateBrowserSystemSetting()
		{
			try
			{
				CDtDefines.Logger.LogLocalFunctionStart(GetType().Name + "." + CIwLogger.GetMethodName("updateBrowserSystemSetting"));

				// Takes a snapshot of the current system settings for the watcher. isExtension
				// starts at true and stays true when the configuration cannot be read.
				bool watching = CDtUserSettings.SystemSettingXmlDocument.IsEnableWatching;
				bool isShowPaging = CDtUserSettings.SystemSettingXmlDocument.IsShowPage;
				bool isPolling = CDtUserSettings.SystemSettingXmlDocument.IsPollingMonitor;
				bool isEvent = CDtUserSettings.SystemSettingXmlDocument.IsEventMonitor;
				bool isExtension = true;
				bool isShowWorkingFolder = CDtUserSettings.SystemSettingXmlDocument.ShowWorkingFolder;
				try
				{
					// The configuration document is refreshed before isExtension is read, so the
					// watcher gets the latest value.
					CDtUserSettings.SystemConfigurationXmlDocument.Refresh(false);
					CDtUserSettings.SystemConfigurationXmlDocument.GetValue<string, bool>("isExtension", ref isExtension);
				}
				catch(Configuration.SystemSettingsCommon.CDtSystemConfigurationException exp)
				{
                    CDtDefines.Logger.LogErrorException(exp);
                    isExtension = true;
				}

				System.Windows.Media.BitmapScalingMode imageScalingMode = CDtBrowserUtility.GetPreviewImageScalingMode();
				DtThemeColor browserWindowColor = CDtBasicSystemSettingManager.GetBrowserWindowColor;
				string replyNumber = CDtUserSettings.SystemSettingXmlDocument.ReplyNumberLibrary;
				string watcherName = CDtCabinetPlugInConstants.PLUG_IN_NAME;
				int index = Convert.ToInt32(DtBusinessWorkerType.Cabinet_Watcher, System.Threading.Thread.CurrentThread.CurrentCulture);
				// The watcher worker is looked up by this plug-in's name and the integer value of
				// the watcher worker type.
				BackgroundWorker watcherWorker = this.m_logicViewModel.PlugInManager.GetNavigationPanePlugInPointManager().GetBusinessWorker(watcherName, index);

				//StartUpdate
				watcherWorker.RunWorkerAsync(new object[] { this.m_logicViewModel, watching, isPolling, isEvent, isExtension, isShowWorkingFolder, isShowPaging, imageScalingMode, browserWindowColor, replyNumber });
			}
			finally
			{
				CDtDefines.Logger.LogLocalFunctionEnd(GetType().Name + "." + CIwLogger.GetMethodName("updateBrowserSystemSetting"));
			}
		}

		/// <summary>
		/// Update FaxFilter Setting.
		/// </summary>
		/// <param name="i_rootTreeItem">RootTreeItem</param>
		private void updateFaxFilterSetting(CDtTreeItemViewModel i_rootTreeItem)
		{
			// Does nothing without a root item, a fax library document or its filter list.
			if (i_rootTreeItem != null)
			{
				CDtFaxLibraryXmlDocument faxLibraryXmlDocument = CDtUserSettings.FaxLibraryXmlDocument;
				if (faxLibraryXmlDocument != null && faxLibraryXmlDocument.FaxLibraryFilterDataList != null)
				{
					Collection<IDtViewItemInfo> itemInfoList = new Collection<IDtViewItemInfo>();
					foreach (var faxLibraryFilterData in faxLibraryXmlDocument.FaxLibraryFilterDataList)
					{
						// Each saved fax filter becomes a search item under the fax root's
						// cabinet, and filters for which the factory returns null are skipped.
						CDtSearchItemWrapper searchItemWrapper = CDtSearchItemWrapper.CreateInstance(i_rootTreeItem.ViewItem as CDtCabinet, faxLibraryFilterData);
						if (searchItemWrapper != null)
						{
							itemInfoList.Add(searchItemWrapper);
						}
					}
					CDtResultData resultData = new CDtResultData();
					// The root's cache is refilled with the filter items first, and then its child
					// nodes are rebuilt from that cache and the root is expanded, so the filters
					// show at once.
					i_rootTreeItem.CacheItems.UpdateSubFolderFileInfos(itemInfoList, null, false, true, resultData);
					CDtCabinetPlugInDataManager dataManager = this.m_logicViewModel != null ? this.m_logicViewModel.CabinetPlugInDataManager : new CDtCabinetPlugInDataManager();
					i_rootTreeItem.ChildNodes.UpdateNavigationObservableCollection(new CDtViewItemInfoToNavigationPaneTreeViewItemConverter(dataManager, null), i_rootTreeItem);
					i_rootTreeItem.IsExpanded = true;
				}
			}
		}
		#endregion Public Function (Interface)
	}
}
