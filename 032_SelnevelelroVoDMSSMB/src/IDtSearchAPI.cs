using System.Collections.Generic;
using Selnevel.elroVo.Common.Data;
using Selnevel.elroVo.DMS.Exception;
using Selnevel.elroVo.DMS.Utility;
using Selnevel.elroVo.DMS.Logging;
using System.Collections.Concurrent;
using Selnevel.iW.Common.Library.Log;

namespace Selnevel.elroVo.DMS.SMB 
{
	/// <summary>
	/// Search entry points over a library folder. io_pagingKey is passed by ref so the position can
	/// carry from one call to the next. io_cancel is also by ref, but FullTextSearch takes no
	/// cancel flag. Only AttributeSearch and SimpleSearch take i_usedDB, and only SimpleSearch can
	/// choose the full-text index. i_maxCount bounds the number of results returned per call.
	/// </summary>
	interface IDtSearchAPI
	{
		/// <summary>
		/// 属性検索
		/// </summary>
		/// <param name="i_searchCondition">検索条件</param>
		/// <param name="i_folder">ファイルシステム接続のLibrary</param>
		/// <param name="i_requestingProperties">取得対象のプロパティ</param>
		/// <param name="i_thumbnailsRequest">サムネイル要求</param>
		/// <param name="i_maxCount">最大件数</param>
		/// <param name="i_usedDB">DBを使用するかどうか</param>
		/// <param name="io_pagingKey">ページングキー</param>
		/// <param name="io_cancel">処理キャンセル</param>
		/// <exception cref="CDtUnauthorizedAccessException">アクセス権限が無い場合の例外</exception>
		/// <exception cref="CDtItemNotFoundException">ドライブが存在しない場合の例外</exception>
		/// <exception cref="CDtAccessDeniedException">IO例外がスローれた場合等</exception>
		/// <exception cref="CDtItemLockedException">ロックされた場合等</exception>
		/// <returns>検索結果</returns>
		IList<CDtItem> AttributeSearch(CDtSearchCondition i_searchCondition,
		                               CDtItem i_folder, 
		                               IList<CDtItemProperty> i_requestingProperties,
		                               CDtThumbnailsRequest i_thumbnailsRequest,
		                               int i_maxCount,
		                               bool i_usedDB, 
		                               ref string io_pagingKey,
		                               ref bool io_cancel);

		/// <summary>
		/// 属性検索
		/// </summary>
		/// <param name="i_searchCondition">検索条件</param>
		/// <param name="i_folder">ファイルシステム接続のLibrary</param>
		/// <param name="i_requestingProperties">取得対象のプロパティ</param>
		/// <param name="i_thumbnailsRequest">サムネイル要求</param>
		/// <param name="i_maxCount">最大件数</param>
		/// <param name="io_pagingKey">ページングキー</param>
		/// <param name="io_cancel">処理キャンセル</param>
		/// <exception cref="CDtUnauthorizedAccessException">アクセス権限が無い場合の例外</exception>
		/// <exception cref="CDtItemNotFoundException">ドライブが存在しない場合の例外</exception>
		/// <exception cref="CDtAccessDeniedException">IO例外がスローれた場合等</exception>
		/// <exception cref="CDtItemLockedException">ロックされた場合等</exception>
		/// <returns>検索結果</returns>
		IList<CDtItem> AttributeSearchDirectly(CDtSearchCondition i_searchCondition,CDtItem i_folder, IList<CDtItemProperty> i_requestingProperties, 
		                               CDtThumbnailsRequest i_thumbnailsRequest, int i_maxCount, ref string io_pagingKey, ref bool io_cancel);
		
		/// <summary>
		/// 全文検索
		/// </summary>
		/// <param name="i_searchCondition">検索条件</param>
		/// <param name="i_folder">ファイルシステム接続のLibrary</param>
		/// <param name="i_requestingProperties">取得対象のプロパティ</param>
		/// <param name="i_thumbnailsRequest">サムネイル要求</param>
		/// <param name="i_maxCount">最大件数</param>
		/// <param name="io_pagingKey">ページングキー</param>
		/// <returns>検索結果</returns>
		/// <exception cref="CDtUnauthorizedAccessException">アクセス権限が無い場合の例外</exception>
		/// <exception cref="CDtItemNotFoundException">ドライブが存在しない場合の例外</exception>
		/// <exception cref="CDtAccessDeniedException">IO例外がスローれた場合等</exception>
		/// <exception cref="CDtItemLockedException">ロックされた場合等</exception>
		IList<CDtItem> FullTextSearch(CDtSearchCondition i_searchCondition,CDtItem i_folder, IList<CDtItemProperty> i_requestingProperties, 
		                               CDtThumbnailsRequest i_thumbnailsRequest, int i_maxCount, ref string io_pagingKey);
		
		/// <summary>
		/// 簡易検索
		/// </summary>
		/// <param name="i_searchCondition">検索条件</param>
		/// <param name="i_folder">ファイルシステム接続のLibrary</param>
		/// <param name="i_requestingProperties">取得対象のプロパティ</param>
		/// <param name="i_thumbnailsRequest">サムネイル要求</param>
		/// <param name="i_maxCount">最大件数</param>
		/// <param name="i_usedDB">DBを使用するかどうか</param>
		/// <param name="i_usedIndex">フルテキストインデックスを使用するかどうか</param>
		/// <param name="io_pagingKey">ページングキー</param>
		/// <exception cref="CDtUnauthorizedAccessException">アクセス権限が無い場合の例外</exception>
		/// <exception cref="CDtItemNotFoundException">ドライブが存在しない場合の例外</exception>
		/// <exception cref="CDtAccessDeniedException">IO例外がスローれた場合等</exception>
		/// <exception cref="CDtItemLockedException">ロックされた場合等</exception>
		/// <returns>検索結果</returns>
		IList<CDtItem> SimpleSearch(CDtSearchCondition i_searchCondition,CDtItem i_folder, IList<CDtItemProperty> i_requestingProperties, 
		                            CDtThumbnailsRequest i_thumbnailsRequest, int i_maxCount, bool i_usedDB, bool i_usedIndex,ref string io_pagingKey,
		                            ref bool io_cancel);
		
		/// <summary>
		/// 属性値定義情報取得処理
		/// </summary>
		CDtXmlSerializableDictionary GetSearchCapability();
		
		/// <summary>
		/// Discoveryで使用する各ネットワークドライブのライブラリ情報を管理する
		/// </summary>
		CDtNetworkDriveCabinetEnvironment CabinetEnvironment {get; set; }
	}
}
