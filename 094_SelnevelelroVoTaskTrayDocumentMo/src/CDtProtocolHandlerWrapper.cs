using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Security.Cryptography.X509Certificates;
using System.Windows.Automation;
using System.Windows.Controls;
using Selnevel.iW.Common.Exception;
using Selnevel.iW.Common.Library.Log;
using Selnevel.elroVo.Browser.Common;
using Selnevel.elroVo.Browser.ViewModel.Logic;
using Selnevel.elroVo.Common.Data;
using Selnevel.elroVo.DMS;
using Selnevel.elroVo.DMS.Exception;
using Selnevel.elroVo.DMS.Utility;
using System.Drawing;
using System.Windows.Media.Imaging;

namespace Selnevel.elroVo.TaskTray.DocumentMonitor
{
	/// <summary>
	/// wrapper class of DtProtocolHandler
	/// </summary>
	public class CDtProtocolHandlerWrapper : IDisposable
	{
		private IDtProtocolHandler m_protocolHandler;

		private IDtConnectionManager m_cm;

		private CDtCabinetCapability m_cabinetCapability;

		private CDtCabinetItemPropertyDefinition m_itemPropertyDefinitions;

		private object m_credentialObject;

		private bool m_isChekckedTotalPagesProperty;

		private CDtItemProperty m_totalPagesProperty;

		private bool m_disconnectedBrowser;

		/// <summary>
		/// Gets cabinet path
		/// </summary>
		public string CabinetPath { get; private set; }

		/// <summary>
		/// Gets cabinet id
		/// </summary>
		public string CabinetID { get; private set; }

		/// <summary>
		/// Gets whether the connected library is a Therefore library
		/// </summary>
		public bool IsTherefore { get; private set; }

		/// <summary>
		/// Gets value whether protocol handler is connected or not
		/// </summary>
		public bool Connected
		{
			get
			{
				// False until Connect has created the connection manager.
				if (this.m_cm == null)
				{
					return false;
				}

				return this.m_cm.Connected;
			}
		}

		/// <summary>
		/// Gets if it is able to connect or not
		/// </summary>
		public bool CanConnect
		{
			get
			{
				bool canConnect = false;
				if (this.m_cm != null)
				{
					canConnect = this.m_cm.CanConnect;
				}

				return canConnect;
			}
		}

		/// <summary>
		/// Gets item type of the connected library
		/// </summary>
		public DtItemType ItemType
		{
			get
			{
				return this.m_itemType;
			}
		}

		/// <summary>
		/// Gets flag that this browser is disconnected
		/// </summary>
		public bool DisconnectedBrowser
		{
			get
			{
				return this.m_disconnectedBrowser;
			}

			set
			{
				this.m_disconnectedBrowser = value;
			}
		}

		public static readonly Size LARGE_THUMBNAIL_SIZE = new Size(256, 256);

		public static readonly Size MEDIUM_THUMBNAIL_SIZE = new Size(96, 96);

		private DtItemType m_itemType = DtItemType.UNKNOWN;

		// Cab File System mannaged list
		private Dictionary<string, CDtFileSystemHandlers> m_fileSystemHandlerDictionary = new Dictionary<string, CDtFileSystemHandlers>();

		#region [Construct]

		/// <summary>
		/// Initializes a new instance of the CDtProtocolHandlerWrapper class.
		/// </summary>
		public CDtProtocolHandlerWrapper()
		{
		}

		#endregion

		#region [Properties]

		/// <summary>
		/// Gets protocol handler
		/// </summary>
		public IDtProtocolHandler ProtocolHandler
		{
			get
			{
				return this.m_protocolHandler;
			}
		}

		#endregion

		/// <summary>
		/// Gets cabinet capability
		/// </summary>
		/// <param name="i_rootPath">Root path</param>
		/// <param name="i_folderPath">Folder path that is monitored by cabinet</param>
		/// <returns>Returns cabinet capability class</returns>
		public CDtCabinetCapability GetCabinetCapability(string i_rootPath, string i_folderPath)
		{
			// Only a non-null capability is cached. When getCapability finds no cabinet item or
			// logs an error, every later call asks the protocol handler again.
			if (this.m_cabinetCapability != null)
			{
				return this.m_cabinetCapability;
			}

			getCapability(i_rootPath, i_folderPath);

			return this.m_cabinetCapability;
		}

		/// <summary>
		/// Gets definition of item properties.
		/// </summary>
		/// <param name="i_rootPath">specify the root path.</param>
		/// <param name="i_folderPath">specify the folder path of monitoring target.</param>
		/// <returns>Returns definition of item properties.</returns>
		public CDtCabinetItemPropertyDefinition GetItemPropertyDefinitions(string i_rootPath, string i_folderPath)
		{
			if (this.m_itemPropertyDefinitions != null)
			{
				return this.m_itemPropertyDefinitions;
			}

			getCapability(i_rootPath, i_folderPath);

			return this.m_itemPropertyDefinitions;
		}

