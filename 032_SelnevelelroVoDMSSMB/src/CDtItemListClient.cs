/*
 * Lists, reads, renames, copies, moves, uploads and downloads items of a network-drive cabinet on
 * top of the file I/O base class, using the cabinet environment given at construction for the
 * cabinet path, property definitions, mode and DB manager. For a listing, GetItemList reads
 * folders and files, drops unwanted ones through FilterDirectory and FilterFile, skips by paging
 * key and cuts out a page. SetExtensionPropsAndThumbnails then overlays extension properties and
 * thumbnails from the DB manager, from a core-process IPC, or from the OS thumbnail cache. GetItem
 * builds one file, folder or library item in the same way. UpdateItemProperties turns name and
 * extension changes into a rename through InnerMove. Copy, move, upload and download share
 * parameter checks before calling the base class transfer transactions.
 */
using System;
using System.Linq;
using Selnevel.elroVo.Common.Data;
using Selnevel.elroVo.DMS.Exception;
using Selnevel.elroVo.DMS.DBManager.DAO.SMB.ProtocolHandler;
using Selnevel.elroVo.DMS.DBManager.Utility;
using Selnevel.elroVo.DMS.Utility;
using System.Globalization;
using System.Collections.Generic;
using Selnevel.elroVo.DMS.DBManager.Utility.Ipc;
using Selnevel.elroVo.DMS.SMB.FSDItem;
using Selnevel.iW.Common.Library.Log;
using System.IO;
using System.Reflection;
using System.Threading;


namespace Selnevel.elroVo.DMS.SMB
{
	/// <summary>
	/// CDtItemListClientのローカル実装です。
	/// </summary>
	class CDtItemListClient : CDtFileIoApi
	{
		/// <summary>
		/// Gives the instance methods the cabinet path, property definition, mode, DB manager and
		/// cabinet properties; it is set only by the constructor.
		/// </summary>
		private CDtNetworkDriveCabinetEnvironment m_cabinetEnvironment;

		/// <summary>
		/// Folder name that both EnableDirectory overloads hide from listings; the comparison is
		/// ordinal and case-sensitive, so a differently cased name is not hidden.
		/// </summary>
		private const string RECYCLEBIN_NAME = "$Recycler.DT";

		/// <summary>
		/// The base class receives the cabinet path and the FAT32 flag from the same environment
		/// object that is kept in the field.
		/// </summary>
		internal CDtItemListClient(CDtNetworkDriveCabinetEnvironment i_cabinetEnvironment)
			: base(i_cabinetEnvironment.CabinetPath, i_cabinetEnvironment.IsFat32)
		{
			m_cabinetEnvironment = i_cabinetEnvironment;
		}

		/// <summary>
		/// スキップするフォルダを除外してリストに追加
		/// </summary>
		/// <param name="dirInfos"></param>
		/// <param name="hitList"></param>
		internal static void FilterDirectory(CDtDirectoryInfo[] dirInfos, ref IList<CDtAbstractItemData> hitList)
		{
			// Appends the kept folders in input order to the existing list. A folder whose check
			// or wrapping throws UnauthorizedAccessException or CDtDMSException is logged and
			// skipped, so one unreadable folder does not end the listing. The list is passed by
			// ref but only appended to, never replaced.
			for (int i = 0; i < dirInfos.Length; i++)
			{
				try
				{
					/// スキップフォルダは無視する
					if (!EnableDirectory(dirInfos[i]))
					{
						continue;
					}

					/// リストに追加
					hitList.Add(new CDtDirectoryInfoData(dirInfos[i]));
				}
				catch (UnauthorizedAccessException e)
				{
					logIgnoreException(e);
				}
				catch (CDtDMSException e)
				{
					logIgnoreException(e);
				}
			}
		}

		/// <summary>
		/// 一覧に含めてよいディレクトリかを判定する
		/// </summary>
		/// <param name="dirInfo">対象ディレクトリ情報</param>
		internal static bool EnableDirectory(CDtDirectoryInfo dirInfo)
		{
			// A folder is listable only if its name is not the recycle folder name and the
			// access-rights check accepts it. A PathTooLongException raised while checking is
			// logged and counts as not listable; other exceptions reach the caller, where
			// FilterDirectory catches some of them.
			try
			{
				//$Recycler.DTは除外する
				if (dirInfo.Name.Equals(RECYCLEBIN_NAME))
				{
					return false;
				}
				//アクセス権無ければ除外する
				if (!CDtDirectoryAccessRightsSMB.EnableAttributes(dirInfo))
				{
					return false;
				}
			}
			catch (System.IO.PathTooLongException e)
			{
				logIgnoreException(e);
				return false;
			}
			return true;
		}

		/// <summary>
		/// 一覧に含めてよいディレクトリかを判定する(パス指定版)
		/// </summary>
		/// <param name="i_directoryPath">対象ディレクトリのパス</param>
		/// <param name="i_attributes">対象ディレクトリの属性</param>
		internal static bool EnableDirectory(string i_directoryPath, int i_attributes)
		{
			// Same rule as the directory-info overload, but the name comes from Path.GetFileName
			// and the access check uses the given attribute bits. For example,
			// "cab/sub/$Recycler.DT" yields the name "$Recycler.DT" and returns false.
			try
			{
				//$Recycler.DTは除外する
				if (RECYCLEBIN_NAME.Equals(Path.GetFileName(i_directoryPath)))
				{
					return false;
				}
				//アクセス権無ければ除外する
				if (!CDtDirectoryAccessRightsSMB.EnableAttributes(i_attributes))
				{
					return false;
				}
			}
			catch (System.IO.PathTooLongException e)
			{
				logIgnoreException(e);
				return false;
			}
			return true;
		}

		/// <summary>
		/// スキップするファイルを除外してリストに追加
		/// </summary>
		/// <param name="fileInfos"></param>
		/// <param name="hitList"></param>
		internal static void FilterFile(CDtFileInfo[] fileInfos, ref IList<CDtAbstractItemData> hitList)
		{
			CDtFileInfo fileInfo = null;
			// Unlike FilterDirectory there is no per-item catch here. An exception other than
			// PathTooLongException, thrown from EnableFile or from the CDtFileInfoData
			// constructor, leaves the loop and reaches the caller, and entries already added stay
			// in the list.
			for (int i = 0; i < fileInfos.Length; i++)
			{
				/// 検索対象ファイル
				fileInfo = fileInfos[i];

				/// スキップファイルは無視する
				if (!EnableFile(fileInfo)) continue;

				/// リストに追加
				var fileInfoData = new CDtFileInfoData(fileInfo);
				hitList.Add(fileInfoData);

			}

		}

		/// <summary>
		/// 一覧に含めてよいファイルかを判定する
		/// </summary>
		/// <param name="fileInfo">対象ファイル情報</param>
		internal static bool EnableFile(CDtFileInfo fileInfo)
		{
			// The name filter runs first, so hidden extensions are rejected without touching the
			// attribute check. A PathTooLongException is logged and the file counts as not
			// listable.
			try
			{
				// iwx,iwn,iwuは削除する
				if (!enableFileName(fileInfo.Name))
				{
					return false;
				}

				// Enableにしてないのは削除する
				if (!CDtFileAccessRightsSMB.EnableAttributes(fileInfo))
				{
					return false;
				}
			}
			catch (System.IO.PathTooLongException e)
			{
				logIgnoreException(e);
				return false;
			}
			return true;
		}

