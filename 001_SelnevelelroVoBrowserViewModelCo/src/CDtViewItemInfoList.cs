/*
 * Holds the listing of a browsed location as three ordered item lists (subfolders, files and
 * sub-site libraries) behind one lock. Every item added to or removed from the subfolder and file
 * lists is also recorded in two change caches, one for the navigation view and one for the file
 * list view. Public update, add, remove and clear methods take the lock, log entry and exit, and
 * pass the work to private helpers. The helpers match items with EqualsItem, refresh matched ones
 * with UpdateData and enforce a shared item limit. When the limit is reached, adding stops and an
 * overflow message is written into the caller's result data, while readers get snapshot copies
 * taken under the same lock.
 */
using System;
using System.Collections.ObjectModel;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Reflection;
using System.Security;
using System.Threading;
using Selnevel.elroVo.Browser.Common;

namespace Selnevel.elroVo.Browser.ViewModel.Common
{
	/// <summary>
	/// Instances are shared between threads: every read and write of the lists and caches goes
	/// through m_lockObject, so any new member that touches them must take it too.
	/// </summary>
	public class CDtViewItemInfoList
	{
		#region "メンバ"
		/// <summary>
		/// Upper bound on subfolders plus files, or on files alone when i_isFaxLib is true; an add
		/// is refused once the current total has reached it, so a value of 0 refuses every
		/// addition.
		/// </summary>
		int								m_maxCount;											// 内容の最大数。
		/// <summary>
		/// These list references are set in the constructor and not reassigned; their contents
		/// change only inside lock( m_lockObject ), and readers receive copies rather than these
		/// collections.
		/// </summary>
		volatile Collection<IDtViewItemInfo>	m_subSiteLibraryInfos;								// サブサイトのライブラリの情報のリスト。（オリジナルのローカル階層表示では使用しない。）
		volatile Collection<IDtViewItemInfo>	m_subFolderInfos;									// サブフォルダの情報のリスト。
		volatile Collection<IDtViewItemInfo>	m_fileInfos;										// ファイルの情報のリスト。
		/// <summary>
		/// Both caches receive the same added and removed items, so each view has its own record of
		/// changes; the properties below hand them out without taking the lock.
		/// </summary>
		volatile CDtViewItemInfoListCashe		m_navigationViewItemInfoListCashe;					// ナビゲーションビューの情報リストのキャッシュ情報。（ThreadSafeに使用するため仮想関数を使わずに参照情報として保持する。）
		volatile CDtViewItemInfoListCashe		m_fileListViewItemInfoListCashe;					// ファイルリストビューの情報リストのキャッシュ情報。（ThreadSafeに使用するため仮想関数を使わずに参照情報として保持する。）
		DtBrowserType				m_browserType;										// ブラウザーのタイプ。
		/// <summary>
		/// Monitor taken by every member that touches the lists or caches; it is reentrant, which
		/// lets locked code read SubFolderFileInfosCount or call GetFilteredSubFolderFileInfos,
		/// which lock again.
		/// </summary>
		readonly object				m_lockObject;										// 情報のロックオブジェクト。
		#endregion

		#region "コンストラクタ"
		/// <summary>
		/// コンストラクタ。
		/// </summary>
		/// <param name="i_maxCount">内容の最大数。</param>
		/// <param name="i_browserType">ブラウザーのタイプ。</param>
		public CDtViewItemInfoList( int i_maxCount, DtBrowserType i_browserType )
		{
			this.m_maxCount						= i_maxCount;
			// A negative limit is raised to 0, so every later add stops at its limit check instead
			// of storing the item.
			if( this.m_maxCount < 0 )  this.m_maxCount		= 0;
			this.m_subFolderInfos				= new Collection<IDtViewItemInfo>();
			this.m_subSiteLibraryInfos			= new Collection<IDtViewItemInfo>();
			this.m_fileInfos					= new Collection<IDtViewItemInfo>();
			this.m_navigationViewItemInfoListCashe	= new CDtViewItemInfoListCashe();
			this.m_fileListViewItemInfoListCashe	= new CDtViewItemInfoListCashe();
			this.m_browserType					= i_browserType;
			// Starts as None; the class itself does not read this property.
			this.ViewItemInfoType				= DtViewItemInfoType.None;
			this.m_lockObject					= new object();
		}
		#endregion

		#region "プロパティ"
		/// <summary>
		/// ビューの情報タイプ。
		/// </summary>
		public DtViewItemInfoType ViewItemInfoType { get; set; }

		/// <summary>
		/// ナビゲーションビューの情報リストのキャッシュ情報。
		/// </summary>
		public CDtViewItemInfoListCashe NavigationViewItemInfoListCashe{ get{ return this.m_navigationViewItemInfoListCashe; } }

		/// <summary>
		/// ファイルリストビューの情報リストのキャッシュ情報。
		/// </summary>
		public CDtViewItemInfoListCashe FileListViewItemInfoListCashe{ get{ return this.m_fileListViewItemInfoListCashe; } }

		/// <summary>
		/// サブサイトのライブラリの情報のリスト。（オリジナルのローカル階層表示では使用しない。）
		/// </summary>
		public ReadOnlyCollection<IDtViewItemInfo> SubSiteLibraryInfos
		{
			get
			{
				lock( m_lockObject )
				{
					// Copying under the lock gives the caller a snapshot that later updates do not
					// change, and the read-only wrapper stops edits to it; the items are shared
					// references, so UpdateData on them is still visible.
					Collection<IDtViewItemInfo> itemInfos		= new Collection<IDtViewItemInfo>();
					foreach( IDtViewItemInfo itemInfo in this.m_subSiteLibraryInfos )
					{
						itemInfos.Add( itemInfo );
					}
					return new ReadOnlyCollection<IDtViewItemInfo>( itemInfos );
				}
			}
		}

		/// <summary>
		/// サブフォルダの情報のリスト。
		/// </summary>
		public ReadOnlyCollection<IDtViewItemInfo> SubFolderInfos
		{
			get
			{
				lock( m_lockObject )
				{
					Collection<IDtViewItemInfo> itemInfos		= new Collection<IDtViewItemInfo>();
					foreach( IDtViewItemInfo itemInfo in this.m_subFolderInfos )
					{
						itemInfos.Add( itemInfo );
					}
					return new ReadOnlyCollection<IDtViewItemInfo>( itemInfos );
				}
			}
		}

		/// <summary>
		/// ファイルの情報のリスト。
		/// </summary>
		public ReadOnlyCollection<IDtViewItemInfo> FileInfos
		{
			get
			{
				lock( m_lockObject )
				{
					Collection<IDtViewItemInfo> itemInfos		= new Collection<IDtViewItemInfo>();
					foreach( IDtViewItemInfo itemInfo in this.m_fileInfos )
					{
						itemInfos.Add( itemInfo );
					}
					return new ReadOnlyCollection<IDtViewItemInfo>( itemInfos );
				}
			}
		}