		/// <summary>
		/// Get cabinet capability
		/// </summary>
		/// <param name="i_rootPath"></param>
		/// <param name="i_folderPath"></param>
		private void getCapability(string i_rootPath, string i_folderPath)
		{
			try
			{
				CDtDefines.Logger.LogFunctionStart(this.GetType().Name + "." + CIwLogger.GetMethodName("getCapability"), "i_rootPath={0}, i_folderPath={1}", i_rootPath, i_folderPath);
				CDtItem targetItem = null;
				CDtItem item = item = CDtCommonDataUtility.CreateItem(i_rootPath);
				// A Therefore library is looked up by its library ID as a cabinet, not by the root
				// path alone.
				if (this.IsTherefore)
				{
					item.ID = this.CabinetID;
					item.FileType = DtItemType.LIBRARY;
				}

				item = this.m_protocolHandler.GetItem(null, null, item);
				if (item != null)
				{
					if (item.FileType.Equals(DtItemType.LIBRARY))
					{
						targetItem = item;
					}
					else if (item.FileType.Equals(DtItemType.SITE))
					{
						string[] splitChars = { "/" };
						// The monitored path relative to the root is split into segments. Root
						// "r/site" with folder "r/site/a/b" gives ["a", "b"]. i_folderPath must be
						// at least as long as i_rootPath, otherwise Substring throws
						// ArgumentOutOfRangeException, which none of the catch blocks below
						// handle.
						List<string> separateList = i_folderPath.Substring(i_rootPath.Length, i_folderPath.Length - i_rootPath.Length).Split(splitChars, StringSplitOptions.RemoveEmptyEntries).ToList();
						if (separateList != null && separateList.Count > 0)
						{
							targetItem = this.getCabinetItem(item.Location, i_folderPath, separateList);
						}
					}
					else if (item.FileType.Equals(DtItemType.FOLDER))
					{
						// A plain folder counts as the cabinet only when it is the connected
						// cabinet path itself and the library type is CabinetFile.
						if (!string.IsNullOrEmpty(this.CabinetPath) && this.CabinetPath.Equals(i_rootPath, StringComparison.OrdinalIgnoreCase) && this.ItemType.Equals(DtItemType.LIBRARY))
						{
							targetItem = item;
						}
					}
				}

				if (targetItem != null)
				{
					// Both caches are filled from the same target item, so capability and property
					// definitions always come from one lookup.
					this.m_cabinetCapability = this.m_protocolHandler.GetCabinetCapability(targetItem);
					this.m_itemPropertyDefinitions = this.m_protocolHandler.GetItemPropertyDefinitions(targetItem);
				}

				return;
			}
			catch (CDtDMSNotFoundException ex)
			{
				CDtDefines.Logger.LogErrorException(ex);
			}
			catch (CDtUnauthorizedAccessException ex)
			{
				CDtDefines.Logger.LogErrorException(ex);
			}
			catch (CDtItemNotFoundException ex)
			{
				CDtDefines.Logger.LogErrorException(ex);
			}
			catch (CDtArgumentException ex)
			{
				CDtDefines.Logger.LogErrorException(ex);
			}
			catch (CDtDMSArgumentException ex)
			{
				CDtDefines.Logger.LogErrorException(ex);
			}
			catch (CDtInvalidLicenseException ex)
			{
				CDtDefines.Logger.LogErrorException(ex);
			}
			catch (CDtDMSException ex)
			{
				CDtDefines.Logger.LogErrorException(ex);
			}
			finally
			{
				CDtDefines.Logger.LogFunctionEnd(this.GetType().Name + "." + CIwLogger.GetMethodName("getCapability"), null);
			}
		}

		/// <summary>
		/// Get cabinet item
		/// </summary>
		/// <param name="i_path"></param>
		/// <param name="i_folderPath"></param>
		/// <param name="i_separateList"></param>
		/// <returns></returns>
		private CDtItem getCabinetItem(string i_path, string i_folderPath, IList<string> i_separateList)
		{
			if (i_separateList.Count > 0)
			{
				string path = i_path + "/" + i_separateList[0];
				CDtItem item = CDtCommonDataUtility.CreateItem(path);
				item = this.m_protocolHandler.GetItem(null, null, item);
				if (item != null)
				{
					if (item.FileType.Equals(DtItemType.LIBRARY))
					{
						return item;
					}
					else if (item.FileType.Equals(DtItemType.SITE))
					{
						// This is the caller's list, not a copy. Each level removes its head
						// segment, so the list shrinks as the walk descends through nested sites.
						// The walk stops with null at the first item that is neither a cabinet nor
						// a site.
						IList<string> separateList = i_separateList;
						separateList.RemoveAt(0);
						if (separateList != null && separateList.Count > 0)
						{
							return this.getCabinetItem(path, i_folderPath, separateList);
						}
					}
				}
			}

			return null;
		}

		/// <summary>
		/// This method get the item properties for total pages.
		/// </summary>
		/// <param name="i_rootPath"></param>
		/// <param name="i_folderPath"></param>
		/// <returns></returns>
		public CDtItemProperty GetTotalPagesItemProperty(string i_rootPath, string i_folderPath)
		{
			if (this.m_isChekckedTotalPagesProperty)
			{
				return this.m_totalPagesProperty;
			}

			CDtCabinetItemPropertyDefinition itemPropertyDefinition = GetItemPropertyDefinitions(i_rootPath, i_folderPath);
			if (itemPropertyDefinition != null && itemPropertyDefinition.ExtensionProperties != null)
			{
				// The flag is set before the lookup, so the result is cached even when it is null
				// or when SingleOrDefault throws because several definitions match. The lookup is
				// retried only while the definitions or their extension properties are null.
				this.m_isChekckedTotalPagesProperty = true;
				try
				{
					this.m_totalPagesProperty = itemPropertyDefinition.ExtensionProperties.SingleOrDefault(x => x.Item == "Selnevel.elroVo.TotalPages");
					return this.m_totalPagesProperty;
				}
				catch (InvalidOperationException)
				{
				}
			}

			return null;
		}

		/// <summary>
		/// Connect with Connection DLL
		/// </summary>
		/// <param name="i_cabinetPath"> path of the cabinet</param>
		/// <returns> Credential object which is opaque value </returns>
		public object Connect(string i_cabinetPath)
		{
			// A non-null credential is returned without reconnecting. A null credential is fetched
			// again on every call, while the handler and connection manager are created only once.
			if (this.m_credentialObject != null)
			{
				return this.m_credentialObject;
			}

			try
			{
				if ((this.m_protocolHandler == null) &&
					(this.m_cm == null))
				{
					CDtLibraryData target = null;

					try
					{
						target = CDtLibraryManager.GetInstance().GetLibrary(i_cabinetPath);
						if (target != null)
						{
							this.m_itemType = (DtItemType)target.LibraryType;
						}
					}
					catch (CDtLibraryNotFoundException ex)
					{
						CDtDefines.Logger.LogErrorException(ex);
						target = null;
					}
					catch (CDtLibraryResolveTimeoutException ex)
					{
						CDtDefines.Logger.LogErrorException(ex);
						target = null;
					}

					// When the library cannot be resolved, nothing is created and the wrapper
					// stays unconnected, so Connect can be called again later.
					if (target == null)
					{
						CDtDefines.Logger.LogWarning("target is null connect error");
						return null;
					}

					this.m_protocolHandler = CDtLibraryManager.GetInstance().CreateProtocolHandler(target);
					this.m_cm = CDtLibraryManager.GetInstance().CreateConnectionManager(target, this.m_protocolHandler);
					this.CabinetPath = i_cabinetPath;
					this.CabinetID = target.LibraryId;
					this.IsTherefore = CDtCommonDataUtility.IsThererfore(target);
				}

				this.m_credentialObject = getDefaultCredential(i_cabinetPath, this.m_cm);
				if (this.m_credentialObject == null)
				{
					CDtDefines.Logger.LogWarning("Credential is null");
				}

				return this.m_credentialObject;
			}
			catch (Exception e)
			{
				CDtDefines.Logger.LogErrorException(e);
				return null;
			}
		}

