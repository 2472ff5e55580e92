/*
 * Extends the shared import result with the message data shown when an import fails.
 * CDtImportLibrary creates it as NG, each failing step fills MessageData, and it is returned to
 * callers as the base result type.
 */
namespace Selnevel.elroVo.DMS.LibraryManager.SettingImport
{
    using Selnevel.elroVo.Library.UI;
    using System;    

    /// <summary>
    /// インポート結果を保持するクラス(拡張用)
    /// </summary>
    [System.CLSCompliant(false)]
    public class CDtImportResultEx : Selnevel.elroVo.Common.Configuration.Import.CDtImportResult
    {
        /// <summary>
        /// インポート失敗時メッセージボックスに表示するメッセージ
        /// </summary>
        public CDtMessageData MessageData { get; set; }

        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="i_result">インポート結果</param>
        public CDtImportResultEx(Selnevel.elroVo.Common.Configuration.Import.DtImportResultKinds i_result)
        {
            // The result kind is set on the base property; MessageData stays null until a step or
            // ImportUserData's finally block assigns it.
            base.Result = i_result;
        }
    }    
}