		/// <summary>
		/// サブフォルダのファイルの情報のリスト。
		/// </summary>
		public ReadOnlyCollection<IDtViewItemInfo> SubFolderFileInfos
		{
			get
			{
				lock( m_lockObject )
				{
					// Passing null means no file filter and no comparer, so folders come first,
					// then every file, each in stored order.
					return this.GetFilteredSubFolderFileInfos( null );
				}
			}
		}

		/// <summary>
		/// サブサイトのライブラリの情報のリストの数。
		/// </summary>
		public int SubSiteLibraryInfosCount
		{
			get
			{
				lock( m_lockObject )
				{
					return this.m_subSiteLibraryInfos.Count;
				}
			}
		}

		/// <summary>
		/// サブフォルダの情報のリストの数。
		/// </summary>
		public int SubFolderInfosCount
		{
			get
			{
				lock( m_lockObject )
				{
					return this.m_subFolderInfos.Count;
				}
			}
		}

		/// <summary>
		/// ファイルの情報のリストの数。
		/// </summary>
		public int FileInfosCount
		{
			get
			{
				lock( m_lockObject )
				{
					return this.m_fileInfos.Count;
				}
			}
		}

		/// <summary>
		/// サブフォルダのファイルの情報のリストの数。
		/// </summary>
		public int SubFolderFileInfosCount
		{
			get
			{
				lock( m_lockObject )
				{
					// This sum is the total that the limit checks compare with m_maxCount when
					// i_isFaxLib is false.
					return this.m_subFolderInfos.Count + this.m_fileInfos.Count;
				}
			}
		}

		/// <summary>
		/// ブラウザーのタイプ。
		/// </summary>
		public DtBrowserType BrowserType{ get{ return this.m_browserType; } }
		#endregion

		#region "パブリックメソッド"
		/// <summary>
		/// ファイルの情報の更新。
		/// </summary>
		/// <param name="i_fileInfo">ファイルの情報。</param>
		[SecurityCritical]
		public void UpdateFileInfo(
			IDtViewItemInfo		i_fileInfo )
		{
			// Any overflow message lands in this local result, which is dropped on return, so
			// callers of this overload cannot see that the item was refused.
			CDtResultData resultData		= new CDtResultData();
			this.UpdateFileInfo( i_fileInfo, resultData );
		}

		/// <summary>
		/// ファイルの情報の追加。
		/// </summary>
		/// <param name="i_fileInfos">ファイルの情報。</param>
		[SecurityCritical]
		public void AddFileInfos(
			IList<IDtViewItemInfo>	i_fileInfos )
		{
			// As with the one-argument UpdateFileInfo, a limit hit is recorded only in a result
			// that is then discarded.
			CDtResultData resultData		= new CDtResultData();
			this.AddFileInfos( i_fileInfos, resultData );
		}

		/// <summary>
		/// フィルターされたサブフォルダのファイルの情報のリストを取得する。
		/// </summary>
		/// <param name="i_filterList">ファイルフィルターリスト。</param>
		/// <returns>フィルターされたサブフォルダのファイルの情報のリスト。</returns>
		public ReadOnlyCollection<IDtViewItemInfo> GetFilteredSubFolderFileInfos( IList<string> i_filterList )
		{
			// A null comparer leaves the items in stored order.
			return GetFilteredSubFolderFileInfos( i_filterList, null );
		}

		/// <summary>
		/// フィルターされたサブフォルダのファイルの情報のリストを取得する。
		/// </summary>
		/// <param name="i_filterList">ファイルフィルターリスト。</param>
		/// <param name="i_listViewComparer">リストビューのソートコンパレーター。</param>
		/// <returns>フィルターされたサブフォルダのファイルの情報のリスト。</returns>
		public ReadOnlyCollection<IDtViewItemInfo> GetFilteredSubFolderFileInfos( IList<string> i_filterList, IDtFileListComparer i_listViewComparer )
		{
			lock( m_lockObject )
			{
				List<IDtViewItemInfo> itemInfos		= new List<IDtViewItemInfo>();
				// Folders are always included; only file entries are tested against the filter
				// list.
				foreach( IDtViewItemInfo itemInfo in this.m_subFolderInfos )
				{
					itemInfos.Add( itemInfo );
				}
				foreach( IDtViewItemInfo itemInfo in this.m_fileInfos )
				{
					// A null or empty filter list lets every file through; otherwise
					// CheckSelectedFileType decides from the item's Address.
					if( null == i_filterList || 0 >= i_filterList.Count || CDtBrowserUtility.CheckSelectedFileType( itemInfo.Address, i_filterList ) )
					{
						itemInfos.Add( itemInfo );
					}
				}
				// Sorting runs over folders and files together, so folders stay first only if the
				// comparer ranks them so; List.Sort is not stable, so items the comparer treats as
				// equal may change order.
				if( null != i_listViewComparer && i_listViewComparer.CanSort ) itemInfos.Sort( i_listViewComparer.Compare );
				return new ReadOnlyCollection<IDtViewItemInfo>( itemInfos );
			}
		}

		/// <summary>
		/// サブフォルダ及びファイルの情報の更新。
		/// </summary>
		/// <param name="io_subFolderInfos">サブフォルダの情報のリスト。</param>
		/// <param name="io_fileInfos">ファイルの情報のリスト。</param>
		[SecurityCritical]
		public void UpdateSubFolderFileInfos(
			Collection<IDtViewItemInfo>	io_subFolderInfos,
			Collection<IDtViewItemInfo>	io_fileInfos,
			CDtResultData									io_resultData )
		{
			// Both flags false: each stored item is searched for among all sources, and the limit
			// counts folders plus files.
			this.UpdateSubFolderFileInfos( io_subFolderInfos, io_fileInfos, false, false, io_resultData );
		}

