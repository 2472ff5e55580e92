/*
 * Shows a modal dialog for choosing a document's first-page and last-page print settings, and
 * writes back only the values the user changed. The static CanExecute decides availability without
 * needing an instance. An instance wraps one IDtPrintSettingsCommon, which supplies the current
 * document values and also receives the updates. Execute builds the dialog and its view model,
 * fills the view model through getPrintPageValue, and hands over reflectCallback as a delegate.
 * When that callback runs, it re-reads the document values, compares them with the view model and
 * sends a dictionary of the attributes that differ. Once the view model has been created, it is
 * terminated in a finally block whether the dialog closes normally or an exception escapes.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.Windows;
using Selnevel.iW.Common.Library.Log;
using Selnevel.elroVo.Binder.Common;
using Selnevel.elroVo.Editor.Binder.Editor.View.Dialog;
using Selnevel.elroVo.Editor.Binder.Editor.ViewModel;
using Selnevel.elroVo.Editor.Binder.Editor.ViewModel.Dialog;
using Selnevel.elroVo.Editor.Integrate.Editor.Common;
namespace Selnevel.elroVo.Editor.Binder.Editor.Processor
{
    /// <summary>
    /// 先頭/最終指定印刷処理
    /// </summary>
    internal class CDtFirstPageLastPageProcessor
    {
        #region 定数定義

        /// <summary>
        /// ログ出力用クラス名
        /// </summary>
        private const string LOG_CLASS_NAME = "CDtFirstPageLastPageProcessor.";

        #endregion

        #region デフォルトコンストラクタ

        /// <summary>
        /// デフォルトコンストラクタ
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1011:ConsiderPassingBaseTypesAsParameters", Justification = "elroVo.Design 決定事項")]
        private CDtFirstPageLastPageProcessor()
        {
        }

        #endregion

        #region コンストラクタ

        /// <summary>
        /// コンストラクタ
        /// </summary>
        [SuppressMessage("Microsoft.Mobility", "CA1601:DoNotUseTimersThatPreventPowerStateChanges", Justification = "TimerクラスのDispose処理を実装済み（テストケースはTimerクラスを利用していないがメソッド自体の解析にひっかかってしまう）")]
        public CDtFirstPageLastPageProcessor(IDtPrintSettingsCommon i_printSettingsCommon)
        {
            try
            {
                CDtDefines.Logger.LogFunctionStart(LOG_CLASS_NAME + "CDtFirstPageLastPageProcessor", "Argument1 = {0}", i_printSettingsCommon);
                // A null settings object is refused here because Execute, getPrintPageValue and
                // reflectCallback all dereference m_printSettingsCommon without checking it again.
                // The surrounding finally still writes the end log entry when this throws.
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
                    LOG_CLASS_NAME + "CDtFirstPageLastPageProcessor",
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

        #region 実行可否もろもろ

        /// <summary>
        /// 先頭/最終指定印刷処理の実行可否
        /// </summary>
        public static bool CanExecute(CDtBinderCacheDataManager i_cacheData, DtPrintStyle i_printerStyle)
        {
            // Starts false and becomes true only when all three conditions hold: the cache exists,
            // its PrintMode is ApplicationMode, and the style is not Booklet. For example,
            // ApplicationMode with Booklet returns false. A null cache also returns false, and the
            // other two conditions are then not checked.
            bool isExecute = false;
            //印刷モードが一致し、かつ印刷スタイル設定が「見開き印刷」以外の場合に実行が可能となります。
            if ((i_cacheData != null) &&
                (DtPrintMode.ApplicationMode == i_cacheData.PrintMode) &&
                (DtPrintStyle.Booklet != i_printerStyle))
            {
                isExecute = true;
            }
            return isExecute;
        }

        #endregion

        #region 主処理

        /// <summary>
        /// 先頭/最終指定印刷処理処理の実行
        /// </summary>
        public void Execute()
        {
            // Declared before the try so the finally block can reach it. It stays null if the
            // dialog or the view model constructor throws, and Terminate is then skipped.
            CDtFirstPageLastPageViewModel viewModel = null;
            try
            {
                CDtDefines.Logger.LogFunctionStart(LOG_CLASS_NAME + "Execute");

                CDtFirstPageLastPageDialog win = new CDtFirstPageLastPageDialog();

                // Execute itself writes nothing back to the document. Changes reach it only
                // through reflectCallback, whenever the view model invokes it.
                viewModel = new CDtFirstPageLastPageViewModel(m_printSettingsCommon.GetBinderStatusViewModel(), this.reflectCallback);

                viewModel.Initialize();

                // The document values are loaded after Initialize. A missing value falls back to
                // the first enum member, as getPrintPageValue describes.
                viewModel.PrintFirstPage = this.getPrintPageValue<DtPrintFirstPage>(DtAttribute.PrintFirstPage);
                viewModel.PrintLastPage = this.getPrintPageValue<DtPrintLastPage>(DtAttribute.PrintLastPage);

                // Called only after both page properties have been set from the document, so the
                // assignments just made fall inside whatever change state it resets.
                viewModel.ResetChange();

                win.DataContext = viewModel;
                // The owner is the window of the current thread, so the modal dialog is attached
                // to that window.
                win.Owner = CDtUIUtility.GetCurrentThreadWindow();

                // Blocks until the dialog closes. The nullable result is only logged and does not
                // decide here whether anything is saved.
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
                    // Runs on both normal return and exception, but only when the view model was
                    // actually constructed.
                    viewModel.Terminate();
                }
                CDtDefines.Logger.LogFunctionEnd(
                    LOG_CLASS_NAME + "Execute");
            }
        }

        #endregion

        #region 印刷設定情報の取得

        /// <summary>
        /// 印刷設定情報の取得
        /// </summary>
        /// <typeparam name="T">取得する型情報</typeparam>
        /// <param name="i_attribute">ドキュメント属性</param>
        /// <returns>ドキュメント属性の値</returns>
        /// <remarks>
        /// パラメータが不正な場合でも照会２画面では強制的に表示させる必要があるため取得できなかった場合でもデフォルト値を設定する
        /// </remarks>
        private T getPrintPageValue<T>(DtAttribute i_attribute)
        {
            // The default is element 0 of Enum.GetValues, which sorts members by their underlying
            // value. A null document value therefore yields the lowest-valued member. T must be an
            // enum type, or GetValues throws.
            T value = (T)Enum.GetValues(typeof(T)).GetValue(0);
            try
            {
                CDtDefines.Logger.LogLocalFunctionStart(LOG_CLASS_NAME + "getPrintPageValue",
                    "Argument1 = {0}",
                    i_attribute);

                object docValue = this.m_printSettingsCommon.GetDocumentValue(i_attribute);
                if (docValue != null)
                {
                    // A non-null value is unboxed straight to T. A value of an incompatible type
                    // throws InvalidCastException instead of falling back to the default.
                    value = (T)docValue;
                }
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd(LOG_CLASS_NAME + "getPrintPageValue",
                    "Return = {0}",
                    value);
            }

            return value;
        }

        #endregion

        #region 先頭/最終指定印刷処理画面反映処理

        /// <summary>
        /// 先頭/最終指定印刷処理画面反映処理
        /// </summary>
        /// <param name="i_viewModel">先頭/最終指定印刷処理ViewModel</param>
        [SuppressMessage("Microsoft.Maintainability", "CA1502:AvoidExcessiveComplexity", Justification = "elroVo.Design 決定事項（循環的複雑度は全角15文字以内）")]
        private void reflectCallback(CDtFirstPageLastPageViewModel i_viewModel)
        {
            try
            {
                CDtDefines.Logger.LogLocalFunctionStart(LOG_CLASS_NAME + "reflectCallback",
                    "Argument1 = {0}",
                    i_viewModel);

                // A null view model skips everything, and nothing is sent.
                if (i_viewModel != null)
                {
                    // Holds only the attributes that differ. Each comparison re-reads the document
                    // through getPrintPageValue, so it compares against the document's current
                    // value rather than the value loaded when the dialog opened.
                    var printSettings = new Dictionary<DtAttribute, object>();

                    //先頭指定値の設定(変更が発生した場合のみ変更情報として登録して送信)
                    if (this.getPrintPageValue<DtPrintFirstPage>(DtAttribute.PrintFirstPage) != i_viewModel.PrintFirstPage)
                    {
                        printSettings.Add(DtAttribute.PrintFirstPage, i_viewModel.PrintFirstPage);
                    }

                    //最終指定値の設定(変更が発生した場合のみ変更情報として登録して送信)
                    if (this.getPrintPageValue<DtPrintLastPage>(DtAttribute.PrintLastPage) != i_viewModel.PrintLastPage)
                    {
                        // For example, if only the last page changed, the dictionary holds a
                        // single PrintLastPage entry. If neither changed, the count is zero and
                        // SetDocumentPrintSettings is not called at all.
                        printSettings.Add(DtAttribute.PrintLastPage, i_viewModel.PrintLastPage);
                    }
                    //更新情報が存在する場合
                    if (0 < printSettings.Count)
                    {
                        //Libraryに送信として先頭最終指定印刷設定を送信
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
    }
}
