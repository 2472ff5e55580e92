/*
 * Chooses and builds the search condition object for one set of search settings. The shorter
 * CreateSearchCondition forwards to the longer one with the search item type set to
 * SEARCH_TARGET_NONE, all three category flags false and a maximum count of 0. The longer one
 * decides from the easy-search and detail-search flags alone. Easy search on its own yields an
 * easy condition, which is the category variant for a library cabinet. Detail search on its own
 * yields a detail condition. Both or neither throw ArgumentException. No instance is ever created;
 * callers use the static methods directly.
 */
using System;
using System.Collections.Generic;
using Selnevel.elroVo.Common.Data;
using Selnevel.elroVo.Browser.Common;
namespace Selnevel.elroVo.Browser.ViewModel.Logic{
	/// <summary>
	/// 検索条件を生成するための工場クラスです。
	/// </summary>
	public sealed class CDtSearchConditionFactory{
		/// <summary>
		/// コンストラクタです。
		/// このクラスはプロパティ/フィールド/メソッドなどのメンバがすべてstaticであるため、
		/// 外部からのインスタンスの生成はできないようにprivateでコンストラクタを定義します。
		/// </summary>
		private CDtSearchConditionFactory()
		{}

		/// <summary>
		/// 検索条件を生成します。
		/// </summary>
		/// <param name="i_cabinet">を選択しているキャビネット</param>
		/// <param name="i_id">ID(生成時は、Nullを入れること)</param>
		/// <param name="i_searchConditionName">検索条件名</param>
		/// <param name="i_location">ロケーション</param>
		/// <param name="i_addressBar">検索条件の作成したパス</param>
		/// <param name="i_easySearchValid">かんたん検索実施するかどうか</param>
		/// <param name="i_easySearchWordList">かんたん検索ワードリスト</param>
		/// <param name="i_detailSearchValidd">しばりこみ検索実施するかどうか</param>
		/// <param name="i_deitalSearchAndOperator">その他条件のANDをトグル設定にするかどうか</param>
		/// <param name="i_itemProperty">プロパティリスト</param>
		/// <param name="i_searchOperator">演算子のリスト</param>
		/// <param name="i_value">値のリスト</param>
		/// <param name="i_lastModifiedTime">アイテム最終更新日時</param>
		/// <returns>生成した検索条件</returns>
		[CLSCompliant(false)]
		public static IDtSearchCondition CreateSearchCondition(
			                                                   CDtCabinet i_cabinet,
			                                                   string i_id,
			                                                   string i_searchConditionName,
			                                                   string i_location,
			                                                   string i_addressBar,
			                                                   bool i_easySearchValid,
			                                                   string i_easySearchWordList,
			                                                   bool i_detailSearchValidd,
			                                                   bool i_deitalSearchAndOperator,
			                                                   IList<CDtItemProperty> i_itemProperty,
			                                                   IList<DtSearchOperator> i_searchOperator,
			                                                   IList<string> i_value,
			                                                   DateTime i_lastModifiedTime)
		{
			// These defaults matter in only two places. The category flags and the count are read
			// only for a library cabinet with easy search alone, and the search item type is read
			// only for a detail condition, so callers of either kind who need other values must
			// use the longer overload.
			return CreateSearchCondition( i_cabinet , i_id , i_searchConditionName , i_location , i_addressBar , i_easySearchValid , i_easySearchWordList ,
			                              i_detailSearchValidd , i_deitalSearchAndOperator , i_itemProperty , i_searchOperator , i_value ,
			                              CDtDetailSearchConstants.SEARCH_TARGET_NONE , i_lastModifiedTime , false , false , false , 0 );
		}