		/// <summary>
		/// サブフォルダ及びファイルの情報の更新。
		/// </summary>
		/// <param name="io_subFolderInfos">サブフォルダの情報のリスト。</param>
		/// <param name="io_fileInfos">ファイルの情報のリスト。</param>
		/// <param name="i_isInsert">挿入フラグ。（True=挿入モード。）</param>
		[SecurityCritical]
		public void UpdateSubFolderFileInfos(
			Collection<IDtViewItemInfo>	io_subFolderInfos,
			Collection<IDtViewItemInfo>	io_fileInfos,
			Boolean								i_isInsert,
			Boolean								i_isFaxLib,
			CDtResultData									io_resultData )
		{
			try
			{
				// The start entry is written before the lock is taken, and LogFunctionEnd sits in
				// finally, so every started call logs its end even when the body throws.
				CDtDefines.Logger.LogFunctionStart( MethodBase.GetCurrentMethod().DeclaringType.Name +
					"." + MethodBase.GetCurrentMethod().Name, "FolderCount={0} FileCount={1}", (io_subFolderInfos == null) ? 0 : io_subFolderInfos.Count, (io_fileInfos == null) ? 0 : io_fileInfos.Count );
				lock( m_lockObject )
				{
					// Folders are merged before files, and both source collections are changed:
					// every item that was matched, inserted or added is taken out, so on return
					// they hold only the items the limit refused.
					if( null != io_subFolderInfos )
					{
						this.updateInfos( m_subFolderInfos, io_subFolderInfos,
							this.m_navigationViewItemInfoListCashe.AddedSubFolderInfosCache, this.m_fileListViewItemInfoListCashe.AddedSubFolderInfosCache,
							this.m_navigationViewItemInfoListCashe.RemovedSubFolderInfosCache, this.m_fileListViewItemInfoListCashe.RemovedSubFolderInfosCache,
							i_isInsert, i_isFaxLib, io_resultData );
					}
					if( null != io_fileInfos )
					{
						this.updateInfos( m_fileInfos, io_fileInfos,
							this.m_navigationViewItemInfoListCashe.AddedFileInfosCache, this.m_fileListViewItemInfoListCashe.AddedFileInfosCache,
							this.m_navigationViewItemInfoListCashe.RemovedFileInfosCache, this.m_fileListViewItemInfoListCashe.RemovedFileInfosCache,
							i_isInsert, i_isFaxLib, io_resultData );
					}
					// Folders refused in the first pass are tried again after the file merge,
					// which may have freed room. Example: limit 10, stored folders A,B,C and 7
					// files; sources A–E and 2 stored files. The folder pass updates A,B,C but
					// stops at 3+7=10 with D,E left. The file pass drops 5 files, and this loop
					// then adds D at total 5 and E at total 6.
					if( null != io_subFolderInfos )
					{
						foreach( IDtViewItemInfo subFolderInfo in io_subFolderInfos )
						{
							this.updateInfo( m_subFolderInfos, subFolderInfo,
								this.m_navigationViewItemInfoListCashe.AddedSubFolderInfosCache, this.m_fileListViewItemInfoListCashe.AddedSubFolderInfosCache, i_isFaxLib, io_resultData );
						}
					}
				}
			}
			finally
			{
				CDtDefines.Logger.LogFunctionEnd( MethodBase.GetCurrentMethod().DeclaringType.Name +
					"." + MethodBase.GetCurrentMethod().Name );
			}
		}

		/// <summary>
		/// サブフォルダの情報の更新。
		/// </summary>
		/// <param name="i_subFolderInfo">サブフォルダの情報。</param>
		[SecurityCritical]
		public void UpdateSubFolderInfo(
			IDtViewItemInfo					i_subFolderInfo,
			CDtResultData										io_resultData )
		{
			// Default i_isFaxLib false, so the limit counts folders plus files.
			this.UpdateSubFolderInfo( i_subFolderInfo, false, io_resultData );
		}

		/// <summary>
		/// サブフォルダの情報の更新。
		/// </summary>
		/// <param name="i_subFolderInfo">サブフォルダの情報。</param>
		[SecurityCritical]
		public void UpdateSubFolderInfo(
			IDtViewItemInfo					i_subFolderInfo,
			Boolean									i_isFaxLib,
			CDtResultData									io_resultData )
		{
			try
			{
				CDtDefines.Logger.LogFunctionStart( MethodBase.GetCurrentMethod().DeclaringType.Name +
					"." + MethodBase.GetCurrentMethod().Name, "Folder={0}", (i_subFolderInfo != null) ? i_subFolderInfo.Address : string.Empty );
				lock( m_lockObject )
				{
					// Refreshes the equal stored folder in place; otherwise appends it and records
					// it in both added caches if the limit allows, or leaves it out and sets the
					// overflow message.
					this.updateInfo( m_subFolderInfos, i_subFolderInfo,
						this.m_navigationViewItemInfoListCashe.AddedSubFolderInfosCache, this.m_fileListViewItemInfoListCashe.AddedSubFolderInfosCache, i_isFaxLib, io_resultData );
				}
			}
			finally
			{
				CDtDefines.Logger.LogFunctionEnd( MethodBase.GetCurrentMethod().DeclaringType.Name +
					"." + MethodBase.GetCurrentMethod().Name );
			}
		}

		/// <summary>
		/// サブフォルダの情報の更新。
		/// </summary>
		/// <param name="i_subFolderInfos">サブフォルダの情報のリスト。</param>
		[SecurityCritical]
		public void UpdateSubFolderInfos( IList<IDtViewItemInfo> i_subFolderInfos )
		{
			try
			{
				CDtDefines.Logger.LogFunctionStart( MethodBase.GetCurrentMethod().DeclaringType.Name +
					"." + MethodBase.GetCurrentMethod().Name, "Folder.Count={0}",
						(null == i_subFolderInfos) ? string.Empty : i_subFolderInfos.Count.ToString( Thread.CurrentThread.CurrentCulture ) );
				lock( m_lockObject )
				{
					// Update-only: refreshes folders already stored, ignores unmatched items, and
					// touches neither list membership, caches nor the limit.
					updateInfo( m_subFolderInfos, i_subFolderInfos );
				}
			}
			finally
			{
				CDtDefines.Logger.LogFunctionEnd( MethodBase.GetCurrentMethod().DeclaringType.Name +
					"." + MethodBase.GetCurrentMethod().Name );
			}
		}

		/// <summary>
		/// サブフォルダの情報の追加。
		/// </summary>
		/// <param name="i_subFolderInfos">サブフォルダの情報のリスト。</param>
		[SecurityCritical]
		public void AddSubFolderInfos( IList<IDtViewItemInfo> i_subFolderInfos,
			CDtResultData io_resultData )
		{
			this.AddSubFolderInfos( i_subFolderInfos, false, io_resultData );
		}

