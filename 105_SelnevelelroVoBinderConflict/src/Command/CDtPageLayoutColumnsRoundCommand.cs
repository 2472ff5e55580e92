using Selnevel.elroVo.Binder.Common;
using Selnevel.elroVo.Binder.Device;

namespace Selnevel.elroVo.Binder.Conflict.Command
{
    /// <summary>
    /// ページレイアウト列数 丸め処理クラス。
    /// </summary>
    /// <remarks>
    /// 丸め規則は以下のとおり。
    /// 文書単位で、ページレイアウトが行(列指定)の場合、かつ
    /// 文書単位で、行数が列数よりも大きければ行数の値を列数と入れ替える。
    /// 章単位で、章単位のページレイアウトが行(列指定)の場合、かつ
    /// 章単位で、行数が列数よりも大きければ行数の値を列数と入れ替える。
    /// 以上。
    /// </remarks>
    internal class CDtPageLayoutColumnsRoundCommand : CDtRoundCommand
    {
        /// <summary>
        /// 属性IDを取得する。
        /// </summary>
        /// <remarks>
        /// 取得する属性IDは以下のとおり。
        /// DtAttribute.PageLayoutColumns ページレイアウト列数
        /// </remarks>
        protected override DtAttribute AttributeID { get { return DtAttribute.PageLayoutColumns; } }

        /// <summary>
        /// コンストラクタ。
        /// </summary>
        /// <param name="i_parameter">共通情報リストクラス</param>
        public CDtPageLayoutColumnsRoundCommand(CDtRoundCommandParameter i_parameter)
            : base(i_parameter)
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
                // The rows command calls this same base helper, so a change to either columns or
                // rows goes through one routine.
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
                // This is the chapter variant of the shared helper. The document settings are
                // passed along with the chapter's.
                this.UpdateChapterPageLayoutColumnsRows(i_documentPrintSettings, ref io_chapterPrintSettings);
            }
            finally
            {
            }
        }
    }
}
