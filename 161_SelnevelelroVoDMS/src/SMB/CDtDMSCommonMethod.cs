using System;
using System.IO;
using Selnevel.elroVo.Common.Data;
using Selnevel.elroVo.DMS.Exception;
using Selnevel.iW.Common.Library.Data;
using Selnevel.elroVo.DMS.Utility;
using System.Security.Permissions;

namespace Selnevel.elroVo.DMS.SMB
{
    /// <summary>
    /// 共通化メソッド
    /// </summary>
    public static class CDtDMSCommonMethod
    {
        /// <summary>Error disk is full.(ERROR_DISK_FULL)</summary>
        public const long ERROR_DISK_FULL = 0x70L;

        /// <summary>Error disk is full.(ERROR_HANDLE_DISK_FULL)</summary>
        public const long ERROR_HANDLE_DISK_FULL = 0x27L;

        /// <summary>Method to validate arguments for item list search methods.</summary>
        /// <param name="i_searchCondition">search condition</param>
        /// <param name="i_folder">folder item</param>
        /// <param name="i_maxCount">number of search hit</param>
        /// <param name="i_inlineFlg">text search flg</param>
        /// <param name="i_allowMix">Allow Symbol Mixing.<br />If Search Condition's Elements are mixed AND and OR, i_allowMix is true</param>
        public static void ValidateSearchApiArguments(
            CDtSearchCondition i_searchCondition, CDtItem i_folder, int i_maxCount, bool i_inlineFlg, bool i_allowMix)
        {
            // Argument checks.
            checkSearchCollection(i_searchCondition, i_inlineFlg, i_allowMix);
            // The search condition is checked before the count and folder, so a bad condition is
            // reported even when those are also invalid.
            checkData(i_maxCount, i_folder);
        }

        /// <summary>Method of determining the disk is full. Responsible for the exceptions calls.</summary>
        [EnvironmentPermission(SecurityAction.Demand)]
        public static bool IsDiskFullCause(System.Exception ex)
        {
            // The low 16 bits of a Win32-derived HRESULT hold the Win32 error code. Example:
            // 0x80070070 & 0xFFFF = 0x70, which is ERROR_DISK_FULL.
            int hResult = System.Runtime.InteropServices.Marshal.GetHRForException(ex);
            if ((hResult & 0x0000FFFF) == ERROR_DISK_FULL
               || (hResult & 0x0000FFFF) == ERROR_HANDLE_DISK_FULL)
            {
                return true;
            }
            return false;
        }

        #region Inner cabinet check

        /// <summary>
        /// Checks that whether referenced path equals to the path of inner cabinet or lies inside the cabinet.
        /// </summary>
        /// <param name="i_fileSystemPath">fileSystemPathToPath</param>
        /// <param name="i_cabinetPath">CabinetPath1</param>
        /// <returns>When referenced path equals to the path of inner cabinet or lies inside the cabinet true is returned</returns>
        public static bool IsInnerCabinetPath(string i_fileSystemPath, string i_cabinetPath)
        {
            // Null or empty input gives false instead of throwing.
            if ((string.IsNullOrEmpty(i_fileSystemPath)) ||
                (string.IsNullOrEmpty(i_cabinetPath)))
                return false;

            // Throws CDtDMSNotFoundException when the cabinet path cannot be parsed as a URI.
            string t_path = getAbsoluteFilePath(i_cabinetPath);
            string t_recyclebinPath;
            t_recyclebinPath = CIwAppEnvironment.GetAppDataAllPath("Browser")
                                + Path.DirectorySeparatorChar.ToString()
                                + "Recyclebin"
                                + Path.DirectorySeparatorChar.ToString();

            // All three paths go through the same conversion so the prefix comparisons below
            // compare like with like.
            t_path = CDtCommonFunctions.ReplaceSlashFromEn(t_path);
            i_fileSystemPath = CDtCommonFunctions.ReplaceSlashFromEn(i_fileSystemPath);
            t_recyclebinPath = CDtCommonFunctions.ReplaceSlashFromEn(t_recyclebinPath);

            // File System Path exists in Recycle Bin(..\$RECYCLE.BIN\$Recycler.DT)
            if (i_fileSystemPath.StartsWith(t_recyclebinPath, StringComparison.OrdinalIgnoreCase) &&
                new System.Text.RegularExpressions.Regex(@"[0-9A-F]{4}\/+\$Recycler.DT").Matches(i_fileSystemPath).Count > 0)
            {
                // A recycle-bin path counts as inner only if it matches both the prefix and four
                // uppercase hex digits followed by '/' and $Recycler.
                return true;
            }

            // Otherwise the path is inside when it begins with the cabinet path followed by a
            // separator, ignoring case.
            // Equal paths count too.
            return i_fileSystemPath.StartsWith(t_path, StringComparison.OrdinalIgnoreCase)
                && (i_fileSystemPath.Length == t_path.Length
                    || t_path.EndsWith("/") || t_path.EndsWith("\\")
                    || i_fileSystemPath[t_path.Length] == '/' || i_fileSystemPath[t_path.Length] == '\\');
        }
        #endregion Inner cabinet check

