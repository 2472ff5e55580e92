using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using System.Threading;
using Selnevel.iW.Common.Library.Log;
using Selnevel.elroVo.Common.Data;
using Selnevel.elroVo.DMS.Exception;
using Selnevel.elroVo.DMS.Utility;
using Selnevel.elroVo.DMS;

namespace Selnevel.elroVo.DMS.SMB
{
	/// <summary>This class executes FileSystem operation.</summary>
	/// <uml>
	/// <location id="1009" title="CDtProtocolHandlerLocalCabinetFileSystem" />
	/// </uml>
	internal class CDtProtocolHandlerSMBFileSystem : IDisposable
	{
			#region Variables

			#region protected
			/// <summary>receiver</summary>
			protected CDtNetworkDriveCabinetEnvironment m_env;
			#endregion

			/// <summary>logger</summary>
			private static CIwLogger s_logger = CIwLogManager.GetLogger("tocolHandlerSMB");

			#endregion

			#region Properties

			#region protected
			/// <summary>receiver environment</summary>
			protected CDtNetworkDriveCabinetEnvironment CabinetEnvironment
			{
					get { return m_env; }
			}
			#endregion

			#endregion

			/// <summary>execute Search parts，serve as it in LocalCabinetProtocolHandler</summary>
			/// <returns>IDtPluginSearch</returns>
			protected virtual IDtSearchAPI createSearchAPITemplate()
			{
					// Only mode 0 tries CDtSearchAPIWDS. Other modes, a failed column check, and
					// any exception from the check all end in CDtSearchAPIFSD.
					if (this.CabinetEnvironment.Mode.Equals(0))
					{
							try
							{
									if (CDtWNetFunctions.IsNetworkDrive(CabinetEnvironment.CabinetPath))
									{
											// A network drive is checked through its unmounted
											// path, and the API is then created in remote mode.
											if (CDtWSearchInformation.IsStandardColumnAvailable(CDtWNetFunctions.ToUnmountedNetworkPath(CabinetEnvironment.CabinetPath), true))
											{
													s_logger.LogComment(4u, "SearchAPIWDS(Remote) was loaded.");
													return new CDtSearchAPIWDS(this.ItemListClient, m_env, true);  //to enable search in shared: remote mode
											}
									}
									else
									{
											if (CDtWSearchInformation.IsStandardColumnAvailable(CabinetEnvironment.CabinetPath))
											{
													s_logger.LogComment(4u, "SearchAPIWDS(Local) was loaded.");
													return new CDtSearchAPIWDS(this.ItemListClient, m_env, false);
											}
									}
							}
							catch (System.Exception e)
							{
									s_logger.LogError("SearchAPIWDS Check failed. message={0}", e.Message);
							}
					}

					return new CDtSearchAPIFSD(this.ItemListClient, m_env);
			}
			#region private
			/// <summary>recycle bin object</summary>
			private CDtRecycleBin m_recyclebin;

			/// <summary>plugin setting path</summary>
			private const string PLUGIN_PATH = "Plugin\\SMB";

			/// <summary>whether the network drive connection was authorized</summary>
			private bool m_cabinetAuthorized;

			#endregion

			#region protected
			/// <summary>item directly editing object</summary>
			protected CDtItemListClient m_ItemListClient;
			#endregion

			#region Properties

			/// <summary>recycle bin object</summary>
			private CDtRecycleBin RecycleBin
			{
					get
					{
							if (m_recyclebin == null)
							{
									// The recycle bin is built once, from the cabinet path and
									// FAT32 flag current at first use. A later CabinetPath change
									// does not rebuild it.
									m_recyclebin = new CDtRecycleBin(m_env.CabinetPath, m_env.IsFat32);
							}
							return this.m_recyclebin;
					}
			}

			/// <summary>directly editing object</summary>
			protected CDtItemListClient ItemListClient
			{
					get
					{
							if (this.m_ItemListClient == null)
							{
									m_ItemListClient = new CDtItemListClient(m_env);
							}

							return m_ItemListClient;
					}
			}

			/// <summary>search plugin</summary>
			private IDtSearchAPI m_searchApiTemplate;
			protected IDtSearchAPI SearchAPI
			{
					get
					{
							if (m_searchApiTemplate == null)
							{
									m_searchApiTemplate = createSearchAPITemplate();
							}
							// The environment is reassigned on every access, not only when the API
							// is first created.
							m_searchApiTemplate.CabinetEnvironment = m_env;
							return m_searchApiTemplate;
					}
			}

			/// <summary>Reciever URL for Search</summary>
			internal string CabinetPath
			{
					get { return m_env.CabinetPath; }
					set { m_env.CabinetPath = value; }
			}

			/// <summary>lock object on WebDAVCabinet</summary>
			private object m_authObj = new object();
			internal object AuthObject
			{
					get { return (this.m_authObj); }
					set { m_authObj = value; }
			}

			/// <summary>mode</summary>
			internal int Mode
			{
					get { return m_env.Mode; }
					set { m_env.Mode = value; }
			}

			/// <summary>Recycle Mode</summary>
			internal int RecycleBinUsed { get; set; }

			#endregion

			#region Search Methods
			#region AttributeSearch
			/// <summary>execute (General) Attribute Search</summary>
			/// <param name="i_searchCondition">search condition</param>
			/// <param name="i_folder">folder</param>
			/// <param name="i_requestingProperties">property</param>
			/// <param name="i_thumbnailsRequest">thumbnail request information</param>
			/// <param name="i_maxCount">maximum searches</param>
			/// <param name="i_usedDB">DB search flag</param>
			/// <param name="io_pagingKey">paging key</param>
			/// <param name="io_cancel">Cancel flag</param>
			/// <returns>search results</returns>
			public IList<CDtItem> AttributeSearch(CDtSearchCondition i_searchCondition,
			        CDtItem i_folder,
			        IList<CDtItemProperty> i_requestingProperties,
			        CDtThumbnailsRequest i_thumbnailsRequest,
			        int i_maxCount,
			        bool i_usedDB,
			        ref string io_pagingKey,
			        ref bool io_cancel)
			{
					// Each search first turns event raising back on for watchers that have it off,
					// then hands the call to the search API unchanged.
					restoreFileSystemWatcherList();  // #4125 2012/03/02 NW I/F Search corrected
					return SearchAPI.AttributeSearch(i_searchCondition, i_folder, i_requestingProperties, i_thumbnailsRequest, i_maxCount, i_usedDB, ref io_pagingKey, ref io_cancel);
			}

			/// <summary>execute Attribute search directly</summary>
			/// <param name="i_searchCondition">search condition</param>
			/// <param name="i_folder">folder</param>
			/// <param name="i_requestingProperties">property</param>
			/// <param name="i_thumbnailsRequest">thumbnail requests</param>
			/// <param name="i_maxCount">maximum searches</param>
			/// <param name="io_pagingKey">paging key</param>
			/// <param name="io_cancel">Cancel flag</param>
			/// <returns>search results</returns>
			public IList<CDtItem> AttributeSearchDirectly(CDtSearchCondition i_searchCondition,
			        CDtItem i_folder,
			        IList<CDtItemProperty> i_requestingProperties,
			        CDtThumbnailsRequest i_thumbnailsRequest,
			        int i_maxCount,
			        ref string io_pagingKey,
			        ref bool io_cancel)
			{
					restoreFileSystemWatcherList();  // #4125 2012/03/02 NW I/F Search corrected
					return SearchAPI.AttributeSearchDirectly(i_searchCondition, i_folder, i_requestingProperties, i_thumbnailsRequest, i_maxCount, ref io_pagingKey, ref io_cancel);
			}

