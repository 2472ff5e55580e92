/*
 * Adds a MessageData property to the base import result for message display, and sets the
 * inherited Result from the constructor argument.
 */
using Selnevel.elroVo.Common.Configuration.Import;
using Selnevel.elroVo.Library.UI;
using System;

namespace Selnevel.elroVo.Browser.SettingImport
{
    /// <summary>
    /// インポート結果クラス
    /// </summary>
    [CLSCompliant(false)]
    public class CDtImportResultEx : CDtImportResult
    {
        /// <summary>
        /// メッセージ表示用情報
        /// </summary>
        public CDtMessageData MessageData { get; set; }

        /// <summary>
        /// コンストラクター
        /// </summary>
        /// <param name="i_result">結果</param>
        public CDtImportResultEx(DtImportResultKinds i_result)
        {
            // Result is inherited from the base class; MessageData stays null until a caller
            // assigns it.
            Result = i_result;
        }
    }
}