		/// <summary>
		/// 一覧に含めてよいファイルかを判定する(パス指定版)
		/// </summary>
		/// <param name="i_filePath">対象ファイルのパス</param>
		/// <param name="i_attributes">対象ファイルの属性</param>
		internal static bool EnableFile(string i_filePath, int i_attributes)
		{
			// Path-based twin of EnableFile: the name is taken with Path.GetFileName and the
			// access check uses the given attribute bits instead of a file info object.
			try
			{
				// iwx,iwn,iwuは削除する
				if (!enableFileName(System.IO.Path.GetFileName(i_filePath)))
				{
					return false;
				}

				// Enableにしてないのは削除する
				if (!CDtFileAccessRightsSMB.EnableAttributes(i_attributes))
				{
					return false;
				}
			}
			catch (System.IO.PathTooLongException e)
			{
				logIgnoreException(e);
				return false;
			}
			return true;
		}
		private static bool enableFileName(string i_fileName)
		{
			// Path.GetExtension yields only the last extension with its dot, so "a.b.iwx" gives
			// ".iwx". A name with no extension passes every extension test and is rejected only if
			// it is Thumbs.db.
			string ext = Path.GetExtension(i_fileName);
			// iwx,iwn,iwuは削除する
			if (ext.Equals(".iwx"))
			{
				return false;
			}
			if (ext.Equals(".iwn") || ext.Equals(".iwu"))
			{
				return false;
			}
			if (ext.Equals(".tmp", StringComparison.OrdinalIgnoreCase) || ext.Equals(".~lock", StringComparison.OrdinalIgnoreCase))
			{
				return false;
			}
			if (ext.Equals(".iwaefo", StringComparison.OrdinalIgnoreCase))
			{
				return false;
			}

			// Thumbs.db
			if (i_fileName.Equals("Thumbs.db", StringComparison.OrdinalIgnoreCase))
			{
				return false;
			}

			return true;
		}

		/// <summary>
		/// 一覧に含めないディレクトリとファイルをリストから削除する
		/// </summary>
		/// <param name="hitList">ファイルかディレクトリのリスト</param>
		internal static void FilterFileAndDirectory(ref IList<CDtAbstractItemData> hitList)
		{
			// A null or empty list is returned unchanged.
			if (hitList == null || hitList.Count == 0)
			{
				return;
			}

			// Filters in place. The index moves forward only when an entry is kept, because
			// RemoveAt shifts the next entry into the current slot. For example, with [badDir,
			// goodFile]: index 0 removes badDir, giving [goodFile]. Index 0 then keeps goodFile
			// and moves to 1, and 1 > 0 ends the loop.
			int index = 0;
			while (true)
			{
				if (index > hitList.Count - 1)
				{
					break;
				}

				// Entries that are neither directory data nor file data, including null entries,
				// fall to the last branch and are removed.
				CDtAbstractItemData data = hitList[index] as CDtAbstractItemData;
				if (data is CDtDirectoryInfoData)
				{
					if (!EnableDirectory(((CDtDirectoryInfoData)data).DirInfo))
					{
						hitList.RemoveAt(index);
					}
					else
					{
						index++;
					}
				}
				else if (data is CDtFileInfoData)
				{
					if (!EnableFile(((CDtFileInfoData)data).FilInfo))
					{
						hitList.RemoveAt(index);
					}
					else
					{
						index++;
					}
				}
				else
				{
					hitList.RemoveAt(index);
				}
			}
		}

		/// <summary>
		/// フォルダ配下の、ファイル、フォルダを一覧取得する。
		/// </summary>
		/// <param name="i_folder">フォルダ（nullを指定したときは、キャビネットトップを指定したものとみなす）</param>
		/// <param name="i_requestingProperties">取得する情報種別</param>
		/// <param name="i_thumbnailsRequest"></param>
		/// <param name="i_maxCount">最大取得件数</param>
		/// <param name="io_pagingKey"></param>
		/// <returns>アイテム</returns>
		internal IList<CDtItem> GetItemList(
			CDtItem i_folder,
			IList<CDtItemProperty> i_requestingProperties,
			CDtThumbnailsRequest i_thumbnailsRequest,
			int i_maxCount,
			ref string io_pagingKey)
		{
			// Checks run in this order: the argument check, then the type check, then the location
			// check, then the existence check. The folder must be of type FOLDER or LIBRARY, so a
			// file item fails before its location is checked.
			CDtArgumentValidator.ValidateArgument(i_folder);
			if ((null != i_folder) && ((DtItemType.FOLDER != i_folder.FileType) && (DtItemType.LIBRARY != i_folder.FileType)))
			{
				throw CDtArgumentException.NewInstance("Parameter 'Folder' is not FolderItem.");
			}
			CDtArgumentValidator.ValidateItemLocation(i_folder);
			CDtArgumentValidator.ValidateExistsAnyone(i_folder);

			// A negative MaxCount throws. Zero returns an empty list before any disk access.
			if (0 > i_maxCount)
			{
				throw CDtArgumentException.NewInstance("Parameter 'MaxCount' is under zero.");
			}
			if (0 == i_maxCount)
			{
				return new List<CDtItem>();
			}

			// 指定されたフォルダを一覧用の情報クラスに変換する
			CDtDirectoryInfo explorerFolder = new CDtDirectoryInfo(CDtCommonItemOperation.LocationToPathFullName(i_folder.Location));
			CDtFileInfo[] files = DirectoryInfoGetFilesWrap(explorerFolder);

			IList<CDtAbstractItemData> hitList = new List<CDtAbstractItemData>();
			// フォルダ一覧取得し、除外フォルダを削除
			FilterDirectory(DirectoryInfoGetDirectoriesWrap(explorerFolder), ref hitList);
			// ファイル一覧取得し、除外ファイルを削除
			FilterFile(files, ref hitList);

			// The paging key becomes an offset into the combined folder-then-file list. For
			// example, a key parsed as 20 over 50 entries leaves 30 entries. GetCutoutList
			// receives those entries, MaxCount and the key by ref, so the key for the next page is
			// produced there.
			int nextPageKey = CDtFileSystemUtility.ParsePagingKey(io_pagingKey);
			hitList = new List<CDtAbstractItemData>(hitList.Skip(nextPageKey));
			IList<CDtItem> result = new CDtItemTransfer().GetCutoutList(hitList, ref io_pagingKey, i_maxCount, i_requestingProperties, m_cabinetEnvironment.PropertyDefinition);

			//拡張属性要求があったか、サムネイル指定があったのならば拡張属性だけ上書きを試みる
			if (CDtDbmUtility.HasExtensionPropety(i_requestingProperties) || CDtDbmUtility.RequestAnyThumbnails(i_thumbnailsRequest))
			{
				// Exclusion is decided once for the listed folder, because every listed item
				// shares it as parent. It stays false unless Mode equals 1 and the DB manager can
				// use DB data.
				bool isExcludeFolder = false;
				if (m_cabinetEnvironment.Mode.Equals(1) && m_cabinetEnvironment.DBManager.CanUseDBData)
				{
					isExcludeFolder = m_cabinetEnvironment.DBManager.IsDBExcludeFolder(
						explorerFolder.FullName, m_cabinetEnvironment.CabinetPath);
				}
				// Each item in the page is processed in turn; items that are not CDtFileItem
				// return at once inside the called method.
				foreach (CDtItem item in result)
				{
					// 拡張属性、サムネイルを設定
					SetExtensionPropsAndThumbnails(item, i_requestingProperties, i_thumbnailsRequest, isExcludeFolder);
				}
			}

			return result;
		}

