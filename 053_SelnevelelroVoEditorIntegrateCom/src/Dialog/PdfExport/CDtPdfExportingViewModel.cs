/*
 * Holds the state shown by the PDF export progress window and the objects that window uses to stop
 * the export. The five display properties each store a value and call NotifyPropertyChanged with a
 * name constant only when the value changes, so bindings refresh. BackgroundWorker,
 * CancellationTokenSource and IsCanceled are plain auto-properties that raise no notification; the
 * exporting code and the window set them. The constructor reads ProgressMessage from an
 * application resource through Application.Current, so an instance must be created while an
 * Application exists.
 */
using Selnevel.elroVo.CommonUI.MVVMToolKit;
using System;
using System.ComponentModel;
using System.Threading;
using System.Windows;

namespace Selnevel.elroVo.Editor.Integrate.CommonUI.Dialog.PdfExport
{
    /// <summary>
    /// PDFエクスポートのViewModelです
    /// </summary>
    public class CDtPdfExportingViewModel : CDtViewModelBase
    {
        #region - Constant Strings -
        /// <summary>
        /// 進捗メッセージ
        /// </summary>
        public static readonly string PROPERTY_NAME_PROGRESS_MESSAGE = "ProgressMessage";

        /// <summary>
        /// 中断ボタンの押下の可能です
        /// </summary>
        public static readonly string PROPERTY_NAME_IS_CANCEL_POSSIBLE = "IsCancelPossible";

        /// <summary>
        /// 進捗バーの進捗状況に応じた値です
        /// </summary>
        public static readonly string PROPERTY_NAME_PROGRESS_VALUE = "ProgressValue";

        /// <summary>
        /// 進捗メッセージブロックの表示可否です
        /// </summary>
        public static readonly string PROPERTY_NAME_PROGRESS_VISIBILITY = "ProgressVisibility";

        /// <summary>
        /// キャンセルボタンのキャプションを表します。
        /// </summary>
        public static readonly string PROPERTY_NAME_CANCEL_BUTTON_CAPTION = "CancelButtonCaption";
        #endregion
        #region - Private Members -
        /// <summary>
        /// 進捗メッセージ
        /// </summary>
        private String _progressMessage = String.Empty;

        /// <summary>
        /// 中断ボタンの押下の可能かどうかを保持します
        /// </summary>
        private bool _isCancelPossible = false;

        /// <summary>
        /// 進捗状況に応じた値を保持します
        /// </summary>
        private double _progressValue = 0.0;

        /// <summary>
        /// 進捗メッセージブロックの表示可否を保持します
        /// </summary>
        private Visibility _progressVisibility = Visibility.Hidden;

        /// <summary>
        /// キャンセルボタンのキャプションを表します。
        /// </summary>
        private string _cancelButtonCaption = String.Empty;
        #endregion
        #region - Constructors -
        /// <summary>
        /// コンストラクター
        /// </summary>
        public CDtPdfExportingViewModel()
        {
            // TryFindResource returns null when the key is missing, and the as cast also yields
            // null when the resource is not a string; in either case ProgressMessage becomes null.
            String progressMessage = Application.Current.TryFindResource("GL_ITE_1021_0002") as String;

            // Going from the initial String.Empty to the resource text, or to null, counts as a
            // change under String.Equals, so the setter raises a ProgressMessage notification even
            // during construction.
            this.ProgressMessage = progressMessage; // PDF ファイルの発行中です。
        }
        #endregion
        #region - Public Properties -
        /// <summary>
        /// エクスポート処理を行うBackgroundWorkerを取得、設定します
        /// </summary>
        public BackgroundWorker BackgroundWorker
        {
            // The dialog's OnClosing reads this to call CancelAsync and check IsBusy; when it is
            // null the window closes without waiting for anything.
            get;
            set;
        }