		/// <summary>
		/// サブフォルダの情報の追加。
		/// </summary>
		/// <param name="i_subFolderInfos">サブフォルダの情報のリスト。</param>
		[SecurityCritical]
		public void AddSubFolderInfos( IList<IDtViewItemInfo> i_subFolderInfos,
			Boolean																								i_isFaxLib,
			CDtResultData																									io_resultData )
		{
			try
			{
				CDtDefines.Logger.LogFunctionStart( MethodBase.GetCurrentMethod().DeclaringType.Name +
					"." + MethodBase.GetCurrentMethod().Name, "Folder.Count={0}",
						(null == i_subFolderInfos) ? string.Empty : i_subFolderInfos.Count.ToString( Thread.CurrentThread.CurrentCulture ) );
				lock( m_lockObject )
				{
					// Appends each item with no EqualsItem lookup against the stored list, so an
					// item already listed is stored twice.
					this.addInfo( m_subFolderInfos, i_subFolderInfos,
						this.m_navigationViewItemInfoListCashe.AddedSubFolderInfosCache, this.m_fileListViewItemInfoListCashe.AddedSubFolderInfosCache, i_isFaxLib, io_resultData );
				}
			}
			finally
			{
				CDtDefines.Logger.LogFunctionEnd( MethodBase.GetCurrentMethod().DeclaringType.Name +
					"." + MethodBase.GetCurrentMethod().Name );
			}
		}

		/// <summary>
		/// ファイルの情報の更新。
		/// </summary>
		/// <param name="i_fileInfo">ファイルの情報。</param>
		[SecurityCritical]
		public void UpdateFileInfo(
			IDtViewItemInfo					i_fileInfo,
			CDtResultData									io_resultData )
		{
			try
			{
				CDtDefines.Logger.LogFunctionStart( MethodBase.GetCurrentMethod().DeclaringType.Name +
					"." + MethodBase.GetCurrentMethod().Name, "File={0}", (i_fileInfo != null) ? i_fileInfo.Address : string.Empty );
				lock( m_lockObject )
				{
					// The five-argument helper passes i_isFaxLib false, so this path always counts
					// folders plus files against the limit.
					this.updateInfo( m_fileInfos, i_fileInfo,
						this.m_navigationViewItemInfoListCashe.AddedFileInfosCache, this.m_fileListViewItemInfoListCashe.AddedFileInfosCache, io_resultData );
				}
			}
			finally
			{
				CDtDefines.Logger.LogFunctionEnd( MethodBase.GetCurrentMethod().DeclaringType.Name +
					"." + MethodBase.GetCurrentMethod().Name );
			}
		}

		/// <summary>
		/// ファイルの情報の更新。
		/// </summary>
		/// <param name="i_fileInfos">ファイルの情報のリスト。</param>
		[SecurityCritical]
		public void UpdateFileInfos( IList<IDtViewItemInfo> i_fileInfos )
		{
			try
			{
				CDtDefines.Logger.LogFunctionStart( MethodBase.GetCurrentMethod().DeclaringType.Name +
					"." + MethodBase.GetCurrentMethod().Name, "File.Count={0}",
						(null == i_fileInfos) ? string.Empty : i_fileInfos.Count.ToString( Thread.CurrentThread.CurrentCulture ) );
				lock( m_lockObject )
				{
					// Same update-only merge as UpdateSubFolderInfos, applied to the file list.
					updateInfo( m_fileInfos, i_fileInfos );
				}
			}
			finally
			{
				CDtDefines.Logger.LogFunctionEnd( MethodBase.GetCurrentMethod().DeclaringType.Name +
					"." + MethodBase.GetCurrentMethod().Name );
			}
		}

		/// <summary>
		/// ファイルの情報の追加。
		/// </summary>
		/// <param name="i_fileInfos">ファイルの情報のリスト。</param>
		[SecurityCritical]
		public void AddFileInfos( IList<IDtViewItemInfo> i_fileInfos,
			CDtResultData																																io_resultData )
		{
			this.AddFileInfos( i_fileInfos, false, io_resultData );
		}

		/// <summary>
		/// ファイルの情報の追加。
		/// </summary>
		/// <param name="i_fileInfos">ファイルの情報のリスト。</param>
		[SecurityCritical]
		public void AddFileInfos( IList<IDtViewItemInfo> i_fileInfos,
			Boolean																						i_isFaxLib,
			CDtResultData																									io_resultData )
		{
			try
			{
				CDtDefines.Logger.LogFunctionStart( MethodBase.GetCurrentMethod().DeclaringType.Name +
					"." + MethodBase.GetCurrentMethod().Name, "File.Count={0}",
						(null == i_fileInfos) ? string.Empty : i_fileInfos.Count.ToString( Thread.CurrentThread.CurrentCulture ) );
				lock( m_lockObject )
				{
					// With i_isFaxLib true only the file count is compared with m_maxCount, so
					// stored folders take no room from files.
					this.addInfo( m_fileInfos, i_fileInfos,
						this.m_navigationViewItemInfoListCashe.AddedFileInfosCache, this.m_fileListViewItemInfoListCashe.AddedFileInfosCache, i_isFaxLib, io_resultData );
				}
			}
			finally
			{
				CDtDefines.Logger.LogFunctionEnd( MethodBase.GetCurrentMethod().DeclaringType.Name +
					"." + MethodBase.GetCurrentMethod().Name );
			}
		}

		/// <summary>
		/// サブフォルダの情報の削除。
		/// </summary>
		/// <param name="i_subFolderInfo">サブフォルダの情報。</param>
		public void RemoveSubFolderInfo( IDtViewItemInfo i_subFolderInfo )
		{
			try
			{
				CDtDefines.Logger.LogFunctionStart( MethodBase.GetCurrentMethod().DeclaringType.Name +
					"." + MethodBase.GetCurrentMethod().Name, "Folder={0}", (i_subFolderInfo != null) ? i_subFolderInfo.Address : string.Empty );
				lock( m_lockObject )
				{
					// Only the first stored item equal to i_subFolderInfo is removed; a null or
					// unmatched item changes nothing and records nothing.
					removeInfo( m_subFolderInfos, i_subFolderInfo,
						this.m_navigationViewItemInfoListCashe.RemovedSubFolderInfosCache, this.m_fileListViewItemInfoListCashe.RemovedSubFolderInfosCache );
				}
			}
			finally
			{
				CDtDefines.Logger.LogFunctionEnd( MethodBase.GetCurrentMethod().DeclaringType.Name +
					"." + MethodBase.GetCurrentMethod().Name );
			}
		}