			/// <summary>execute Full-text search</summary>
			/// <param name="i_searchCondition">search condition</param>
			/// <param name="i_folder">folder</param>
			/// <param name="i_requestingProperties">property</param>
			/// <param name="i_thumbnailsRequest">thumbnail requests</param>
			/// <param name="i_maxCount">maximum Searches</param>
			/// <param name="io_pagingKey">paging key</param>
			/// <returns>search results</returns>
			public IList<CDtItem> FullTextSearch(CDtSearchCondition i_searchCondition,
			        CDtItem i_folder,
			        IList<CDtItemProperty> i_requestingProperties,
			        CDtThumbnailsRequest i_thumbnailsRequest,
			        int i_maxCount,
			        ref string io_pagingKey)
			{
					restoreFileSystemWatcherList();  // #4125 2012/03/02 NW I/F Search corrected
					return SearchAPI.FullTextSearch(i_searchCondition, i_folder, i_requestingProperties, i_thumbnailsRequest, i_maxCount, ref io_pagingKey);
			}

			/// <summary>now doing Simple Search</summary>
			/// <param name="i_searchCondition">search condition</param>
			/// <param name="i_folder">folder</param>
			/// <param name="i_requestingProperties">property</param>
			/// <param name="i_thumbnailsRequest">thumbnail requests</param>
			/// <param name="i_maxCount">maximum searches</param>
			/// <param name="i_usedDB">DB search flag</param>
			/// <param name="i_usedIndex">Index Search flag</param>
			/// <param name="io_pagingKey">paging key</param>
			/// <param name="io_cancel">Cancel flag</param>
			/// <returns>search results</returns>
			public IList<CDtItem> SimpleSearch(CDtSearchCondition i_searchCondition,
			                                   CDtItem i_folder,
			                                   IList<CDtItemProperty> i_requestingProperties,
			                                   CDtThumbnailsRequest i_thumbnailsRequest,
			                                   int i_maxCount,
			                                   bool i_usedDB,
			                                   bool i_usedIndex,
			                                   ref string io_pagingKey,
			                                   ref bool io_cancel)
			{
					restoreFileSystemWatcherList();  // #4125 2012/03/02 NW I/F Search corrected
					return SearchAPI.SimpleSearch(i_searchCondition, i_folder, i_requestingProperties, i_thumbnailsRequest, i_maxCount, i_usedDB, i_usedIndex, ref io_pagingKey, ref io_cancel);
			}

			/// <summary>acquire performance information of Search</summary>
			/// <returns>Search performance information(IDictionary)</returns>
			public CDtXmlSerializableDictionary GetSearchCapability()
			{
					return SearchAPI.GetSearchCapability();
			}
			#endregion
			#endregion

			#region Unimplemented

			/// <summary>determine whether it can be deleted permanently</summary>
			/// <param name="i_item">item to remove</param>
			/// <returns>true CDtFolder can be deleted</returns>
			public bool CanRemove(CDtItem i_item)
			{
					restoreFileSystemWatcherList();  // #4125 2012/03/02 NW I/F Search corrected
					// Files, and folders that no longer exist, are accepted without inspection.
					// For an existing folder the result is still always true. A blocking subitem
					// is reported by an exception, never by returning false.
					if (i_item.FileType != DtItemType.FOLDER)
					{
							return true;
					}
					CDtDirectoryInfo info = new CDtDirectoryInfo(GetDirectReferencePath(i_item));
					if (!info.Exists)
					{
							return true;
					}
					// パス長チェック
					int maxPathLength = CDtNameRestricts.LocationMaxLength;
					try
					{
							checkAllSubItemCanRemove(info, maxPathLength);
					}
					catch (CDtNotVisibleItemFoundException notVisibleItemEx)
					{
							s_logger.LogErrorException(notVisibleItemEx);
							throw;
					}
					return true;
			}

			/// <summary>whether it can be copy and deleted</summary>
			/// <param name="i_item">item to remove</param>
			/// <returns>true CDtFolder can be deleted</returns>
			private bool canCopyDelete(CDtItem i_item)
			{
					// This has the same contract as CanRemove: it returns true or throws. The
					// subtree is walked only when isCopyDelete returns true.
					if (i_item.FileType != DtItemType.FOLDER)
					{
							return true;
					}
					CDtDirectoryInfo info = new CDtDirectoryInfo(GetDirectReferencePath(i_item));
					if (!info.Exists)
					{
							return true;
					}
					if (!isCopyDelete(info.FullName))
					{
							return true;
					}
					int maxPathLength = CDtNameRestricts.LocationMaxLength;
					try
					{
							checkAllSubItemCanCopyDelete(info, maxPathLength, true);
					}
					catch (CDtNotVisibleItemFoundException notVisibleItemEx)
					{
							s_logger.LogErrorException(notVisibleItemEx);
							throw;
					}
					return true;
			}

			/// <summary>determines the whether to be on the Search result</summary>
			/// <param name="info">determined object information</param>
			/// <param name="i_maxPathLength">maximum path length for the Search results</param>
			private void checkAllSubItemCanRemove(CDtDirectoryInfo info, int i_maxPathLength)
			{
					checkAllSubItemCanCopyDelete(info, i_maxPathLength, false);
			}

			/// <summary>determines the whether to be on the Search result</summary>
			/// <param name="info">determined object information</param>
			/// <param name="i_maxPathLength">maximum path length for the Search results</param>
			private void checkAllSubItemCanCopyDelete(CDtDirectoryInfo info, int i_maxPathLength, bool i_isMoveRecycle)
			{
					// The tree is walked depth first. At each level, every direct file and folder
					// is checked for length before any of them is examined or descended into. A
					// path exactly at the limit passes and one more character throws; with a limit
					// of 10, a 10-character path is accepted and an 11-character one is rejected.
					// For a permanent removal, files are also checked for visibility. For a move
					// to the recycle bin, only folders are checked, and the flag is passed down to
					// them.
					try
					{
							// 下にある全File確認
							CDtFileInfo[] subInfoFiles = this.ItemListClient.DirectoryInfoGetFilesWrap(info);
							//  パス長チェック
							if (subInfoFiles.Any(x => x.FullName.Length > i_maxPathLength))
							{
									throw CDtPathTooLongException.NewInstance("The file for the path length to exceed " + i_maxPathLength + " characters was discovered.");
							}
							// 下にある全Folder確認
							CDtDirectoryInfo[] subInfo = this.ItemListClient.DirectoryInfoGetDirectoriesWrap(info);
							// パス長チェック
							if (subInfo.Any(x => x.FullName.Length > i_maxPathLength))
							{
									throw CDtPathTooLongException.NewInstance("The folder for the path length to exceed " + i_maxPathLength + " characters was discovered.");
							}
							if (!i_isMoveRecycle)
							{
									foreach (CDtFileInfo fileInfo in subInfoFiles)
									{
											checkInvisibleAttributes(fileInfo);
									}
							}
							foreach (CDtDirectoryInfo subInfoInfo in subInfo)
							{
									checkInvisibleAttributes(subInfoInfo, i_isMoveRecycle);
									checkAllSubItemCanCopyDelete(subInfoInfo, i_maxPathLength, i_isMoveRecycle);
							}
					}
					catch (PathTooLongException ptle)
					{
							// Only the system PathTooLongException is wrapped here.
							// CDtNotVisibleItemFoundException and all other failures pass through
							// unchanged.
							throw CDtPathTooLongException.NewInstance("'CheckAllSubItemPathLength' method catched 'System.IO.Path.PathTooLongException'.", ptle);
					}
					catch (CDtPathTooLongException)
					{
							throw;
					}
			}

