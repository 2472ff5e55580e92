/*
 * Base class for tab-paper rounding commands that adds a test deciding whether the custom tab
 * settings need rounding. The test passes only when the TabPaper sub-attribute is valid and the
 * tab paper format is CustomTab, either now or before its latest recorded change. The stored
 * CDtTabCustomData shape must also name a paper ID that differs from the current PaperSize.
 */
using System.Linq;

using Selnevel.elroVo.Binder.Common;

namespace Selnevel.elroVo.Binder.Conflict.Command
{
    /// <summary>
    /// タブ挿入共通属性をラウンド処理するためのコマンドの基底クラス
    /// </summary>
    internal abstract class CDtTabPaperBaseRoundCommand : CDtInsertionSheetBaseRoundCommand
    {
        public CDtTabPaperBaseRoundCommand(CDtRoundCommandParameter i_parameter)
            : base(i_parameter)
        {
        }

        /// <summary>
        /// タブ用紙タブ設定をラウンドするかを判定する
        /// </summary>
        /// <param name="i_documentPrintSettings"></param>
        /// <returns>true: ラウンドが必要,false:ラウンドが不要</returns>
        protected bool IsRoundTabPaperCustomSettings(IDtPrintSettings i_documentPrintSettings)
        {
            // ラウンドが必要かどうかを判定
            bool roundNecessity = false;

            // 挿入タブ用紙設定機能は対応機種か(タブ属性帯有無で判定)
            var isValiTabPaperCustomSettings = this.IsValidInsertionSheetSubAttribute(DtAttribute.TabPaper, i_documentPrintSettings);
            // When the tab paper sub-attribute is not valid for the document, no further value is
            // read and the result stays false.
            if (isValiTabPaperCustomSettings)
            {
                // タブ用紙形式
                DtTabPaperFormat tabPaperFormat = (DtTabPaperFormat)i_documentPrintSettings.GetValue(DtAttribute.TabPaperFormat);

                // 属性変更前の値
                DtTabPaperFormat beforeTabPaperFormat = tabPaperFormat;

                // The last matching history entry is the most recent change, so its BeforeValue is
                // used; when there is no entry, the current format stands in for the earlier one.
                if (this.ChangedHistory.Any(element => element.AttributeID == DtAttribute.TabPaperFormat))
                {
                    // 変更されているかを判定
                    var data = this.ChangedHistory.Last(element => element.AttributeID == DtAttribute.TabPaperFormat);
                    if (data != null) beforeTabPaperFormat = (DtTabPaperFormat)data.BeforeValue;
                }

                // タブ用紙形式が「タブ用紙タブ設定」か検索                   
                if (DtTabPaperFormat.CustomTab == tabPaperFormat || DtTabPaperFormat.CustomTab == beforeTabPaperFormat)
                {
                    // 変更前のタブ用紙IDを取り出す
                    var tabBeforePaperId = (int)i_documentPrintSettings.GetValue(DtAttribute.PaperSize);

                    // タブ用紙設定
                    var tabPaperTabCustomSettings = i_documentPrintSettings.GetValue(DtAttribute.TabCustomData) as CDtTabCustomData;
                    // A missing value, or one that is not CDtTabCustomData, fails the as-cast and
                    // yields false. Example: format CustomTab, shape paper ID 5 and PaperSize 7
                    // gives true.
                    if (tabPaperTabCustomSettings != null && tabPaperTabCustomSettings.Shape.PaperID != tabBeforePaperId)
                    {
                        // ラウンドが必要
                        roundNecessity = true;
                    }
                }
            }

            return roundNecessity;
        }
    }
}