		/// <summary>
		/// サブフォルダの情報の削除。
		/// </summary>
		/// <param name="i_subFolderInfos">サブフォルダの情報のリスト。</param>
		public void RemoveSubFolderInfos( IList<IDtViewItemInfo> i_subFolderInfos )
		{
			try
			{
				CDtDefines.Logger.LogFunctionStart( MethodBase.GetCurrentMethod().DeclaringType.Name +
					"." + MethodBase.GetCurrentMethod().Name, "Folder.Count={0}",
						(null == i_subFolderInfos) ? string.Empty : i_subFolderInfos.Count.ToString( Thread.CurrentThread.CurrentCulture ) );
				lock( m_lockObject )
				{
					// Each source item removes at most one equal stored item, so removing
					// duplicates needs one entry per copy.
					removeInfos( m_subFolderInfos, i_subFolderInfos,
						this.m_navigationViewItemInfoListCashe.RemovedSubFolderInfosCache, this.m_fileListViewItemInfoListCashe.RemovedSubFolderInfosCache );
				}
			}
			finally
			{
				CDtDefines.Logger.LogFunctionEnd( MethodBase.GetCurrentMethod().DeclaringType.Name +
					"." + MethodBase.GetCurrentMethod().Name );
			}
		}

		/// <summary>
		/// サブサイトライブラリの情報の更新。
		/// </summary>
		/// <param name="io_subSiteLibraryInfos">サブサイトライブラリの情報のリスト。</param>
		[SecurityCritical]
		public void UpdateSubSiteLibraryInfos(
			Collection<IDtViewItemInfo>	io_subSiteLibraryInfos,
			CDtResultData									io_resultData )
		{
			try
			{
				CDtDefines.Logger.LogFunctionStart( MethodBase.GetCurrentMethod().DeclaringType.Name +
					"." + MethodBase.GetCurrentMethod().Name, "SiteLibraryCount={0}", (io_subSiteLibraryInfos == null) ? 0 : io_subSiteLibraryInfos.Count );
				lock( m_lockObject )
				{
					if( null != io_subSiteLibraryInfos )
					{
						// These items are merged into the subfolder list and the subfolder caches,
						// with stored items searched among all sources and folders plus files
						// counted against the limit.
						this.updateInfos( m_subFolderInfos, io_subSiteLibraryInfos,
							this.m_navigationViewItemInfoListCashe.AddedSubFolderInfosCache, this.m_fileListViewItemInfoListCashe.AddedSubFolderInfosCache,
							this.m_navigationViewItemInfoListCashe.RemovedSubFolderInfosCache, this.m_fileListViewItemInfoListCashe.RemovedSubFolderInfosCache,
							false, io_resultData );
					}
					// Same second pass as in UpdateSubFolderFileInfos, but no file merge runs in
					// between, so the items refused above meet the same total again.
					if( null != io_subSiteLibraryInfos )
					{
						foreach( IDtViewItemInfo subSiteLibraryInfo in io_subSiteLibraryInfos )
						{
							this.updateInfo( m_subFolderInfos, subSiteLibraryInfo,
								this.m_navigationViewItemInfoListCashe.AddedSubFolderInfosCache, this.m_fileListViewItemInfoListCashe.AddedSubFolderInfosCache, io_resultData );
						}
					}
				}
			}
			finally
			{
				CDtDefines.Logger.LogFunctionEnd( MethodBase.GetCurrentMethod().DeclaringType.Name +
					"." + MethodBase.GetCurrentMethod().Name );
			}
		}

		/// <summary>
		/// ファイルの情報の削除。
		/// </summary>
		/// <param name="i_fileInfo">ファイルの情報。</param>
		public void RemoveFileInfo( IDtViewItemInfo i_fileInfo )
		{
			try
			{
				CDtDefines.Logger.LogFunctionStart( MethodBase.GetCurrentMethod().DeclaringType.Name +
					"." + MethodBase.GetCurrentMethod().Name, "File={0}", (i_fileInfo != null) ? i_fileInfo.Address : string.Empty );
				lock( m_lockObject )
				{
					removeInfo( m_fileInfos, i_fileInfo,
						this.m_navigationViewItemInfoListCashe.RemovedFileInfosCache, this.m_fileListViewItemInfoListCashe.RemovedFileInfosCache );
				}
			}
			finally
			{
				CDtDefines.Logger.LogFunctionEnd( MethodBase.GetCurrentMethod().DeclaringType.Name +
					"." + MethodBase.GetCurrentMethod().Name );
			}
		}

		/// <summary>
		/// ファイルの情報の削除。
		/// </summary>
		/// <param name="i_fileInfos">ファイルの情報のリスト。</param>
		public void RemoveFileInfos( IList<IDtViewItemInfo> i_fileInfos )
		{
			try
			{
				CDtDefines.Logger.LogFunctionStart( MethodBase.GetCurrentMethod().DeclaringType.Name +
					"." + MethodBase.GetCurrentMethod().Name, "File.Count={0}",
						(null == i_fileInfos) ? string.Empty : i_fileInfos.Count.ToString( Thread.CurrentThread.CurrentCulture ) );
				lock( m_lockObject )
				{
					removeInfos( m_fileInfos, i_fileInfos,
						this.m_navigationViewItemInfoListCashe.RemovedFileInfosCache, this.m_fileListViewItemInfoListCashe.RemovedFileInfosCache );
				}
			}
			finally
			{
				CDtDefines.Logger.LogFunctionEnd( MethodBase.GetCurrentMethod().DeclaringType.Name +
					"." + MethodBase.GetCurrentMethod().Name );
			}
		}

		/// <summary>
		/// すべてのサブフォルダの情報の削除。
		/// </summary>
		public void ClearSubFolderInfos()
		{
			try
			{
				CDtDefines.Logger.LogFunctionStart( MethodBase.GetCurrentMethod().DeclaringType.Name +
					"." + MethodBase.GetCurrentMethod().Name );
				lock( m_lockObject )
				{
					// Every cleared folder is written to both removed caches before the list is
					// emptied; the added caches keep their entries.
					foreach( IDtViewItemInfo subFolderInfo in this.m_subFolderInfos )
					{
						this.m_navigationViewItemInfoListCashe.RemovedSubFolderInfosCache.Add( subFolderInfo );
						this.m_fileListViewItemInfoListCashe.RemovedSubFolderInfosCache.Add( subFolderInfo );
					}
					this.m_subFolderInfos.Clear();
				}
			}
			finally
			{
				CDtDefines.Logger.LogFunctionEnd( MethodBase.GetCurrentMethod().DeclaringType.Name +
					"." + MethodBase.GetCurrentMethod().Name );
			}
		}

		/// <summary>
		/// すべてのファイルの情報の削除。
		/// </summary>
		public void ClearFileInfos()
		{
			try
			{
				CDtDefines.Logger.LogFunctionStart( MethodBase.GetCurrentMethod().DeclaringType.Name +
					"." + MethodBase.GetCurrentMethod().Name );
				lock( m_lockObject )
				{
					// Same as ClearSubFolderInfos, applied to files and the file caches.
					foreach( IDtViewItemInfo fileInfo in this.m_fileInfos )
					{
						this.m_navigationViewItemInfoListCashe.RemovedFileInfosCache.Add( fileInfo );
						this.m_fileListViewItemInfoListCashe.RemovedFileInfosCache.Add( fileInfo );
					}
					this.m_fileInfos.Clear();
				}
			}
			finally
			{
				CDtDefines.Logger.LogFunctionEnd( MethodBase.GetCurrentMethod().DeclaringType.Name +
					"." + MethodBase.GetCurrentMethod().Name );
			}
		}