		/// <summary>
		/// This method checks if target browse service or cabinet. When exception has occurred or library type is inappropriate, returns false.  
		/// </summary>
		/// <param name="i_cabinetPath">Specifies cabinet path</param>
		/// <returns>Returns if browse service or not</returns>
		public bool CheckIsSite(string i_cabinetPath)
		{
			bool isSite = false;
			try
			{
				CDtDefines.Logger.LogFunctionStart(this.GetType().Name + "." + CIwLogger.GetMethodName("CheckIsSite"), "i_cabinetPath={0}", i_cabinetPath);
				CDtLibraryData library = CDtLibraryManager.GetInstance().GetLibrary(i_cabinetPath);

				// library type 3 is a Therefore library
				if ((library == null) || (library.LibraryType == 3))
				{
					return isSite;
				}

				CDtItem item = CDtCommonDataUtility.CreateItem(i_cabinetPath, DtItemType.UNKNOWN);
				// Uses the handler created by Connect, so Connect must have succeeded first. A
				// null handler here throws NullReferenceException, which none of the catch blocks
				// handle. A null result counts as not a site.
				CDtItem i_item = this.m_protocolHandler.GetItem(null, null, item);
				if (i_item != null && i_item.FileType == DtItemType.SITE)
				{
					isSite = true;
				}
			}
			catch (CDtDMSNotFoundException ex)
			{
				CDtDefines.Logger.LogErrorException(ex);
			}
			catch (CDtUnauthorizedAccessException ex)
			{
				CDtDefines.Logger.LogErrorException(ex);
			}
			catch (CDtItemNotFoundException ex)
			{
				CDtDefines.Logger.LogErrorException(ex);
			}
			catch (CDtArgumentException ex)
			{
				CDtDefines.Logger.LogErrorException(ex);
			}
			catch (CDtDMSArgumentException ex)
			{
				CDtDefines.Logger.LogErrorException(ex);
			}
			catch (CDtInvalidLicenseException ex)
			{
				CDtDefines.Logger.LogErrorException(ex);
			}
			catch (CDtDMSException ex)
			{
				CDtDefines.Logger.LogErrorException(ex);
			}
			catch (CDtLibraryNotFoundException ex)
			{
				CDtDefines.Logger.LogErrorException(ex);
			}
			catch (CDtLibraryResolveTimeoutException ex)
			{
				CDtDefines.Logger.LogErrorException(ex);
			}
			finally
			{
				CDtDefines.Logger.LogFunctionEnd(this.GetType().Name + "." + CIwLogger.GetMethodName("CheckIsSite"), null);
			}

			return isSite;
		}