        /// <summary>
        /// キャンセル要求用のCancellationTokenSourceを取得、設定します
        /// </summary>
        public CancellationTokenSource CancellationTokenSource
        {
            // Must be assigned before the dialog loads, because the dialog's Loaded handler throws
            // InvalidOperationException when it is null; OnClosing calls Cancel on it while the
            // worker is busy.
            get;
            set;
        }
        /// <summary>
        /// 進捗メッセージを取得、設定します
        /// </summary>
        public String ProgressMessage
        {
            get { return this._progressMessage; }
            set
            {
                if (!String.Equals(this._progressMessage, value))
                {
                    this._progressMessage = value;
                    this.NotifyPropertyChanged(PROPERTY_NAME_PROGRESS_MESSAGE);
                }
            }
        }

        /// <summary>
        /// キャンセルされたかどうかを取得、設定します
        /// </summary>
        public bool IsCanceled
        {
            // The dialog sets this to true when it cancels the token source; it raises no change
            // notification, so a binding on it would not refresh.
            get;
            set;
        }

        /// <summary>
        /// 中断ボタンの押下の可能かどうかを取得、設定します
        /// </summary>
        public bool IsCancelPossible
        {
            get { return this._isCancelPossible; }
            set
            {
                // Object.Equals boxes both booleans and compares their values, so setting the
                // current value again raises nothing.
                if (!Object.Equals(this._isCancelPossible, value))
                {
                    this._isCancelPossible = value;
                    this.NotifyPropertyChanged(PROPERTY_NAME_IS_CANCEL_POSSIBLE);
                }
            }
        }

        /// <summary>
        /// 進捗状況に応じた値を取得、設定します
        /// </summary>
        public double ProgressValue
        {
            get { return this._progressValue; }
            set
            {
                // Object.Equals falls through to Double.Equals, so writing 0.0 over the initial
                // 0.0 raises nothing while 0.0 to 25.5 notifies; two NaN values also compare equal
                // here.
                if (!Object.Equals(this._progressValue, value))
                {
                    this._progressValue = value;
                    this.NotifyPropertyChanged(PROPERTY_NAME_PROGRESS_VALUE);
                }
            }
        }

        /// <summary>
        /// 進捗メッセージブロックの表示可否を取得、設定します
        /// </summary>
        public Visibility ProgressVisibility
        {
            // Starts as Hidden, which in WPF keeps the element's layout space while not drawing
            // it, unlike Collapsed.
            get { return this._progressVisibility; }
            set
            {
                // Visibility is an enum, so a plain inequality test is enough to detect a change.
                if (this._progressVisibility != value)
                {
                    this._progressVisibility = value;
                    this.NotifyPropertyChanged(PROPERTY_NAME_PROGRESS_VISIBILITY);
                }
            }
        }

        /// <summary>
        /// キャンセルボタンのキャプションを取得、設定します
        /// </summary>
        public String CancelButtonCaption
        {
            get { return this._cancelButtonCaption; }
            set
            {
                if (!String.Equals(this._cancelButtonCaption, value))
                {
                    this._cancelButtonCaption = value;
                    this.NotifyPropertyChanged(PROPERTY_NAME_CANCEL_BUTTON_CAPTION);
                }
            }
        }
        #endregion

        #region - Public Methods -
        /// <summary>
        /// 文字列表示
        /// </summary>
        /// <returns></returns>
        public override string ToString()
        {
            // Lists every property in one line for logging, including the three that raise no
            // notifications; null values appear as empty text.
            return string.Format(
                System.Globalization.CultureInfo.CurrentCulture,
                "BackgroundWorker : {0} CancellationTokenSource : {1} ProgressMessage : {2} " +
                "IsCanceled : {3} IsCancelPossible : {4} ProgressValue : {5} ProgressVisibility {6} " +
                "CancelButtonCaption : {7}",
                this.BackgroundWorker,
                this.CancellationTokenSource,
                this.ProgressMessage,
                this.IsCanceled,
                this.IsCancelPossible,
                this.ProgressValue,
                this.ProgressVisibility,
                this.CancelButtonCaption);
        }
        #endregion
    }
}
