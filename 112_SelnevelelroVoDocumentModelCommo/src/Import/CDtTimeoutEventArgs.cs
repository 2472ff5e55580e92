/*
 * Event data for a timeout notification. It holds two settable values, a retry flag and a choice
 * of post-timeout processing, plus a string form for logging.
 */
using System;
using System.Globalization;

namespace Selnevel.elroVo.DocumentModel.Common.Import
{
    /// <summary>
    /// タイムアウトイベントハンドルの引数クラス
    /// </summary>
    public class CDtTimeoutEventArgs : EventArgs
    {
        /// <summary>
        /// リトライを実施するのかどうかを保持するプロパティ
        /// </summary>
        public bool IsAcceptRetry { get; set; }

        /// <summary>
        /// タイムアウト後処理の指定を保持するプロパティ
        /// </summary>
        public DtTimeoutPostProcessing TimeoutPostProcessing { get; set; }

        /// <summary>
        /// 描画用文字列の設定
        /// </summary>
        /// <returns>描画用文字列</returns>
        public override string ToString()
        {
            // TimeoutPostProcessing is printed under the label ImportTimeoutStatus, so log
            // searches must use that label.
            return string.Format(CultureInfo.CurrentCulture, "Base: {0} IsAcceptRetry: {1}, ImportTimeoutStatus: {2}", base.ToString(), IsAcceptRetry, TimeoutPostProcessing);
        }
    }
}
