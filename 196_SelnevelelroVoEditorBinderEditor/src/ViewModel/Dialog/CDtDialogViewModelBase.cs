/*
 * Base for the editor's dialog view models: it holds the binder status view model and exposes its
 * resource manager, a close flag, a free result slot and a usable flag. DeviceSettingChange clears
 * the usable flag. Initialize and Terminate are empty hooks for derived dialogs to override. The
 * command factories build relay commands, and the overload with a can-execute check also wires in
 * the common status view model.
 */
using System;
using System.Globalization;
using System.Windows.Input;
using Selnevel.iW.Common.Library.Log;
using Selnevel.elroVo.CommonUI.MVVMToolKit;
using Selnevel.elroVo.Editor.Binder.Editor.Resources;
using Selnevel.elroVo.Editor.Binder.Editor.ViewModel.Utility;
using Selnevel.elroVo.Editor.Integrate.Editor.Common;
using Selnevel.elroVo.Editor.Integrate.Common;

namespace Selnevel.elroVo.Editor.Binder.Editor.ViewModel.Dialog
{
    /// <summary>
    /// ダイアログの基底ビューモデルです。
    /// </summary>
    public class CDtDialogViewModelBase : CDtViewModelBase, IDeviceSettingChange
    {
        #region 定数

        /// <summary>
        /// プロパティ名「DialogClose」を表す定数。
        /// </summary>
        private const string PROPERTY_NAME_DIALOG_CLOSE = "DialogClose";

        #endregion

        #region 変数

        /// <summary>
        /// ダイアログを閉じるかどうか。
        /// </summary>
        private bool _dialogClose;

        /// <summary>
        /// 使用可能かどうか。
        /// </summary>
        private bool _isFunctionable;

        /// <summary>
        /// 長さの単位を扱うユーティリティークラス
        /// </summary>
        private CDtLengthUnitUtility _lengthUnitUtility;

        #endregion

        #region プロパティ

        /// <summary>
        /// ダイアログを閉じるかどうかを取得・設定します。
        /// </summary>
        public bool DialogClose
        {
            get
            {
                return _dialogClose;
            }
            set
            {
                // Unlike IsFunctionable, this raises a change notification on every set, even when
                // the value is unchanged.
                _dialogClose = value;
                NotifyPropertyChanged(PROPERTY_NAME_DIALOG_CLOSE);
            }
        }

        /// <summary>
        /// ユーザ情報（リソース管理、言語設定、配色情報、一時フォルダ）を取得します。
        /// </summary>
        public CDtResourceManager ResourceManager
        {
            get
            {
                // Null when no binder status view model was supplied, for example through the
                // base(null) call of a derived private constructor.
                if (BinderStatusViewModel != null)
                {
                    return BinderStatusViewModel.ResourceManager;
                }

                return null;
            }
        }

        /// <summary>
        /// ダイアログの結果を取得、設定をします。
        /// </summary>
        public object Result { get; set; }

        /// <summary>
        /// バインダーステータスビューモデルを取得します。
        /// </summary>
        protected CDtBinderStatusViewModel BinderStatusViewModel { get; private set; }

        /// <summary>
        /// 使用可能かどうかを取得します。
        /// </summary>
        public bool IsFunctionable
        {
            get
            {
                return this._isFunctionable;
            }
            set
            {
                // Notifies only on an actual change.
                if (this._isFunctionable != value)
                {
                    this._isFunctionable = value;
                    this.NotifyPropertyChanged("IsFunctionable");
                }
            }
        }

        /// <summary>
        /// 長さの単位を扱うユーティリティークラスを取得します。
        /// </summary>
        public CDtLengthUnitUtility LengthUnitUtility
        {
            get
            {
                if (_lengthUnitUtility == null)
                {
                    // Built on first access with the resource manager current at that moment; if
                    // that was null, the utility keeps the null because it is cached.
                    _lengthUnitUtility = new CDtLengthUnitUtility(ResourceManager);
                }
                return _lengthUnitUtility;
            }
        }
        #endregion