			/// <summary>checks if this folder is hidden check</summary>
			/// <param name="info">check file information</param>
			private static void checkInvisibleAttributes(CDtDirectoryInfo info, bool i_isMoveRecycle)
			{
					if (!CDtDirectoryAccessRightsSMB.EnableAttributes(info, i_isMoveRecycle))
					{
							s_logger.LogComment(2u, "A directory has invalid attributes. path={0}, attributes={1}", info.FullName, info.Attributes);
							throw CDtNotVisibleItemFoundException.NewInstance("This diretory can't be handled.");
					}
			}

			/// <summary>check whether the hidden check for this file</summary>
			/// <param name="info">check file information</param>
			private static void checkInvisibleAttributes(CDtFileInfo info)
			{
					// These extensions and Thumbs.db are accepted before the .tmp and attribute
					// checks. They therefore never block a removal, whatever their attributes are.
					// All comparisons ignore case.
					if (info.Extension.Equals(".iwx", StringComparison.OrdinalIgnoreCase) ||
					    info.Extension.Equals(".iwn", StringComparison.OrdinalIgnoreCase) ||
					    info.Extension.Equals(".iwu", StringComparison.OrdinalIgnoreCase) ||
					    info.Extension.Equals(".~lock", StringComparison.OrdinalIgnoreCase) ||
					    info.Extension.Equals(".iwaefo", StringComparison.OrdinalIgnoreCase) ||
					    info.Name.Equals("Thumbs.db", StringComparison.OrdinalIgnoreCase))
					{
							//Thumbs.db uses for "Large icon" with Windows8 and later.
							//excluded "Thumbs.db" from invalid file => #15364
							return;
					}

					// Any other .tmp file blocks the removal of the folder that contains it.
					if (info.Extension.Equals(".tmp", StringComparison.OrdinalIgnoreCase))
					{
							s_logger.LogComment(2u, "A File has invalid extension. path={0}", info.FullName);
							throw CDtNotVisibleItemFoundException.NewInstance("This diretory can't be handled.");
					}

					if (!CDtFileAccessRightsSMB.EnableAttributes(info))
					{
							s_logger.LogComment(2u, "A directory has invalid attributes. path={0}, attributes={1}", info.FullName, info.Attributes);
							throw CDtNotVisibleItemFoundException.NewInstance("This diretory can't be handled.");
					}
			}

			/// <summary>determines whether the specified item is Search Exclusion</summary>
			/// <param name="i_folderPath">Search target Item : CDtItem</param>
			/// <returns>true it is (Exclude)</returns>
			public bool IsDBExcludeFolder(string i_folderPath)
			{
					restoreFileSystemWatcherList();  // #4125 2012/03/02 NW I/F Search corrected
					return ItemListClient.IsDBExcludeFolder(i_folderPath);
			}

			#endregion

			#region public construct and destructor

			/// <summary>constructor</summary>
			public CDtProtocolHandlerSMBFileSystem()
			{
					m_env = new CDtNetworkDriveCabinetEnvironment();
			}

			#endregion

			#region dispose pattern

			/// <summary>dispose flag</summary>
			private bool m_disposed;

			/// <summary>prepare disposal</summary>
			/// <param name="disposing">flag during release</param>
			protected virtual void Dispose(bool disposing)
			{
					// m_disposed is set first, so a second Dispose does nothing. Only m_env is
					// released here. Watchers are stopped through RemoveFileSystemWatcher or
					// ClearFileSystemWatcher.
					if (!m_disposed)
					{
							// flag on processing completion release
							m_disposed = true;

							if (disposing)
							{
									// Management Resource Release
									if (m_env != null)
									{
											m_env.Dispose();
									}
							}
					}
			}

			/// <summary>Release the resources of this object</summary>
			public void Dispose()
			{
					// prepare disposal
					Dispose(true);
					// ファイナライザは不要。GCのみを抑制
					GC.SuppressFinalize(this);
			}
			#endregion

			#region Methods

			#region public override

			#region private
			/// <summary>rein Watcher list</summary>
			private IList<CDtFileSystemWatcher> m_fileSystemWatcherList = new Collection<CDtFileSystemWatcher>();

			/// <summary>lock object for the Watcher list</summary>
			private object m_watcherLockObj = new object();

			/// <summary>file system event setting</summary>
			private static CDtFileSystemEventSettingData s_fileSystemEventSettingData = null;
			#endregion

			#region protected
			#endregion
			#region internal

			/// <summary>check-in</summary>
			/// <param name="i_item">Item to edit</param>
			/// <param name="i_versionUpType">Version Up Type</param>
			/// <param name="i_checkinComment">comments on the update operation information version</param>
			/// <returns>return-value of the check-in</returns>
			internal virtual CDtItem CheckIn(CDtItem i_item, DtVersionType i_versionUpType, string i_checkinComment)
			{
					// Check-in, check-out and version operations always throw here. Only an
					// override can provide them.
					throw (CDtDMSNotImplementedException.NewInstance("This method isn't supported by localcabinet protocolhandler."));
			}
			/// <summary>Check Out</summary>
			/// <param name="i_item">Item to edit</param>
			internal virtual void CheckOut(CDtItem i_item)
			{
					throw (CDtDMSNotImplementedException.NewInstance("This method isn't supported by localcabinet protocolhandler."));
			}

			/// <summary>Undo check-out</summary>
			/// <param name="i_item">checkout item</param>
			internal virtual void UndoCheckOut(CDtItem i_item)
			{
					throw (CDtDMSNotImplementedException.NewInstance("This method isn't supported by localcabinet protocolhandler."));
			}

			/// <summary>The old version is put the specified File in the specified destination</summary>
			/// <param name="i_item">old version item</param>
			/// <param name="i_destUrl">download destination URL</param>
			/// <param name="i_versionString">version String</param>
			/// <param name="i_bForce">Force flag</param>
			internal virtual void DownloadVersion(CDtItem i_item, string i_destUrl, string i_versionString, bool i_bForce)
			{
					throw (CDtDMSNotImplementedException.NewInstance("This method isn't supported by localcabinet protocolhandler."));
			}

			/// <summary>acquires list of old versions that are managed by check-in / check-out</summary>
			/// <param name="i_item">Item to get a list of old versions</param>
			/// <returns>management old version list</returns>
			internal virtual IList<CDtHistoryInfo> GetVersions(CDtItem i_item)
			{
					throw (CDtDMSNotImplementedException.NewInstance("This method isn't supported by localcabinet protocolhandler."));
			}

			/// <summary>was designated as a newer version of the old version</summary>
			/// <param name="i_item">restore source item</param>
			/// <param name="i_versionString">version String</param>
			internal virtual void RestoreVersion(CDtItem i_item, string i_versionString)
			{
					throw (CDtDMSNotImplementedException.NewInstance("This method isn't supported by localcabinet protocolhandler."));
			}
			#endregion

			#region private
			#endregion

			#region public
			#endregion

			#region internal

			/// <summary>get the list of recycle bin directly</summary>
			/// <param name="i_maxCount">Maximum retrieval number</param>
			/// <param name="io_pagingKey">Paging Key</param>
			/// <returns>Recycle Bin item list</returns>
			internal IList<CDtRecycleBinItem> GetRecycleBinItemList(int i_maxCount, ref string io_pagingKey)
			{
					return RecycleBin.GetRecycleBinItems(i_maxCount, ref io_pagingKey);
			}

