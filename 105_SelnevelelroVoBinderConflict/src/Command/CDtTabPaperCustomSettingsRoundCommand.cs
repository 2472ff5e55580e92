/*
 * Rounds the custom tab data attribute. When the inherited check IsRoundTabPaperCustomSettings
 * says the tab settings need rounding, the custom data is replaced by an empty value from
 * CDtTabDataManager. Validity follows the parent TabPaper attribute through
 * IsValidInsertionSheetSubAttribute, the same rule the format and settings commands use.
 */
using Selnevel.elroVo.Binder.Common;
using Selnevel.elroVo.Binder.Device;

namespace Selnevel.elroVo.Binder.Conflict.Command
{
    /// <summary>
    /// 「見出し紙（タブ紙）のカスタム設定」属性用の補正コマンド
    /// </summary>
    internal class CDtTabPaperCustomSettingsRoundCommand : CDtTabPaperBaseRoundCommand
    {
        /// <summary>
        /// 自クラスが制御する属性IDを取得する。
        /// </summary>
        protected override DtAttribute AttributeID
        {
            get
            {
                // This is the attribute this command resets. The TabPaper attribute it is
                // validated against is owned elsewhere.
                return DtAttribute.TabCustomData;
            }
        }


        public CDtTabPaperCustomSettingsRoundCommand(CDtRoundCommandParameter i_parameter)
            : base(i_parameter)
        {
        }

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
                // This uses the same condition as CDtIndexTabPaperFormatRoundCommand. When the
                // condition holds, the format is reset to its default there and the custom data is
                // emptied here.
                if (IsRoundTabPaperCustomSettings(io_documentPrintSettings))
                {
                    // 見出し（タブ）紙のカスタム設定を空に補正する。
                    io_documentPrintSettings.SetValue
                        (DtAttribute.TabCustomData
                        , CDtTabDataManager.CreateEmptyTabCustomData());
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
                // The result is decided by the TabPaper sub-attribute check alone, not by the
                // stored custom data.
                ret = IsValidInsertionSheetSubAttribute(DtAttribute.TabPaper, i_documentPrintSettings);
            }
            finally
            {
            }

            return ret;
        }
    }
}
