/*
 * Shared base for the image editing view models: it requires a CDtCommonStatusViewModel at
 * construction and derives the document view model and the image document core from it on every
 * access. It also provides the AllowClose flag with change notification, empty Initialize and
 * Terminate hooks for subclasses, two command factories, and a property change helper that can
 * fill in the caller's name.
 */
using System;
using System.Globalization;
using System.Runtime.CompilerServices;
using System.Windows;
using System.Windows.Input;
using Selnevel.iW.Common.Library.Log;
using Selnevel.elroVo.CommonUI.MVVMToolKit;
using Selnevel.elroVo.DocumentModel.ImageModel;
using Selnevel.elroVo.Editor.Integrate.Editor.Common;

namespace Selnevel.elroVo.Editor.Integrate.Editor.ViewModel
{
    /// <summary>
    /// 画像編集系ビューモデル基底クラス
    /// </summary>
    internal abstract class CDtImageViewModelBase : CDtViewModelBase
    {
        #region 定数
        /// <summary>
        /// ログ用クラス名
        /// </summary>
        private const string LOG_CLASS_NAME = "CDtImageViewModelBase.";
        #endregion // 定数

        #region 変数
        /// <summary>
        /// Starts false. The setter raises PropertyChanged only on a real change, so setting it to
        /// true twice notifies once.
        /// </summary>
        private bool _allowClose = false;                   // ウィンドウを閉じて良い状態
        #endregion // 変数

        #region プロパティ
        /// <summary>
        /// CommonStatusViewModel
        /// </summary>
        protected CDtCommonStatusViewModel CommonStatusViewModel
        {
            get; private set;
        }

        /// <summary>
        /// DocumentViewModel
        /// </summary>
        protected CDtDocumentViewModel DocumentViewModel
        {
            get
            {
                // The value is not cached: each read asks the status view model again, so if its
                // DocumentViewModel is replaced, the next read returns the new one.
                return this.CommonStatusViewModel.DocumentViewModel;
            }
        }

        /// <summary>
        /// IDtImageDocumentCore
        /// </summary>
        protected IDtImageDocumentCore ImageDocumentCore
        {
            get
            {
                // Every access walks the whole chain from the document model down to the image
                // document core, so the core returned is the one current at that moment.
                return this.CommonStatusViewModel.DocumentViewModel.DocumentModel.GetImageDocument().GetImageInterfaceCoreGetter().GetImageDocumentCore();
            }
        }

        /// <summary>
        /// ウィンドウを閉じて良い状態かどうか
        /// </summary>
        public bool AllowClose
        {
            get { return _allowClose; }
            set
            {
                if (_allowClose != value)
                {
                    _allowClose = value;
                    NotifyPropertyChanged("AllowClose");
                }
            }
        }
        #endregion // プロパティ

        #region コンストラクタ
        /// <summary>
        /// デフォルトコンストラクタを抑制するプライベートコンストラクタ
        /// </summary>
        private CDtImageViewModelBase()
        {
        }

        /// <summary>
        /// コンストラクタ
        /// </summary>
        protected CDtImageViewModelBase(CDtCommonStatusViewModel i_commonStatusViewModel)
        {
            #region Log
            string logClassName = LOG_CLASS_NAME + CIwLogger.GetMethodName(".ctor");
            try
            {
                CDtDefines.Logger.LogFunctionStart(logClassName,
                                                   "Argument1 = {0}",
                                                   "i_commonStatusViewModel"
                                                   );
            #endregion // Log

                // The null check sits inside the logging try, so the function end is still logged
                // before ArgumentNullException propagates.
                if (i_commonStatusViewModel == null)
                {
                    throw new ArgumentNullException("i_commonStatusViewModel");
                }

                this.CommonStatusViewModel = i_commonStatusViewModel;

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
            // The status and document view models appear as literal names, not as their ToString
            // output.
            return CIwToStringFormatter.Format(
                CultureInfo.CurrentCulture,
                "Base", base.ToString(),
                "CommonStatusViewModel", "CommonStatusViewModel",
                "DocumentViewModel", "DocumentViewModel");
        }

        /// <summary>
        /// 初期化
        /// </summary>
        public virtual void Initialize()
        {
        }

        /// <summary>
        /// 終了時の処理
        /// </summary>
        public virtual void Terminate()
        {
        }

        /// <summary>
        /// デリゲートコマンドの作成（静的メソッド）
        /// </summary>
        protected static ICommand CreateCommand(Action<object> i_execute)
        {
            // This overload passes only the execute action. The instance overload below also
            // passes a can-execute predicate and CommonStatusViewModel to
            // CDtIntegrateRelayCommand.
            return new CDtIntegrateRelayCommand(i_execute);
        }

        /// <summary>
        /// デリゲートコマンドの作成
        /// </summary>
        protected ICommand CreateCommand(Action<object> i_execute, Predicate<object> i_canExecute)
        {
            return new CDtIntegrateRelayCommand(i_execute, i_canExecute, this.CommonStatusViewModel);
        }

        /// <summary>
        /// バインディング更新
        /// </summary>
        /// <param name="i_propertyName">プロパティ名。省略時は自動で取得される</param>
        protected void NotifyPropertyChanged([CallerMemberName] string i_propertyName = "")
        {
            // Because of CallerMemberName, a call without an argument from a property setter
            // passes that property's name. The setters in these classes pass their names
            // explicitly.
            base.NotifyPropertyChanged(i_propertyName);
        }
        #endregion // メソッド
    }
}