			/// <summary>returns the specified items of the recycle bin item from the recycle bin directly</summary>
			/// <param name="i_restoreItems">return item list</param>
			internal void RestoreRecycleBinItems(IList<CDtRecycleBinItem> i_restoreItems)
			{
					try
					{
							RecycleBin.Restore(i_restoreItems, RecycleBinUsed);
					}
					catch (IOException ioe)
					{
							// ディスク容量不足の場合
							if (CDtDMSCommonMethod.IsDiskFullCause(ioe))
							{
									throw CDtDiskFullException.NewInstance(ioe.Message, ioe);
							}
							throw;
					}
					catch (CDtNetworkUnauthorizedAccessException)
					{
							// ネットワークアクセスへの認可がない場合
							throw;
					}
			}

			/// <summary>Perform restore processing for the recycle bin in the listed text</summary>
			/// <param name="i_restoreItems">return item list</param>
			internal void RestoreRecycleBinItems(IList<CDtRecycleBinItem> i_restoreItems, IProgress<string> i_progress, CancellationToken i_cancellationToken)
			{
					// 復元機能の利用有無(リサイクルビン機能の利用有無)
					if (DtNetworkRecycleMode.None.Equals((DtNetworkRecycleMode)RecycleBinUsed))
					{
							// DtNone refuses the restore, while DtRecycle and DtHistoryOn carry it
							// out. Any other mode value returns without restoring anything.
							throw CDtDMSNotImplementedException.NewInstance("RecycleBin Operation is not supported @ this Cabinet");
					}
					else if (DtNetworkRecycleMode.UseLocal.Equals((DtNetworkRecycleMode)RecycleBinUsed))
					{
							try
							{
									foreach (CDtRecycleBinItem recycleBinItem in i_restoreItems)
									{
											var fullPath = RecycleBin.RecycleBinDirectoryInfo.FullName + System.IO.Path.DirectorySeparatorChar + recycleBinItem.ID;
											if (File.Exists(fullPath) || Directory.Exists(fullPath))
											{
													var fileInfo = new CDtItem(fullPath, recycleBinItem.ItemType);
													fileInfo.EncodedAbsLocation = CDtCommonFunctions.ConvertFromCabinetIdToLocalPath(fileInfo.Location);
											}
									}

									RecycleBin.Restore(i_restoreItems, RecycleBinUsed, i_progress, i_cancellationToken);
							}
							catch (IOException ioe)
							{
									// ディスク容量不足の場合
									if (CDtDMSCommonMethod.IsDiskFullCause(ioe))
									{
											throw CDtDiskFullException.NewInstance(ioe.Message, ioe);
									}
									throw;
							}
							catch (CDtNetworkUnauthorizedAccessException)
							{
									// ネットワークアクセスへの認可がない場合
									throw;
							}
					}
					// ELROVO 履歴優先モードもネットワークリサイクルパスにある場合はリストアを行うのでネットワークリサイクル機能利用済とみなす
					else if (DtNetworkRecycleMode.UseNetwork.Equals((DtNetworkRecycleMode)RecycleBinUsed))
					{
							try
							{
									RecycleBin.Restore(i_restoreItems, RecycleBinUsed, i_progress, i_cancellationToken);
							}
							catch (IOException ioe)
							{
									// ディスク容量不足の場合
									if (CDtDMSCommonMethod.IsDiskFullCause(ioe))
									{
											throw CDtDiskFullException.NewInstance(ioe.Message, ioe);
									}
									throw;
							}
							catch (CDtNetworkUnauthorizedAccessException)
							{
									// ネットワークアクセスへの認可がない場合
									throw;
							}
					}
			}

			/// <summary>delete item</summary>
			/// <param name="i_item">object item</param>
			/// <param name="i_bForce">Force flag</param>
			/// <param name="i_operationKind">operation type</param>
			internal void Delete(CDtItem i_item, bool i_bForce, DtRecycleBinOperation i_operationKind)
			{
					try
					{
							// The recycle mode this handler was set up with must still match the
							// library's current setting. A mismatch stops the delete before
							// anything is touched. Every exception from this check, including the
							// mismatch, reaches the caller wrapped in a new CDtDMSException.
							int libraryRecycleBinUsed = CDtLibraryManager.GetInstance().GetLibraryRecycleBinUsed(this.CabinetPath);
							if (!this.RecycleBinUsed.Equals(libraryRecycleBinUsed))
							{
									throw CDtDMSException.NewInstance("setting has changed");
							}
					}
					catch (System.Exception ex)
					{
							throw CDtDMSException.NewInstance(ex.Message, ex);
					}

					//リサイクルビン運用モード
					if (CabinetEnvironment.CabinetCapability.RecycleBinManagement)
					{
							if (DtRecycleBinOperation.User.Equals(i_operationKind))
							{
									try
									{
											// 一応レストア
											restoreFileSystemWatcherList();  // #4125 2012/03/02 NW I/F Search corrected
											// 1.check move recycle bin enabled
											canCopyDelete(i_item);
											// canCopyDelete is called above only for its
											// exceptions, because it always returns true. A
											// too-long path or a not-visible item stops the move
											// before BinOff runs.
											RecycleBin.BinOff(i_item, i_bForce, DtRecycleBinOperation.User, RecycleBinUsed, false);
									}
									catch (PathTooLongException ptle)
									{
											// File path length exceeds the threshold
											throw CDtPathTooLongException.NewInstance(ptle.Message, ptle);
									}
									catch (IOException ioe)
									{
											// ディスク容量不足の場合
											if (CDtDMSCommonMethod.IsDiskFullCause(ioe))
											{
													// A disk-full cause is reported as
													// CDtDiskFullException. PathTooLongException derives
													// from IOException, so its catch has to stay ahead
													// of this one to keep its own conversion.
													throw CDtDiskFullException.NewInstance(ioe.Message, ioe);
											}
											// Other IO Errors
											throw;
									}
									catch (CDtNetworkUnauthorizedAccessException uae)
									{
											convertToOperationDeniedExcetpion(uae);
											throw;
									}
									catch (System.Exception e)
									{
											convertToOperationDeniedExcetpion(e);
											throw;
									}

									return;
							}
					}
					try
					{
							// 実体　一応レストア
							restoreFileSystemWatcherList();  // #4125 2012/03/02 NW I/F Search corrected

							// The location is resolved to an absolute path. An existing directory
							// is removed honouring i_bForce, and anything else is handed to
							// FileDeleteWrap.
							String fileFullPath = CDtFileSystemUtility.GetAbsoluteFilePath(i_item.Location);
							if (Directory.Exists(fileFullPath))
							{
									this.ItemListClient.DirectoryDeleteWrap(fileFullPath, i_bForce);
							}
							else
							{
									this.ItemListClient.FileDeleteWrap(fileFullPath);
							}
					}
					catch (System.Exception e)
					{
							convertToOperationDeniedExcetpion(e);
							throw;
					}

			}

