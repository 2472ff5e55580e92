/*
 * Shows a modal dialog for a document's print area (margins, print-area type and the
 * manuscript-arrange option) and writes back only the settings that changed. Execute first reads
 * print style, paper orientation and binding location to set up the margin layout. It then loads
 * the margins, the area type, and the manuscript-arrange value together with its alternatives from
 * the facade agent into the view model. reflectCallback is passed to the view model as a delegate.
 * When it runs, it re-reads those three settings, compares them with the view model (margins
 * through isEqualsMarginArea) and sends a dictionary of the differences through
 * IDtPrintSettingsCommon. Once created, the view model is terminated in a finally block.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.Windows;
using Selnevel.iW.Common.Library;
using Selnevel.iW.Common.Library.Log;
using Selnevel.elroVo.Binder.Common;
using Selnevel.elroVo.Editor.Binder.Editor.BindingSource.Items;
using Selnevel.elroVo.Editor.Binder.Editor.FacadeAgent;
using Selnevel.elroVo.Editor.Binder.Editor.View.Dialog;
using Selnevel.elroVo.Editor.Binder.Editor.ViewModel.Dialog;
using Selnevel.elroVo.Editor.Integrate.Common;
using Selnevel.elroVo.Editor.Integrate.Editor.Common;
namespace Selnevel.elroVo.Editor.Binder.Editor.Processor
{
    /// <summary>
    /// 印刷領域設定処理処理クラス
    /// </summary>
    internal class CDtPrintAreaSettingProcessor
    {
        #region 定数定義

        /// <summary>
        /// ログ出力用クラス名
        /// </summary>
        private const string LOG_CLASS_NAME = "CDtPrintAreaSettingProcessor.";

        #endregion

        #region デフォルトコンストラクタ

        /// <summary>
        /// デフォルトコンストラクタ
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1011:ConsiderPassingBaseTypesAsParameters", Justification = "elroVo.Design 決定事項")]
        private CDtPrintAreaSettingProcessor()
        {
        }

        #endregion

        #region コンストラクタ

        /// <summary>
        /// コンストラクタ
        /// </summary>
        [SuppressMessage("Microsoft.Mobility", "CA1601:DoNotUseTimersThatPreventPowerStateChanges", Justification = "TimerクラスのDispose処理を実装済み（テストケースはTimerクラスを利用していないがメソッド自体の解析にひっかかってしまう）")]
        public CDtPrintAreaSettingProcessor(IDtPrintSettingsCommon i_printSettingsCommon)
        {
            try
            {
                CDtDefines.Logger.LogFunctionStart(LOG_CLASS_NAME + "CDtPrintAreaSettingProcessor", "Argument1 = {0}", i_printSettingsCommon);
                // A null settings object is refused because every later method dereferences
                // m_printSettingsCommon without checking it. The finally block still logs the end
                // of the constructor when this throws.
                if (i_printSettingsCommon == null)
                {
                    var exception = new ArgumentNullException("i_printSettingsCommon");
                    CDtDefines.Logger.LogError("{0}", exception.Message);
                    throw exception;
                }
                this.m_printSettingsCommon = i_printSettingsCommon;
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(
                    LOG_CLASS_NAME + "CDtPrintAreaSettingProcessor",
                    null);
            }
        }

        #endregion

        #region フィールド定義

        /// <summary>
        /// ドキュメント印刷設定共通
        /// </summary>
        private IDtPrintSettingsCommon m_printSettingsCommon = null;

        #endregion

        #region Baseクラスオーバーライドメソッド

        /// <summary>
        /// 情報文字列の作成
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods", MessageId = "0", Justification = "objを直接利用していません")]
        public override string ToString()
        {
            return CIwToStringFormatter.Format(CultureInfo.CurrentCulture, "Base", base.ToString());
        }

        #endregion

        #region 主処理

        /// <summary>
        /// 印刷領域設定処理の実行
        /// </summary>
        public void Execute()
        {
            // Declared outside the try so the finally block can call Terminate. It remains null if
            // construction fails before it is assigned.
            CDtPrintAreaSettingViewModel viewModel = null;
            try
            {
                CDtDefines.Logger.LogFunctionStart(LOG_CLASS_NAME + "Execute");

                CDtPrintAreaSettingDialog win = new CDtPrintAreaSettingDialog();
                viewModel = new CDtPrintAreaSettingViewModel(m_printSettingsCommon.GetBinderStatusViewModel(), this.reflectCallback);

                viewModel.Initialize();

                // The agent comes from the binder status view model. It is used only further down,
                // to fetch the list of manuscript-arrange alternatives.
                CDtFacadeAccessAgent agent = m_printSettingsCommon.GetBinderStatusViewModel().GetFacadeAccessAgent();
                object value = null;

                //印刷スタイル取得
                value = this.m_printSettingsCommon.GetDocumentValue(DtAttribute.PrintStyle);
                // Enum settings are unboxed with direct casts. A null document value therefore
                // throws NullReferenceException, and a value of another type throws
                // InvalidCastException. The finally block still runs in both cases.
                DtPrintStyle printStyle = (DtPrintStyle)value;

                //文書用紙縦横取得
                value = this.m_printSettingsCommon.GetDocumentValue(DtAttribute.PaperOrient);
                DtPaperOrient paperOrientation = (DtPaperOrient)value;

                //綴じ位置取得
                value = this.m_printSettingsCommon.GetDocumentValue(DtAttribute.BindingLocation);
                DtBindingLocation binding = (DtBindingLocation)value;

                //余白・印刷領域設定取得
                viewModel.SetMarginSettingInfomation(printStyle, paperOrientation, binding);

                //余白設定情報取得
                value = this.m_printSettingsCommon.GetDocumentValue(DtAttribute.MarginArea);
                // SetMarginSettingInfomation has already received style, orientation and binding
                // before the margin values arrive. The margin is read with as, so a missing value,
                // or one that is not a CDtMarginArea, reaches SetMarginArea as null instead of
                // throwing.
                viewModel.SetMarginArea(value as CDtMarginArea);

                //印刷領域設定取得
                value = this.m_printSettingsCommon.GetDocumentValue(DtAttribute.PrintAreaType);
                viewModel.SetPrintAreaSetting((DtPrintAreaType)value);

                //本扱い場所設定取得
                value = this.m_printSettingsCommon.GetDocumentValue(DtAttribute.ManuscriptArrange);
                // The options list comes from the facade agent, while the selected value comes
                // from the document. Both are passed to the view model in one call.
                IList<IDtAlternativeItem> list = agent.GetPrintSettingsAlternative(DtAlternativeKind.ManuscriptArrange);
                viewModel.SetManuscriptArrangeSetting(list, (DtManuscriptArrange)value);

                win.DataContext = viewModel;
                win.Owner = CDtUIUtility.GetCurrentThreadWindow();

                // Blocks until the dialog closes. The result is only logged; saving happens
                // through reflectCallback instead.
                bool? result = win.ShowDialog();
                CDtDefines.Logger.LogCommand(false,
                    win.GetType().FullName,
                    "Result[{0}]", result);
            }
            finally
            {
                //ViewModelの終了処理を呼ぶ
                if (viewModel != null)
                {
                    // Runs whether Execute returns normally or throws, provided the view model was
                    // created.
                    viewModel.Terminate();
                }
                CDtDefines.Logger.LogFunctionEnd(
                    LOG_CLASS_NAME + "Execute");
            }
        }

        #endregion

        #region 印刷領域設定画面反映処理

        /// <summary>
        /// 印刷領域設定画面反映処理
        /// </summary>
        /// <param name="i_viewModel">印刷領域設定処理ViewModel</param>
        [SuppressMessage("Microsoft.Maintainability", "CA1502:AvoidExcessiveComplexity", Justification = "elroVo.Design 決定事項（循環的複雑度は全角15文字以内）")]
        private void reflectCallback(CDtPrintAreaSettingViewModel i_viewModel)
        {
            try
            {
                CDtDefines.Logger.LogLocalFunctionStart(LOG_CLASS_NAME + "reflectCallback",
                    "Argument1 = {0}",
                    i_viewModel);

                // A null view model sends nothing.
                if (i_viewModel != null)
                {
                    //変更情報：≪ディクショナリ≫[   キー：(ドキュメント属性)DtAttribute ・ 値：(設定値)Object]
                    var printSettings = new Dictionary<DtAttribute, object>();

                    //余白設定の設定(変更が発生した場合のみ変更情報として登録して送信)
                    CDtMarginArea preMarginArea = this.m_printSettingsCommon.GetDocumentValue(DtAttribute.MarginArea) as CDtMarginArea;
                    // The previous margin is read from the document on every callback, so the
                    // comparison is against the document's current value, not the one loaded when
                    // the dialog opened.
                    CDtMarginArea setMarginArea = i_viewModel.GetMarginArea();
                    if (!isEqualsMarginArea(preMarginArea, setMarginArea))
                    {
                        // isEqualsMarginArea returns false when either side is null. A null on
                        // either side therefore always counts as a change, and the view model's
                        // margin, even if null, is added.
                        printSettings.Add(DtAttribute.MarginArea, setMarginArea);
                    }

                    //印刷領域設定の設定(変更が発生した場合のみ変更情報として登録して送信)
                    DtPrintAreaType preValue = (DtPrintAreaType)this.m_printSettingsCommon.GetDocumentValue(DtAttribute.PrintAreaType);
                    DtPrintAreaType setValue = i_viewModel.GetPrintAreaTypeValue();
                    // Area type and manuscript arrange are enums compared by value. Their direct
                    // casts from the document value throw if it is null.
                    if (preValue != setValue)
                    {
                        printSettings.Add(DtAttribute.PrintAreaType, setValue);
                    }

                    //本扱い場所設定の設定(変更が発生した場合のみ変更情報として登録して送信)
                    DtManuscriptArrange preArrange = (DtManuscriptArrange)this.m_printSettingsCommon.GetDocumentValue(DtAttribute.ManuscriptArrange);
                    DtManuscriptArrange setArrange = i_viewModel.GetManuscriptArrangeValue();
                    if (preArrange != setArrange)
                    {
                        // For example, with the margins and arrange unchanged but the area type
                        // changed, the dictionary holds one PrintAreaType entry. With no
                        // differences, SetDocumentPrintSettings is never called.
                        printSettings.Add(DtAttribute.ManuscriptArrange, setArrange);
                    }

                    //更新情報が存在する場合
                    if (0 < printSettings.Count)
                    {
                        //Libraryに送信として印刷領域設定を送信
                        m_printSettingsCommon.SetDocumentPrintSettings(printSettings);
                    }
                }
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd(LOG_CLASS_NAME + "reflectCallback");
            }
        }

        #endregion

        #region 余白情報の同値判定

        /// <summary>
        /// 余白情報の同値判定
        /// </summary>
        /// <param name="i_compareOriginal">比較情報１（左辺）</param>
        /// <param name="i_compareTarget">比較情報２（右辺）</param>
        /// <returns>判定結果(true：同値/false：同値でない)</returns>
        [SuppressMessage("Microsoft.Maintainability", "CA1502:AvoidExcessiveComplexity", Justification = "elroVo.Design 決定事項（循環的複雑度は全角15文字以内）")]
        private static bool isEqualsMarginArea(CDtMarginArea i_compareOriginal, CDtMarginArea i_compareTarget)
        {
            // Two margins count as equal only when both are non-null and all six margin properties
            // match with ==. Two null margins therefore compare as not equal.
            bool isEquals = false;
            if ((i_compareOriginal != null) &&
                (i_compareTarget != null))
            {
                // For example, two margins that differ only in InSideMargin give false, as does a
                // pair where only OutSideMargin differs.
                if ((i_compareOriginal.TopMargin == i_compareTarget.TopMargin) &&
                    (i_compareOriginal.BottomMargin == i_compareTarget.BottomMargin) &&
                    (i_compareOriginal.LeftMargin == i_compareTarget.LeftMargin) &&
                    (i_compareOriginal.RightMargin == i_compareTarget.RightMargin) &&
                    (i_compareOriginal.OutSideMargin == i_compareTarget.OutSideMargin) &&
                    (i_compareOriginal.InSideMargin == i_compareTarget.InSideMargin))
                {
                    isEquals = true;
                }
            }
            return isEquals;
        }

        #endregion
    }
}