		/// <summary>
		/// Gets item list from folder path
		/// </summary>
		/// <param name="i_folderID">Folder path</param>
		/// <returns>Item list</returns>
		public IList<CDtItem> GetItemList(string i_folderID)
		{
			try
			{
				CDtDefines.Logger.LogFunctionStart(GetType().Name + "." + CIwLogger.GetMethodName("GetItemList"), "folderID={0}", i_folderID);
				if (string.IsNullOrEmpty(i_folderID))
				{
					return null;
				}

				if (this.IsTherefore)
				{
					try
					{
						IList<CDtItemProperty> itemProperties = null;
						CDtThumbnailsRequest thumbnailReq = null;
						string nextNoticeoccurrence = null;
						bool canTurn = false;
						IList<CDtItem> filelist = new List<CDtItem>();

						CDtCategorySearchItem categorySearchItem = null;
						DtViewItemInfoType categorySearchItemType = CDtCommonDataUtility.GetCategorySearchItemType(i_folderID);
						if (categorySearchItemType.Equals(DtViewItemInfoType.CategoryGlobalSearchItem))
						{
							CDtCategorySearchItem selectedItem = CDtCommonDataUtility.CreateCategorySearchItem(this.CabinetPath, i_folderID);
							if (!checkGlobalSearchItemIsTargetToCategory(categorySearchItemType, selectedItem, this.m_protocolHandler))
							{
								CDtDefines.Logger.LogWarning("GlobalSearchItemName is not found.");
								return null;
							}

							categorySearchItem = this.m_protocolHandler.GetCategorySearchItem(selectedItem);
						}
						else if (categorySearchItemType.Equals(DtViewItemInfoType.CategoryLocalSearchItem))
						{
							CDtCabinetItemPropertyDefinition itemPropertyDefinition = GetItemPropertyDefinitions(this.CabinetPath, i_folderID);
							if (itemPropertyDefinition == null || itemPropertyDefinition.BasicProperties == null || itemPropertyDefinition.ExtensionProperties == null)
							{
								CDtDefines.Logger.LogWarning("itemPropertyDefinition is null.");
								return null;
							}

							string searchItemId = CDtCommonDataUtility.GetCategorySearchItemID(i_folderID);
							if (string.IsNullOrEmpty(searchItemId))
							{
								CDtDefines.Logger.LogWarning("searchItemId is null or empty.");
								return null;
							}

							categorySearchItem = CDtCategorySearchConditionContainer.GetInstance().GetCategoryLocalSearchItem(
								searchItemId,
								this.CabinetPath,
								itemPropertyDefinition.BasicProperties,
								itemPropertyDefinition.ExtensionProperties,
								string.Empty,
								null);
							if (categorySearchItem == null)
							{
								CDtDefines.Logger.LogWarning("categorySearchItem is not found.");
								return null;
							}

							string categoryFullPath = CDtCommonDataUtility.CreateCategorySearchConditionFullLocation(this.CabinetPath, categorySearchItem);
							// A local search item counts as the requested one only if its rebuilt
							// full location equals i_folderID, ignoring case.
							if (!i_folderID.Equals(categoryFullPath, StringComparison.OrdinalIgnoreCase))
							{
								CDtDefines.Logger.LogWarning("LocalSearchItemName is not found.");
								return null;
							}
						}
						else
						{
							CDtDefines.Logger.LogWarning("categorySearchItemType[{0}] is not supported.", categorySearchItemType);
							return null;
						}

						CDtCommonDataUtility.SetSearchCondtionLocationQueryParameter(this.CabinetPath, categorySearchItem);

						//max count
						var maxCount = 2000;
						CDtCabinetCapability cabinetCapability = GetCabinetCapability(this.CabinetPath, i_folderID);
						if (cabinetCapability != null)
						{
							maxCount = cabinetCapability.ItemListMaxCount;
						}

						//totalPages
						CDtItemProperty totalPagesItemProperty = GetTotalPagesItemProperty(this.CabinetPath, i_folderID);
						if (totalPagesItemProperty != null)
						{
							itemProperties = new List<CDtItemProperty>();
							itemProperties.Add(totalPagesItemProperty);
						}

						// Hard ceiling on the whole listing. A cabinet that allows pages of 8000
						// is clamped to 5000 here, so a single page can never exceed the total.
						var totalMaxCount = 5000;
						if (totalMaxCount < maxCount)
						{
							maxCount = totalMaxCount;
						}

						var condition = new CDtCategorySearchCondition();
						foreach(CDtItemProperty searchItemProperty in categorySearchItem.SearchItemProperties)
						{
							condition.Add(searchItemProperty);
						}

						condition.TotalMaxCount = totalMaxCount;

						var itemCount = 0;
						//Get the search result
						do
						{
							// itemCount and filelist.Count grow together, so remainingCount is
							// never negative while the loop runs.
							var remainingCount = totalMaxCount - itemCount;
							if (remainingCount < maxCount)
							{
								maxCount = remainingCount;
							}

							foreach (CDtItem fileItem in ((IDtSearch)this.m_protocolHandler).AttributeSearch(condition, categorySearchItem, itemProperties, thumbnailReq, maxCount, ref nextNoticeoccurrence, ref canTurn))
							{
								CDtCommonDataUtility.SetFileLocationQueryParameter(CDtCommonDataUtility.CreateCategorySearchConditionFullLocation(this.CabinetPath, categorySearchItem), fileItem);

								filelist.Add(fileItem);
								itemCount++;

								// Repeated calls pass the same arguments; paging ends only when
								// the handler reports no further occurrence or 5000 items have
								// been collected. With an ItemListMaxCount of 2000, the requests
								// ask for 2000, 2000 and then 1000, because remainingCount shrinks
								// the last page.
								if (filelist.Count >= totalMaxCount)
								{
									break;
								}
							}
						} while (filelist.Count < totalMaxCount && nextNoticeoccurrence != null);

						//workaround:Prevention of lockup when CabinetSP remains next occurrence
						if (nextNoticeoccurrence != null)
						{
							canTurn = true;
							((IDtSearch)this.m_protocolHandler).AttributeSearch(condition, categorySearchItem, itemProperties, thumbnailReq, maxCount, ref nextNoticeoccurrence, ref canTurn);
						}

						IList<CDtItem> documentList = new List<CDtItem>();

						foreach (CDtItem fileItem in filelist)
						{
							// Each result is fetched again through GetItem so it carries the
							// total-pages property and, for Therefore, the location query
							// parameters.
							CDtItem resultItem = GetItem(fileItem);
							documentList.Add(resultItem);
						}

						return documentList;
					}
					catch (Exception ex)
					{
						CDtDefines.Logger.LogErrorException(ex);
						return null;
					}
				}
				else
				{
					try
					{
						CDtItem folder = CDtCommonDataUtility.CreateItem(i_folderID, DtItemType.FOLDER);
						IList<CDtItemProperty> itemProperties = null;
						CDtThumbnailsRequest thumbnailReq = null;
						string nextNoticeoccurrence = null;
						IList<CDtItem> filelist = new List<CDtItem>();

						string folderName = this.m_protocolHandler.GetItem(null, null, folder).FileLeafName;
						if (string.IsNullOrEmpty(folderName))
						{
							// Falls back to the last path segment, as in ".../in/scan" giving
							// "scan".
							folderName = (i_folderID.Substring(i_folderID.LastIndexOf("/", StringComparison.CurrentCulture) + 1));
						}

						// Check for Local WFD
						if (CDtProtocolHandlerWrapper.isLocalParentRoot(i_folderID))
						{
							if (CDtProtocolHandlerWrapper.isLocalHiddenOrSystem(i_folderID))
							{
								return null;
							}
						}
						else
						{
							string directryID = CDtProtocolHandlerWrapper.getDirectoryID(i_folderID);
							if (!checkFolderIsTargetToCabinet(folderName, directryID, this.m_protocolHandler))
							{
								return null;
							}
						}

						//max count
						var maxCount = 2000;
						CDtCabinetCapability cabinetCapability = GetCabinetCapability(this.CabinetPath, i_folderID);
						if (cabinetCapability != null)
						{
							maxCount = cabinetCapability.ItemListMaxCount;
						}

						//totalPages
						CDtItemProperty totalPagesItemProperty = GetTotalPagesItemProperty(this.CabinetPath, i_folderID);
						if (totalPagesItemProperty != null)
						{
							itemProperties = new List<CDtItemProperty>();
							itemProperties.Add(totalPagesItemProperty);
						}

						var totalMaxCount = 5000;
						if (totalMaxCount < maxCount)
						{
							maxCount = totalMaxCount;
						}

						var itemCount = 0;
						do
						{
							var remainingCount = totalMaxCount - itemCount;
							if (remainingCount < maxCount)
							{
								maxCount = remainingCount;
							}

							foreach (CDtItem fileItem in this.m_protocolHandler.GetItemList(folder, itemProperties, thumbnailReq, maxCount, ref nextNoticeoccurrence))
							{
								filelist.Add(fileItem);
								itemCount++;
								if (filelist.Count >= totalMaxCount)
								{
									break;
								}
							}
						} while (filelist.Count < totalMaxCount && nextNoticeoccurrence != null);
						// Errors give null, while a folder with no items gives an empty list, so
						// callers can tell the two apart.
						return filelist;
					}
					catch (Exception ex)
					{
						CDtDefines.Logger.LogErrorException(ex);
						return null;
					}
				}
			}
			finally
			{
				CDtDefines.Logger.LogFunctionEnd(GetType().Name + "." + CIwLogger.GetMethodName("GetItemList"), null);
			}
		}

