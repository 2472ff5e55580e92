/*
 * Rounds the paper height (用紙サイズ(縦)) through base helpers for small paper width and height, one
 * for document settings and one for chapter settings. Chapter-level validity comes from
 * IsValidChapterSmallPaperAttribute. No document-level validity override appears here, so that
 * check stays with the base class.
 */
using Selnevel.elroVo.Binder.Common;
using Selnevel.elroVo.Binder.Device;

namespace Selnevel.elroVo.Binder.Conflict.Command
{
    /// <summary>
    /// 用紙サイズ(縦) 丸め処理クラス。
    /// </summary>
    internal class CDtPaperHeightRoundCommand : CDtRoundCommand
    {
        /// <summary>
        /// 属性IDを取得する。
        /// </summary>
        /// <remarks>
        /// 取得する属性IDは以下のとおり。
        /// DtAttribute.PaperHeight 用紙サイズ(縦)
        /// </remarks>
        protected override DtAttribute AttributeID { get { return DtAttribute.PaperHeight; } }

        /// <summary>
        /// コンストラクタ。
        /// </summary>
        /// <param name="i_parameter">共通情報リストクラス</param>
        public CDtPaperHeightRoundCommand(CDtRoundCommandParameter i_parameter) : base(i_parameter)
        {
        }

        /// <summary>
        /// 文書単位の属性値を、
        /// 他属性値の変化を上手く補正できるように丸め処理を行う。
        /// </summary>
        /// <param name="io_documentPrintSettings">文書単位の印刷オプション情報</param>
        public override void UpdateDocumentValue(ref IDtPrintSettings io_documentPrintSettings)
        {
            try
            {
                // Only the settings object is passed, so the helper decides from those settings
                // alone which width and height values to change.
                UpdateDocumentSmallPaperWidthHeight(ref io_documentPrintSettings);
            }
            finally
            {
            }
        }

        /// <summary>
        /// 章単位の属性値を、
        /// 他属性値の変化を上手く補正できるように丸め処理を行う。
        /// </summary>
        /// <param name="io_chapterPrintSettings">章単位の印刷オプション情報</param>
        public override void UpdateChapterValue(IDtPrintSettings i_documentPrintSettings, ref IDtPrintSettings io_chapterPrintSettings)
        {
            try
            {
                // The helper receives only the chapter settings, so its result cannot depend on
                // the i_documentPrintSettings argument.
                UpdateChapterSmallPaperWidthHeight(ref io_chapterPrintSettings);
            }
            finally
            {
            }
        }

        /// <summary>
        /// 現在設定されている属性が利用可能かを判定する。
        /// </summary>
        /// <param name="i_documentPrintSettings">文書単位の属性情報クラス</param>
        /// <param name="i_chapterPrintSettings">章単位の属性情報クラス</param>
        /// <returns>現在設定されている属性値が利用可能である場合はtrue</returns>
        public override bool IsValidChapterAttribute(IDtPrintSettings i_documentPrintSettings, IDtPrintSettings i_chapterPrintSettings)
        {
            bool isValid = true;

            try
            {
                // The result is the small-paper check on the document settings, and it always
                // replaces the initial true.
                isValid = IsValidChapterSmallPaperAttribute(i_documentPrintSettings);
            }
            finally
            {
            }

            return isValid;
        }
    }
}
