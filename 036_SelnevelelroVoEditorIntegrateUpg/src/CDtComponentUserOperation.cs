/*
 * Reads the last save and export cabinet paths from UserOperation.xml in an earlier version's
 * BinderEditor local data folder. Both public getters reject a null or empty version and then pass
 * a fixed XPath to getSettingsVaule. getSettingsVaule builds the file path and delegates the read
 * to CDtXmlUtility.GetInnerText without backup. A missing file gives an empty string, while a file
 * lacking the element throws.
 */
using System;
using System.IO;
using Selnevel.iW.Common.Library.Data;
using Selnevel.iW.Common.Library.IO;
using Selnevel.iW.Common.Library.Log;

namespace Selnevel.elroVo.Editor.Integrate.Upgrade
{
    /// <summary>
    /// ユーザーの操作関連の情報を提供します。
    /// </summary>
    static class CDtComponentUserOperation
    {
        #region 定数定義

        /// <summary>
        /// クラス名
        /// </summary>
        private const string LOG_CLASS_NAME = "CDtComponentUserOperation";

        #endregion

        #region メソッド定義

        #region 保存

        /// <summary>
        /// 最後に[名前を付けて保存]を実行した際のキャビネットのパスを取得します。
        /// </summary>
        /// <param name="i_oldVersion">アップグレード対象のIntegrate EditorのVersion</param>
        /// <returns>[名前を付けて保存]を実行した際のキャビネットのパス</returns>
        public static string GetLastSavedCabinetPath(string i_oldVersion)
        {
            // Stays empty if anything throws, and is logged that way by the finally block.
            string result = string.Empty;

            try
            {
                CDtDefines.LOGGER.LogFunctionStart("CDtComponentUserOperation.GetLastSavedCabinetPath",
                  "Argument1 = {0}", i_oldVersion);

                if (string.IsNullOrEmpty(i_oldVersion))
                {
                    // Throws ArgumentException for both null and empty. The upgrade helper that
                    // calls this catches every Exception.
                    throw new ArgumentException("null or Empty", "i_oldVersion");
                }

                // The path is evaluated from the document node. It matches only when the root
                // element is named UserOperation with this element as a direct child, and the
                // first match supplies the text.
                string xPath = "UserOperation/LastSavedCabinetPath";

                result = getSettingsVaule(xPath, i_oldVersion);
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd("CDtComponentUserOperation.GetLastSavedCabinetPath",
                  "Return = {0}", result);
            }

            return result;
        }

        /// <summary>
        /// 最後に[エクスポート]を実行した際のキャビネットのパスを取得します。
        /// </summary>
        /// <param name="i_oldVersion">アップグレード対象のIntegrate EditorのVersion</param>
        /// <returns>[エクスポート]を実行した際のキャビネットのパス</returns>
        public static string GetLastExportedCabinetPath(string i_oldVersion)
        {
            string result = string.Empty;

            try
            {
                CDtDefines.LOGGER.LogFunctionStart("CDtComponentUserOperation.GetLastExportedCabinetPath",
                  "Argument1 = {0}", i_oldVersion);

                if (string.IsNullOrEmpty(i_oldVersion))
                {
                    throw new ArgumentException("null or Empty", "i_oldVersion");
                }

                // Evaluated in the same way as the save path, against the same file.
                string xPath = "UserOperation/LastExportedCabinetPath";

                result = getSettingsVaule(xPath, i_oldVersion);
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd("CDtComponentUserOperation.GetLastExportedCabinetPath",
                  "Return = {0}", result);
            }

            return result;
        }
        #endregion
        /// <summary>
        /// ユーザ設定ファイルの値をValue属性で取得。
        /// </summary>
        /// <param name="i_xPath">取得したい値が記述されたノードタグへのxpath表現。</param>
        /// <param name="i_oldVersion">アップグレード対象のIntegrate EditorのVersion</param>
        /// <returns>Value属性取得結果。取得できなければ空文字を返却。</returns>
        private static string getSettingsVaule(string i_xPath, string i_oldVersion)
        {
            string result = string.Empty;

            try
            {
                CDtDefines.LOGGER.LogLocalFunctionStart("CDtComponentUserOperation.getSettingsVaule",
                  "Argument1 = {0} : Argument2 = {1}", i_xPath, i_oldVersion);

                //格納パス
                string path = Path.Combine(CIwAppEnvironment.GetLocalAppDataPath("BinderEditor", LocaleType.Neutral, i_oldVersion),
                    "UserOperation.xml");

                // Backup loading is off. Returns empty when the file is missing, and throws
                // ArgumentException when the XPath selects nothing; that exception passes through
                // both getters unhandled.
                result = CDtXmlUtility.GetInnerText(i_xPath, path, false);
            }
            finally
            {
                CDtDefines.LOGGER.LogLocalFunctionEnd("CDtComponentUserOperation.getSettingsVaule",
                  "Return = {0}", result);
            }

            return result;
        }
        #endregion
    }
}
