/*
 * Holds the upgrade module's shared definitions: the module and component IDs used for logging and
 * folder lookup, the logger accessor, and the error flags that UpgradeUserData turns into its
 * "WITU" code.
 */
using System;
using Selnevel.iW.Common.Library.Log;

namespace Selnevel.elroVo.Editor.Integrate.Upgrade
{
    /// <summary>
    /// IntegrateEditorアップグレード固有の定数を定義
    /// </summary>
    static class CDtDefines
    {
        #region 定数定義 （ログ出力に関して）

        /// <summary>
        /// モジュールID。
        /// </summary>
        internal const string MODULE_ID = "ITU";

        /// <summary>
        /// コンポーネントID。
        /// </summary>
        internal const string COMPONENT_ID = "IntegrateEditor";

        /// <summary>
        /// ログを格納し参照するロガークラスのプロパティ。
        /// </summary>
        internal static CIwLogger LOGGER
        {
            get
            {
                // The logger is fetched from CIwLogManager on every access instead of being stored
                // in a field.
                return CIwLogManager.GetLogger(MODULE_ID);
            }
        }

        /// <summary>
        /// 内部エラーコード
        /// </summary>
        [FlagsAttribute]
        public enum DtErrorCode
        {
            /// <summary>
            /// Being 0, this value carries no bit: ORing it into a code changes nothing.
            /// </summary>
            UnknownError = 0,
            /// <summary>UserOperation.xmlのアップグレード失敗</summary>
            UserOperation = 1,
            /// <summary>CustomizeTabList.xmlのアップグレード失敗</summary>
            CustomizeTabList = 2,
            /// <summary>ToolBarList.xmlのアップグレード失敗</summary>
            ToolBarList = 3,
            /// <summary>IntegrateEditorの全ユーザーデータ</summary>
            AllUserData = 4,
        };
        #endregion
    }
}