		/// <summary>
		/// Gets target file item. Is not getting other item.
		/// Acquire only want to use thumbnail
		/// </summary>
		/// <param name="i_filePath">File path</param>
		/// <returns>Item</returns>
		public CDtItem GetFileItemForThumbnail(string i_filePath)
		{
			try
			{
				CDtDefines.Logger.LogFunctionStart(this.GetType().Name + "." + CIwLogger.GetMethodName("GetFileItemForThumbnail"), "filePath={0}", i_filePath);

				CDtItem item = CDtCommonDataUtility.CreateItem(i_filePath, DtItemType.FILE);
				CDtThumbnailsRequest thumbnailReq = new CDtThumbnailsRequest(true, true, false);

				CDtItem getItem = null;
				if (this.IsTherefore)
				{
					// Therefore libraries use the four-argument overload of GetItem. Every other
					// library uses the three-argument call.
					getItem = this.m_protocolHandler.GetItem(null, thumbnailReq, item, true);
				}
				else
				{
					getItem = this.m_protocolHandler.GetItem(null, thumbnailReq, item);
				}

				return getItem;
			}
			catch (Exception e)
			{
				CDtDefines.Logger.LogErrorException(e);
				return null;
			}
			finally
			{
				CDtDefines.Logger.LogFunctionEnd(this.GetType().Name + "." + CIwLogger.GetMethodName("GetFileItemForThumbnail"), null);
			}
		}

		/// <summary>
		/// Gets direct reference path of file
		/// </summary>
		/// <param name="i_item">item</param>
		/// <returns>Direct reference path of file</returns>
		public string GetDirectReferencePath(CDtItem i_item)
		{
			string filePath = string.Empty;
			// Returns an empty string when the capability has not been loaded yet, when direct
			// reference is not supported, or when the handler throws CIwException.
			if (this.m_cabinetCapability != null && this.m_cabinetCapability.FileDirectReference)
			{
				try
				{
					filePath = this.m_protocolHandler.GetDirectReferencePath(i_item);
				}
				catch (CIwException)
				{
				}
			}

			return filePath;
		}

		/// <summary>
		/// Gets thumbnail from metadata path without protocol handler
		/// </summary>
		/// <param name="i_metaDataPath">Metadata path</param>
		/// <returns>Item</returns>
		[System.Security.SecurityCriticalAttribute()]
		public static CDtWorkingFolderItem GetThumbnailWithoutProtocolHandler(string i_metaDataPath)
		{
			CDtWorkingFolderItem item = null;
			try
			{
				// Reads the item from its metadata path only, so no connection is needed. The
				// listed I/O and metadata errors give null; any other exception propagates to the
				// caller.
				item = new CDtWorkingFolderItem(i_metaDataPath, null, null, null, DtTransferType.None, "CabinetPlugIn", string.Empty);
				item = CDtWorkingFolderIOHelper.GetItem(item, new CDtThumbnailsRequest(true, true, false), false);
			}
			catch (ArgumentException)
			{
				item = null;
			}
			catch (UnauthorizedAccessException)
			{
				item = null;
			}
			catch (IOException)
			{
				item = null;
			}
			catch (CDtMetaDataSyntaxErrorException)
			{
				item = null;
			}
			catch (CDtMetaDataSchemaValidationException)
			{
				item = null;
			}

			return item;
		}

		/// <summary>
		/// Gets item.
		/// </summary>
		/// <param name="i_item">Target item</param>
		/// <returns>Target item</returns>
		public CDtItem GetItem(CDtItem i_item)
		{
			if (i_item == null)
			{
				return null;
			}

			CDtThumbnailsRequest thumbnailReq = null;

			IList<CDtItemProperty> itemProperties = null;

			//totalPages
			CDtItemProperty totalPagesItemProperty = GetTotalPagesItemProperty(this.CabinetPath, i_item.Location);
			if (totalPagesItemProperty != null)
			{
				itemProperties = new List<CDtItemProperty>();
				itemProperties.Add(totalPagesItemProperty);
			}

			if (this.IsTherefore)
			{

				// For Therefore, the location query parameters of the requested item are copied
				// onto the fetched one.
				CDtItem item = this.m_protocolHandler.GetItem(itemProperties, thumbnailReq,i_item, true);
				CDtCommonDataUtility.SetFileLocationQueryParameter(i_item, item);
				return item;
			}
			else
			{
				return this.m_protocolHandler.GetItem(itemProperties, thumbnailReq, i_item);
			}
		}

		/// <summary>
		/// Setting to execute when monitored file or folder path is updated
		/// </summary>
		/// <param name="i_type">Item type of SystemWatch</param>
		/// <param name="i_path">Folder Path of monitoring</param>
		/// <param name="i_fileSystemEventHandler">Registered delegate</param>
		public void AddFileSystemWatcher(DtFileSystemEventType i_type, string i_path, EventHandler<CDtFileSystemEventArgs> i_fileSystemEventHandler)
		{
			// A null delegate is ignored. Unregistering goes through RemoveFileSystemWatcher.
			if (i_fileSystemEventHandler == null)
			{
				return;
			}

			// There is one handler holder per exact path string. The dictionary uses the default
			// ordinal, case-sensitive comparer, so paths differing only in case get separate
			// holders.
			if (!m_fileSystemHandlerDictionary.ContainsKey(i_path))
			{
				m_fileSystemHandlerDictionary.Add(i_path, new CDtFileSystemHandlers());
			}

			CDtFileSystemHandlers handlers = m_fileSystemHandlerDictionary[i_path];

			//Register handler
			handlers.RegisterHandler(i_type, i_fileSystemEventHandler);

			//Check new path
			if (!m_protocolHandler.GetFileSystemWatcherPathList().Contains(i_path))
			{
				m_protocolHandler.AddFileSystemWatcher(i_path, NotifyFilters.FileName, handlers.WholeEventHandler, DtFileSystemWatcherOption.None);
			}
		}