		/// <summary>
		/// Fills one file item's extension properties and thumbnails. It uses the DB manager, then
		/// the core IPC when the DB state calls for it, and the OS thumbnail cache as the fallback.
		/// Non-file items are left untouched.
		/// </summary>
		internal void SetExtensionPropsAndThumbnails(CDtItem io_targetItem, IList<CDtItemProperty> i_requestingProperties, CDtThumbnailsRequest i_thumbnailsRequest, bool i_isExcludeFolder)
		{
			CDtFileItem item = io_targetItem as CDtFileItem;
			if (null == item)
			{
				return;
			}

			/// 拡張属性・サムネイル読み込みフラグ
			bool needGetDBData = false;
			DtExtendedInfoState dbAccessState = DtExtendedInfoState.None;
			CDtThumbnailsRequest getItemThumnailsRequest = null;

			// 要求された拡張属性を設定
			if (CDtDbmUtility.HasExtensionPropety(i_requestingProperties))
			{
				// Outside an excluded folder, the item's extension properties become value-less
				// clones of the requested extension properties, which the DB or IPC steps later
				// fill. Inside an excluded folder the list is only emptied.
				if (!i_isExcludeFolder)
				{
					item.ExtendProperties.Clear();
					foreach (CDtItemProperty prop in i_requestingProperties)
					{
						if (prop.ItemProprtyTypeELROVO == DtItemProprtyType.EXTENSION_ITEM_PROPERTY)
						{
							item.ExtendProperties.Add(prop.CloneExceptValue());
						}
					}
				}
				else
				{
					item.ExtendProperties.Clear();
				}
			}

			/// サムネイル取得、拡張属性取得フラグを設定
			needGetDBData = false;
			dbAccessState = DtExtendedInfoState.None;
			getItemThumnailsRequest = null;

			// The thumbnail request is forwarded to the DB manager and the IPC only while the
			// thumbnail cache is valid; otherwise they get null and fetch no thumbnails.
			if (IsThumbCacheValid)
			{
				getItemThumnailsRequest = i_thumbnailsRequest;
			}
			// DB data is read only when Mode equals 1, the folder is not excluded, and the
			// extension needs DB data. TryOverwriteItem is called only if DB data is usable, and
			// the call is timed through a logged stopwatch.
			if (m_cabinetEnvironment.Mode.Equals(1) && !i_isExcludeFolder)
			{
				needGetDBData = CDtDbmUtility.NeedGetDBData(item.FileExtension);

				if (m_cabinetEnvironment.DBManager.CanUseDBData && needGetDBData)
				{
					using (CDtStopWatch.StopWatch("Start DBManager Access", CDtDotNetIoApiWrapper.s_logger))
					{
						dbAccessState = m_cabinetEnvironment.DBManager.TryOverwriteItem(item, getItemThumnailsRequest, m_cabinetEnvironment.PropertyDefinition);
					}
				}
			}

			/// 拡張属性・サムネイル読み込みフラグを検査
			if (needGetDBData)
			{
				// pdfファイルの場合は、拡張属性というよりもレンダリングサーバに依存する情報なので
				// 特別にコアへ直接IPCを行う
				if (CDtDbmUtility.RequireOverwriteExProperty(dbAccessState))
				{
					// When the DB state says extension properties still need overwriting, the core
					// IPC fills them and its state replaces the DB state.
					dbAccessState = overwritePdfProperties(item, getItemThumnailsRequest, m_cabinetEnvironment.PropertyDefinition);
				}

				//サムネイルキャッシュが無効でサムネイル要求がある場合は
				//RenderServerから帰ってこなかったという扱いにしてOSCacheに問い合わせる
				if ((IsThumbCacheValid == false) & (null != i_thumbnailsRequest))
				{
					// With an invalid cache and any thumbnail request, the state is forced to
					// RenderServerNotAvailable, and every other flag is dropped. The next test
					// then sends the item to the OS thumbnail cache.
					dbAccessState = DtExtendedInfoState.RenderServerNotAvailable;
				}
				// Bit test on the flag value: any state containing RenderServerNotAvailable gets
				// its thumbnails from the OS cache, is logged with the state and location, and
				// returns. Items that need no DB data always go to the OS cache in the else
				// branch.
				if ((dbAccessState & DtExtendedInfoState.RenderServerNotAvailable) == DtExtendedInfoState.RenderServerNotAvailable)
				{
					CDtOSThumbnailUtilities.SettingThumbnail(item, i_thumbnailsRequest, m_cabinetEnvironment.PropertyDefinition);
					CDtDotNetIoApiWrapper.s_logger.LogComment(2, "GetThumbnail From OSCache because :{0} path={1}", dbAccessState, item.Location);
					return;
				}
			}
			else
			{
				//拡張属性取得対象でない場合でもOSCacheを見ること！
				CDtOSThumbnailUtilities.SettingThumbnail(item, i_thumbnailsRequest, m_cabinetEnvironment.PropertyDefinition);
			}


		}

		/// <summary>
		/// 一件のみ(関連情報).<br/>
		/// ツリー表示(フォルダのみ)<br/>
		/// ファイル/フォルダ情報取得
		/// </summary>
		/// <param name="i_requestingProperties"></param>
		/// <param name="i_item"></param>
		/// <returns></returns>
		internal IList<CDtItemProperty> GetItemProperties(IList<CDtItemProperty> i_requestingProperties, CDtThumbnailsRequest i_thumbnailsRequest, CDtItem i_item)
		{
			// Returns GetItem's basic properties followed by its extension properties in one list,
			// sized up front to hold both.
			CDtItem item = GetItem(i_requestingProperties, i_thumbnailsRequest, i_item);

			List<CDtItemProperty> lis = new List<CDtItemProperty>(item.BasicProperties.Count + item.ExtendProperties.Count);
			lis.AddRange(item.BasicProperties);
			lis.AddRange(item.ExtendProperties);

			return lis;
		}

		/// <summary>
		///  もしi_itemがキャビネットパス配下だったら、キャビネットパス部分の大文字小文字をキャビネットパスに合わせる
		/// </summary>
		/// <param name="i_item"></param>
		private void refineItemLocationCase(CDtItem i_item)
		{
			// Both paths have their separators converted before a case-insensitive prefix test. On
			// a match, the cabinet part of the location is replaced with the cabinet path exactly
			// as configured. For example, cabinet "Root/Cab" and location "ROOT/cab/a.txt" give
			// "Root/Cab/a.txt".
			string localiPalmPath = m_cabinetEnvironment.CabinetPath;
			string ca2ipalmpath = CDtCommonFunctions.ReplaceSlashFromEn(localiPalmPath);
			string target = CDtCommonFunctions.ReplaceSlashFromEn(i_item.Location);
			if (target.StartsWith(ca2ipalmpath, StringComparison.OrdinalIgnoreCase))
			{
				i_item.Location = localiPalmPath + i_item.Location.Substring(localiPalmPath.Length);
			}
		}

