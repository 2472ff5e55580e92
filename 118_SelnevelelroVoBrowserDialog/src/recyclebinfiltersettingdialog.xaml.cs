/*
 * Lets the user choose a start and end date for filtering the recycle bin. The constructor loads
 * an initial condition from the dialog data, or a default one, into two date pickers. Once content
 * is rendered, both calendars are capped at a maximum date computed when the dialog was created,
 * and text changes keep OK enabled only while both date texts are non-empty. OK validates the
 * dates, then either returns Cancel if nothing changed or stores a new FilterCondition and returns
 * OK. Closing by any other means yields Cancel.
 */
using System;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using Selnevel.elroVo.Browser.Common;
using Selnevel.elroVo.Library.UI;

namespace Selnevel.elroVo.Browser.Dialog
{
    /// <summary>
    /// リサイクルビンフィルター設定ダイアログ
    /// </summary>
    public partial class CDtRecycleBinFilterSettingDialog : CDtDialogBase
    {
        #region メンバ定数

        /// <summary> 最大日時格制御 </summary>
        private DateTime m_displayDateEnd = CDtCategoryRecycleBinFilterCondition.GetMaxTime(DateTime.Now);

        #endregion メンバ定数

        #region メンバー

        /// <summary>初期状態</summary>
        private CDtCategoryRecycleBinFilterCondition m_initFilterCondition;

        #endregion メンバー

        #region UI制御

        /// <summary> 開始日時 </summary>
        private DateTime? StartDateTime
        {
            get { return m_startDatePicker.Value; }
            set { m_startDatePicker.Value = value; }
        }

        /// <summary> 終了日時 </summary>
        private DateTime? EndDateTime
        {
            get { return m_endDatePicker.Value; }
            set { m_endDatePicker.Value = value; }
        }

        #endregion UI制御

        #region プロパティ

        /// <summary> 指定されたフィルター条件 </summary>
        public CDtCategoryRecycleBinFilterCondition FilterCondition { get; private set; }

        #endregion プロパティ

        /// <summary>
        /// コンストラクタ
        /// </summary>
        public CDtRecycleBinFilterSettingDialog(CDtDialogData i_dialogData)
            : base(i_dialogData)
        {
            InitializeComponent();
            // Only a one-element object array whose element is a filter condition supplies initial
            // values; anything else falls back to a new default condition.
            object[] argList = i_dialogData == null ? null : i_dialogData.IndividualData as object[];
            CDtCategoryRecycleBinFilterCondition filterCondition = null;

            if (argList != null && argList.Length == 1)
            {
                filterCondition = argList[0] as CDtCategoryRecycleBinFilterCondition;
            }

            // m_initFilterCondition is never null after this line, and isSame uses it as the
            // baseline for detecting changes.
            m_initFilterCondition = filterCondition ?? new CDtCategoryRecycleBinFilterCondition();
            // The pickers are filled before windowContentRenderedEventHandler attaches the
            // TextChanged handlers, so loading these values does not run the OK-enable check.
            StartDateTime = m_initFilterCondition.StartDateTime;
            EndDateTime = m_initFilterCondition.EndDateTime;
            m_okButton.Focus();
        }

        #region UIイベント

        /// <summary>
        /// OKボタンClickイベントハンドラー
        /// エラーがあったら、エラーメッセージを表示する。
        /// 初期状態と同じなら、Result=Cancel。
        /// エラーがない場合と初期状態と同じでない場合、入力値を初期状態に格納。
        ///  Result=Ok
        /// を設定し、閉じる
        /// </summary>
        /// <param name="i_sender">送信者</param>
        /// <param name="i_e">Eventデータ</param>
        private void okButtonClickHandler(object i_sender, RoutedEventArgs i_e)
        {
            // showErrorMessage returns true when it displayed an error. In that case the dialog
            // stays open and the input is left as entered.
            if (!showErrorMessage())
            {
                CDtCategoryRecycleBinFilterCondition filterCondition =
                    new CDtCategoryRecycleBinFilterCondition(this.StartDateTime, this.EndDateTime);

                // Example: the dialog opens with start S and end E, and the user presses OK
                // without editing. Both Equals checks pass, Result becomes Cancel and
                // FilterCondition stays null, so callers only receive a condition together with
                // OK.
                if (this.isSame(filterCondition))
                {
                    this.Result = DtBrowserDialogResult.Cancel;
                }
                else
                {
                    this.FilterCondition = filterCondition;
                    this.Result = DtBrowserDialogResult.OK;
                }

                // Result is already set at this point, so the Closing handler leaves it unchanged.
                base.Close();
            }
        }

        /// <summary>
        /// Cancelボタンクリックイベント
        /// Result = Cancel
        /// を設定し閉じる
        /// </summary>
        /// <param name="i_sender">送信者</param>
        /// <param name="i_e">Eventデータ</param>
        private void cancelButtonClickHandler(object i_sender, RoutedEventArgs i_e)
        {
            this.Result = DtBrowserDialogResult.Cancel;
            base.Close();
        }