		/// <summary>
		/// Remove a delegate registered in SystemWatcher
		/// </summary>
		/// <param name="i_type">Item type of SystemWatch</param>
		/// <param name="i_path">Folder Path of monitoring</param>
		public void RemoveFileSystemWatcher(DtFileSystemEventType i_type, string i_path)
		{
			if (!m_fileSystemHandlerDictionary.ContainsKey(i_path))
			{
				return;
			}

			CDtFileSystemHandlers handlers = m_fileSystemHandlerDictionary[i_path];

			handlers.UnRegisterHandler(i_type);

			// The underlying watcher and the holder are removed only when neither slot still has a
			// delegate. If one type remains, the watcher keeps running for it.
			if (!handlers.IsValid)
			{
				if (m_protocolHandler.GetFileSystemWatcherPathList().Contains(i_path))
				{
					m_protocolHandler.RemoveFileSystemWatcher(i_path);
				}

				m_fileSystemHandlerDictionary.Remove(i_path);
			}
		}

		/// <summary>
		/// Clear All SystemWatcher delegate from protocol handler
		/// </summary>
		public void ClearFileSystemWatcher()
		{
			// Only the protocol handler's watchers are cleared. The holders in
			// m_fileSystemHandlerDictionary keep their delegates.
			this.m_protocolHandler.ClearFileSystemWatcher();
		}

		/// <summary>
		/// Execute GetFileSystemWatcherPathList protocol handler
		/// </summary>
		/// <returns>Returns of the cabinet watch path</returns>
		public IList<string> GetFileSystemWatcherPathList()
		{
			return this.m_protocolHandler.GetFileSystemWatcherPathList();
		}

		[System.Security.SecurityCriticalAttribute()]
		private static BitmapSource getThumbnail(string i_filePath, Size i_thumbnailSize)
		{
			BitmapSource thumbnailBitmapSource = null;
			try
			{
				thumbnailBitmapSource = new CDtThumbnailCreator().GetThumbnailSource(i_filePath, i_thumbnailSize);
			}
			catch (Exception ex)
			{
				CDtDefines.Logger.LogErrorException(ex);
			}

			return thumbnailBitmapSource;
		}

		private static object getDefaultCredential(string cabinetID, IDtConnectionManager cm)
		{
			object credentialObject = null;
			try
			{
				CDtDefines.Logger.LogLocalFunctionStart("CDtProtocolHandlerWrapper." + CIwLogger.GetMethodName("getDefaultCredential"), "cabinetID={0}", cabinetID);
				// The credential is taken from the handler only when Connect reports success. Any
				// exception also gives null.
				if (cm.Connect(null, true))
				{
					credentialObject = cm.ProtocolHandler.AuthObject;
				}
				else
				{
					CDtDefines.Logger.LogWarning("Connection Manager:Connect:return value is false");
				}

				return credentialObject;
			}
			catch (CDtArgumentException ex)
			{
				CDtDefines.Logger.LogErrorException(ex);
				return null;
			}
			catch (CDtPasswordDBException ex)
			{
				CDtDefines.Logger.LogErrorException(ex);
				return null;
			}
			catch (Exception e)
			{
				CDtDefines.Logger.LogErrorException(e);
				return null;
			}
			finally
			{
				CDtDefines.Logger.LogLocalFunctionEnd("CDtProtocolHandlerWrapper." + CIwLogger.GetMethodName("getDefaultCredential"), null);
			}
		}

		/// <summary>
		/// Check if the folder is under the folder that is monitored as a storing destination.
		/// </summary>
		/// <param name="folderName">Path of the folder for which you want to check whether it is monitored as a storing destination.</param>
		/// <param name="directoryID">Path of the parent folder for which you want to check whether it is monitored as a storing destination.</param>
		/// <param name="protocolHandler">Object including the folder specified for monitoring with MonitorPath. This object is used to check if the folder that is monitored with FolderPath is included.</param>
		/// <returns>Whether ProtocolHandler is included in monitored folder.</returns>
		private static bool checkFolderIsTargetToCabinet(string folderName, string directoryID, IDtProtocolHandler protocolHandler)
		{
			bool result = false;
			try
			{
				CDtDefines.Logger.LogLocalFunctionStart("CDtProtocolHandlerWrapper." + CIwLogger.GetMethodName("checkFolderIsTargetToCabinet"), "folderName={0};directoryID={1}", folderName, directoryID);

				CDtItem folder = CDtCommonDataUtility.CreateItem(directoryID, DtItemType.FOLDER);
				IList<CDtItemProperty> itemProperties = null;
				CDtThumbnailsRequest thumbnailReq = null;
				int itemGetMax = 100;
				string nextNoticeoccurrence = null;

				do
				{
					// Lists the parent in pages of 100 and reads every page, even after a match.
					// The comparison uses the leaf name, ignoring case under the current culture.
					foreach (CDtItem item in protocolHandler.GetItemList(folder, itemProperties, thumbnailReq, itemGetMax, ref nextNoticeoccurrence))
					{
						if (item.FileLeafName.Equals(folderName, StringComparison.CurrentCultureIgnoreCase))
						{
							result = true;
						}
					}
				} while (nextNoticeoccurrence != null);

				return result;
			}
			catch (Exception e)
			{
				CDtDefines.Logger.LogErrorException(e);
				// Rethrown after logging. In GetItemList the surrounding catch turns it into a
				// null result.
				throw;
			}
			finally
			{
				CDtDefines.Logger.LogLocalFunctionEnd("CDtProtocolHandlerWrapper." + CIwLogger.GetMethodName("checkFolderIsTargetToCabinet"), "result={0}", result);
			}
		}

