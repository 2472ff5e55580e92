/*
 * Reports whether the toolbar list saved by an earlier version contains the entry "28". It reads
 * ToolBarList.xml from that version's Annotation local data folder through CDtToolBarXmlDocument
 * and answers false when the file is absent. The upgrade's toolbar step calls it to decide whether
 * to rewrite the current toolbar list.
 */
using System;
using System.IO;
using Selnevel.iW.Common.Library.Data;
using Selnevel.iW.Common.Library.IO;
using Selnevel.iW.Common.Library.Log;
using Selnevel.elroVo.CommonUI.ToolBarDialog;

namespace Selnevel.elroVo.Editor.Integrate.Upgrade
{
    /// <summary>
    /// ツールバーのコンポーネント情報。
    /// </summary>
    static class CDtComponentToolbar
    {

        #region 定数定義

        /// <summary>
        /// クラス名
        /// </summary>
        private const string LOG_CLASS_NAME = "CDtComponentToolbar";

        /// <summary>
        /// 情報取得用のアプリケーションフォルダ名
        /// </summary>
        private const string s_appFolderName = "Annotation";

        #endregion
        #region メソッド定義

        /// <summary>
        /// ユーザー設定ツールバー情報に「移動」ボタンが存在するかを取得する。
        /// </summary>
        /// <param name="i_oldVersion">アップグレード対象のIntegrate EditorのVersion</param>
        /// <returns>ユーザー設定ツールバー情報に「移動」ボタンが存在するか</returns>
        public static bool IsVisibleMovesButton(string i_oldVersion)
        {
            // Stays false unless the file exists and the list holds "28". It is also the value the
            // finally block logs when an exception escapes.
            bool result = default(bool);

            try
            {
                CDtDefines.LOGGER.LogFunctionStart("CDtComponentToolbar.IsVisibleMovesButton",
                    "Argument1 = {0}", i_oldVersion);

                // Null and empty strings both count as missing here, so the caller's catch
                // receives an ArgumentNullException in either case.
                if (string.IsNullOrEmpty(i_oldVersion))
                {
                    throw new ArgumentNullException("i_oldVersion");
                }

                // 情報取得用データパス
                string dataDirPath = Selnevel.iW.Common.Library.Data.CIwAppEnvironment.GetLocalAppDataPath(s_appFolderName, LocaleType.Neutral, i_oldVersion);

                // ファイルパス
                var filePath = Path.Combine(dataDirPath, "ToolBarList.xml");

                // ファイル存在チェック
                if (File.Exists(filePath))
                {
                    var xmlDocument = new CDtToolBarXmlDocument();

                    xmlDocument.SetInitialUserNodeData(filePath);

                    // The match is on the exact string "28" in the list that
                    // SetInitialUserNodeData loaded just above, so a file without that entry gives
                    // false.
                    result = xmlDocument.UserCustomizeToolBarList.Contains("28");
                }
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd("CDtComponentToolbar.IsVisibleMovesButton",
                   "Return = {0}", result);
            }

            return result;
        }

        #endregion
    }
}