		/// <summary>
		/// ビューアイテム情報リストのキャッシュのファイル情報をクリアする。
		/// </summary>
		public void ClearViewItemInfoListCasheFileInfos()
		{
			try
			{
				CDtDefines.Logger.LogFunctionStart( MethodBase.GetCurrentMethod().DeclaringType.Name +
					"." + MethodBase.GetCurrentMethod().Name );
				lock( m_lockObject )
				{
					// Both caches are reset under the list lock, so the reset cannot interleave
					// with a merge that is writing to them.
					this.m_navigationViewItemInfoListCashe.ClearFileInfosCache();
					this.m_fileListViewItemInfoListCashe.ClearFileInfosCache();
				}
			}
			finally
			{
				CDtDefines.Logger.LogFunctionEnd( MethodBase.GetCurrentMethod().DeclaringType.Name +
					"." + MethodBase.GetCurrentMethod().Name );
			}
		}
		#endregion

		#region "プライベートメソッド"
		/// <summary>
		/// 情報の更新。
		/// </summary>
		/// <param name="io_targetInfos">更新対象の情報のリスト。</param>
		/// <param name="io_sourceInfos">情報のリスト。</param>
		/// <param name="o_navigationAddedInfosCache">追加された情報のキャッシュ。（ナビゲーションビュー用。）</param>
		/// <param name="o_fileListAddedInfosCache">追加された情報のキャッシュ。（ファイルリストビュー用。）</param>
		/// <param name="o_navigationRemovedInfosCache">除外された情報のキャッシュ。（ナビゲーションビュー用。）</param>
		/// <param name="o_fileListRemovedInfosCache">除外された情報のキャッシュ。（ファイルリストビュー用。）</param>
		/// <param name="i_isInsert">挿入フラグ。（True=挿入モード。）</param>
		void updateInfos(
			Collection<IDtViewItemInfo> io_targetInfos, Collection<IDtViewItemInfo> io_sourceInfos, 
			Collection<IDtViewItemInfo> o_navigationAddedInfosCache, Collection<IDtViewItemInfo> o_fileListAddedInfosCache,
			Collection<IDtViewItemInfo> o_navigationRemovedInfosCache, Collection<IDtViewItemInfo> o_fileListRemovedInfosCache,
			Boolean i_isInsert, CDtResultData io_resultData )
		{
			// Default i_isFaxLib false, so the limit counts folders plus files.
			updateInfos( io_targetInfos, io_sourceInfos, o_navigationAddedInfosCache, o_fileListAddedInfosCache, o_navigationRemovedInfosCache, o_fileListRemovedInfosCache,
				i_isInsert, false, io_resultData );
		}

		/// <summary>
		/// 情報の更新。
		/// </summary>
		/// <param name="io_targetInfos">更新対象の情報のリスト。</param>
		/// <param name="io_sourceInfos">情報のリスト。</param>
		/// <param name="o_navigationAddedInfosCache">追加された情報のキャッシュ。（ナビゲーションビュー用。）</param>
		/// <param name="o_fileListAddedInfosCache">追加された情報のキャッシュ。（ファイルリストビュー用。）</param>
		/// <param name="o_navigationRemovedInfosCache">除外された情報のキャッシュ。（ナビゲーションビュー用。）</param>
		/// <param name="o_fileListRemovedInfosCache">除外された情報のキャッシュ。（ファイルリストビュー用。）</param>
		/// <param name="i_isInsert">挿入フラグ。（True=挿入モード。）</param>
		void updateInfos(
			Collection<IDtViewItemInfo> io_targetInfos, Collection<IDtViewItemInfo> io_sourceInfos, 
			Collection<IDtViewItemInfo> o_navigationAddedInfosCache, Collection<IDtViewItemInfo> o_fileListAddedInfosCache,
			Collection<IDtViewItemInfo> o_navigationRemovedInfosCache, Collection<IDtViewItemInfo> o_fileListRemovedInfosCache,
			Boolean i_isInsert, Boolean i_isFaxLib, CDtResultData io_resultData )
		{
			// A null source leaves the list and caches untouched.
			if( null == io_sourceInfos ) return;
			Collection<IDtViewItemInfo> removeViewItemInfoList		= new Collection<IDtViewItemInfo>();
			// An item inserted at i moves the current target to i + 1, where it is compared again
			// with the next source item; items are removed only after the loop.
			for( Int32 i = 0; i < io_targetInfos.Count; i++ )
			{
				// If i_isInsert is false, each stored item is searched for among all remaining
				// sources and is queued for removal when none matches. If it is true, only the
				// first remaining source is compared, and a mismatch returns false. Example in
				// insert mode: targets A,C and sources A,B,C. A matches, B is inserted before C at
				// index 1, and C matches at index 2, leaving no sources.
				if( !updateInfo( io_targetInfos[i], io_sourceInfos, removeViewItemInfoList, i_isInsert ) )
				{
					// sources[0] exists here because updateInfo returns false only from inside its
					// loop over a non-empty source list.
					IDtViewItemInfo insertItem		= io_sourceInfos[0];
					io_targetInfos.Insert( i, insertItem );
					io_sourceInfos.Remove( insertItem );
				}
			}
			// Removals wait until the index walk is done, and each removed item goes into both
			// removed caches. Example with i_isInsert false: targets A,B,C and sources C,D. A and
			// B are queued and removed, C is updated, and D is left for the add loop below.
			foreach( IDtViewItemInfo removeViewItemInfo in removeViewItemInfoList )
			{
				io_targetInfos.Remove( removeViewItemInfo );
				o_navigationRemovedInfosCache.Add( removeViewItemInfo );
				o_fileListRemovedInfosCache.Add( removeViewItemInfo );
			}
			Collection<IDtViewItemInfo> addCollection = new Collection<IDtViewItemInfo>();
			foreach( IDtViewItemInfo addInfo in io_sourceInfos )
			{
				// The total is re-read for each item because every add raises it; the property
				// locks again, which the reentrant monitor allows.
				Int32 m_SubFolderFileInfosCount	 = this.SubFolderFileInfosCount;
				if( i_isFaxLib )
				{
					m_SubFolderFileInfosCount = this.FileInfosCount;
				}
				if( this.m_maxCount <= m_SubFolderFileInfosCount )
				{
					// The first item that does not fit sets the overflow message and ends the
					// loop, so it and every later item stay in io_sourceInfos.
					setFileListViewOverflowMessage( io_resultData, addInfo );
					break;
				}
				io_targetInfos.Add( addInfo );
				addCollection.Add( addInfo );
				o_navigationAddedInfosCache.Add( addInfo );
				o_fileListAddedInfosCache.Add( addInfo );
			}
			// Added items leave the source only after the foreach, because removing them while
			// that collection is being enumerated would make the enumerator throw.
			foreach( IDtViewItemInfo addInfo in addCollection )
			{
				io_sourceInfos.Remove( addInfo );
			}
		}

