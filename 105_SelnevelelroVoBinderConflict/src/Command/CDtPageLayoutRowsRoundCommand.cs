/*
 * Rounds the page layout row count (ページレイアウト行数) by handing both document and chapter updates to
 * the base helpers UpdateDocumentPageLayoutColumnsRows and UpdateChapterPageLayoutColumnsRows.
 * These are the same helpers the column count command calls, so rows and columns go through one
 * common routine.
 */
using Selnevel.elroVo.Binder.Common;
using Selnevel.elroVo.Binder.Device;

namespace Selnevel.elroVo.Binder.Conflict.Command
{
    /// <summary>
    /// ページレイアウト行数 丸め処理クラス。
    /// </summary>
    internal class CDtPageLayoutRowsRoundCommand : CDtRoundCommand
    {
        /// <summary>
        /// 属性IDを取得する。
        /// </summary>
        /// <remarks>
        /// 取得する属性IDは以下のとおり。
        /// DtAttribute.PageLayoutRows ページレイアウト行数
        /// </remarks>
        protected override DtAttribute AttributeID { get { return DtAttribute.PageLayoutRows; } }

        /// <summary>
        /// コンストラクタ。
        /// </summary>
        /// <param name="i_parameter">共通情報リストクラス</param>
        public CDtPageLayoutRowsRoundCommand(CDtRoundCommandParameter i_parameter) : base(i_parameter)
        {
        }

        /// <summary>
        /// 文書単位の属性値と、
        /// 他属性値の変化を上手く補正できるように丸め処理を行う。
        /// </summary>
        /// <param name="io_documentPrintSettings">文書単位の印刷オプション情報</param>
        public override void UpdateDocumentValue(ref IDtPrintSettings io_documentPrintSettings)
        {
            try
            {
                // Passed by ref, so the helper can replace the settings object as well as change
                // its values.
                this.UpdateDocumentPageLayoutColumnsRows(ref io_documentPrintSettings);
            }
            finally
            {
            }
        }

        /// <summary>
        /// 章単位の属性値を、
        /// 他属性値の変化を上手く補正できるように丸め処理を行う。
        /// </summary>
        /// <param name="i_documentPrintSettings">文書単位の印刷オプション情報</param>
        /// <param name="io_chapterPrintSettings">章単位の印刷オプション情報</param>
        public override void UpdateChapterValue(IDtPrintSettings i_documentPrintSettings, ref IDtPrintSettings io_chapterPrintSettings)
        {
            try
            {
                // The document settings are passed by value and the chapter settings by ref, so
                // the helper can replace only the chapter settings.
                this.UpdateChapterPageLayoutColumnsRows(i_documentPrintSettings, ref io_chapterPrintSettings);
            }
            finally
            {
            }
        }
    }
}
