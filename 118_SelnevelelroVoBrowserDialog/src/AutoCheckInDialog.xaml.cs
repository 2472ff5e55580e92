/*
 * Asks how to handle a file that is still being edited and reports the user's choice through
 * Result. The constructor reads a four-element IndividualData array: file name, message format,
 * dialog kind, and whether cancelling the check-out is allowed. From these it fills the message
 * and decides which radio buttons are visible. okButtonClicked later maps the checked button to a
 * result for the same kind. Cancel, and any other way of closing, leaves Result as Cancel, because
 * the closing handler replaces a result that is still None.
 */
using System;
using System.Threading;
using System.Windows;
using System.ComponentModel;
using Selnevel.elroVo.Browser.Common;
using CDtBrowserDialogResult = Selnevel.elroVo.Browser.Common.DtBrowserDialogResult;
using Selnevel.elroVo.Browser.Resource;

namespace Selnevel.elroVo.Browser.Dialog
{
    /// <summary>
    /// 編集中ファイル自動チェックイン確認ダイアログのクラス.
    /// </summary>
    public sealed partial class CDtAutoCheckInDialog : CDtDialogBase
    {
        #region Static variables.

        /// <summary>
        /// InitializeComponent用のロックデータ.
        /// </summary>
        private static object s_initializeComponentLockData = new object();

        #endregion

        #region Private valiables.

        // 自動チェックイン確認ダイアログの種別
        private DtAutoCheckInDialogType m_type;

        #endregion

        #region Constructors.

        /// <summary>
        /// コンストラクタ.
        /// </summary>
        /// <param name="i_dialogData">DialogDataオブジェクト.</param>
        /// <exception cref="ArgumentNullException">引数'i_dialogData'の値が、nullの場合スローされます.</exception>
        /// <exception cref="InvalidOperationException">引数'i_dialogData'のDialogTypeプロパティの値が、DtDialogType.AutoCheckInDialogでない場合スローされます.</exception>
        public CDtAutoCheckInDialog(CDtDialogData i_dialogData)
            : base(i_dialogData)
        {
            // Merged before InitializeComponent, so the shared resources are already in this
            // window's lookup chain when the markup loads.
            this.Resources.MergedDictionaries.Add(CDtSharedDictionaryManager.SharedDictionary); //リソースディクショナリーをマージする.
            lock (s_initializeComponentLockData)
            {
                this.InitializeComponent();
            }
            // Default focus, replaced below when the data selects a known kind.
            this.m_saveCheckin.Focus();

            // A null array, or one whose length is not four, leaves the message, kind and buttons
            // as loaded from markup.
            object[] datas = (null != i_dialogData) ? i_dialogData.IndividualData as object[] : null;
            if (null != datas && 4 == datas.Length)
            {
                // String.Format throws FormatException for a malformed format string. It is
                // swallowed here, and since it happens before element 2 is read, m_type is not
                // assigned and the buttons keep their markup state.
                try
                {
                    // Example: {"plan.docx", "{0} is still being edited.", AutoCheckIn, false}
                    // gives the text "plan.docx is still being edited.", shows the three check-in
                    // choices with cancel-check-out disabled, and preselects save-and-check-in.
                    string fileName = datas[0] as string;
                    string messageFormat = datas[1] as string;
                    if (!String.IsNullOrEmpty(fileName) && !String.IsNullOrEmpty(messageFormat))
                    {
                        // Skipped unless both the name and the format are non-empty. The format
                        // takes the file name as argument {0}.
                        this.m_autoCheckInMessageTextBlock.Text = String.Format(Thread.CurrentThread.CurrentCulture, messageFormat, fileName);
                    }
                    // Element 2 must be a boxed DtAutoCheckInDialogType and element 3 a boxed
                    // bool, since both are unboxed directly.
                    this.m_type = (DtAutoCheckInDialogType)datas[2];
                    bool enableCancelCheckOut = (bool)datas[3];

                    // None keeps the button visibility from markup.
                    if (!this.m_type.Equals(DtAutoCheckInDialogType.None))
                    {
                        // AutoCheckIn and Exit share one layout with three choices.
                        if (this.m_type.Equals(DtAutoCheckInDialogType.AutoCheckIn) ||
                            this.m_type.Equals(DtAutoCheckInDialogType.Exit))
                        {
                            m_saveCheckin.Visibility = Visibility.Visible;
                            m_saveCheckout.Visibility = Visibility.Visible;
                            m_cancelCheckout.Visibility = Visibility.Visible;
                            if (!enableCancelCheckOut)
                            {
                                // The option stays visible but greyed out.
                                m_cancelCheckout.IsEnabled = false;
                            }

                            m_saveCheckin.IsChecked = true;
                            m_saveCheckin.Focus();
                        }
                        else if (this.m_type.Equals(DtAutoCheckInDialogType.UploadAfterEdit))
                        {
                            // Upload-after-edit hides the check-in choices and shows only the two
                            // upload choices.
                            m_saveCheckin.Visibility = Visibility.Collapsed;
                            m_saveCheckout.Visibility = Visibility.Collapsed;
                            m_cancelCheckout.Visibility = Visibility.Collapsed;
                            m_saveUpload.Visibility = Visibility.Visible;
                            m_cancelUpload.Visibility = Visibility.Visible;
                            m_saveUpload.IsChecked = true;
                            m_saveUpload.Focus();
                        }
                    }
                }
                catch (FormatException)
                {

                }
            }
        }

