/*
 * Adds progress, cancellation and close-permission state for long-running image operations shown
 * in a progress window. Initialize must run to create the CancellationTokenSource before work
 * starts, and Terminate disposes it afterwards; both use it without null checks. A cancel request
 * from the bound command passes through CanCancel to NotifyCancel, which cancels the token and
 * turns CanCancel off. Subclasses update ProcessValue, ProcessMaxValue and AllowEndProcess as
 * their work advances.
 */
using System.Globalization;
using System.Windows.Input;
using Selnevel.iW.Common.Library.Log;
using System.Threading;

namespace Selnevel.elroVo.Editor.Integrate.Editor.ViewModel
{
    /// <summary>
    /// Subclasses choose a DtProcessingType through the protected constructor. It does not change
    /// afterwards, because its private setter is used only there.
    /// </summary>
    internal class CDtProcessingViewModel : CDtImageViewModelBase
    {
        #region 定数
        /// <summary>
        /// ログ用クラス名
        /// </summary>
        private const string LOG_CLASS_NAME = "CDtProcessingViewModel.";
        #endregion // 定数

        #region 変数
        private DtProcessingType _processingType;
        private bool _isSuppportProgress;
        private bool _isSuppportCancel;
        private bool _allowEndProcess;
        private int _processValue;
        private int _processMaxValue;
        private bool _canCancel;
        private ICommand _cancelRequestCommand;
        #endregion // 変数

        #region プロパティ
        /// <summary>
        /// 処理用キャンセルトークン
        /// </summary>
        public CancellationTokenSource CancellationTokenSource
        {
            // The source is null before Initialize and after Terminate. Subclasses read its Token,
            // and the protected setter lets them replace it.
            get;
            protected set;
        }

        /// <summary>
        /// 処理タイプ
        /// </summary>
        public DtProcessingType ProcessingType
        {
            get { return _processingType; }
            private set
            {
                if (_processingType != value)
                {
                    _processingType = value;
                    NotifyPropertyChanged("ProcessingType");
                }
            }
        }

        /// <summary>
        /// プログレス対応かどうか
        /// </summary>
        public bool IsSuppportProgress
        {
            get { return _isSuppportProgress; }
            protected set
            {
                if (_isSuppportProgress != value)
                {
                    _isSuppportProgress = value;
                    NotifyPropertyChanged("IsSuppportProgress");
                }
            }
        }

        /// <summary>
        /// プログレスによるキャンセル対応かどうか
        /// </summary>
        public bool IsSuppportCancel
        {
            get { return _isSuppportCancel; }
            protected set
            {
                if (_isSuppportCancel != value)
                {
                    _isSuppportCancel = value;
                    NotifyPropertyChanged("IsSuppportCancel");
                }
            }
        }

        /// <summary>
        /// 進捗ウィンドウを閉じる許可
        /// </summary>
        public bool AllowEndProcess
        {
            get { return _allowEndProcess; }
            protected set
            {
                if (_allowEndProcess != value)
                {
                    _allowEndProcess = value;
                    NotifyPropertyChanged("AllowEndProcess");
                }
            }
        }

        /// <summary>
        /// 処理カウント
        /// </summary>
        public int ProcessValue
        {
            // ProcessValue and ProcessMaxValue are stored as given, with no range check between
            // them, and each raises change notification only on a real change.
            get { return _processValue; }
            set
            {
                if (_processValue != value)
                {
                    _processValue = value;
                    NotifyPropertyChanged("ProcessValue");
                }
            }
        }

        /// <summary>
        /// 処理カウント最大値
        /// </summary>
        public int ProcessMaxValue
        {
            get { return _processMaxValue; }
            set
            {
                if (_processMaxValue != value)
                {
                    _processMaxValue = value;
                    NotifyPropertyChanged("ProcessMaxValue");
                }
            }
        }

        /// <summary>
        /// キャンセル可能
        /// </summary>
        public bool CanCancel
        {
            // CanCancel gates the cancel command, and NotifyCancel sets it to false once
            // cancellation has been requested.
            get { return _canCancel; }
            set
            {
                if (_canCancel != value)
                {
                    _canCancel = value;
                    NotifyPropertyChanged("CanCancel");
                }
            }
        }
        #endregion // プロパティ

        #region コマンド プロパティー
        /// <summary>
        /// CancelRequestコマンド
        /// </summary>
        public ICommand CancelRequestCommand
        {
            get
            {
                if (_cancelRequestCommand == null)
                {
                    // The command is created once, through the static CreateCommand, so no
                    // can-execute predicate is attached; executeCancelRequest checks CanCancel
                    // itself.
                    _cancelRequestCommand = CreateCommand(this.executeCancelRequest);
                }
                return _cancelRequestCommand;
            }
        }
        #endregion コマンド プロパティー