		/// <summary>
		/// 指定アイテムの情報を取得する
		/// </summary>
		/// <param name="i_requestingProperties">取得する情報種別</param>
		/// <param name="i_thumbnailsRequest">サムネイル要求</param>
		/// <param name="i_item">対象アイテム</param>
		/// <returns>アイテム</returns>
		internal CDtItem GetItem(IList<CDtItemProperty> i_requestingProperties, CDtThumbnailsRequest i_thumbnailsRequest, CDtItem i_item)
		{
			// The case fix changes the caller's item. An UNKNOWN type is resolved from the disk
			// before validation, because the validators and the switch below depend on the type.
			refineItemLocationCase(i_item);
			if (i_item.FileType == DtItemType.UNKNOWN)
			{
				i_item.FileType = getItemTypeIfUnknown(i_item);
			}

			// 事前チェック
			CDtArgumentValidator.ValidateItemLocation(i_item);
			CDtArgumentValidator.ValidateExistsAnyone(i_item);

			string itemPathName = CDtFileSystemUtility.GetAbsoluteFilePath(i_item.Location);
			switch (i_item.FileType)
			{
				case DtItemType.FILE:
					// ファイルアイテム取得・返却
					CDtFileInfo file = new CDtFileInfo(itemPathName);
					CDtFileInfoData fileInfo = new CDtFileInfoData(file);
					// A file item is built from a fresh file info for the absolute path. Extension
					// properties and thumbnails are overlaid only if they are requested.
					CDtFileItem fileItem = fileInfo.GetItem(i_requestingProperties, m_cabinetEnvironment.PropertyDefinition, false) as CDtFileItem;
					//拡張属性要求があったか、サムネイル指定があったのならば拡張属性だけ上書きを試みる
					if (CDtDbmUtility.HasExtensionPropety(i_requestingProperties) || CDtDbmUtility.RequestAnyThumbnails(i_thumbnailsRequest))
					{
						// For a single file, exclusion is judged on its parent folder, obtained
						// with Path.GetDirectoryName of the absolute path.
						bool isExcludeFolder = false;
						if (m_cabinetEnvironment.Mode.Equals(1) && m_cabinetEnvironment.DBManager.CanUseDBData)
						{
							string parentPath = System.IO.Path.GetDirectoryName(itemPathName);
							isExcludeFolder = m_cabinetEnvironment.DBManager.IsDBExcludeFolder(
								parentPath, m_cabinetEnvironment.CabinetPath);
						}
						SetExtensionPropsAndThumbnails(fileItem, i_requestingProperties, i_thumbnailsRequest, isExcludeFolder);
					}

					// Modified and last-modified times are logged both as dates and as UTC
					// FILETIME numbers, formatted with the invariant culture.
					CDtDotNetIoApiWrapper.s_logger.LogComment(2, "GetItem Result Name=[{0}]Modified=[{1}({2})]LastModified=[{3}({4})]",
						fileItem.FileLeafName, fileItem.Modified, fileItem.Modified.ToFileTimeUtc().ToString(CultureInfo.InvariantCulture), fileItem.LastModified, fileItem.LastModified.ToFileTimeUtc().ToString(CultureInfo.InvariantCulture));
					return fileItem;
				case DtItemType.FOLDER:
					// フォルダアイテム取得・返却
					CDtDirectoryInfo directory = new CDtDirectoryInfo(itemPathName);
					CDtDirectoryInfoData directoryInfo = new CDtDirectoryInfoData(directory);
					// Access denial on the folder or its sub items becomes the DMS
					// unauthorized-access exception, with the path and the original exception
					// kept.
					try
					{
						return directoryInfo.GetItem(i_requestingProperties, m_cabinetEnvironment.PropertyDefinition, false);
					}
					catch (UnauthorizedAccessException ex)
					{
						throw CDtUnauthorizedAccessException.NewInstance(string.Format("could't access directory or sub items(includes dt.iwn).{0}", itemPathName), ex);
					}
				case DtItemType.LIBRARY:
					return getLibraryItem(i_item);
				// Any other type ends here unless a validator threw first, including an UNKNOWN
				// that matched neither an existing file nor an existing folder.
				default:
					throw CDtArgumentException.NewInstance("unknown item type. Expected type is [file,folder],but " + i_item.FileType);
			}
		}

		// コアプロセスに対するIPC呼び出しでpdfの拡張属性・サムネイルを上書きする
		private static DtExtendedInfoState overwritePdfProperties(CDtFileItem io_item, CDtThumbnailsRequest i_thumbnailsRequest, CDtCabinetItemPropertyDefinition i_itemPropertyDefinition)
		{
			// Returns None without IPC for a null item or an extension that needs no DB data. It
			// looks only for the annotation-flag and total-pages extension properties already on
			// the item. If a key appears twice, the last match wins, and names are compared
			// ignoring case.
			var result = DtExtendedInfoState.None;

			if ((null == io_item) || (!CDtDbmUtility.NeedGetDBData(io_item.FileExtension)))
			{
				return result;
			}


			bool isRequiredThumbnail = CDtDbmUtility.RequestAnyThumbnails(i_thumbnailsRequest);

            //必要なExtendPropertiesは"Selnevel.elroVo.HasAnnotation","Selnevel.elroVo.TotalPages"なのでこれを見る
            CDtItemProperty hasAnnotRatioProp = null;
            CDtItemProperty hasTotalPages = null;
            if (null != io_item.ExtendProperties)
            {
                foreach (CDtItemProperty prop in io_item.ExtendProperties)
                {
                    if (prop.Item.Equals("Selnevel.elroVo.HasAnnotation", StringComparison.OrdinalIgnoreCase))
                    {
                        hasAnnotRatioProp = prop;
                    }
                    else if (prop.Item.Equals("Selnevel.elroVo.TotalPages", StringComparison.OrdinalIgnoreCase))
                    {
                        hasTotalPages = prop;
                    }
                }
            }


            // IPC is made only if at least one of the two properties is present or any thumbnail
            // is requested; otherwise the state stays None.
            if (((null != hasAnnotRatioProp || null != hasTotalPages) || isRequiredThumbnail))
			{
				result = overwritePdfPropertiesCoreIpc(io_item, i_thumbnailsRequest, i_itemPropertyDefinition   , hasAnnotRatioProp, hasTotalPages, isRequiredThumbnail);
			}

			return result;
		}

		/// <summary>
		/// コアプロセスへのIPCで拡張属性を取得する。Remoting例外時は一度だけ再試行する。
		/// </summary>
		/// <param name="io_item"></param>
		/// <param name="i_thumbnailsRequest"></param>
		/// <param name="i_itemPropertyDefinition"></param>
		/// <returns></returns>
		private static DtExtendedInfoState overwritePdfPropertiesCoreIpc(CDtFileItem io_item, CDtThumbnailsRequest i_thumbnailsRequest, CDtCabinetItemPropertyDefinition i_itemPropertyDefinition,
			CDtItemProperty passedHasAnnotationProp, CDtItemProperty passedTotalPagesProp, bool isRequiredThumbnail)
		{
			// A RemotingException on the first call triggers exactly one retry. A second
			// RemotingException is logged by method name, and any other exception is logged as an
			// error. Every failure returns None, so the caller carries on.
			try
			{
				try
				{
					return overwritePdfPropertiesCoreIpcSub(io_item, i_thumbnailsRequest, i_itemPropertyDefinition,
						passedHasAnnotationProp, passedTotalPagesProp, isRequiredThumbnail);
				}
				catch (System.Runtime.Remoting.RemotingException)
				{
					//再試行
					return overwritePdfPropertiesCoreIpcSub(io_item, i_thumbnailsRequest, i_itemPropertyDefinition,
						passedHasAnnotationProp, passedTotalPagesProp, isRequiredThumbnail);
				}
			}
			catch (System.Runtime.Remoting.RemotingException)
			{
				CDtDotNetIoApiWrapper.s_logger.LogComment(2, "System.Runtime.Remoting.RemotingException : method={0} ", MethodBase.GetCurrentMethod().Name);
			}
			catch (System.Exception e)
			{
				CDtDotNetIoApiWrapper.s_logger.LogErrorException(e);
			}
			return DtExtendedInfoState.None;

		}