		/// <summary>
		/// 検索条件を生成します。
		/// </summary>
		/// <param name="i_cabinet">を選択しているキャビネット</param>
		/// <param name="i_id">ID(生成時は、Nullを入れること)</param>
		/// <param name="i_searchConditionName">検索条件名</param>
		/// <param name="i_location">ロケーション</param>
		/// <param name="i_addressBar">検索条件の作成したパス</param>
		/// <param name="i_easySearchValid">かんたん検索実施するかどうか</param>
		/// <param name="i_easySearchWordList">かんたん検索ワードリスト</param>
		/// <param name="i_detailSearchValidd">しばりこみ検索実施するかどうか</param>
		/// <param name="i_deitalSearchAndOperator">その他条件のANDをトグル設定にするかどうか</param>
		/// <param name="i_itemProperty">プロパティリスト</param>
		/// <param name="i_searchOperator">演算子のリスト</param>
		/// <param name="i_value">値のリスト</param>
		/// <param name="i_lastModifiedTime">アイテム最終更新日時</param>
		/// <param name="i_isCategoryContentsSearch">カテゴリコンテンツ検索を行うかどうか</param>
		/// <param name="i_isCategoryIndexSearch">カテゴリインデックス検索を行うかどうか</param>
		/// <param name="i_isCategorySynonymDictionary">カテゴリ同義語辞書を行うかどうか</param>
		/// <param name="i_totalMaxCount">最大検索件数</param>
		/// <returns>生成した検索条件</returns>
		[CLSCompliant(false)]
		public static IDtSearchCondition CreateSearchCondition(
			                                                   CDtCabinet i_cabinet,
			                                                   string i_id,
			                                                   string i_searchConditionName,
			                                                   string i_location,
			                                                   string i_addressBar,
			                                                   bool i_easySearchValid,
			                                                   string i_easySearchWordList,
			                                                   bool i_detailSearchValidd,
			                                                   bool i_deitalSearchAndOperator,
			                                                   IList<CDtItemProperty> i_itemProperty,
			                                                   IList<DtSearchOperator> i_searchOperator,
			                                                   IList<string> i_value,
			                                                   string i_searchItemType,
			                                                   DateTime i_lastModifiedTime,
			                                                   bool i_isCategoryContentsSearch,
			                                                   bool i_isCategoryIndexSearch,
			                                                   bool i_isCategorySynonymDictionary,
			                                                   int i_totalMaxCount)
		{
			// かんたん検索のみが有効だった場合
			if ( i_easySearchValid && !i_detailSearchValidd )
			{
				// A null cabinet falls through to the plain easy condition, as does any cabinet
				// whose IsThereforeLibrary is false.
				if ( i_cabinet != null && i_cabinet.IsThereforeLibrary )
				{
					// Of the search options, only this variant receives the maximum count and the
					// content, index and synonym-dictionary flags. The plain easy condition below
					// gets the word list alone.
					return new CDtCategorySearchEasyCondition( i_cabinet , i_id , i_searchConditionName , i_location , i_addressBar , i_lastModifiedTime ,
					                                           i_totalMaxCount , i_isCategoryContentsSearch , i_isCategoryIndexSearch ,
					                                           i_isCategorySynonymDictionary , i_easySearchWordList );
				}

				// かんたん検索条件クラスのオブジェクト
				return new CDtSearchEasyCondition(i_cabinet, i_id ,i_searchConditionName,i_location,
			                                      i_addressBar , i_lastModifiedTime , i_easySearchWordList);
			}
			// Detail-only search ignores the easy word list, the category flags and the count. It
			// takes the AND toggle, the property, operator and value lists and the search item
			// type, and passes all of them on unchanged.
			if (!i_easySearchValid && i_detailSearchValidd)
			{
				// しばりこみ検索条件クラスのオブジェクト
				return new CDtSearchDetailCondition(i_cabinet, i_id ,i_searchConditionName , i_location,
			                                        i_addressBar , i_lastModifiedTime , i_deitalSearchAndOperator,
			                                        i_itemProperty,i_searchOperator,i_value , i_searchItemType);
			}
			// Reached when both flags are true or both are false, for example easy true with
			// detail true. A caller must therefore enable exactly one search kind; the message
			// names the method but not which flags were set.
			throw new System.ArgumentException("ArgumentException : createSearchCondition");

		}
	}
}