		/// <summary>
		/// 情報の更新。
		/// </summary>
		/// <param name="io_targetInfo">更新対象の情報。</param>
		/// <param name="io_sourceInfos">情報のリスト。</param>
		/// <param name="o_removeViewItemInfoList">除外された情報のリスト。（ビュー用。）</param>
		/// <param name="i_isInsert">挿入フラグ。（True=挿入モード。）</param>
		/// <returns>True=成功。</returns>
		static Boolean updateInfo( IDtViewItemInfo io_targetInfo,
			Collection<IDtViewItemInfo> io_sourceInfos, Collection<IDtViewItemInfo> o_removeViewItemInfoList,
			Boolean i_isInsert )
		{
			// Returning right after the Remove keeps the foreach from advancing over the changed
			// collection.
			foreach( IDtViewItemInfo sourceInfo in io_sourceInfos )
			{
				if( io_targetInfo.EqualsItem( sourceInfo ) )
				{
					io_targetInfo.UpdateData( sourceInfo );
					io_sourceInfos.Remove( sourceInfo );
					return true;
				}
				else if( i_isInsert )
				{
					// In insert mode the first remaining source must be equal to this target; any
					// other source is taken to belong before it.
					return false;
				}
			}
			// Reached when no source matched, which includes an empty source list in either mode;
			// the target is queued for removal and true lets the caller move on.
			o_removeViewItemInfoList.Add( io_targetInfo );
			return true;
		}

		/// <summary>
		/// 情報の更新。
		/// </summary>
		/// <param name="io_targetInfos">リストの情報。</param>
		/// <param name="i_sourceInfo">更新する情報。</param>
		/// <param name="o_navigationAddedInfosCache">追加された情報のキャッシュ。（ナビゲーションビュー用。）</param>
		/// <param name="o_fileListAddedInfosCache">追加された情報のキャッシュ。（ファイルリストビュー用。）</param>
		void updateInfo(
			Collection<IDtViewItemInfo> io_targetInfos, IDtViewItemInfo i_sourceInfo,
			Collection<IDtViewItemInfo> o_navigationAddedInfosCache, Collection<IDtViewItemInfo> o_fileListAddedInfosCache, CDtResultData io_resultData )
		{
			updateInfo( io_targetInfos, i_sourceInfo, o_navigationAddedInfosCache, o_fileListAddedInfosCache, false, io_resultData );
		}

		/// <summary>
		/// 情報の更新。
		/// </summary>
		/// <param name="io_targetInfos">リストの情報。</param>
		/// <param name="i_sourceInfo">更新する情報。</param>
		/// <param name="o_navigationAddedInfosCache">追加された情報のキャッシュ。（ナビゲーションビュー用。）</param>
		/// <param name="o_fileListAddedInfosCache">追加された情報のキャッシュ。（ファイルリストビュー用。）</param>
		void updateInfo(
			Collection<IDtViewItemInfo> io_targetInfos, IDtViewItemInfo i_sourceInfo,
			Collection<IDtViewItemInfo> o_navigationAddedInfosCache, Collection<IDtViewItemInfo> o_fileListAddedInfosCache,
			Boolean i_isFaxLib, CDtResultData io_resultData )
		{
			// A null item is ignored without touching the result data.
			if( i_sourceInfo == null ) return;
			foreach( IDtViewItemInfo targetInfo in io_targetInfos )
			{
				// Only the first stored item that EqualsItem accepts is refreshed.
				if( targetInfo.EqualsItem( i_sourceInfo ) )
				{
					targetInfo.UpdateData( i_sourceInfo );
					return;
				}
			}
			// The limit applies only to items not yet stored, so refreshing works even on a full
			// list. Example: limit 5 with 2 folders and 3 files; a matched folder is updated,
			// while an unmatched one sets the overflow message and is dropped.
			Int32 m_SubFolderFileInfosCount	 = this.SubFolderFileInfosCount;
			if( i_isFaxLib )
			{
				m_SubFolderFileInfosCount = this.FileInfosCount;
			}
			if( this.m_maxCount <= m_SubFolderFileInfosCount )
			{
				setFileListViewOverflowMessage(io_resultData, i_sourceInfo);
				return;
			}
			else
			{
				io_targetInfos.Add( i_sourceInfo );
				o_navigationAddedInfosCache.Add( i_sourceInfo );
				o_fileListAddedInfosCache.Add( i_sourceInfo );
			}
		}

		/// <summary>
		/// 情報の更新。
		/// </summary>
		/// <param name="io_targetInfos">リストの情報。</param>
		/// <param name="i_sourceInfos">更新する情報。</param>
		static void updateInfo( Collection<IDtViewItemInfo> io_targetInfos, IList<IDtViewItemInfo> i_sourceInfos )
		{
			// Unmatched sources are ignored, and nothing is added, removed, cached or checked
			// against the limit.
			if( null == i_sourceInfos || 0 == i_sourceInfos.Count ) return;
			foreach( IDtViewItemInfo updateInfo in i_sourceInfos )
			{
				foreach( IDtViewItemInfo targetInfo in io_targetInfos )
				{
					if( targetInfo.EqualsItem( updateInfo ) )
					{
						targetInfo.UpdateData( updateInfo );
						// break stops at the first equal stored item, so if the list holds
						// duplicates only the first is refreshed.
						break;
					}
				}
			}
		}

