/*
 * Rounds the tab paper format attribute of the document print settings. When the inherited check
 * IsRoundTabPaperCustomSettings says the tab settings must be rounded, the stored format is reset
 * to the value held in DefaultPrintSettings. Whether the format is valid at all is decided by
 * IsValidInsertionSheetSubAttribute, keyed on the parent TabPaper attribute, which is the same
 * rule the other tab paper commands use.
 */
using Selnevel.elroVo.Binder.Common;
namespace Selnevel.elroVo.Binder.Conflict.Command
{
    /// <summary>
    /// 「見出し（タブ）紙のサイズ」属性用の補正コマンド。
    /// </summary>
    internal class CDtIndexTabPaperFormatRoundCommand : CDtTabPaperBaseRoundCommand
    {
        /// <summary>
        /// 自クラスが制御する属性IDを取得する。
        /// </summary>
        protected override DtAttribute AttributeID
        {
            get
            {
                // The attribute this command corrects is TabPaperFormat, but its validity below is
                // checked against TabPaper, not against this ID.
                return DtAttribute.TabPaperFormat;
            }
        }


        public CDtIndexTabPaperFormatRoundCommand(CDtRoundCommandParameter i_parameter)
            : base(i_parameter)
        {
        }

        #region 見出し（タブ）紙のサイズ[29]属性の補正コマンド

        /// <summary>
        /// 印刷設定の選択可能な値へ補正する（デバイスが未サポートの処理に限る）。
        /// </summary>
        /// <param name="i_documentAlternative">ドキュメント属性選択肢</param>
        /// <param name="i_changedAttribute">今回の処理により変更された属性</param>
        /// <param name="io_documentPrintSettings">印刷設定（更新対象）</param>
        /// <remarks>
        /// <paramref name="io_documentPrintSettings"/>が非同期で破棄された場合はこのメソッドはなにもしない。
        /// </remarks>
        override public void RoundDocumentValueByOtherAttributeModification(CDtAttributeAlternativeDocument i_documentAlternative, CDtAttributeData i_changedAttribute, ref IDtPrintSettings io_documentPrintSettings)
        {
            try
            {
                if (IsRoundTabPaperCustomSettings(io_documentPrintSettings))
                {
                    // 見出し（タブ）紙の設定を補正する場合は
                    // 見出し（タブ）紙のサイズをデフォルト値にする


                    DtTabPaperFormat defaultTabPaperFormat
                        = (DtTabPaperFormat)DefaultPrintSettings.GetValue(DtAttribute.TabPaperFormat);

                    // Only the format is overwritten here. The custom tab data is reset by
                    // CDtTabPaperCustomSettingsRoundCommand under the same
                    // IsRoundTabPaperCustomSettings condition.
                    io_documentPrintSettings.SetValue(DtAttribute.TabPaperFormat
                        , defaultTabPaperFormat);
                }
            }
            finally
            {
            }

        }

        /// <summary>
        /// ドキュメント属性の値が有効な値か判定する。
        /// </summary>
        /// <param name="i_documentPrintSettings">印刷設定</param>
        /// <returns>引数の印刷設定が有効な値の場合<b>true</b>、それ以外の場合<b>false</b></returns>
        override public bool IsValidDocumentAttribute(IDtPrintSettings i_documentPrintSettings)
        {
            bool ret = false;

            try
            {
                // The format counts as valid exactly when the sub-attribute check on the parent
                // TabPaper attribute passes; the stored format value itself is never inspected.
                ret = IsValidInsertionSheetSubAttribute(DtAttribute.TabPaper, i_documentPrintSettings);
            }
            finally
            {
            }

            return ret;
        }

        #endregion
    }
}