        #region コンストラクタ
        /// <summary>
        /// デフォルトコンストラクタを抑制するプライベートコンストラクタ
        /// </summary>
        private CDtProcessingViewModel()
            : base(null)
        {
        }

        /// <summary>
        /// コンストラクタ
        /// </summary>
        protected CDtProcessingViewModel(
            DtProcessingType i_processingType,
            CDtCommonStatusViewModel i_commonStatusViewModel)
            :
            base(i_commonStatusViewModel)
        {
            #region Log
            string logClassName = LOG_CLASS_NAME + CIwLogger.GetMethodName(".ctor");
            try
            {
                CDtDefines.Logger.LogFunctionStart(logClassName,
                                                   "Argument1 = {0} : Argument2 = {1}",
                                                   i_processingType, "i_commonStatusViewModel"
                                                   );
            #endregion // Log

                // Progress and cancel support both start true for every processing type.
                // Subclasses can turn them off through the protected setters.
                this.ProcessingType = i_processingType;
                this.IsSuppportProgress = true;
                this.IsSuppportCancel = true;

            #region Log
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(logClassName);
            }
            #endregion // Log
        }
        #endregion // コンストラクタ

        #region メソッド
        /// <summary>
        /// ToString()
        /// </summary>
        /// <returns>オブジェクトの状態を示す文字列</returns>
        public override string ToString()
        {
            // CancellationTokenSource is written as its literal name, not as its state.
            return CIwToStringFormatter.Format(
                CultureInfo.CurrentCulture,
                "Base", base.ToString(),
                "CancellationTokenSource", "CancellationTokenSource",
                "ProcessingType", this.ProcessingType,
                "IsSuppportProgress", this.IsSuppportProgress,
                "IsSuppportCancel", this.IsSuppportCancel,
                "AllowEndProcess", this.AllowEndProcess,
                "ProcessValue", this.ProcessValue,
                "ProcessMaxValue", this.ProcessMaxValue,
                "CanCancel", this.CanCancel
                );
        }

        /// <summary>
        /// 初期化
        /// </summary>
        public override void Initialize()
        {
            #region Log
            string logClassName = LOG_CLASS_NAME + CIwLogger.GetMethodName("Initialize");
            try
            {
                CDtDefines.Logger.LogFunctionStart(logClassName);
            #endregion // Log

            // A new source is created on each call. Subclasses such as the image correction worker
            // read its Token, so this must run before their work starts.
            this.CancellationTokenSource = new CancellationTokenSource();

            #region Log
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(logClassName);
            }
            #endregion // Log
        }

        /// <summary>
        /// 後始末
        /// </summary>
        public override void Terminate()
        {
            #region Log
            string logClassName = LOG_CLASS_NAME + CIwLogger.GetMethodName("Terminate");
            try
            {
                CDtDefines.Logger.LogFunctionStart(logClassName);
            #endregion // Log

            // The source is disposed and then cleared to null. Calling Terminate before
            // Initialize, or calling it twice, throws NullReferenceException here.
            this.CancellationTokenSource.Dispose();
            this.CancellationTokenSource = null;

            #region Log
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(logClassName);
            }
            #endregion // Log
        }

        /// <summary>
        /// キャンセルを通知
        /// </summary>
        protected virtual void NotifyCancel()
        {
            #region Log
            string logClassName = LOG_CLASS_NAME + CIwLogger.GetMethodName("NotifyCancel");
            try
            {
                CDtDefines.Logger.LogLocalFunctionStart(logClassName);
            #endregion // Log

            // Only the first call cancels and sets CanCancel to false; later calls see
            // IsCancellationRequested and do nothing. A call after Terminate throws, because the
            // source is null. Subclasses that override this method replace this behaviour unless
            // they call the base method.
            if (!this.CancellationTokenSource.IsCancellationRequested)
            {
                this.CancellationTokenSource.Cancel();

                this.CanCancel = false;
            }

            #region Log
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd(logClassName);
            }
            #endregion // Log
        }
        #endregion // メソッド

        #region コマンド
        /// <summary>
        /// キャンセルリクエスト実行処理
        /// </summary>
        /// <param name="i_parameter"></param>
        private void executeCancelRequest(object i_parameter)
        {
            #region Log
            string logClassName = LOG_CLASS_NAME + CIwLogger.GetMethodName("executeCancelRequest");
            try
            {
                CDtDefines.Logger.LogLocalFunctionStart(logClassName,
                                                        "Argument1 = {0}",
                                                        i_parameter
                                                        );
            #endregion // Log

            // For example, a first click with CanCancel true cancels the token and clears
            // CanCancel. A second click finds CanCancel false and returns without touching the
            // token source.
            if (this.CanCancel)
            {
                this.NotifyCancel();
            }

            #region Log
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd(logClassName);
            }
            #endregion // Log
        }
        #endregion // コマンド
    }
}