        #region private
        /// <summary>
        /// Check validation of argument.
        /// </summary>
        /// <param name="i_maxCount">max count.</param>
        /// <param name="i_folder">folder.</param>
        private static void checkData(int i_maxCount, CDtItem i_folder)
        {
            // Invalid argument values.
            if (i_maxCount < 0)
            {
                // Only negative values are rejected; zero is accepted.
                throw CDtArgumentException.NewInstance("Parameter 'MaxCount' is under zero.");
            }

            // Source is not folder item.
            if (i_folder != null && i_folder.FileType != DtItemType.FOLDER)
            {
                // A null folder is allowed. Only a non-null item that is not a folder is rejected.
                throw CDtArgumentException.NewInstance("Parameter 'Folder' is not folder item.");
            }
        }

        /// <summary>
        /// Search Collection 内の要素の型がDtSearchData、DtSearchValueList、
        /// string("AND"、"OR")以外の場合、引数不正例外 が発生する。
        /// </summary>
        /// <param name="i_searchCondition">Search Condition's Collection.</param>
        /// <param name="inlineFlg">The flag of the search engine.</param>
        /// <param name="allowMix">Allow Symbol Mixing.<br />If Search Condition's Elements are mixed AND and OR, i_allowMix is true</param>
        private static void checkSearchCollection(CDtSearchCondition i_searchCondition, bool inlineFlg, bool allowMix)
        {
            if (i_searchCondition == null)
            {
                // A null condition passes without checks.
                return;
            }

            // Passed by ref through all nested lists, so the first operator found anywhere fixes
            // the operator for the whole tree.
            string symbol = null; // AND OR
            // 検索条件の内部配列の確認
            checkSearchCollection(i_searchCondition.SearchValueList, inlineFlg, allowMix, ref symbol);
        }

