using Selnevel.iW.Common.Library.Log;
using Selnevel.elroVo.Library.UI;

namespace Selnevel.elroVo.Common.BrowserSystemSettingsPlugin
{
    /// <summary>
    /// システム設定プラグイン共通定義
    /// </summary>
    internal static class CDtDefines
    {
        #region 定数

        /// <summary>モジュールID システム設定ダイアログ</summary>
        public const string MODULE_ID_SYSTEM_SETTING_DIALOG = "MSS";

        #endregion 定数

        #region フィールド

        /// <summary>ロガーフィールド</summary>
        public static readonly CIwLogger Logger = CIwLogManager.GetLogger(MODULE_ID_SYSTEM_SETTING_DIALOG);

        #endregion フィールド

    }

}