        #endregion

        #region Event handlers.

        /// <summary>
        /// OKボタンクリック時の処理.
        /// </summary>
        /// <param name="sender">イベントの送信元.</param>
        /// <param name="rea">イベントデータ.</param>
        private void okButtonClicked(object sender, RoutedEventArgs rea)
        {
            // Result is set only for a recognized kind that has a checked button; otherwise it is
            // left untouched. If it is still None, the closing handler turns it into Cancel.
            if (this.m_type.Equals(DtAutoCheckInDialogType.AutoCheckIn) ||
                this.m_type.Equals(DtAutoCheckInDialogType.Exit))
            {
                if (true == m_saveCheckin.IsChecked)
                {
                    // Save-and-check-in maps to SaveAndAddComment, and save-keeping-check-out maps
                    // to Save.
                    this.Result = DtBrowserDialogResult.SaveAndAddComment;
                }
                else if (true == m_saveCheckout.IsChecked)
                {
                    this.Result = DtBrowserDialogResult.Save;
                }
                else if (true == m_cancelCheckout.IsChecked)
                {
                    this.Result = DtBrowserDialogResult.CancelCheckOut;
                }
            }
            else if (this.m_type.Equals(DtAutoCheckInDialogType.UploadAfterEdit))
            {
                if (true == m_saveUpload.IsChecked)
                {
                    // Save-and-upload maps to SaveAndScan, and cancel-upload maps to
                    // UntransferLatestVersion.
                    this.Result = DtBrowserDialogResult.SaveAndScan;
                }
                else if (true == m_cancelUpload.IsChecked)
                {
                    this.Result = DtBrowserDialogResult.UntransferLatestVersion;
                }
            }
            // Closing raises the window's Closing event, where a None result becomes Cancel.
            this.Close();
        }

        /// <summary>
        /// Cancelボタンクリック時の処理.
        /// </summary>
        /// <param name="sender">イベントの送信元.</param>
        /// <param name="rea">イベントデータ.</param>
        private void cancelButtonClicked(object sender, RoutedEventArgs rea)
        {
            // Set before Close, so the closing handler sees a non-None result and keeps it.
            this.Result = CDtBrowserDialogResult.Cancel;
            this.Close();
        }

        /// <summary>
        /// Window.Closingイベントのハンドラ
        /// </summary>
        /// <param name="sender">イベントの送信元.</param>
        /// <param name="e">イベントデータ.</param>
        private void windowClosingEventHandler(object sender, CancelEventArgs e)
        {
            this.judgeCloseButtonClicked();
        }

        #endregion

        #region Privates methods.

        /// <summary>
        /// ダイアログのCloseボタンが押されたかどうか判定.
        /// </summary>
        private void judgeCloseButtonClicked()
        {
            // Only a None result is replaced, so a result set by OK or Cancel survives. Closing
            // from the title bar arrives here with None and reports Cancel.
            if (Result == CDtBrowserDialogResult.None)
            {
                Result = CDtBrowserDialogResult.Cancel;
            }
        }

        #endregion
    }
}