		/// <summary>
		/// 情報の追加。
		/// </summary>
		/// <param name="io_targetInfos">リストの情報。</param>
		/// <param name="i_sourceInfos">追加する情報。</param>
		/// <param name="o_navigationAddedInfosCache">追加された情報のキャッシュ。（ナビゲーションビュー用。）</param>
		/// <param name="o_fileListAddedInfosCache">追加された情報のキャッシュ。（ファイルリストビュー用。）</param>
		void addInfo( Collection<IDtViewItemInfo> io_targetInfos, IList<IDtViewItemInfo> i_sourceInfos,
			Collection<IDtViewItemInfo> o_navigationAddedInfosCache, Collection<IDtViewItemInfo> o_fileListAddedInfosCache,
			Boolean i_isFaxLib, CDtResultData io_resultData )
		{
			// Null or empty input returns before any limit check, so no overflow message is set.
			if( i_sourceInfos == null || i_sourceInfos.Count == 0 ) return;
			foreach( IDtViewItemInfo sourceInfo in i_sourceInfos )
			{
				// The total is taken again for each item. Example: limit 10 with 4 folders and 4
				// files, adding three files. The first two raise the total to 9 and then 10, and
				// the third sets the overflow message and returns, so it and any later items are
				// not added.
				Int32 m_SubFolderFileInfosCount	 = this.SubFolderFileInfosCount;
				if( i_isFaxLib )
				{
					m_SubFolderFileInfosCount = this.FileInfosCount;
				}
				if( this.m_maxCount <= m_SubFolderFileInfosCount )
				{
					setFileListViewOverflowMessage(io_resultData, sourceInfo);
					return;
				}
				io_targetInfos.Add( sourceInfo );
				o_navigationAddedInfosCache.Add( sourceInfo );
				o_fileListAddedInfosCache.Add( sourceInfo );
			}
		}

		/// <summary>
		/// 情報の削除。
		/// </summary>
		/// <param name="io_targetInfos">リストの情報。</param>
		/// <param name="i_sourceInfo">削除する情報。</param>
		/// <param name="o_navigationRemovedInfosCache">削除された情報のキャッシュ。（ナビゲーションビュー用。）</param>
		/// <param name="o_fileListRemovedInfosCache">削除された情報のキャッシュ。（ファイルリストビュー用。）</param>
		static void removeInfo( Collection<IDtViewItemInfo> io_targetInfos, IDtViewItemInfo i_sourceInfo,
			Collection<IDtViewItemInfo> o_navigationRemovedInfosCache, Collection<IDtViewItemInfo> o_fileListRemovedInfosCache )
		{
			// A null item returns before the list is scanned.
			if( i_sourceInfo == null ) return;
			foreach( IDtViewItemInfo targetInfo in io_targetInfos )
			{
				if( targetInfo.EqualsItem( i_sourceInfo ) )
				{
					// The break right after Remove is required: continuing the foreach over the
					// modified collection would throw.
					io_targetInfos.Remove( targetInfo );
					o_navigationRemovedInfosCache.Add( targetInfo );
					o_fileListRemovedInfosCache.Add( targetInfo );
					break;
				}
			}
		}

		/// <summary>
		/// 情報の削除。
		/// </summary>
		/// <param name="io_targetInfos">リストの情報。</param>
		/// <param name="i_sourceInfos">削除する情報。</param>
		/// <param name="o_navigationRemovedInfosCache">削除された情報のキャッシュ。（ナビゲーションビュー用。）</param>
		/// <param name="o_fileListRemovedInfosCache">削除された情報のキャッシュ。（ファイルリストビュー用。）</param>
		static void removeInfos( Collection<IDtViewItemInfo> io_targetInfos, IList<IDtViewItemInfo> i_sourceInfos,
			Collection<IDtViewItemInfo> o_navigationRemovedInfosCache, Collection<IDtViewItemInfo> o_fileListRemovedInfosCache )
		{
			if( null == i_sourceInfos || 0 == i_sourceInfos.Count ) return;
			foreach( IDtViewItemInfo sourceInfo in i_sourceInfos )
			{
				foreach( IDtViewItemInfo targetInfo in io_targetInfos )
				{
					if( targetInfo.EqualsItem( sourceInfo ) )
					{
						// Each match goes into both removed caches before the break ends the scan
						// for this source item.
						io_targetInfos.Remove( targetInfo );
						o_navigationRemovedInfosCache.Add( targetInfo );
						o_fileListRemovedInfosCache.Add( targetInfo );
						break;
					}
				}
			}
		}

		/// <summary>
		/// File List View にオーバーフローメッセージをセットする。
		/// </summary>
		/// <param name="io_resultData">追加項目に合わせてフォルダ／ファイル総数を設定するために使用する。</param>
		/// <param name="i_sourceInfo">現在の追加項目</param>
		[SuppressMessage( "Microsoft.Maintainability", "CA1502:AvoidExcessiveComplexity" )]
		private void setFileListViewOverflowMessage(CDtResultData io_resultData, IDtViewItemInfo i_sourceInfo)
		{
			// io_resultData が存在している場合のみ処理を行う
			if (null != io_resultData)
			{
				// io_resultDataのResultTypeがDefaultの場合のみ処理を行う
				if (((int)DtResultType.Success).Equals((int)io_resultData.Result) && string.IsNullOrEmpty(io_resultData.ErrorMessage))
				{
					// io_resultDataのResultのResultErrorTypeがDefault(0)の場合のみ処理を行う(ここまで初期値が継続していたら)
					if (((int)DtResultErrorType.None).Equals((int)io_resultData.ErrorType))
					{
						// A result that already carries a failure, an error message or an error
						// type is left as it is. Here the limit, the browser type and the search
						// and category flags of the refused item are passed on, and i_sourceInfo
						// is dereferenced, so it must not be null.
						CDtBrowserUtility.SetFileListViewOverflowMessage(
							this.m_browserType,
							i_sourceInfo.IsSearchResult,
							isCategorySubItem(i_sourceInfo),
							this.m_maxCount,
							io_resultData);
					}
				}
			}
		}

		/// <summary>
		/// 分類子の項目かどうかを返す
		/// </summary>
		/// <param name="i_itemInfo">項目情報</param>
		/// <returns>true/false</returns>
		[SuppressMessage("Microsoft.Maintainability", "CA1502:AvoidExcessiveComplexity")]
		private static Boolean isCategorySubItem(IDtViewItemInfo i_itemInfo)
		{
			// A null item is reported as not a category item.
			if (null != i_itemInfo)
			{
				// Types are compared as Int32 values; the four category sub-item types return
				// true, any other type returns false.
				if (((Int32)DtViewItemInfoType.CategorySubItem).Equals((Int32)i_itemInfo.ViewItemInfoType) ||
					((Int32)DtViewItemInfoType.CategorySubItemText).Equals((Int32)i_itemInfo.ViewItemInfoType) ||
					((Int32)DtViewItemInfoType.CategorySubItemsInfo).Equals((Int32)i_itemInfo.ViewItemInfoType) ||
					((Int32)DtViewItemInfoType.CategorySubItemsInfoWithFolders).Equals((Int32)i_itemInfo.ViewItemInfoType))
				{
					return true;
				}
			}
			return false;
		}
		#endregion
	}

}