		/// <summary>
		/// Check Global search item is target 
		/// </summary>
		/// <param name="i_categorySearchItemType">CategorySearchItem type</param>
		/// <param name="i_categorySearchItem">Selected category item</param>
		/// <param name="i_protocolHandler">ProtocolHandler</param>
		/// <returns>Return True when match. Return False when otherwise.</returns>
		private static bool checkGlobalSearchItemIsTargetToCategory(DtViewItemInfoType i_categorySearchItemType, CDtCategorySearchItem i_categorySearchItem, IDtProtocolHandler i_protocolHandler)
		{
			bool result = false;
			try
			{
				CDtDefines.Logger.LogLocalFunctionStart("CDtProtocolHandlerWrapper." + CIwLogger.GetMethodName("checkGlobalSearchItemIsTargetToCategory"), null);

				DtViewItemInfoType target = DtViewItemInfoType.CategoryGlobalSearchItem;
				if (target.Equals(i_categorySearchItemType))
				{
					IList<CDtCategorySearchItem> alllist = i_protocolHandler.GetCategorySearchItemList();
					if (alllist == null || alllist.Count == 0)
					{
						return result;
					}

					foreach (CDtCategorySearchItem search in alllist)
					{
						// Both ID and name must match, ignoring case. An empty or null list from
						// the handler means no match.
						if (i_categorySearchItem.ID.Equals(search.ID, StringComparison.OrdinalIgnoreCase) && i_categorySearchItem.Name.Equals(search.Name, StringComparison.OrdinalIgnoreCase))
						{
							result = true;
							return result;
						}
					}
				}

				return result;
			}
			catch (Exception ex)
			{
				CDtDefines.Logger.LogErrorException(ex);
				throw;
			}
			finally
			{
				CDtDefines.Logger.LogLocalFunctionEnd("CDtProtocolHandlerWrapper." + CIwLogger.GetMethodName("checkGlobalSearchItemIsTargetToCategory"), "result={0}", result);
			}
		}

		/// <summary>
		/// Get directory ID
		/// </summary>
		/// <param name="path">file path string</param>
		/// <returns>convert to current format</returns>
		public static string getDirectoryID(string path)
		{
			try
			{
				if (string.IsNullOrEmpty(path))
				{
					return string.Empty;
				}

				// "a/b/c" gives "a/b". A path with no '/' or with '/' only at index 0 gives an
				// empty string.
				int indexString = path.LastIndexOf("/", StringComparison.CurrentCulture);
				if (indexString > 0)
				{
					return path.Substring(0, indexString);
				}

				return string.Empty;
			}
			catch (ArgumentException ex)
			{
				CDtDefines.Logger.LogErrorException(ex);
				return string.Empty;
			}
		}

		/// <summary>
		/// Hidden or system is target WFD ? Y / N
		/// </summary>
		/// <param name="value">input value</param>
		/// <returns>flag output</returns>
		public static bool isLocalHiddenOrSystem(string value)
		{
			Uri uri = null;
			bool result = false;

			try
			{
				CDtDefines.Logger.LogLocalFunctionStart("CDtProtocolHandlerWrapper." + CIwLogger.GetMethodName("isLocalHiddenOrSystem"), "folderIDString={0}", value);

				if (!string.IsNullOrEmpty(value))
				{
					uri = new Uri(value);
				}

				// The null check on the string comes first. GetLocalUriString returns empty for a
				// null uri, so uri.IsLoopback is never read when the input was null or empty.
				if (!string.IsNullOrEmpty(GetLocalUriString(uri)) && uri.IsLoopback)
				{
					DirectoryInfo localDirectoryInfo = new DirectoryInfo(GetLocalUriString(uri));
					if (localDirectoryInfo.Exists)
					{
						// True if either the System or the Hidden attribute is set. A directory
						// that does not exist yields false.
						if (FileAttributes.System.Equals(localDirectoryInfo.Attributes & FileAttributes.System) ||
							FileAttributes.Hidden.Equals(localDirectoryInfo.Attributes & FileAttributes.Hidden))
						{
							result = true;
						}
					}
				}

				return result;
			}
			catch (UriFormatException ex)
			{
				CDtDefines.Logger.LogErrorException(ex);
				return false;
			}
			catch (System.Security.SecurityException ex)
			{
				CDtDefines.Logger.LogErrorException(ex);
				return false;
			}
			catch (InvalidOperationException ex)
			{
				CDtDefines.Logger.LogErrorException(ex);
				return false;
			}
			catch (ArgumentException ex)
			{
				CDtDefines.Logger.LogErrorException(ex);
				return false;
			}
			catch (PathTooLongException ex)
			{
				CDtDefines.Logger.LogErrorException(ex);
				return false;
			}
			finally
			{
				CDtDefines.Logger.LogLocalFunctionEnd("CDtProtocolHandlerWrapper." + CIwLogger.GetMethodName("isLocalHiddenOrSystem"), "result={0}", result);
			}
		}

		/// <summary>
		/// Get local uri string
		/// </summary>
		/// <param name="i_uri">target uri</param>
		/// <returns>string type output</returns>
		public static string GetLocalUriString(Uri i_uri)
		{
			if (i_uri == null)
			{
				return string.Empty;
			}

			if (string.IsNullOrEmpty(i_uri.Fragment))
			{
				return i_uri.LocalPath;
			}

			string oriText = i_uri.OriginalString;
			int targetIndex = oriText.IndexOf("#", StringComparison.OrdinalIgnoreCase);
			return i_uri.LocalPath + (targetIndex == -1 ? string.Empty : oriText.Substring(targetIndex));
		}