        /// <summary>
        /// 日時入力テキストボックス変更イベント
        /// </summary>
        /// <param name="sender">送信者</param>
        /// <param name="e">データ</param>
        private void datePickerTextChangedEventHandler(object sender, TextChangedEventArgs e)
        {
            // OK is enabled only while both picker texts are non-empty; clearing either one
            // disables it.
            bool isOkEnabled = true;

            if (string.IsNullOrEmpty(m_startDatePicker.DateTimeTextBox.Text) || 
                string.IsNullOrEmpty(m_endDatePicker.DateTimeTextBox.Text))
            {
                isOkEnabled = false;
            }

            // The property is written only when the state actually changes.
            if (!m_okButton.IsEnabled.Equals(isOkEnabled))
            {
                m_okButton.IsEnabled = isOkEnabled;
            }
        }

        /// <summary>
        /// 装飾された直後のイベント
        /// </summary>
        /// <param name="i_sender">送信者</param>
        /// <param name="i_e">データ</param>
        private void windowContentRenderedEventHandler(object i_sender, EventArgs i_e)
        {
            // 最大日時格制御
            m_startDatePicker.Calendar.DisplayDateEnd = m_displayDateEnd;
            m_endDatePicker.Calendar.DisplayDateEnd = m_displayDateEnd;

            // Because the handlers are hooked here rather than in the constructor, OK keeps its
            // initial enabled state until the user first edits a date.
            m_startDatePicker.DateTimeTextBox.TextChanged += datePickerTextChangedEventHandler;
            m_endDatePicker.DateTimeTextBox.TextChanged += datePickerTextChangedEventHandler;
        }

        /// <summary>
        /// 画面が閉じる前のイベント
        /// クローズボタンが押された場合はCancel扱いにする。
        /// </summary>
        /// <param name="i_sender">送信者</param>
        /// <param name="i_e">データ</param>
        private void windowClosingEventHandler(object i_sender, CancelEventArgs i_e)
        {
            // Runs on every close, including after OK or Cancel; only a close with Result still
            // None is turned into Cancel.
            this.judgeCloseButtonClicked();
        }

        #endregion UIイベント

        /// <summary>
        /// エラーメッセージ表示
        /// </summary>
        /// <returns>エラーあるかどうか true = あり、false=なし</returns>
        private bool showErrorMessage()
        {
            bool hasError = false;

            // Checks run in order and at most one message is shown. A failed CheckParameter
            // reports its error, and only if it passes is the end date compared with the cap.
            if (!CDtCategoryRecycleBinFilterCondition.CheckParameter(this.StartDateTime, this.EndDateTime))
            {
                hasError = true;
                CDtBrowserMessageBoxHelper.ShowMessageBox(
                    this,
                    CDtBrowserMessageBoxHelper.GetMessageData(
                    "MG_FLV_0362",
                    CDtBrowserErrorCodeManager.Instance.GetProperty("001")));
            }
            else if (this.EndDateTime.HasValue)
            {
                if (this.EndDateTime.Value.CompareTo(this.m_displayDateEnd) > 0)//　If EndDatePickerValue > DateTime.Now Then
                {
                    hasError = true;

                    CDtBrowserMessageBoxHelper.ShowMessageBox(
                        this,
                        CDtBrowserMessageBoxHelper.GetMessageData(
                        "MG_FLV_0363",
                        CDtBrowserErrorCodeManager.Instance.GetProperty("011")));
                }
            }            

            return hasError;

        }

        /// <summary>
        /// 変更されたかどうかを返す。
        /// </summary>
        /// <param name="i_filterCondition">フィルター条件</param>
        /// <returns>同じである true≠変更; false＝変更</returns>
        private bool isSame(CDtCategoryRecycleBinFilterCondition i_filterCondition)
        {
            bool isSameCondition = false;

            if (this.m_initFilterCondition != null && i_filterCondition != null)
            {
                // Nullable Equals treats two nulls as equal and a null against a date as
                // different, so an empty start on both sides still counts as the same.
                if (this.m_initFilterCondition.StartDateTime.Equals(i_filterCondition.StartDateTime))
                {
                    if (this.m_initFilterCondition.EndDateTime.Equals(i_filterCondition.EndDateTime))
                    {
                        isSameCondition = true;
                    }
                }
            }

            return isSameCondition;
        }

        /// <summary>
        /// ウィンドウのクローズボタンが押されたと判定された場合に、
        /// キャンセル扱いの値を設定します。
        /// クローズボタンが押されたかどうかは Resultが「None」で判断します。
        /// </summary>
        private void judgeCloseButtonClicked()
        {
            // None means no button handler set a result, so the window was closed some other way,
            // such as with its close button.
            if (this.Result == DtBrowserDialogResult.None)
            {
                this.Result = DtBrowserDialogResult.Cancel;
            }
        }
    }
}
