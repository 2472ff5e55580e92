using System;
using Selnevel.iW.Common.Library.Log;

namespace Selnevel.elroVo.Binder.PrinterProperty
{
    /// <summary>
    /// elroVo.Binder.PrinterProperty共通定義クラス
    /// </summary>
    internal static class CDtDefines
    {
        /// <summary>
        /// コンポーネント番号
        /// </summary>
        internal const String COMPONENT_ID = "BinderLib";

        /// <summary>
        /// モジュール番号（オブジェクト）
        /// </summary>
        internal const String MODULE_ID    = "PPD";

        //
        //API定義
        //

        /// <summary>
        /// ウィンドウキャプションのバッファ長
        /// </summary>
        internal const Int32 WINDOW_CAPTION_BUFFER_LEN = 256;

        /// <summary>
        /// ダイアログ共通制御ボタンID
        /// </summary>
        internal const Int32 DIALOG_ID_OK = 1; 

        internal const Int32 ErrorMemoryAllocationFailed = 6;

        //
        //共通
        //

        /// <summary>
        /// ロガーオブジェクトを取得します
        /// </summary>
        public static CIwLogger Logger
        {
            // A logger is fetched from the log manager on every access. All classes here log under
            // MODULE_ID.
            get { return CIwLogManager.GetLogger(MODULE_ID); }
        }
    }
}