        #region コンストラクタ

        /// <summary>
        /// プライベートコンストラクタ。
        /// </summary>
        private CDtDialogViewModelBase()
        {            
        }

        /// <summary>
        /// コンストラクタ。
        /// </summary>
        /// <param name="i_binderStatusViewModel">バインダーステータスビューモデル。</param>
        public CDtDialogViewModelBase(CDtBinderStatusViewModel i_binderStatusViewModel)
        {
            string methodName = this.GetType().Name + "." +
                CIwLogger.GetMethodName(".ctor");
            try
            {
                CDtDefines.Logger.LogFunctionStart(methodName, "Argument1 = {0}", i_binderStatusViewModel);

                BinderStatusViewModel = i_binderStatusViewModel;
                // Written to the field directly so that construction raises no change
                // notification; dialogs start usable.
                this._isFunctionable = true;
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(methodName);
            }
        }

        #endregion

        #region オーバーライドメソッド

        /// <summary>
        /// このインスタンスを表す文字列表現を返します。
        /// </summary>
        /// <returns>このインスタンスを表す文字列表現。</returns>
        public override string ToString()
        {
            // Reads the properties, so ToString also touches the ResourceManager getter.
            return CIwToStringFormatter.Format(
                CultureInfo.CurrentCulture,
                "Base", base.ToString(),
                PROPERTY_NAME_DIALOG_CLOSE, DialogClose,
                "ResourceManager", ResourceManager,
                "Result", Result,
                "BinderStatusViewModel", BinderStatusViewModel,
                "IsFunctionable", IsFunctionable);
        }

        #endregion

        #region パブリックメソッド

        /// <summary>
        /// 初期化処理を行います。
        /// </summary>
        public virtual void Initialize()
        {
        }

        /// <summary>
        /// 終了処理を行います。
        /// </summary>
        public virtual void Terminate()
        {
        }

        /// <summary>
        /// デバイスの起動有無が変更した処理を行います。
        /// </summary>
        public virtual void DeviceSettingChange()
        {
            string methodName = "CDtDialogViewModelBase" + "." +
                CIwLogger.GetMethodName("DeviceSettingChange");
            try
            {
                CDtDefines.Logger.LogFunctionStart(methodName);

                // Marks the dialog unusable; nothing in this class sets it back except the public
                // setter, and derived classes may override the method.
                IsFunctionable = false;
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(methodName);
            }
        }

        #endregion

        #region プロテクトメソッド

        /// <summary>
        /// コマンドが実行可能かどうかを判断するメソッドを指定して、
        /// ICommand インターフェイスの実装クラスである CDtIntegrateRelayCommand クラスのインスタンスを生成します。
        /// </summary>
        /// <param name="i_execute">実行メソッド。</param>
        protected static CDtIntegrateRelayCommand CreateCommand(Action<object> i_execute)
        {
            // The static overload takes no can-execute check and no status view model, so it works
            // without a binder status view model.
            return new CDtIntegrateRelayCommand(i_execute);
        }

        /// <summary>
        /// コマンドが実行可能かどうかを判断するメソッドを指定して、
        /// ICommand インターフェイスの実装クラスである CDtIntegrateRelayCommand クラスのインスタンスを生成します。
        /// </summary>
        /// <param name="i_execute">実行メソッド。</param>
        /// <param name="i_canExecute">実行可否判定メソッド。</param>
        protected CDtIntegrateRelayCommand CreateCommand(Action<object> i_execute, Predicate<object> i_canExecute)
        {
            // Dereferences BinderStatusViewModel, so a view model built without one throws a
            // NullReferenceException here.
            return new CDtIntegrateRelayCommand(i_execute, i_canExecute, BinderStatusViewModel.CommonStatusViewModel);
        }
        #endregion

    }
}