		/// <summary>
		/// 拡張属性取得コア処理
		/// </summary>
		/// <param name="io_item"></param>
		/// <param name="i_thumbnailsRequest"></param>
		/// <param name="i_itemPropertyDefinition"></param>
		/// <returns></returns>
		private static DtExtendedInfoState overwritePdfPropertiesCoreIpcSub(CDtFileItem io_item, CDtThumbnailsRequest i_thumbnailsRequest, CDtCabinetItemPropertyDefinition i_itemPropertyDefinition,
			CDtItemProperty passedHasAnnotationProp, CDtItemProperty passedTotalPagesProp, bool isRequiredThumbnail)
		{
			// The IPC argument carries the encoded absolute location with converted separators,
			// the created and modified times as UTC FILETIME, and the file size.
			string ipcSafeLocation = CDtCommonFunctions.ReplaceEnFromSlash(io_item.EncodedAbsLocation);
			CDtIpcExtendedInfoArgument ipcArg = new CDtIpcExtendedInfoArgument(ipcSafeLocation, io_item.Created.ToFileTimeUtc(), io_item.Modified.ToFileTimeUtc(), io_item.FileSize);
			DtExtendedInfoState result = DtExtendedInfoState.None;

			// 両方nullだったら見に行かない
			CDtExtendedInfoIpcGetter ipcGetter = CDtDbmUtility.GetExtendedInfo();
			bool? hasAnnotPrpAnnotAtt = null;
			long? totalPageAtt = null;
			// The annotation call is made only when a property is asked for. The annotation flag
			// is written only if the result has a value, while total pages is written even when
			// null. The annotation result's state becomes the return value.
			if (null != passedHasAnnotationProp || null != passedTotalPagesProp)
			{
				using (CDtStopWatch.StopWatch("Get Annotation", CDtDotNetIoApiWrapper.s_logger))
				{
					CDtIpcExtendedInfoResult att = ipcGetter.GetAnnotationAtt(ipcArg);
					hasAnnotPrpAnnotAtt = att.HasAnnotation;
					totalPageAtt = att.TotalPages;
					if (null != passedHasAnnotationProp)
					{
						if (hasAnnotPrpAnnotAtt.HasValue)
						{
							passedHasAnnotationProp.Value = hasAnnotPrpAnnotAtt.Value;
						}
					}
					if (null != passedTotalPagesProp)
					{
						passedTotalPagesProp.Value = totalPageAtt;
					}
					result = att.State;
				}
			}

			// GetThumbnail
			if (isRequiredThumbnail)
			{
				// Each requested size (S, M, L) is a separate IPC call, and only non-null bytes
				// are stored under the matching thumbnail property. The state of the last
				// thumbnail call made replaces the annotation state. If no size flag is set,
				// ipcResult stays null and the annotation state is kept.
				using (CDtStopWatch.StopWatch("Get ThumbnailSet", CDtDotNetIoApiWrapper.s_logger))
				{
					CDtIpcExtendedInfoResult ipcResult = null;
					if (i_thumbnailsRequest.Thumbnails_S)
					{
						ipcResult = ipcGetter.GetThumbnailS(ipcArg);
						byte[] smallThumb = ipcResult.GetThumbnailS();
						if (null != smallThumb)
						{
							CDtCustomDBManager.TrySettingThumbnail(io_item, smallThumb, "Selnevel.elroVo.ThumbnailS", i_itemPropertyDefinition);
						}
					}
					if (i_thumbnailsRequest.Thumbnails_M)
					{
						ipcResult = ipcGetter.GetThumbnailM(ipcArg);
						byte[] middleThumb = ipcResult.GetThumbnailM();
						if (null != middleThumb)
						{
							CDtCustomDBManager.TrySettingThumbnail(io_item, middleThumb, "Selnevel.elroVo.ThumbnailM", i_itemPropertyDefinition);
						}
					}
					if (i_thumbnailsRequest.Thumbnails_L)
					{
						ipcResult = ipcGetter.GetThumbnailL(ipcArg);
						byte[] largeThumb = ipcResult.GetThumbnailL();
						if (null != largeThumb)
						{
							CDtCustomDBManager.TrySettingThumbnail(io_item, largeThumb, "Selnevel.elroVo.ThumbnailL", i_itemPropertyDefinition);
						}
					}
					if (null != ipcResult)
					{
						result = ipcResult.State;
					}
				}
			}

			return result;
		}







		/// <summary>
		/// 対象のアイテムに対し判別処理を加え、アイテムの種類を返す。
		/// </summary>
		/// <param name="i_judgeItem">判別を行うアイテム</param>
		/// <returns>判別を加えた結果</returns>
		private static DtItemType getItemTypeIfUnknown(CDtItem i_judgeItem)
		{
			// i_judgeItemが無い場合、判別するプロパティが無い場合はエラーが発生する。
			if (null == i_judgeItem || string.IsNullOrEmpty(i_judgeItem.Location))
			{
				// A null item or an empty location throws before any disk check.
				throw CDtDMSArgumentException.NewInstance("Parameter error has occurred. i_unknownItem is null or empty.");
			}

			// 処理。
			DtItemType res = i_judgeItem.FileType;
			// The file check runs before the folder check. If neither exists, the type returned is
			// still UNKNOWN.
			if (i_judgeItem.FileType == DtItemType.UNKNOWN)
			{
				string itemLocation = CDtFileSystemUtility.GetAbsoluteFilePath(i_judgeItem.Location);

				//ファイルの存在チェック
				if (File.Exists(itemLocation))
				{
					res = DtItemType.FILE;
				}
				//ディレクトリの存在チェック
				else if (Directory.Exists(itemLocation))
				{
					res = DtItemType.FOLDER;
				}
			}
			return res;
		}

		/// <summary>
		/// 対象アイテムにプロパティを更新する
		/// </summary>
		/// <param name="i_item">更新対象アイテム</param>
		/// <param name="i_properties">更新対象アイテムのプロパティ</param>
		internal void UpdateItemProperties(CDtItem i_item, IList<CDtItemProperty> i_properties)
		{
			// 事前チェック
			CDtArgumentValidator.ValidateItemLocation(i_item);
			// All four validations run before any rename, so invalid property sets or dates never
			// move the item.
			CDtArgumentValidator.ValidateUpdatePropertiesArgument(i_properties);
			CDtArgumentValidator.ValidateDateTimeArgument(i_properties);
			CDtArgumentValidator.ValidateExistsAnyone(i_item);

			//この時点でWindowsファイル名を完成させておく
			CDtItemProperty nameProp = createNameProperty(i_item, i_properties);
			// createNameProperty merges name and extension into a final name; when it yields one,
			// updateNameProperty moves the item. Otherwise i_newItem stays the same reference as
			// i_item, which the catch uses to decide whether to move it back.
			CDtItem i_newItem = i_item;
			IList<CDtItemProperty> modifyProps = new List<CDtItemProperty>(i_properties);
			if (null != nameProp)
			{
				i_newItem = updateNameProperty(i_item, nameProp);
			}

			try
			{
				// The name and extension entries are removed from the copy held in modifyProps;
				// the caller's list is not changed. SingleOrDefault throws if a key appears more
				// than once.
				CDtItemProperty dtProp = i_properties.SingleOrDefault(x => x.Item == "Selnevel.elroVo.Name");
				CDtItemProperty extProp = i_properties.SingleOrDefault(x => x.Item == "Selnevel.elroVo.FileExtension");
				if (null != dtProp)
				{
					modifyProps.Remove(dtProp);
				}
				if (null != extProp)
				{
					modifyProps.Remove(extProp);
				}
			}
			catch (System.Exception)
			{
				//アイテム移動が成功して属性変更に失敗している場合、アイテムをもとに戻す
				try
				{
					// After a successful rename, a failure here moves the item back with force
					// set. DMS and IO errors from that move are logged and swallowed, and the
					// first exception is rethrown with its stack intact.
					if (i_newItem != i_item)//リネームの例外発生ならこのifに入らずロールバックしない
					{
						InnerMove(i_newItem, i_item, true);
					}
				}
				catch (CDtDMSException e2)
				{
					logIgnoreException(e2);
				}
				catch (IOException e2)
				{
					logIgnoreException(e2);
				}

				throw;
			}
		}


		/// <summary>
		/// Writes the type and message of a swallowed exception at log level 2; it never throws on
		/// its own account.
		/// </summary>
		public static void logIgnoreException(System.Exception ignore)
		{
			CDtDotNetIoApiWrapper.s_logger.LogComment(2, "Ignore Exception : method={0} : ex={1} : message={2}"
							, MethodBase.GetCurrentMethod().Name, ignore.GetType().Name, ignore.Message);
		}
		private CDtItem updateNameProperty(CDtItem item, CDtItemProperty nameProp)
		{
			// Only files and folders can be renamed. The new location is the parent of the old one
			// plus "/" plus the name value, so "docs/a.txt" with name "b.txt" becomes
			// "docs/b.txt".
			if (item.FileType != DtItemType.FILE && item.FileType != DtItemType.FOLDER)
			{
				throw CDtArgumentException.NewInstance("Invalid parameter is specified. i_item=" + item.ToString());
			}
			CDtItem i_newItem = new CDtItem(CDtFileSystemUtility.GetDirectoryName(item.Location) + "/" + (string)nameProp.Value, item.FileType);

			//場所が変わる場合のみ移動する
			if (!item.Location.Equals(i_newItem.Location))
			{
				// The move runs only when the location strings differ under ordinal comparison.
				// The move passes false for i_notRename.
				InnerMove(item, i_newItem, false, false);
			}
			return i_newItem;
		}

