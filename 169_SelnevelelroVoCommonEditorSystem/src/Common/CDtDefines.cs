using Selnevel.iW.Common.Library.Log;

namespace Selnevel.elroVo.Common.EditorSystemSettingsPlugin.Common
{
    /// <summary>
    /// エディタ系システム設定プラグイン内のみで使用する定数定義
    /// </summary>
    internal static class CDtDefines
    {
        /// <summary>
        /// モジュールID(Logger、インポート/エクスポートのエラーコード "ESP000000" で使用)
        /// </summary>
        internal const string MODULE_ID = "ESP";

        /// <summary>
        /// ロガー
        /// </summary>
        internal static readonly CIwLogger LOGGER = CIwLogManager.GetLogger(MODULE_ID);
    }
}
