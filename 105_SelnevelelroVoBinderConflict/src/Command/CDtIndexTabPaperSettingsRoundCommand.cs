/*
 * Correction command for the tab print settings attribute. It overrides only the validity check,
 * which is decided by IsValidInsertionSheetSubAttribute on the parent TabPaper attribute like the
 * other tab paper commands. All rounding behaviour is left to CDtTabPaperBaseRoundCommand.
 */
using Selnevel.elroVo.Binder.Common;
namespace Selnevel.elroVo.Binder.Conflict.Command
{
    /// <summary>
    /// 「見出し紙（タブ紙）の設定」属性用の補正コマンド
    /// </summary>
    internal class CDtIndexTabPaperSettingsRoundCommand : CDtTabPaperBaseRoundCommand
    {
        /// <summary>
        /// 自クラスが制御する属性IDを取得する。
        /// </summary>
        protected override DtAttribute AttributeID
        {
            get
            {
                return DtAttribute.TabPrintSettings;
            }
        }


        public CDtIndexTabPaperSettingsRoundCommand(CDtRoundCommandParameter i_parameter)
            : base(i_parameter)
        {
        }

        /// <summary>
        /// ドキュメント属性の値が有効な値か判定する。
        /// </summary>
        /// <param name="i_documentPrintSettings">印刷設定</param>
        /// <returns>引数の印刷設定が有効な値の場合<b>true</b>、それ以外の場合<b>false</b></returns>
        override public bool IsValidDocumentAttribute(IDtPrintSettings i_documentPrintSettings)
        {
            bool ret = true;

            try
            {
                // This overwrites the initial value of ret, so the result rests entirely on the
                // TabPaper sub-attribute check.
                ret = IsValidInsertionSheetSubAttribute(DtAttribute.TabPaper, i_documentPrintSettings);
            }
            finally
            {
            }

            return ret;
        }
    }
}
