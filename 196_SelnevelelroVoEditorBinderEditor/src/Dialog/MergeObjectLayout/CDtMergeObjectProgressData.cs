/*
 * Shared state between a progress dialog and the code that runs its background work: a ProgressBar
 * created with the object, a progress message, a cancel-allowed flag, and slots for the
 * BackgroundWorker and CancellationTokenSource that drive and stop the work. Only ProgressMessage
 * and IsCancelPossible raise PropertyChanged, each under its public name constant, and only when
 * the value changes. BackgroundWorker, CancellationTokenSource and IsCanceled are plain
 * auto-properties that raise nothing. A dialog can therefore react to the message and the cancel
 * flag, but it must read the other members itself.
 */
using System;
using System.ComponentModel;
using System.Globalization;
using System.Windows.Controls;

namespace Selnevel.elroVo.Editor.Binder.Editor.Dialog.MergeObjectLayout
{
    /// <summary>オブジェクト配置概要で使用するデータクラス</summary>
    public class CDtMergeObjectProgressData : INotifyPropertyChanged
    {

        #region private variable

        /// <summary>進捗率 </summary>
        private ProgressBar _progressBar;
        /// <summary>進捗メッセージ </summary>
        private string _progressMessage = string.Empty;
        /// <summary>キャンセル可能か </summary>
        private bool _isCancelPossible = true;
        #endregion // private variable


        #region public variable

        /// <summary> プロパティ値の変更を通知 </summary>
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>進捗メッセージ</summary>
        public static readonly string PROPERTY_NAME_PROGRESS_MESSAGE = "ProgressMessage";

        /// <summary>キャンセル可能か</summary>
        public static readonly string PROPERTY_NAME_IS_CANCEL_POSSIBLE = "IsCancelPossible";

        #endregion // public variable


        #region Constructor

        /// <summary>
        /// コンストラクタ
        /// </summary>
        public CDtMergeObjectProgressData()
        {
            // A WPF ProgressBar is created here, so this data object must be constructed on an STA
            // thread, as WPF controls require.
            _progressBar = new ProgressBar();
        }

        #endregion


        #region public property

        /// <summary>進捗率</summary>
        /// <value>進捗率</value>
        public ProgressBar ProgressBar
        {
            // The property is read-only: the same ProgressBar instance lasts for the whole life of
            // the object.
            get { return _progressBar; }
        }

        /// <summary>バックグラウンドワーカー</summary>
        public BackgroundWorker BackgroundWorker
        {
            // This is null until a caller assigns it, and setting it raises no notification.
            get;
            set;
        }

        /// <summary>
        /// キャンセル用トークン
        /// </summary>
        public System.Threading.CancellationTokenSource CancellationTokenSource
        {
            // This is null until a caller assigns it; the progress dialog reads it when a close is
            // requested while the worker is busy.
            get;
            set;
        }

        /// <summary>進捗メッセージ</summary>
        /// <value>進捗メッセージ</value>
        public string ProgressMessage
        {
            get
            {
                return _progressMessage;
            }
            set
            {
                // The static string.Equals handles null on either side and compares ordinally, so
                // setting the same text again, or null over null, raises nothing.
                if (!string.Equals(_progressMessage, value))
                {
                    _progressMessage = value;
                    this.OnPropertyChanged(PROPERTY_NAME_PROGRESS_MESSAGE);
                }
            }
        }

        /// <summary>キャンセル済み</summary>
        /// <value>true: キャンセル済み false: 未キャンセル</value>
        public bool IsCanceled
        {
            // This is set to true by the dialog when it issues the cancellation; no event is
            // raised, so readers must poll it.
            get;
            set;
        }

        /// <summary>キャンセル可能か</summary>
        /// <value>true : キャンセル可能 false: キャンセル不可</value>
        public bool IsCancelPossible
        {
            get
            {
                return _isCancelPossible;
            }
            set
            {
                // Because the initial value is true, the first assignment of false raises a
                // change, and the dialog disables its cancel button in response.
                if (!object.Equals(_isCancelPossible, value))
                {
                    _isCancelPossible = value;
                    this.OnPropertyChanged(PROPERTY_NAME_IS_CANCEL_POSSIBLE);
                }
            }
        }
        #endregion // public property


        #region public method

        /// <summary>
        /// テキスト変換
        /// </summary>
        /// <returns>以下の形式の文字列を返します。
        /// name[ProgressBar name] : [ProgressBar value],[BackgroundWorker name] : [BackgroundWorker value],ProgressMessage : ProgressMessage value</returns>
        public override string ToString()
        {
            // string.Format writes a null BackgroundWorker as an empty string, so the result still
            // forms when no worker has been assigned.
            return string.Format(
                CultureInfo.CurrentCulture,
                "ProgressBar : {0} BackgroundWorker : {1} ProgressMessage : {2}",
                this.ProgressBar,
                this.BackgroundWorker,
                this.ProgressMessage);
        }
        
        #endregion // method


        #region protected method

        /// <summary>
        /// プロパティ値の変更を通知 </summary>
        /// <param name="i_information">
        /// プロパティ名</param>
        protected void OnPropertyChanged(string i_information)
        {
            // If no handler is attached the raise is skipped, which avoids a
            // NullReferenceException.
            if (this.PropertyChanged != null)
            {
                this.PropertyChanged(this, new PropertyChangedEventArgs(i_information));
            }
        }

        #endregion // protected method
    }
}
