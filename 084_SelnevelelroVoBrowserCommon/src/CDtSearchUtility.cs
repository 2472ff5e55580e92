/*
 * Static helpers for browser search and library settings, with no state besides the name limit.
 * They shorten condition names, test whether a condition or a string holds any value, map search
 * targets between the browser's strings and DtSearchItemType, and pick the initial setting for SMB
 * libraries. Each method stands alone, so they can be called in any order.
 */
using System;
using System.IO;
using System.Linq;

using Selnevel.elroVo.Common.Data;
using Selnevel.elroVo.DMS.Utility;
using Selnevel.elroVo.DMS;

namespace Selnevel.elroVo.Browser.Common
{
    /// <summary>
    /// CDtSearchUtilityクラスです。
    /// </summary>
    public static class CDtSearchUtility
    {
        /// <summary>名称の最大サイズです。</summary>
        public static readonly int COND_NAME_MAX_SIZE = 32;

        #region 検索条件

        /// <summary>
        /// 検索条件名称取得
        /// </summary>
        /// <param name="i_searchConditionName">検索条件名</param>
        /// <returns>検索条件名</returns>
        public static string GetSearchConditionName( string i_searchConditionName )
        {
            // Hands the name on with COND_NAME_MAX_SIZE (32) as the limit, so every condition name
            // goes through the same bound.
            return CDtBrowserConvertUtility.RemoveOverLength(i_searchConditionName, COND_NAME_MAX_SIZE );
        }

        /// <summary>
        /// 検索条件の値の存在チェック
        /// </summary>
        /// <param name="i_conditionData">検索条件データ</param>
        /// <returns></returns>
        public static Boolean IsEmptyValueCondition(CDtSearchConditionData i_conditionData)
        {
            bool isEmpty = false;

            // A missing condition counts as empty rather than failing.
            if (i_conditionData == null)
            {
                isEmpty = true;
            }
            else
            {
                //簡易検索・詳細検索の場合
                if (i_conditionData.EasySearchValid)
                {
                    // When easy search is on, only the easy word list decides; detailed
                    // SearchValue entries are ignored even if filled.
                    isEmpty = string.IsNullOrEmpty(i_conditionData.EasySearchWordList);
                }
                else
                {
                    //検索値がすべて空かどうか
                    isEmpty = !i_conditionData.SearchValue.Any(x => !string.IsNullOrEmpty(x));
                }
            }

            return isEmpty;
        }
        #endregion

        #region 文字列の存在チェック

        /// <summary>
        /// 文字列の存在チェック
        /// </summary>
        /// <param name="i_value">文字列</param>
        /// <returns>
        /// true : 存在する(null or ""以外の文字列)
        /// false : 存在しない(null or "")
        /// </returns>
        public static bool IsNotEmptyValue(string i_value)
        {
            // Only half-width spaces are stripped, so "  " gives false, " a " gives true, and a
            // full-width space or a tab still counts as a value; the null test runs first so
            // Replace is never called on null.
            bool ret = false;

            //引数のNullもしくは空以外の場合、トリムして値があるかチェック
            if ( (false == String.IsNullOrEmpty(i_value))
                && (false == (String.IsNullOrEmpty(i_value.Replace(" ", "")))))
            {
                ret = true;
            }
            
            return ret;
        }

        #endregion

        #region 詳細検索変換

        /// <summary>
        /// ブラウザで保持するする検索条件を変換する
        /// </summary>
        /// <param name="i_searchItemType">検索アイテムタイプ</param>
        /// <returns></returns>
        public static DtSearchItemType ConvertSearchItemType(string i_searchItemType)
        {
            // Null, SEARCH_TARGET_ALL and any unrecognised string all fall through to All.
            DtSearchItemType searchItemType = DtSearchItemType.All;
            if (i_searchItemType == CDtDetailSearchConstants.SEARCH_TARGET_FOLDER)
            {
                searchItemType = DtSearchItemType.Folder;
            }
            else if (i_searchItemType == CDtDetailSearchConstants.SEARCH_TARGET_DOCUMENT)
            {
                searchItemType = DtSearchItemType.File;
            }
            else
            {
                searchItemType = DtSearchItemType.All;
            }
            return searchItemType;
        }

        /// <summary>
        /// ブラウザで保持するする検索条件を変換する
        /// </summary>
        /// <param name="i_searchItemType"> 検索アイテムタイプ</param>
        /// <returns></returns>
        public static string ConvertSearchItemType(DtSearchItemType i_searchItemType)
        {
            // Every value other than Folder and File maps to SEARCH_TARGET_ALL, so an unknown
            // string converted to the enum and back comes out as the ALL string.
            string searchItemType = null;
            if (i_searchItemType == DtSearchItemType.Folder)
            {
                searchItemType = CDtDetailSearchConstants.SEARCH_TARGET_FOLDER;
            }
            else if (i_searchItemType == DtSearchItemType.File)
            {
                searchItemType = CDtDetailSearchConstants.SEARCH_TARGET_DOCUMENT;
            }
            else
            {
                searchItemType = CDtDetailSearchConstants.SEARCH_TARGET_ALL;
            }
            return searchItemType;
        }
        #endregion

        #region 文書へのメモの付与

        /// <summary>拡張アイテムプロパティ [ユーザ] メモ付与</summary>
        public const string EXTENSION_ITEM_PROPERTY_HASMEMO = "Selnevel.elroVo.HasMemo";

        #endregion

        #region FTP共有専用

        /// <summary>
        /// ライブラリ設定の初期値を判断する
        /// </summary>
        /// <param name="i_libraryData">ライブラリデータ</param>
        /// <param name="i_isCheckLibraryMode">ライブラリ利用モードのチェック結果</param>
        [CLSCompliant(false)]
        public static bool GetInitialValueUnusedIndex(CDtLibraryData i_libraryData, bool i_isCheckLibraryMode)
        {
            bool result = false;

            // Only an existing library whose protocol handler assembly file marks it as SMB can
            // get true; any other library gives false.
            if ((i_libraryData != null) && CDtCommonFunctions.IsSMBLibrary(i_libraryData.ProtoclolHandlerAssemblyFile))
            {
                // With the mode check off, an SMB library always gives true; with it on, an SMB
                // library in UsedDB mode gives false.
                if ( (i_isCheckLibraryMode == false)
                    || (i_libraryData.LibraryMode != (int)DtLibraryMode.UsedDB) )
                {
                    result = true;
                }
            }

            return result;
        }

        #endregion
    }
}