			/// <summary>delete item(Int)</summary>
			/// <param name="i_item">item</param>
			/// <param name="i_bForce">Force Flag</param>
			/// <param name="i_operationKind">operation Types</param>
			/// <param name="i_isLock">Locking Exist flag</param>
			/// <param name="i_progress">progress</param>
			/// <param name="i_cancellationToken">cancel operation</param>
			internal void Delete(CDtItem i_item, bool i_bForce, DtRecycleBinOperation i_operationKind, bool i_isLock, IProgress<String> i_progress, CancellationToken i_cancellationToken)
			{
					// リサイクルビン運用モード
					if (CabinetEnvironment.CabinetCapability.RecycleBinManagement)
					{
							if (DtRecycleBinOperation.User.Equals(i_operationKind))
							{
									if (DtNetworkRecycleMode.UseLocal.Equals((DtNetworkRecycleMode)RecycleBinUsed))
									{
											try
											{
													// 一応レストア
													restoreFileSystemWatcherList();  // #4125 2012/03/04 NW I/F Delete corrected
															// 1.check move recycle bin enabled
													canCopyDelete(i_item);

													// ネットワークリサイクルビン管理、かつ移動先がネットワークリサイクルビンフォルダ配下指定
													if (CDtCommonFunctions.isNetworkRecycleBinPathCheck(i_item.Location))
													{
															throw CDtDMSException.NewInstance("library path contains RecycleBin Path.");
													}

													// Unlike the DtHistoryOn branch, this branch passes
													// on the caller's progress and cancellation token.
													RecycleBin.BinOff(i_item, i_bForce, DtRecycleBinOperation.User, RecycleBinUsed, i_isLock, i_progress, i_cancellationToken);
											}
											catch (PathTooLongException ptle)
											{
													// File path length exceeds the threshold
													throw CDtPathTooLongException.NewInstance(ptle.Message, ptle);
											}
											catch (IOException ioe)
											{
													// ディスク容量不足の場合
													if (CDtDMSCommonMethod.IsDiskFullCause(ioe))
													{
															throw CDtDiskFullException.NewInstance(ioe.Message, ioe);
													}
													// Other IO Errors
													throw;
											}
											catch (CDtNetworkUnauthorizedAccessException uae)
											{
													convertToOperationDeniedExcetpion(uae);
													throw;
											}
											catch (System.Exception e)
											{
													convertToOperationDeniedExcetpion(e);
													throw;
											}
											return;
									}
									else if (DtNetworkRecycleMode.UseNetwork.Equals((DtNetworkRecycleMode)RecycleBinUsed))
									{
											try
											{
													// 一応レストア
													restoreFileSystemWatcherList();  // #4125 2012/03/02 NW I/F Search corrected
															// 1.check move recycle bin enabled
													canCopyDelete(i_item);

													// History mode does not use the caller's progress or
													// cancellation token. A new CancellationToken can
													// never be cancelled, so this move cannot be stopped
													// once it has started. Here i_operationKind is
													// always User (move to the bin).
													RecycleBin.BinOff(i_item, i_bForce, i_operationKind, RecycleBinUsed, i_isLock, null, new CancellationToken());
											}
											catch (PathTooLongException ptle)
											{
													// File path length exceeds the threshold
													throw CDtPathTooLongException.NewInstance(ptle.Message, ptle);
											}
											catch (IOException ioe)
											{
													// ディスク容量不足の場合
													if (CDtDMSCommonMethod.IsDiskFullCause(ioe))
													{
															throw CDtDiskFullException.NewInstance(ioe.Message, ioe);
													}
													// Other IO Errors
													throw;
											}
											catch (CDtNetworkUnauthorizedAccessException uae)
											{
													convertToOperationDeniedExcetpion(uae);
													throw;
											}
											catch (System.Exception e)
											{
													convertToOperationDeniedExcetpion(e);
													throw;
											}
											return;
									}
									// With recycle bin management on, a User (move to the bin) request
									// in a mode other than DtRecycle or DtHistoryOn returns here.
									// The item is not touched.
									return;
							}
					}

					try
					{
							// 実体　一応レストア
							restoreFileSystemWatcherList();  // #4125 2012/03/02 NW I/F Search corrected
							String fileFullPath = CDtFileSystemUtility.GetAbsoluteFilePath(i_item.Location);
							if (Directory.Exists(fileFullPath))
							{
									this.ItemListClient.DirectoryDeleteWrap(fileFullPath, i_bForce);
							}
							else
							{
									this.ItemListClient.FileDeleteWrap(fileFullPath);
							}
					}
					catch (System.Exception e)
					{
							convertToOperationDeniedExcetpion(e);
							throw;
					}

			}

			/// <summary>resume beginning in the configuration file, and the recycle bin</summary>
			internal void DeleteRecycleBinItems(IList<CDtRecycleBinItem> i_deleteItems)
			{
					// 復元機能の利用有無(リサイクルビン機能の利用有無)
					if (DtNetworkRecycleMode.None.Equals((DtNetworkRecycleMode)RecycleBinUsed))
					{
							// Only this method rejects DtNone. DeleteRecycleBinItemsAll and
							// DeleteRecycleBin make no mode check.
							throw CDtDMSNotImplementedException.NewInstance("RecycleBin Operation is not supported @ this Cabinet");
					}
					RecycleBin.Clear(i_deleteItems);
			}

			/// <summary>resume beginning in the configuration file, and the recycle bin</summary>
			internal void DeleteRecycleBinItemsAll()
			{
					RecycleBin.Clear();
			}

			/// <summary>resume beginning in the configuration file, and the recycle bin</summary>
			internal void DeleteRecycleBin()
			{
					RecycleBin.Delete();
			}

			/// <summary>Obtaining Cabinet capabilities and sets the behavior</summary>
			/// <returns>Cabinet capabilities</returns>
			internal CDtCabinetCapability GetCabinetCapability()
			{
					CabinetEnvironment.SetCanFileSystemWatcher();
					// RecycleBinManagement is set only here, and both Delete overloads read it. A
					// change to RecycleBinUsed therefore reaches Delete only after this method
					// runs again.
					if (DtNetworkRecycleMode.UseLocal.Equals((DtNetworkRecycleMode)RecycleBinUsed) || DtNetworkRecycleMode.UseNetwork.Equals((DtNetworkRecycleMode)RecycleBinUsed))
					{
							CabinetEnvironment.CabinetCapability.RecycleBinManagement = true;
					}
					else
					{
							CabinetEnvironment.CabinetCapability.RecycleBinManagement = false;
					}
					return CabinetEnvironment.CabinetCapability;
			}

			/// <summary>get the configuration itself distinctive</summary>
			/// <returns>Cabinet属性</returns>
			internal IList<CDtItemProperty> GetCabinetProperties()
			{
					return m_env.GetCabinetProperties();
			}

			/// <summary>acquires a valid configuration of special character</summary>
			/// <returns>valid cabinet special Character property</returns>
			internal IList<CDtItemProperty> GetExtensionItemProperties()
			{
					return m_env.GetExtensionItemProperties();
			}

			/// <summary>update the configuration itself distinctive</summary>
			/// <param name="i_requestingProperties">update request Cabinet property，allows null</param>
			internal void UpdateCabinetProperties(IList<CDtItemProperty> i_requestingProperties)
			{
					m_env.UpdateCabinetProperties(i_requestingProperties);
			}

			/// <summary>get your Item registration format</summary>
			/// <returns>Item registration format</returns>
			internal CDtCabinetItemPropertyDefinition GetItemPropertyDefinitions()
			{
					return m_env.GetItemPropertyDefinitions();
			}

			/// <summary>Create Folder</summary>
			/// <param name="i_newItem">Folder</param>
			internal void CreateFolder(CDtItem i_newItem)
			{
					try
					{
							// 一応レストア
							restoreFileSystemWatcherList();  // #4125 2012/03/02 NW I/F CreateFolder corrected
							this.ItemListClient.CreateFolder(i_newItem); // ここで認可のチェックをしている

					}
					catch (IOException ioe)
					{
							// ディスク容量不足の場合
							if (CDtDMSCommonMethod.IsDiskFullCause(ioe))
							{
									throw CDtDiskFullException.NewInstance(ioe.Message, ioe);
							}
							throw;
					}
			}