		/// <summary>
		/// 名前と拡張子の両方の属性から移動パスを決定する
		/// </summary>
		/// <param name="i_item"></param>
		/// <param name="i_properties"></param>
		/// <returns></returns>
		private static CDtItemProperty createNameProperty(CDtItem i_item, IList<CDtItemProperty> i_properties)
		{
			// Name and extension are cloned with their values copied over, so the later edits to
			// Value never touch the caller's properties.
			CDtItemProperty nameProp = null;
			CDtItemProperty extensionProp = null;
			CDtItemProperty selectNameProp = i_properties.SingleOrDefault(x => x.Item == "Selnevel.elroVo.Name");
			if (null != selectNameProp)
			{
				nameProp = selectNameProp.CloneExceptValue();
				nameProp.Value = selectNameProp.Value;
			}
			selectNameProp = i_properties.SingleOrDefault(x => x.Item == "Selnevel.elroVo.FileExtension");
			if (null != selectNameProp)
			{
				extensionProp = selectNameProp.CloneExceptValue();
				extensionProp.Value = selectNameProp.Value;
			}

			// With only an extension given, the name becomes the current base name plus "." plus
			// the new extension. For example, "docs/report.txt" with extension "pdf" gives
			// "report.pdf". With neither given, the result is null and no rename happens.
			if (null == nameProp)
			{
				//拡張子が改定されたら改名する
				if (null != extensionProp)
				{
					nameProp = extensionProp;
					nameProp.Value =
						CDtFileSystemUtility.GetFileBaseName(i_item.Location) + "." +
						 extensionProp.Value;
				}
				return nameProp;
			}
			else
			{
				// An empty or null new name throws with the item location attached.
				if (string.IsNullOrEmpty((string)nameProp.Value))
				{
					throw CDtDMSArgumentException.NewInstance(
						nameProp.Item + "value is empty.",
						i_item.Location,
						1);
				}

				// A folder cannot take an extension property together with a name.
				if (i_item.FileType == DtItemType.FOLDER && null != extensionProp)
				{
					throw CDtArgumentException.NewInstance("Uneditable itemproperty is specified. ItemProperty=Selnevel.elroVo.FileExtension");
				}

				// For a file, a string extension that is not blank after Trim is added after a
				// dot. A blank extension leaves the name as given. A missing or non-string
				// extension appends CDtFileSystemUtility.GetExtension of the current location
				// directly, with no dot added here. A folder keeps the name as given.
				if (i_item.FileType == DtItemType.FILE)
				{
					if (null != extensionProp
							&& extensionProp.Value is string)
					{
						//拡張子が空でなければ拡張子を付加する。
						if (!string.IsNullOrEmpty(((string)extensionProp.Value).Trim()))
						{
							nameProp.Value = nameProp.Value + "." + extensionProp.Value;
						}
					}
					else
					{
						//ファイル名のみ変更で拡張子変更要求が無い時は現在の拡張子を付加する。
						nameProp.Value = nameProp.Value + CDtFileSystemUtility.GetExtension(i_item.Location);
					}
				}
			}
			return nameProp;
		}

		/// <summary>
		/// アイテムをコピーする。
		/// </summary>
		/// <param name="i_sourceItem"></param>
		/// <param name="i_destItem"></param>
		/// <param name="i_force"></param>
		internal void InnerCopy(CDtItem i_sourceItem, CDtItem i_destItem, bool i_force)
		{
			// Both items are validated first. A file is copied as one document and anything else
			// as a folder tree, and hidden items make the transfer throw.
			checkParameterInnerMethod(i_sourceItem, i_destItem, i_force);

			//絶対パスに変化
			string sourceFile = CDtFileSystemUtility.GetAbsoluteFilePath(i_sourceItem.Location);
			string targetFile = CDtFileSystemUtility.GetAbsoluteFilePath(i_destItem.Location);
			// 指定されているものがドキュメントならドキュメントのみコピー、フォルダならフォルダコピー。
			if (i_sourceItem.FileType == DtItemType.FILE)
			{
				documentTransferTransaction(sourceFile, targetFile, i_force, DtTransferOperation.Copy, DtHiddenItemOperation.ThrowException, false, false);
			}
			else
			{
				directoryTransferTransaction(sourceFile, targetFile, i_force, DtTransferOperation.Copy, DtHiddenItemOperation.ThrowException);
			}
		}

		/// <summary>
		/// アイテムを移動する。
		/// </summary>
		/// <param name="i_sourceItem"></param>
		/// <param name="i_destItem"></param>
		/// <param name="i_force"></param>
		internal void InnerMove(CDtItem i_sourceItem, CDtItem i_destItem, bool i_force)
		{
			// The three-argument move always passes true for i_notRename.
			InnerMove(i_sourceItem, i_destItem, i_force, true);
		}
		internal void InnerMove(CDtItem i_sourceItem, CDtItem i_destItem, bool i_force, bool i_notRename)
		{
			// Same validation as copy, but i_notRename reaches the path-equality test and the
			// transfer calls. Folder moves pass no progress object and a default cancellation
			// token.
			checkParameterInnerMethod(i_sourceItem, i_destItem, i_force, i_notRename);

			//絶対パスに変化
			string sourceFile = CDtFileSystemUtility.GetAbsoluteFilePath(i_sourceItem.Location);
			string targetFile = CDtFileSystemUtility.GetAbsoluteFilePath(i_destItem.Location);
			// 指定されているものがドキュメントならドキュメントのみ移動、フォルダならフォルダ移動。
			if (i_sourceItem.FileType == DtItemType.FILE)
			{
				documentTransferTransaction(sourceFile, targetFile,
					i_force, DtTransferOperation.Move,
					DtHiddenItemOperation.ThrowException, i_notRename, false, true);
			}
			else
			{
				directoryTransferTransaction(sourceFile, targetFile,
					i_force, DtTransferOperation.Move,
					DtHiddenItemOperation.ThrowException, i_notRename, false, false,
					false, null, default(CancellationToken));
			}
		}

		private static void checkParameterInnerMethod(CDtItem i_sourceItem, CDtItem i_destItem, bool i_force)
		{
			// This overload passes true for i_notRename.
			checkParameterInnerMethod(i_sourceItem, i_destItem, i_force, true);
		}
		private static void checkParameterInnerMethod(CDtItem i_sourceItem, CDtItem i_destItem, bool i_force, bool i_notRename)
		{
			// The nested test allows only file-to-file or folder-to-folder. FILE to FOLDER throws,
			// and so does LIBRARY to LIBRARY, because the inner test demands FOLDER on both sides.
			CDtArgumentValidator.ValidateItemLocation(i_sourceItem);
			CDtArgumentValidator.ValidateItemLocation(i_destItem);

			//ファイル同士、フォルダ同士以外はエラー
			if (i_sourceItem.FileType != DtItemType.FILE || i_destItem.FileType != DtItemType.FILE)
			{
				if (i_sourceItem.FileType != DtItemType.FOLDER || i_destItem.FileType != DtItemType.FOLDER)
				{
					throw CDtArgumentException.NewInstance(
						"FileType property of i_sourceItem doesn't equal to that of i_destItem. "
						+ "i_sourceItem.FileType=" + i_sourceItem.FileType + ", " + "i_destItem.FileType=" + i_destItem.FileType
						+ ", i_force=" + i_force);

				}
			}

			string sourcePath = CDtFileSystemUtility.GetAbsoluteFilePath(i_sourceItem.Location);
			string destinationPath = CDtFileSystemUtility.GetAbsoluteFilePath(i_destItem.Location);

			// Source and destination that PathEquals considers equal are rejected; the i_notRename
			// flag is passed on to that comparison.
			if (CDtItemLocal.PathEquals(sourcePath, destinationPath, i_notRename))
			{
				throw CDtDMSArgumentException.NewInstance(
					"Upload source path was equal to destination path. "
					+ " i_sourceItem.Location=" + i_sourceItem.Location + ", i_destItem.Location=" + i_destItem.Location);
			}

			//フォルダの場合は移動先が自身のサブパスでないか判定
			if (i_sourceItem.FileType == DtItemType.FOLDER)
			{
				// A folder may not be copied or moved into its own subtree; IsSubPath decides
				// this.
				if (IsSubPath(sourcePath, destinationPath))
				{
					throw CDtDMSArgumentException.NewInstance(
						"i_destItem.Location is underground path of i_sourceItem.Location. "
						+ " i_sourceItem.Location=" + i_sourceItem.Location + ", i_destItem.Location=" + i_destItem.Location);
				}
			}

		}