        /// <summary>
        /// Search Collection 内の要素の型がDtSearchData、DtSearchValueList、
        /// string("AND"、"OR")以外の場合、引数不正例外 が発生する。
        /// </summary>
        /// <param name="searchValue">Search Condition's Collection.</param>
        /// <param name="inlineFlg">Text Search Flg. If item type is Selnevel.elroVo.FileInLineText, inlineFlg is true.</param>
        /// <param name="allowMixSymbol">Whether Allow Symbol Mixing.<br />If Search Condition's Elements are mixed AND and OR, i_allowMix is true</param>
        /// <param name="symbol">Symbol.</param>
        private static void checkSearchCollection(
            CDtSearchValueList searchValue, bool inlineFlg, bool allowMixSymbol, ref string symbol)
        {
            for (int i = 0; i < searchValue.Count; i++)
            {
                // Every element must match inlineFlg. Text elements need it true and all others
                // need it false, so one condition can never mix text and attribute search.
                if (searchValue[i] is CDtSearchData)
                {
                    CDtSearchData searchConditionElement = searchValue[i] as CDtSearchData;
                    // テキスト検索と属性検索を同時に実行した場合エラーとする
                    if (searchConditionElement.ItemProperty.Item.Equals("Selnevel.elroVo.FileInLineText"))
                    {
                        if (!inlineFlg)
                        {
                            throw CDtArgumentException.NewInstance("The attribute search can't be done." + "SearchCondition is invalid.");
                        }
                    }
                    else
                    {
                        if (inlineFlg)
                        {
                            throw CDtArgumentException.NewInstance("The text search can't be done." + "SearchCondition is invalid.");
                        }
                    }

                    // Date values must be UTC. Local and Unspecified kinds are rejected.
                    if (searchConditionElement.ItemProperty.Format == typeof(DateTime))
                    {
                        if (((DateTime)searchConditionElement.ItemProperty.Value).Kind != DateTimeKind.Utc)
                        {
                            throw CDtArgumentException.NewInstance(
                                "DateTime.Kind is illegal. DateTime.Kind must be DateTimeKind.Utc. "
                                + ":DateTime.Kind=" + (((DateTime)searchConditionElement.ItemProperty.Value).Kind.ToString()));
                        }
                    }
                }
                else if (searchValue[i] is CDtSearchValueList)
                {
                    checkSearchCollection(searchValue[i] as CDtSearchValueList, inlineFlg, allowMixSymbol, ref symbol);
                }
                else if (searchValue[i] is string)
                {
                    // 最初の文字列以外のオペレーターの場合は引数不正エラー。
                    if (symbol == null)
                    {
                        // The first string sets the operator. When mixing is not allowed, later
                        // ones must equal it exactly and case-sensitively, so "and" after "AND"
                        // counts as mixed.
                        symbol = searchValue[i] as string;
                    }
                    else if (!allowMixSymbol && !symbol.Equals(searchValue[i] as string))
                    {
                        throw CDtArgumentException.NewInstance("Any operation symbol is mixed."
                                                                + "SearchCondition is invalid.");
                    }

                    // 最後の要素がオペレータの場合はエラー
                    if (i == searchValue.Count - 1
                        && (string.Equals((string)searchValue[i], "OR", StringComparison.OrdinalIgnoreCase)
                            || string.Equals((string)searchValue[i], "AND", StringComparison.OrdinalIgnoreCase)))
                    {
                        // This applies to each list separately, nested ones included, and ignores
                        // case.
                        throw CDtArgumentException.NewInstance(
                            "SearchCondition can't end with AND/OR operator.");
                    }
                }
                else
                {
                    throw CDtArgumentException.NewInstance(
                        "An unsupported type(" + searchValue[i].GetType() + ") is in the array.");
                }
            }
        }

        /// <summary>
        /// 指定したロケーションが存在するか調査し、存在する場合はパスを取得する.
        /// </summary>
        /// <param name="i_location">ロケーション</param>
        /// <returns>パス</returns>
        /// <exception cref="CDtDMSNotFoundException">指定したファイルが存在しないとき</exception>
        private static string getAbsoluteFilePath(string i_location)
        {
            // URIからパスを切り出す
            Uri uri = null;
            try
            {
                // The Uri only validates the format. The path is resolved from the original
                // string, and relative paths fail here as not found.
                uri = new Uri(i_location);
            }
            catch (UriFormatException ex)
            {
                throw CDtDMSNotFoundException.NewInstance("illegal argument location path:=" +
                     i_location + ", uri:=" + uri, ex);
            }
            // SMBファイルのパスを解決します.
            return CDtCommonItemOperation.LocationToPathFullName(i_location);
        }
        #endregion private
    }
}