			/// <summary>Download</summary>
			/// <param name="i_sourceItem">Item to Download</param>
			/// <param name="i_destUrl">Download destination URL</param>
			/// <param name="i_bForce">File conflict Force Flag</param>
			internal void Download(CDtItem i_sourceItem, string i_destUrl, bool i_bForce)
			{
					// 一応レストア
					restoreFileSystemWatcherList();  // #4125 2012/03/02 NW I/F Download corrected
					this.ItemListClient.Download(i_sourceItem, i_destUrl, i_bForce); // ここで認可のチェックをしている
			}

			/// <summary>Item list acquisition</summary>
			/// <param name="i_folder">share destination folder</param>
			/// <param name="i_requestingProperties">property</param>
			/// <param name="i_thumbnailsRequest">thumbnail requests</param>
			/// <param name="i_maxCount">maximum number</param>
			/// <param name="io_pagingKey">paging key</param>
			/// <returns>Item list</returns>
			internal IList<CDtItem> GetItemList(CDtItem i_folder, IList<CDtItemProperty> i_requestingProperties, CDtThumbnailsRequest i_thumbnailsRequest, int i_maxCount, ref string io_pagingKey)
			{
					// 一応レストア
					restoreFileSystemWatcherList();  // #4125 2012/03/02 NW I/F GetItemList corrected
					return ItemListClient.GetItemList(i_folder, i_requestingProperties, i_thumbnailsRequest, i_maxCount,
					       ref io_pagingKey);  // ここで認可のチェックをしている
			}

			/// <summary>Item list acquisition</summary>
			/// <param name="i_requestingProperties">property</param>
			/// <param name="i_thumbnailsRequest">thumbnail request</param>
			/// <param name="i_item">Item</param>
			/// <returns>Item list</returns>
			internal IList<CDtItemProperty> GetItemProperties(IList<CDtItemProperty> i_requestingProperties, CDtThumbnailsRequest i_thumbnailsRequest, CDtItem i_item)
			{
					// 一応レストア
					restoreFileSystemWatcherList();  // #4125 2012/03/02 NW I/F GetItemProperties corrected
					return ItemListClient.GetItemProperties(i_requestingProperties, i_thumbnailsRequest, i_item);
					// ここで認可のチェックをしている
			}

			/// <summary>Item list acquisition(detail view update version)</summary>
			/// <param name="i_requestingProperties">property</param>
			/// <param name="i_thumbnailsRequest">thumbnail requests</param>
			/// <param name="i_item">Item</param>
			/// <returns>Item</returns>
			internal CDtItem GetItem(IList<CDtItemProperty> i_requestingProperties, CDtThumbnailsRequest i_thumbnailsRequest, CDtItem i_item)
			{
					// 一応レストア
					restoreFileSystemWatcherList();  // #4125 2012/03/02 NW I/F GetItemProperties corrected
					return ItemListClient.GetItem(i_requestingProperties, i_thumbnailsRequest, i_item);
					// ここで認可のチェックをしている
			}

			/// <summary>Copy</summary>
			/// <param name="i_sourceItem">copy source Item</param>
			/// <param name="i_destItem">copy destination Item</param>
			/// <param name="i_bForce">file conflict Force Flag</param>
			internal void InnerCopy(CDtItem i_sourceItem, CDtItem i_destItem, bool i_bForce)
			{
					InnerCopy(i_sourceItem, i_destItem, i_bForce, string.Empty, null);
			}

			/// <summary>Copy</summary>
			/// <param name="i_sourceItem">copy source Item</param>
			/// <param name="i_destItem">copy destination Item</param>
			/// <param name="i_bForce">file conflict Force Flag</param>
			internal void InnerCopy(CDtItem i_sourceItem, CDtItem i_destItem, bool i_bForce, string i_rootPath, IList<CDtItemProperty> i_properties)
			{
					try
					{
							// 一応レストア
							restoreFileSystemWatcherList();  // #4125 2012/03/02 NW I/F InnerCopy corrected
							IList<CDtItemProperty> backuplist = arrangeUpdatedProperties(i_properties);

							// いつものごとく認可チェックあり
							this.ItemListClient.InnerCopy(i_sourceItem, i_destItem, i_bForce);
							// Extended properties are written only after the copy has succeeded;
							// if the copy throws, they are never applied. Unlike InnerMove, this
							// method converts only disk-full errors, not access denied.
							ItemListClient.UpdateExtendProperties(i_rootPath, i_destItem, backuplist);

					}
					catch (IOException ioe)
					{
							// ディスク容量不足の場合
							if (CDtDMSCommonMethod.IsDiskFullCause(ioe))
							{
									throw CDtDiskFullException.NewInstance(ioe.Message, ioe);
							}
							throw;
					}

			}

			/// <summary>Move</summary>
			/// <param name="i_sourceItem">move source Item</param>
			/// <param name="i_destItem">destination to move Item</param>
			/// <param name="i_bForce">file conflict Force Flag</param>
			internal void InnerMove(CDtItem i_sourceItem, CDtItem i_destItem, bool i_bForce)
			{
					InnerMove(i_sourceItem, i_destItem, i_bForce, string.Empty, null);
			}

			/// <summary>Move</summary>
			/// <param name="i_sourceItem">move source Item</param>
			/// <param name="i_destItem">destination to move Item</param>
			/// <param name="i_bForce">file conflict Force Flag</param>
			internal void InnerMove(CDtItem i_sourceItem, CDtItem i_destItem, bool i_bForce, string i_rootPath, IList<CDtItemProperty> i_properties)
			{
					try
					{
							// 一応レストア
							restoreFileSystemWatcherList();  // #4125 2012/03/02 NW I/F InnerMove corrected
							IList<CDtItemProperty> backupList = arrangeUpdatedProperties(i_properties);

							// いつものごとく認可チェックあり
							this.ItemListClient.InnerMove(i_sourceItem, i_destItem, i_bForce);
							ItemListClient.UpdateExtendProperties(i_rootPath, i_destItem, backupList);
					}
					catch (IOException ioe)
					{
							// ディスク容量不足の場合
							if (CDtDMSCommonMethod.IsDiskFullCause(ioe))
							{
									throw CDtDiskFullException.NewInstance(ioe.Message, ioe);
							}
							throw;
					}
					catch (System.Exception e)
					{
							convertToOperationDeniedExcetpion(e);
							throw;
					}

			}

			/// <summary>Item list acquisition</summary>
			/// <param name="i_item">update Item</param>
			/// <param name="i_properties">Folder</param>
			internal void UpdateItemProperties(CDtItem i_item, IList<CDtItemProperty> i_properties)
			{
					// 一応レストア
					restoreFileSystemWatcherList();  // #4125 2012/03/02 NW I/F UpdateItemProperties corrected
					// Validation runs outside the try, so its exceptions are never converted to
					// disk-full or operation denied.
					CDtArgumentValidator.ValidateArgument(i_properties);
					try
					{
							// いつものごとく認可チェックあり
							this.ItemListClient.UpdateItemProperties(i_item, i_properties);
					}
					catch (IOException ioe)
					{
							// ディスク容量不足の場合
							if (CDtDMSCommonMethod.IsDiskFullCause(ioe))
							{
									throw CDtDiskFullException.NewInstance(ioe.Message, ioe);
							}
							throw;
					}
					catch (System.Exception e)
					{
							convertToOperationDeniedExcetpion(e);
							throw;
					}
			}