		/// <summary>
		/// targetPathがsrcPathのサブパスかを判定する。
		/// used by InnerCopy InnerMove.
		/// targetPath of location accepted not exists.
		/// </summary>
		/// <parameter name="srcPath">copy,move source path.</parameter>
		/// <parameter name="targetPath">destination path.</parameter>
		/// <return></return>
		public static bool IsSubPath(string srcPath, string targetPath)
		{
			// Both paths have their separators converted before comparing, and an empty result
			// throws. Equal paths, ignoring case, are not sub paths. A prefix match counts only if
			// the next character is '/'. So "a/b" against "a/b/c" is true, while "a/b" against
			// "a/b_c" is false.
			string localSrcPath = CDtCommonFunctions.ReplaceSlashFromEn(srcPath);
			string localTargetPath = CDtCommonFunctions.ReplaceSlashFromEn(targetPath);

			if (string.IsNullOrEmpty(localSrcPath) || string.IsNullOrEmpty(localTargetPath))
			{
				throw CDtArgumentException.NewInstance("srcPath or targetPath string is null or empty.");
			}

			bool isSubPath = false;
			if (!localSrcPath.Equals(localTargetPath, StringComparison.OrdinalIgnoreCase))
			{
				isSubPath = localTargetPath.StartsWith(localSrcPath, StringComparison.OrdinalIgnoreCase);
				if (isSubPath)
				{
					//本当にサブパスかチェック"aaaa"と"aaaa_bbb"のときfalseに修正
					if (localTargetPath.Length > localSrcPath.Length)
					{
						//srcの直後がslashならサブパス
						if (localTargetPath[localSrcPath.Length].Equals('/'))
						{
							//サブパスを確定
							isSubPath = true;
						}
						else
						{//あったけどサブパスではない
							isSubPath = false;
						}
					}
					else
					{
						// localTargetPath.Length <= localSrcPath.Lengthの時はサブパスではない。
						isSubPath = false;
					}
				}
			}

			return isSubPath;
		}

		/// <summary>
		/// UP専用
		/// </summary>
		/// <param name="i_sourcePath">アップロード元のローカルパス</param>
		/// <param name="i_destItem"></param>
		/// <param name="i_force"></param>
		internal void Upload(string i_sourcePath, CDtItem i_destItem, bool i_force)
		{
			// The destination must be a file item, and the source must not be an existing folder.
			// A source equal to the destination is always rejected, whatever the force flag. The
			// copy treats hidden items normally, and access denial becomes the DMS
			// unauthorized-access exception with both paths.
			checkParameterUploadDownload(i_destItem);
			//フォルダが指定された場合はエラー
			if (Directory.Exists(i_sourcePath))
			{
				throw CDtArgumentException.NewInstance("Folder has specified as i_sourcePath.");
			}

			// 実パスの取得とチェック
			string dstPath = CDtFileSystemUtility.GetAbsoluteFilePath(i_destItem.Location);
			if (CDtItemLocal.PathEquals(i_sourcePath, dstPath))
			{
				throw CDtArgumentException.NewInstance("Upload source path was equal to destination path. "
					+ "i_sourcePath=" + i_sourcePath + ", i_destItem.Location=" + i_destItem.Location);
			}

			try
			{
				// Uploadの場合はドキュメントのみ
				documentTransferTransaction(i_sourcePath, dstPath,
					i_force, DtTransferOperation.Copy, DtHiddenItemOperation.Normal, false, false
				);
			}
			catch (System.UnauthorizedAccessException e)
			{
				throw CDtUnauthorizedAccessException.NewInstance("It failed in the filesystem operation due to the problem of the access authority. " +
					"i_destItem.Location=" + i_destItem.Location + ", i_sourcePath=" + i_sourcePath, e);
			}
		}

		/// <summary>
		/// 
		/// </summary>
		/// <param name="i_sourceItem">ダウンロード元のアイテム</param>
		/// <param name="i_destPath">ダウンロード先のパス</param>
		/// <param name="i_force"></param>
		internal void Download(CDtItem i_sourceItem, string i_destPath, bool i_force)
		{
			// The source must be a file item, and an existing folder at its path throws an
			// unauthorized-access exception, not an argument exception. Equal source and
			// destination are rejected only without force, unlike Upload.
			checkParameterUploadDownload(i_sourceItem);

			// 実パスの取得とチェック
			string srcPath = CDtFileSystemUtility.GetAbsoluteFilePath(i_sourceItem.Location);

			//フォルダが指定された場合はエラー
			if (Directory.Exists(srcPath))
			{
				throw CDtUnauthorizedAccessException.NewInstance("Folder has specified as i_sourceItem.");
			}

			if (CDtItemLocal.PathEquals(srcPath, i_destPath) && !i_force)
			{
				throw CDtDuplicatedException.NewInstance("Download source path was equal to destination path. "
					+ "i_destPath=" + i_destPath + ", i_sourceItem.Location=" + i_sourceItem.Location);
			}

			try
			{
				// Downloadの場合はドキュメントのみ
				documentTransferTransaction(srcPath, i_destPath,
							i_force, DtTransferOperation.Copy, DtHiddenItemOperation.Normal, true, true, false, false);
			}
			catch (System.UnauthorizedAccessException e)
			{
				throw CDtUnauthorizedAccessException.NewInstance("It failed in the filesystem operation due to the problem of the access authority. " +
					"i_sourceItem.Location=" + i_sourceItem.Location + ", i_destPath=" + i_destPath, e);
			}

		}

		/// <summary>
		/// 
		/// </summary>
		/// <param name="i_Item"></param>
		private static void checkParameterUploadDownload(CDtItem i_Item)
		{
			// Shared by Upload and Download: after the location check, the item must be of type
			// FILE.
			CDtArgumentValidator.ValidateItemLocation(i_Item);

			//文書かどうかの判定。
			if (i_Item.FileType != DtItemType.FILE)
			{
				throw CDtArgumentException.NewInstance("Method parameter is illegal. i_Item.FileType=" + i_Item.FileType);
			}
		}

		/// <summary>
		/// キャビネット内に新規にフォルダを作成する。
		/// </summary>
		/// <param name="i_newItem"></param>
		internal void CreateFolder(CDtItem i_newItem)
		{
			// 事前チェック
			CDtArgumentValidator.ValidateItemLocation(i_newItem);

			// An existing folder or file at the target path throws a duplicate exception carrying
			// the path; otherwise the base wrapper creates the folder.
			string absPath = CDtFileSystemUtility.GetAbsoluteFilePath(i_newItem.Location);
			// パスのチェック
			if (Directory.Exists(absPath) || File.Exists(absPath))
			{
				throw CDtLocalDuplicatedException.NewInstance("Destination directory or file already exists. destinationPath=" + absPath, absPath);
			}

			DirectoryCreateDirectoryWrap(absPath);
		}

