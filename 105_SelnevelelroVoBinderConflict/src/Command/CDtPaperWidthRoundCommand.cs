/*
 * Handles the paper-width attribute by passing all of its work to the base command's small-paper
 * helpers. The document and chapter updates hand their settings by ref to those helpers, so any
 * change they make reaches the caller. Chapter validity is decided by the base small-paper check.
 */
using Selnevel.elroVo.Binder.Common;
using Selnevel.elroVo.Binder.Device;

namespace Selnevel.elroVo.Binder.Conflict.Command
{
    /// <summary>
    /// 用紙の幅系の属性を想定する有効成果物を取得するクラス
    /// </summary>
    internal class CDtPaperWidthRoundCommand : CDtRoundCommand
    {
        /// <summary>
        /// 属性IDを取得します。
        /// </summary>
        protected override DtAttribute AttributeID
        {
            get
            {
                return DtAttribute.PaperWidth;
            }
        }

        /// <summary>
        /// 初期化したデータを指定して、本クラスのインスタンスを初期化する。
        /// </summary>
        /// <param name="i_parameter">初期化データ</param>
        public CDtPaperWidthRoundCommand(CDtRoundCommandParameter i_parameter)
            : base(i_parameter)
        {
        }

        #region 各インタフェースの実装
        /// <summary>
        /// 文書に対して、文書の値を有効成果物として返却する。(遷移先は「文書」内部に統制属性名が変わった場合)
        /// </summary>
        /// <param name="io_documentPrintSettings">有効成果物取得元の値（設定値）</param>
        public override void UpdateDocumentValue(ref IDtPrintSettings io_documentPrintSettings)
        {
            try
            {
                // The whole document update is done by the base helper, and this class adds no
                // width-specific step before or after it.
                this.UpdateDocumentSmallPaperWidthHeight(ref io_documentPrintSettings);
            }
            finally
            {
            }
        }

        /// <summary>
        /// 章の遷移先に対して、章の値を有効成果物として返却する。(遷移先は「文書」内部に統制属性名が変わった場合)
        /// </summary>
        /// <param name="i_documentPrintSettings">文書の設定値</param>
        /// <param name="io_chapterPrintSettings">有効成果物取得元の値（設定値）</param>
        public override void UpdateChapterValue(IDtPrintSettings i_documentPrintSettings, ref IDtPrintSettings io_chapterPrintSettings)
        {
            try
            {
                // The document settings argument is not passed on, so the helper sees only the
                // chapter settings.
                this.UpdateChapterSmallPaperWidthHeight(ref io_chapterPrintSettings);
            }
            finally
            {
            }
        }

        /// <summary>
        /// 文書の設定情報を参照して、章の設定値が有効かどうかを返却する。
        /// </summary>
        /// <param name="i_documentPrintSettings">文書の設定値</param>
        /// <param name="i_chapterPrintSettings">章の設定値</param>
        /// <returns>
        /// true: 有効（設定値からの削除対象ではない）
        /// false: 無効（設定値からの削除対象）
        /// </returns>
        public override bool IsValidChapterAttribute(IDtPrintSettings i_documentPrintSettings, IDtPrintSettings i_chapterPrintSettings)
        {
            bool result = true;
            try
            {
                // The verdict is taken from the document settings alone, and the chapter settings
                // are not examined.
                result = this.IsValidChapterSmallPaperAttribute(i_documentPrintSettings);
            }
            finally
            {
            }

            return result;
        }
        #endregion
    }
}