			/// <summary>Execute File Uploads</summary>
			/// <param name="i_sourceUrl">Upload source URL</param>
			/// <param name="i_destItem">Upload destination Item</param>
			/// <param name="i_bForce">file conflict Force Flag</param>
			/// <param name="i_properties">extended attributes</param>
			internal void Upload(string i_sourceUrl, CDtItem i_destItem, bool i_bForce, IList<CDtItemProperty> i_properties)
			{
					// 一応レストア
					restoreFileSystemWatcherList();  // #4125 2012/03/02 NW I/F Upload corrected
					// 拡張アトリビュートが設定されているかを確認します
					IList<CDtItemProperty> backupList = arrangeUpdatedProperties(i_properties);
					try
					{
							// いつものごとく認可チェックあり
							this.ItemListClient.Upload(i_sourceUrl, i_destItem, i_bForce);
							// The backup list may be empty here, and it is passed on anyway.
							ItemListClient.UpdateItemProperties(i_destItem, backupList);
					}
					catch (IOException ioe)
					{
							// ディスク容量不足の場合
							if (CDtDMSCommonMethod.IsDiskFullCause(ioe))
							{
									throw CDtDiskFullException.NewInstance(ioe.Message, ioe);
							}
							throw;
					}
			}

			/// <summary>Backup list modyfy item properties</summary>
			/// <param name="i_properties">PreviewFile item properties</param>
			/// <returns>backup list item properties</returns>
			private static IList<CDtItemProperty> arrangeUpdatedProperties(IList<CDtItemProperty> i_properties)
			{
					// The result is never null: null or an empty list gives a new empty list.
					// Otherwise the result is a new list holding the same property objects. Later
					// changes to the caller's list do not affect it, but changes to the property
					// objects themselves do.
					if (i_properties == null || i_properties.Count == 0)
					{
							return new List<CDtItemProperty>();
					}

					IList<CDtItemProperty> backupList = new List<CDtItemProperty>();
					foreach (CDtItemProperty item in i_properties)
					{
							//List must be a full snapshot of the current item.
							backupList.Add(item);
					}
					return backupList;
			}

			/// <summary>switch to the actual paths of the designated Item, return it</summary>
			/// <param name="i_item">item to search</param>
			/// <returns>direct reference path</returns>
			internal static string GetDirectReferencePath(CDtItem i_item)
			{
					return CDtItemListClient.GetDirectReferencePath(i_item);
			}

			/// <summary>Thread where the target is rendered copyable and undeletable</summary>
			/// <param name="i_source">Source path</param>
			/// <returns> true can not</returns>
			private bool isCopyDelete(string i_source)
			{
					// The result is false only when the recycle bin directory is hidden and either
					// history mode is on or the source shares a repository with the recycle bin
					// directory. A false result makes canCopyDelete skip the subtree checks. In
					// every other case the result is true.
					bool copyable = true;
					// source directory when it is contained recycle directory
					bool isSameRecyclebinDir = CDtCommonFunctions.IsSameReposForDirectReference(
					                                   CDtCommonFunctions.ConvertFromLocalPathToCabinetId(i_source),
					                                   CDtCommonFunctions.ConvertFromLocalPathToCabinetId(RecycleBin.RecycleBinDirectoryInfo.FullName)); //検索元ディレクトリ内にリサイクルディレクトリが含まれる場合

					if (DtNetworkRecycleMode.UseNetwork.Equals((DtNetworkRecycleMode)RecycleBinUsed) || isSameRecyclebinDir)  // ELROVO 履歴優先モードもネットワークリサイクルパスにある場合はリストアを行うのでネットワークリサイクル機能利用済とみなす
					{
							FileSystemInfo recycleBinDirInfo = new FileInfo(RecycleBin.RecycleBinDirectoryInfo.FullName);
							// only hide the recycle bin is switched to copyable undeletable
							if (FileAttributes.Hidden.Equals(recycleBinDirInfo.Attributes & FileAttributes.Hidden))
							{
									copyable = false;
							}
					}
					return copyable;
			}
			#region internal
			/// <summary>add FileSystemWatcher</summary>
			/// <param name="i_path">examination path of the watcher object</param>
			/// <param name="i_notifyFilter">notification filter</param>
			/// <param name="i_eventHandler">the file/folder delegate of the callback method</param>
			public void AddFileSystemWatcher(string i_path, NotifyFilters i_notifyFilter, EventHandler<CDtFileSystemEventArgs> i_eventHandler)
			{
					s_logger.LogComment(2u, "AddFileSystemWatcher i_path={0}", i_path);

					// ファイルシステム・イベントのチェックはキャビネットごとに実施する必要が
					// あるため、重複指定の場合でも事前にRemoveを行う。
					RemoveFileSystemWatcher(i_path);
					lock (m_watcherLockObj)
					{
							string absolutePath = CDtCommonFunctions.ConvertFromCabinetIdToLocalPath(i_path);
							// The event settings are static, so they are loaded once per process
							// from PLUGIN_PATH and shared by every instance. A failed load only
							// logs a warning. The object is kept and is never reloaded.
							if (s_fileSystemEventSettingData == null)
							{
									s_fileSystemEventSettingData = new CDtFileSystemEventSettingData();
									if (!s_fileSystemEventSettingData.LoadsFileSystemSetting(PLUGIN_PATH))
									{
											s_logger.LogWarning("Failed load FileSystemEvent setting file.");
									}
							}

							//#10433 start 個別設定
							CDtFileSystemWatcher watcher = new CDtFileSystemWatcher(absolutePath, i_notifyFilter, i_eventHandler, s_fileSystemEventSettingData);
							//#10433 end 個別設定

							try
							{
									watcher.Start();
							}
							catch (CDtArgumentException)
							{
									// 監視出来ない場合は、登録したWatcherを破棄して例外を通知する
									watcher.Dispose();
									throw;
							}
							catch (System.Exception ex)
							{
									// 監視出来ない場合は、登録したWatcherを破棄して例外を通知する
									watcher.Dispose();
									throw CDtDMSException.NewInstance(ex.Message, ex);
							}

							// A watcher joins the list only after Start has succeeded. If Start
							// fails, the watcher is disposed. CDtArgumentException is rethrown
							// unchanged, and any other exception is wrapped in CDtDMSException.
							m_fileSystemWatcherList.Add(watcher);
					}
			}

			/// <summary>Remove FileSystemWatcher</summary>
			/// <param name="i_path">Source path registered</param>
			public void RemoveFileSystemWatcher(string i_path)
			{
					s_logger.LogComment(2u, "RemoveFileSystemWatcher i_path={0}", i_path);
					lock (m_watcherLockObj)
					{

							CDtFileSystemWatcher watcher = getFileSystemWatcher(i_path);
							// A path with no registered watcher is a no-op.
							if (watcher != null)
							{
									watcher.Stop();
									watcher.Dispose();
									m_fileSystemWatcherList.Remove(watcher);
							}
					}
			}

			/// <summary>Cabinet will be released after Snapshot evaluation, clear the registration list FileSystemWatcher of</summary>
			public void ClearFileSystemWatcher()
			{
					lock (m_watcherLockObj)
					{
							foreach (CDtFileSystemWatcher watcher in m_fileSystemWatcherList)
							{
									s_logger.LogComment(2u, "ClearFileSystemWatcher i_path={0}", watcher.Path);
									watcher.Stop();
									watcher.Dispose();
							}
							// The list is emptied only after every watcher in it has been stopped
							// and disposed.
							m_fileSystemWatcherList.Clear();
					}
			}