		/// <summary>
		/// Folder is local WFD root?  Y / N
		/// </summary>
		/// <param name="i_folderID">input value</param>
		/// <returns>flag output value</returns>
		public static bool isLocalParentRoot(string i_folderID)
		{
			Uri uri = null;
			bool result = false;

			try
			{
				CDtDefines.Logger.LogLocalFunctionStart("CDtProtocolHandlerWrapper." + CIwLogger.GetMethodName("isLocalParentRoot"), "folderIDString={0}", i_folderID);

				if (!string.IsNullOrEmpty(i_folderID))
				{
					uri = new Uri(i_folderID);
				}

				if (!string.IsNullOrEmpty(GetLocalUriString(uri)) && uri.IsLoopback)
				{
					DirectoryInfo localDirectoryInfo = new DirectoryInfo(GetLocalUriString(uri));
					// True when the folder sits directly under a drive root. For C:\scan the
					// parent and root are both "C:\". For C:\ itself Parent is null, so the result
					// is false.
					if (localDirectoryInfo.Parent != null && localDirectoryInfo.Root != null && !string.IsNullOrEmpty(localDirectoryInfo.Parent.Name) && !string.IsNullOrEmpty(localDirectoryInfo.Root.Name) && localDirectoryInfo.Parent.Name.Equals(localDirectoryInfo.Root.Name, StringComparison.CurrentCultureIgnoreCase))
					{
						result = true;
					}
				}

				return result;
			}
			catch (UriFormatException ex)
			{
				CDtDefines.Logger.LogErrorException(ex);
				return false;
			}
			catch (System.Security.SecurityException ex)
			{
				CDtDefines.Logger.LogErrorException(ex);
				return false;
			}
			catch (InvalidOperationException ex)
			{
				CDtDefines.Logger.LogErrorException(ex);
				return false;
			}
			catch (ArgumentException ex)
			{
				CDtDefines.Logger.LogErrorException(ex);
				return false;
			}
			catch (PathTooLongException ex)
			{
				CDtDefines.Logger.LogErrorException(ex);
				return false;
			}
			finally
			{
				CDtDefines.Logger.LogLocalFunctionEnd("CDtProtocolHandlerWrapper." + CIwLogger.GetMethodName("isLocalParentRoot"), "result={0}", result);
			}
		}

		/// <summary>
		/// File Extension is included in the valid extension list
		/// </summary>
		/// <param name="i_fileLeafName">file leaf name</param>
		/// <returns>result flag</returns>
		public static bool isValidExtension(string i_fileLeafName)
		{
			CDtMonitorToolSetting monitorToolSetting = CDtMonitorToolSettingHandler.Instance.Setting;

			if (string.IsNullOrEmpty(i_fileLeafName))
			{
				return false;
			}

			if (monitorToolSetting.IsSuccess)
			{
				foreach (string extension in monitorToolSetting.NewArrivalExcludedExtensionList)
				{
					// A dot is prepended, so the excluded extension "pdf" matches "scan.pdf" but
					// not "scanpdf".
					if (i_fileLeafName.EndsWith("." + extension, StringComparison.OrdinalIgnoreCase))
					{
						return false;
					}
				}

				return true;
			}

			// When the settings failed to load, no extension is excluded.
			return true;
		}

		/// <summary>
		/// Dispose
		/// </summary>
		public void Dispose()
		{
			this.Dispose(true);
			GC.SuppressFinalize(this);
		}

		/// <summary>
		/// Dispose
		/// </summary>
		/// <param name="disposing">True if deleting instances</param>
		private void Dispose(bool disposing)
		{
			if (disposing)
			{
				// Disconnects and clears the capability and credential cache. The property
				// definitions and the total-pages cache are kept, and so are the handler and
				// connection manager, so a later Connect reuses them.
				if (this.m_cm != null)
				{
					this.m_cm.Disconnect(DtDisconnectReason.None);
					this.m_cabinetCapability = null;
					this.m_credentialObject = null;
				}
			}
		}

		/// <summary>
		/// Class to handle two file system watchers properly
		/// -WholeEventHandler method distributes parameters to two eventhandlers
		/// without diluting registered eventhandlers
		/// </summary>
		private class CDtFileSystemHandlers
		{
			//Old monitoring folder item
			private EventHandler<CDtFileSystemEventArgs> m_monitoringFolderHandler;

			//New auto Execution folder item
			private EventHandler<CDtFileSystemEventArgs> m_autoExecutionFolderHandler;

			/// <summary>
			/// Gets a value indicating whether this object is valid or not
			/// </summary>
			public bool IsValid
			{
				get
				{
					return m_monitoringFolderHandler != null || m_autoExecutionFolderHandler != null;
				}
			}

			/// <summary>
			/// A method that you should execute in original the file System watcher
			/// </summary>
			/// <param name="sender"> sender </param>
			/// <param name="e"> eventHandler</param>
			public void WholeEventHandler(
				object sender,
				CDtFileSystemEventArgs e)
			{
				// The monitoring delegate runs first. If it throws, the auto-execution delegate is
				// not called for that event.
				if (m_monitoringFolderHandler != null)
				{
					m_monitoringFolderHandler(sender, e);
				}

				if (m_autoExecutionFolderHandler != null)
				{
					m_autoExecutionFolderHandler(sender, e);
				}
			}

			/// <summary>
			/// Gets whether or not the delegate is assigned in the dictionary object
			/// </summary>
			/// <param name="i_type"> Item type of DtFileSystemEventType</param>
			/// <returns> Returns a flag for whether or not the delegate is assigned </returns>
			public bool HasHandler(DtFileSystemEventType i_type)
			{
				bool result = false;
				if (i_type == DtFileSystemEventType.AutoExecutionFolder)
				{
					result = this.m_autoExecutionFolderHandler != null;
				}
				else
				{
					result = this.m_monitoringFolderHandler != null;
				}

				return result;
			}

			/// <summary>
			/// Register the delegate to the dictionary object
			/// </summary>
			/// <param name="i_type"> Item type of DtFileSystemEventType </param>
			/// <param name="i_handler"> Registered delegate </param>
			public void RegisterHandler(DtFileSystemEventType i_type, EventHandler<CDtFileSystemEventArgs> i_handler)
			{
				if (i_type == DtFileSystemEventType.AutoExecutionFolder)
				{
					this.m_autoExecutionFolderHandler = i_handler;
				}
				else
				{
					this.m_monitoringFolderHandler = i_handler;
				}
			}

			/// <summary>
			/// Remove a delegate to the dictionary object
			/// </summary>
			/// <param name="i_type">Item type of DtFileSystemEventType</param>
			public void UnRegisterHandler(DtFileSystemEventType i_type)
			{
				this.RegisterHandler(i_type, null);
			}
		}

		private delegate object GetDefaultCredentialDelegate(string cabinetID, IDtConnectionManager cm);
	}
}
