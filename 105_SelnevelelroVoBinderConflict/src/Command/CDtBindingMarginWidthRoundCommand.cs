/*
 * Supplies only the document-level validity rule for binding margin width. Every rounding override
 * is inherited from CDtRoundCommand.
 */
using Selnevel.elroVo.Binder.Common;

namespace Selnevel.elroVo.Binder.Conflict.Command
{
    internal class CDtBindingMarginWidthRoundCommand : CDtRoundCommand
    {
        protected override DtAttribute AttributeID
        {
            get
            {
                return DtAttribute.BindingMarginWidth;
            }
        }

        public CDtBindingMarginWidthRoundCommand(CDtRoundCommandParameter i_parameter)
            : base(i_parameter)
        {
        }

        /// <summary>
        /// ドキュメント印刷設定が丸め処理するドキュメント属性として有効かどうかを返却する
        /// </summary>
        /// <param name="i_documentPrintSettings">ドキュメント印刷設定</param>
        /// <returns>true:ドキュメント印刷設定は丸め処理するドキュメント属性として有効</returns>
        public override bool IsValidDocumentAttribute(IDtPrintSettings i_documentPrintSettings)
        {
            // Uses the same rule as binding location: valid when the base document check passes
            // and the paper size is not UserDefined. A custom paper size therefore takes margin
            // width out of document rounding.
            bool used = true;
            try
            {
                if (used)
                {
                    used = this.IsValidAttribute(DtAttributeTarget.Document, i_documentPrintSettings);
                }
                if (used)
                {
                    int paper_size = (int)i_documentPrintSettings.GetValue(DtAttribute.PaperSize);
                    if (paper_size == (int)DtPaperSize.UserDefined)
                    {
                        used = false;
                    }
                }
            }
            finally
            {
            }
            return used;
        }
    }
}