			/// <summary>Obtain a list of target paths FileSystemWatcher of</summary>
			/// <returns>Obtain a list of path</returns>
			public IList<string> GetFileSystemWatcherPathList()
			{
					IList<string> pathList = new Collection<string>();
					if (m_fileSystemWatcherList != null)
					{
							foreach (CDtFileSystemWatcher watcher in m_fileSystemWatcherList)
							{
									// Paths are returned in cabinet id form, the same form that
									// AddFileSystemWatcher and RemoveFileSystemWatcher accept.
									string path = CDtCommonFunctions.ConvertFromLocalPathToCabinetId(watcher.Path);
									pathList.Add(path);
							}
					}
					return pathList;
			}

			#endregion
			#region private

			/// <summary>Returns the FileSystemWatcher of</summary>
			/// <param name="i_path">Search target path</param>
			/// <returns>Watcher objects</returns>
			private CDtFileSystemWatcher getFileSystemWatcher(string i_path)
			{
					// The cabinet id is converted to a local path and compared with each watcher's
					// path, ignoring case. The first match wins. Callers hold m_watcherLockObj
					// while this runs.
					string path = CDtCommonFunctions.ConvertFromCabinetIdToLocalPath(i_path);
					CDtFileSystemWatcher watcher = null;
					if (m_fileSystemWatcherList != null)
					{
							foreach (CDtFileSystemWatcher watcherCheck in m_fileSystemWatcherList)
							{
									if (path.Equals(watcherCheck.Path, StringComparison.OrdinalIgnoreCase))
									{
											watcher = watcherCheck;
											break;
									}
							}
					}
					return watcher;
			}

			/// <summary>The FileSystemWatcher of, to restore the original state</summary>
			private void restoreFileSystemWatcherList()
			{
					// This turns event raising back on for any watcher that has it off, and almost
					// every operation calls it first. An InvalidOperationException ends the loop,
					// so watchers after the failing one stay off until the next call. The
					// exception is logged and not rethrown.
					lock (m_watcherLockObj)
					{
							try
							{
									foreach (CDtFileSystemWatcher watcher in m_fileSystemWatcherList)
									{
											if (!watcher.EnableRaisingEvents)
											{
													watcher.EnableRaisingEvents = true;
											}
									}
							}
							catch (InvalidOperationException ioEx)
							{
									s_logger.LogErrorException(ioEx);
							}
					}
			}

			#region COM例外→アクセス拒否例外の変換
			/// <summary>
			/// This either throws CDtOperationDeniedException or returns without doing anything.
			/// Every caller follows it with a bare throw, so the original exception still
			/// propagates when no conversion applies.
			/// </summary>
			private static void convertToOperationDeniedExcetpion(System.Exception ex)
			{
					if (ex is Exception.CDtUnauthorizedAccessException)
					{
							// ファイルロック例外
							if (ex.InnerException is IOException)
							{
									// Access deniedの場合はCDtOperationDeniedExceptionへ
									int nHRESULT = Marshal.GetHRForException(ex.InnerException);
									// The conversion happens only for a
									// CDtUnauthorizedAccessException whose inner exception is an
									// IOException carrying exactly this HRESULT. Any other
									// exception, including other HRESULTs, is left as it is.
									if (nHRESULT == -2147024891)
									{
											throw CDtOperationDeniedException.NewInstance(ex.Message, ex);
									}
							}
					}
			}
			#endregion
			#endregion
			/// <summary>Check whether you need to replace processing to internal Move from Move</summary>
			/// <param name="i_destProtoclolHandlerType">destination destination ProtocolHandler's type</param>
			/// <param name="i_destCabinetPath">destination destination Cabinet path</param>
			/// <returns>Replace processing possible</returns>
			public bool CanReplaceOuterMoveWithInnerMove(string i_sourceProtoclolHandlerType, string i_destProtoclolHandlerType, string i_destCabinetPath)
			{
					// The result is false when either type is null or empty, or when the types
					// differ ignoring case. Otherwise it depends on whether this cabinet and the
					// destination are the same repository.
					if (!string.IsNullOrEmpty(i_sourceProtoclolHandlerType) &&
					    !string.IsNullOrEmpty(i_destProtoclolHandlerType) &&
					    i_sourceProtoclolHandlerType.Equals(i_destProtoclolHandlerType, StringComparison.OrdinalIgnoreCase))
					{
							//ライブラリ直下のフォルダで確認した場合、DB内にはAbsolute Pathがつく
							String destCabinetPath = i_destCabinetPath;
							if (!destCabinetPath.EndsWith(Path.AltDirectorySeparatorChar.ToString(), StringComparison.OrdinalIgnoreCase))
							{
									destCabinetPath += Path.AltDirectorySeparatorChar.ToString();
							}
							return CDtCommonFunctions.IsSameReposForDirectReference(this.CabinetPath, i_destCabinetPath);
					}
					return false;
			}

			/// <summary>Check Cabinet exists.</summary>
			/// <exception cref="CDtDMSCabinetNotFoundException">When i_cabinetPath is not found.</exception>
			public void CheckCabinetExists()
			{
					if (CDtWNetFunctions.IsNetworkDrive(CabinetPath))
					{
							checkCabinetAuthorized();
					}
					try
					{
							m_env.CheckCabinetExists();
					}
					catch (CDtDMSIwuNotFoundException)
					{
							s_logger.LogError("This cabinet's iwu not found. Try create iwu. CabinetPath={0}", CabinetPath);
							// The iwu is re-created once. If creation fails, the original
							// exception is rethrown. If the second CheckCabinetExists fails, its
							// exception propagates unchanged.
							if (m_env.tryCraeteNewIwu())
							{
									m_env.CheckCabinetExists();
							}
							else
							{
									throw;
							}
					}
			}

			/// <summary>Initialize DB Manager with server location check</summary>
			public void InitializeDBManager()
			{
					m_env.DBManager.Intialize(m_env.CabinetPath);
			}

			/// <summary>acquire the authority to be accessed by the NetworkDrive</summary>
			private void checkCabinetAuthorized()
			{
					if (m_cabinetAuthorized)
					{
							return;
					}

					int errorno = CDtWNetFunctions.AddConnection(IntPtr.Zero, CabinetPath, false);
					s_logger.LogComment(2u, "WNetConnect was tried. : LibraryPath = {0},  returnCode = {1}, returnMessage = {2}", CabinetPath, errorno.ToString(CultureInfo.InvariantCulture), new Win32Exception(errorno).Message);

					// Return code 55 becomes CDtDMSIwuNotFoundException. This method runs outside
					// the try in CheckCabinetExists, so that exception skips the iwu re-creation
					// retry there and goes straight to the caller. Any other nonzero code becomes
					// CDtNetworkFolderUnReadyException, with the Win32 code kept as the inner
					// exception.
					if (errorno.Equals(55))
					{
							throw CDtDMSIwuNotFoundException.NewInstance("couldn't connect this library.", new Win32Exception(errorno));
					}
					if (!errorno.Equals(0))
					{
							throw CDtNetworkFolderUnReadyException.NewInstance("couldn't connect this library.", new Win32Exception(errorno));
					}

					// This is set only after a zero return code and is never cleared. A successful
					// connection is therefore made once per instance, and a failed one is tried
					// again on the next check.
					m_cabinetAuthorized = true;
			}

			#endregion
			#endregion
			#endregion
	}
}
