/*
 * Validates the manuscript adjustment attribute and does not override any rounding step. The check
 * runs the base class's document-target validation first and then rejects a document whose
 * PaperSize value is 0, so the attribute is only valid when both checks pass.
 */
using Selnevel.elroVo.Binder.Common;

namespace Selnevel.elroVo.Binder.Conflict.Command
{
    /// <summary>
    /// 【丸め】原稿調整モードに対して有効性をチェックを行うコマンドクラスです。
    /// </summary>
    internal class CDtManuscriptAdjustmentRoundCommand : CDtRoundCommand
    {
        /// <summary>
        /// 属性ID
        /// </summary>
        protected override DtAttribute AttributeID
        {
            get { return DtAttribute.ManuscriptAdjustment; }
        }

        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="i_parameter">パラメタ</param>
        public CDtManuscriptAdjustmentRoundCommand(CDtRoundCommandParameter i_parameter)
            : base(i_parameter) { }

        /// <summary>
        /// 【参照権】ドキュメントの属性値が、不当な属性値かどうかを判定する。
        /// </summary>
        /// <param name="i_documentPrintSettings">ドキュメントの印刷設定</param>
        /// <returns>判定の結果、true = 有効, false = 不当</returns>
        public override bool IsValidDocumentAttribute(IDtPrintSettings i_documentPrintSettings)
        {
            bool valid = true;

            try
            {                
                // 【参照権】ドキュメントの属性値が、不当な属性値かどうかを判定する。
                if (valid)
                {
                    // The generic document check runs first; the paper size check below is only
                    // reached when it passes.
                    valid = this.IsValidAttribute (DtAttributeTarget.Document, i_documentPrintSettings);
                }

                // 原稿サイズが無効の場合はNG
                if (valid)
                {
                    // The paper size is unboxed straight to int, so the stored value must be
                    // int-backed.
                    int inputPaper = (int)i_documentPrintSettings.GetValue(DtAttribute.PaperSize);
                    // A PaperSize of 0 fails validation even when the generic check succeeded.
                    if (inputPaper == 0)
                    {
                        valid = false;
                    }
                }
            }
            finally
            {
            }

            // True means the attribute is valid for this document.
            return valid;
        }
    }
}
