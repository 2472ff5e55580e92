/*
 * Holds module-wide definitions: a logger that is looked up under a fixed module ID and then
 * cached in a static field, plus helpers for paths that use "/" as the separator. ConcatSeparator
 * calls EndsWithSeparator so that it appends the separator only when it is missing. GetFolderPath
 * cuts a path at its last separator and can pass the result through ConcatSeparator.
 */
using Selnevel.iW.Common.Library.Log;
using System;

namespace Selnevel.elroVo.TaskTray.NewDocumentArrival.MonitorTargetManager
{
    /// <summary>
    /// アプリケーション用の各種定義を行うクラスです。
    /// </summary>
    public static class CDtDefines
    {
        /// <summary>
        /// モジュールID
        /// </summary>
        private const string MODULE_ID = "MTM";
        /// <summary>
        /// セパレータ文字列
        /// </summary>
        internal const string SEPARATOR_CHAR = "/";
        /// <summary>
        /// ロガーオブジェクトです。
        /// </summary>
        private static CIwLogger s_logger = null;

        /// <summary>
        /// ロガーオブジェクトです。
        /// </summary>
        [CLSCompliant(false)]
        public static CIwLogger Logger
        {
            get
            {
                // The logger is looked up on first access only, and later reads return the cached
                // instance.
                if (s_logger == null)
                {
                    s_logger = CIwLogManager.GetLogger(MODULE_ID);
                }

                return s_logger;
            }
        }

        /// <summary>
        /// 指定した文字列の末尾に、セパレータ文字が存在していなければ、
        /// 末尾に付与を行います。
        /// </summary>
        /// <param name="i_targetPath">対象となる文字列。</param>
        /// <returns>変換後の文字列。</returns>
        public static string ConcatSeparator(string i_targetPath)
        {
            // Null or empty input counts as not ending with the separator, so it comes back as
            // "/". For example, "a/b" becomes "a/b/", while "a/b/" is returned unchanged.
            if (!EndsWithSeparator(i_targetPath, SEPARATOR_CHAR))
            {
                return i_targetPath + CDtDefines.SEPARATOR_CHAR;
            }
            return i_targetPath;
        }

        /// <summary>
        /// 指定した文字列がセパレータ文字で終っているかどうかを判定します。
        /// </summary>
        /// <param name="i_targetPath">対象となる文字列。</param>
        /// <param name="i_separatorChar">セパレータ文字。</param>
        /// <returns>true:セパレータで終端 / false:セパレータ以外で終端。</returns>
        public static bool EndsWithSeparator(string i_targetPath, string i_separatorChar)
        {
            return (!string.IsNullOrEmpty(i_targetPath)) && i_targetPath.EndsWith(i_separatorChar, StringComparison.OrdinalIgnoreCase);
        }

        /// <summary>
        /// フォルダパスのみを取得します。
        /// </summary>
        /// <param name="i_targetPath">対象となるターゲットパス。</param>
        /// <param name="i_isConcatSeparator">セパレータ文字列の付与有無。</param>
        /// <returns>結果文字列。</returns>
        public static string GetFolderPath(string i_targetPath, bool i_isConcatSeparator)
        {
            // Null or empty input is returned as it is, before any separator search.
            if(string.IsNullOrEmpty(i_targetPath))
            {
                return i_targetPath;
            }
             // The path must contain a separator: with none, k is -1 and Remove throws.
             int k = i_targetPath.LastIndexOf(SEPARATOR_CHAR, StringComparison.OrdinalIgnoreCase);
            // Keeps everything before the last separator: "a/b/c.txt" gives k = 3 and "a/b", and
            // "a/b/" also gives "a/b".
            string folderPath =  i_targetPath.Remove(k);

            if (i_isConcatSeparator)
            {
                folderPath = ConcatSeparator(folderPath);
            }

            return folderPath;
        }
    }
}