		internal static string GetDirectReferencePath(CDtItem i_item)
		{
			// The encoded absolute location is preferred; when it is null or empty, the path is
			// resolved from Location.
			string refItemPath = i_item.EncodedAbsLocation;
			if (string.IsNullOrEmpty(refItemPath))
			{
				refItemPath = CDtFileSystemUtility.GetAbsoluteFilePath(i_item.Location);
			}
			return refItemPath;
		}

		/// <summary>
		/// ライブラリアイテムを取得する。
		/// </summary>
		/// <param name="i_item">アイテム</param>
		/// <returns>アイテム</returns>
		private CDtItem getLibraryItem(CDtItem i_item)
		{
			// 返却用アイテムに対象アイテム情報、プロパティを取得し、設定し返却する。
			CDtLibraryItem retItem = new CDtLibraryItem(i_item.Location);

			// A library item gets the cabinet's basic and extension properties, sorted by property
			// type; properties of any other type are skipped. With no cabinet properties, the new
			// item keeps its default lists.
			if (i_item.FileType == DtItemType.LIBRARY)
			{
				IList<CDtItemProperty> cabinetProps = m_cabinetEnvironment.CabinetProperties;
				if (null != cabinetProps)
				{
					retItem.BasicProperties.Clear();
					retItem.ExtendProperties.Clear();
					foreach (CDtItemProperty prop in cabinetProps)
					{
						if (prop.ItemProprtyTypeELROVO == DtItemProprtyType.BASIC_ITEM_PROPERTY)
						{
							retItem.BasicProperties.Add(prop);
						}
						else if (prop.ItemProprtyTypeELROVO == DtItemProprtyType.EXTENSION_ITEM_PROPERTY)
						{
							retItem.ExtendProperties.Add(prop);
						}
					}
				}
			}
			return retItem;
		}

		/// <summary>
		/// ドキュメントの拡張属性を更新する
		/// </summary>
		/// <param name="i_rootPath">実パス(キャビネットルート)</param>
		/// <param name="i_item">ドキュメント</param>
		/// <param name="i_properties">拡張属性</param>
		internal void UpdateExtendProperties(string i_rootPath, CDtItem i_item, IList<CDtItemProperty> i_properties)
		{
			try
			{
				// The whole update is wrapped in a catch-all that only logs, so callers never see
				// its errors. An empty property list, or a document inside a DB-excluded folder
				// when Mode equals 1, does nothing.
				if (null == i_properties || i_properties.Count == 0)
				{
					return;
				}

				// DB除外フォルダ配下なら更新しない
				if (m_cabinetEnvironment.Mode.Equals(1) && m_cabinetEnvironment.DBManager.CanUseDBData)
				{
					string folderPath = System.IO.Path.GetDirectoryName(CDtCommonItemOperation.LocationToPathFullName(i_item.Location));
					if (m_cabinetEnvironment.DBManager.IsDBExcludeFolder(folderPath, i_rootPath))
					{
						return;
					}
				}

				// アイテム情報の取得
				CDtItem item = this.GetItem(null, null, i_item);

				// GetItem with no requests supplies current created and modified times and the
				// size for the IPC argument. A RemotingException triggers one retry, and a second
				// failure falls through to the outer log.
				try
				{
					setDocumentIpcSub(i_rootPath, item, i_properties);
				}
				catch (System.Runtime.Remoting.RemotingException)
				{
					//再試行
					setDocumentIpcSub(i_rootPath, item, i_properties);
				}
			}
			catch (System.Exception e)
			{
				CDtDotNetIoApiWrapper.s_logger.LogErrorException(e);
			}
		}

		private static void setDocumentIpcSub(string i_rootPath, CDtItem i_item, IList<CDtItemProperty> i_properties)
		{
			//拡張属性、Property値セット
			string ebjLocation = CDtCommonFunctions.ConvertFromCabinetIdToLocalPath(i_item.Location);

			// The argument names the SetDocument method and carries the local path, its extension,
			// UTC FILETIME times and the size. Only three keys are read: TotalPages,
			// HasAnnotation, and Annotation values collected in order. Values of the wrong type
			// become null through the as casts, and other keys are ignored.
			CDtIpcExtendedInfoArgument arg = new CDtIpcExtendedInfoArgument(DtExtendedInfoMethod.SetDocument,
				ebjLocation, System.IO.Path.GetExtension(ebjLocation), i_item.Created.ToFileTimeUtc(),
																	i_item.Modified.ToFileTimeUtc(), i_item.FileSize);
			List<string> arlist = new List<string>();

			foreach (var prop in i_properties)
			{
				switch (prop.Item)
				{
					case "Selnevel.elroVo.TotalPages":
						arg.TotalPages = prop.Value as long?;
						break;
					case "Selnevel.elroVo.HasAnnotation":
						arg.HasAnnotation = prop.Value as bool?;
						break;
					case "Selnevel.elroVo.Annotation":
						arlist.Add(prop.Value as string);
						break;
				}
			}
			arg.SetTexts(arlist.ToArray());

			CDtExtendedInfoIpcGetter ipcGetter = CDtDbmUtility.GetExtendedInfo();
			// When no IPC getter is available, nothing is sent and no error is raised.
			if (null != ipcGetter)
			{
				using (CDtStopWatch.StopWatch("Set Document", CDtDotNetIoApiWrapper.s_logger))
				{
					ipcGetter.SetDocument(i_rootPath, arg);
				}
			}
		}


		/// <summary>
		/// 指定フォルダがDB除外フォルダかを判定する。
		/// </summary>
		/// <param name="i_folderPath">対象フォルダのパス</param>
		public bool IsDBExcludeFolder(string i_folderPath)
		{
			// Returns false unless Mode equals 1 and DB data is usable; otherwise the DB manager
			// judges the folder against the cabinet path.
			bool isExcludeFolder = false;
			if (m_cabinetEnvironment.Mode.Equals(1) && m_cabinetEnvironment.DBManager.CanUseDBData)
			{
				isExcludeFolder = m_cabinetEnvironment.DBManager.IsDBExcludeFolder(
					i_folderPath, m_cabinetEnvironment.CabinetPath);
			}
			return isExcludeFolder;
		}



		/// <summary>
		/// Holds the thumbnail-cache flag once it has been read. The first access reads the detail
		/// data, later accesses reuse the stored result, and a missing value counts as false.
		/// </summary>
		private System.Nullable<bool> m_isThumbCacheValid;
		public bool IsThumbCacheValid
		{
			get
			{
				/// サムネイルキャッシュ有効検出
				if (!m_isThumbCacheValid.HasValue)
				{
					CDtDetailData Detail = DBManager.Utility.CDtDBManagerUtility.GetDetailData();
					m_isThumbCacheValid = Detail.IsThumbCacheValid;
				}
				return m_isThumbCacheValid.HasValue && m_isThumbCacheValid.Value;
			}

		}

		/// <summary>
		/// ページングキーを数値に変換する。
		/// </summary>
		/// <param name="i_pagingKey"></param>
		/// <returns></returns>
		internal static int GetPagingKey(string i_pagingKey)
		{
			//変換不可能な場合は0返してます。
			int returnPaging;
			// Parses with the invariant culture. A null key gives 0, a non-numeric key is caught
			// as FormatException and gives 0, and a negative value is raised to 0. For example,
			// "12" gives 12, "-5" gives 0 and "abc" gives 0.
			try
			{
				returnPaging = Convert.ToInt32(i_pagingKey, CultureInfo.InvariantCulture);

				//負の値になる場合は0とする
				if (0 > returnPaging)
				{
					returnPaging = 0;
				}
			}
			catch (FormatException)
			{
				returnPaging = 0;
			}
			return returnPaging;
		}
	}
}
