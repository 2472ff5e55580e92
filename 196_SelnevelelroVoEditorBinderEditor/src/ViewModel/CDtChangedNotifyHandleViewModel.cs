/*
 * Routes four events of a binder status view-model to overridable hooks, wiring them up in the
 * constructor. Change and import notifications go through IsUpdateNecessary and then Update, and
 * save-finished calls UpdateAfterSave. Changes to InitializeStatus drive data initialization and
 * open/close transitions. Data initialization runs only through the private initializeData, which
 * asks CanInitializeData, sets IsDataInitialized and then calls InitializeData. A request flag set
 * by RequestDataInitializationCommand is one of the gates, and DisposeOfData clears both flags so
 * initialization can happen again. m_isOpenOrCreate remembers the last seen open state, so
 * OpenInitialize and AbortProcessing fire only on transitions.
 */
using System;
using System.ComponentModel;
using System.Globalization;
using System.Windows.Input;
using Selnevel.elroVo.CommonUI.MVVMToolKit;
using Selnevel.elroVo.Editor.Integrate.Editor.Common;

namespace Selnevel.elroVo.Editor.Binder.Editor.ViewModel
{
    /// <summary>
    /// View-ModelのChangedNotifyイベントをハンドルするView-Model基底クラスを提供する抽象クラスです。
    /// </summary>
    public abstract class CDtChangedNotifyHandleViewModel : CDtViewModelBase
    {
        #region 定数
        /// <summary>ログに出力するクラス名</summary>
        private const string LOG_CLASS_NAME = "CDtChangedNotifyHandleViewModel";
        #endregion

        #region メンバ変数
        /// <summary>OpenまたはCreateされているかを保持します。</summary>
        private bool m_isOpenOrCreate = false;

        /// <summary>データの初期化要求フラグを保持します。</summary>
        private bool m_isDataInitializationRequested = false;
        #endregion

        #region コマンド
        #region RequestDataInitializationCommand
        /// <summary>
        /// データの初期化要求のコマンドを返します。
        /// </summary>
        public ICommand RequestDataInitializationCommand
        {
            get
            {
                // The command is created on the first get and cached, so every binding receives
                // the same instance.
                if (null == this._requestDataInitializationCommand)
                {
                    this._requestDataInitializationCommand = new CDtIntegrateRelayCommand(this.requestDataInitializationCommandExecute, false);
                }

                return this._requestDataInitializationCommand;
            }
        }
        /// <summary>データの初期化コマンドを保持します。</summary>
        private CDtIntegrateRelayCommand _requestDataInitializationCommand = null;
        #endregion
        #endregion

        #region プロパティ
        /// <summary>
        /// データの初期化がされているかどうかを取得します。
        /// </summary>
        protected bool IsDataInitialized { get; private set; } = false;

        /// <summary>
        /// バインダーステータス情報を保持するView-Modelを取得します。
        /// </summary>
        public CDtBinderStatusViewModel BinderStatusViewModel { get; private set; }
        #endregion

        #region コンストラクタ
        /// <summary>
        /// <see cref="CDtChangedNotifyHandleViewModel"/> の新しいインスタンスを初期化します。
        /// </summary>
        /// <param name="i_binderStatusViewModel">バインダーステータス情報を保持しているView-Modelです。</param>
        protected CDtChangedNotifyHandleViewModel(CDtBinderStatusViewModel i_binderStatusViewModel)
        {
            // A null argument fails with NullReferenceException at the first subscription, before
            // any handler is attached.
            this.BinderStatusViewModel = i_binderStatusViewModel;
            this.BinderStatusViewModel.ChangedNotify += this.changedNotifyEventHandler;
            this.BinderStatusViewModel.ImportUpdateViewNotify += this.importUpdateViewNotifyHandler;
            this.BinderStatusViewModel.PropertyChanged += this.binderStatusViewModelPropertyChangedEventHandler;
            this.BinderStatusViewModel.SaveFinished += this.saveFinishedEventHandler;
            // Seeds the open state from the document, so a view-model built while a document is
            // already open does not run OpenInitialize again when a later status still carries
            // OpenedOrCreated.
            this.m_isOpenOrCreate = this.BinderStatusViewModel.CommonStatusViewModel.DocumentViewModel.IsOpenOrCreate;
        }
        #endregion

        #region メソッド
        /// <summary>
        /// 現在のインスタンスを表す、もしくは一意に識別できる文字列表現を返します。
        /// </summary>
        /// <returns>現在のインスタンスを表す、もしくは一意に識別できる文字列表現。</returns>
        public override string ToString()
        {
            return string.Format(CultureInfo.CurrentCulture, "Base: {0}", base.ToString());
        }
        #region DisposeOfData
        /// <summary>
        /// 保持しているデータを破棄します。
        /// </summary>
        public virtual void DisposeOfData()
        {
            // Clearing the request flag as well means CanInitializeData stays false after this,
            // even on new InitializeStatus changes, until the command is executed again.
            this.IsDataInitialized = false;
            this.m_isDataInitializationRequested = false;
        }
        #endregion

        #region AbortProcessing
        /// <summary>
        /// 処理を中止します。
        /// </summary>
        public virtual void AbortProcessing()
        {
        }
        #endregion

        #region IsUpdateNecessary
        /// <summary>
        /// 指定された情報により、更新処理が必要かどうかを判定します。
        /// </summary>
        /// <param name="i_args">更新処理が必要かどうかの判定を行う通知情報です。</param>
        /// <returns>更新処理が必要な場合はtrue。それ以外はfalse。</returns>
        protected abstract bool IsUpdateNecessary(CDtBinderChangeEventArgs i_args);

        /// <summary>
        /// 指定された情報により、更新処理が必要かどうかを判定します。
        /// </summary>
        /// <param name="i_args">更新処理が必要かどうかの判定を行う通知情報です。</param>
        /// <returns>更新処理が必要な場合はtrue。それ以外はfalse。</returns>
        protected virtual bool IsUpdateNecessary(CDtImportUpdateViewEventArgs i_args)
        {
            // Returning false by default means import notifications are ignored unless a subclass
            // overrides both this and the matching Update overload.
            return false;
        }
        #endregion

        #region Update
        /// <summary>
        /// 指定された情報により、画面更新処理を行います。
        /// </summary>
        /// <param name="i_args">更新処理が必要かどうかの判定を行う通知情報です。</param>
        protected abstract void Update(CDtBinderChangeEventArgs i_args);

        /// <summary>
        /// 指定された情報により、画面更新処理を行います。
        /// </summary>
        /// <param name="i_args">更新処理が必要かどうかの判定を行う通知情報です。</param>
        protected virtual void Update(CDtImportUpdateViewEventArgs i_args)
        {
        }
        #endregion

        #region UpdateAfterSave
        /// <summary>
        /// 保存後に画面更新処理を行います。
        /// </summary>
        protected virtual void UpdateAfterSave()
        {
        }
        #endregion

        #region OpenInitialize
        /// <summary>
        /// 文書のOpen/Create後の初期化処理を行います。
        /// </summary>
        protected virtual void OpenInitialize()
        {
        }
        #endregion

        #region CanInitializeData
        /// <summary>
        /// データの初期化処理が行えるかを判定します。
        /// </summary>
        /// <returns>データの初期化処理が行える場合はtrue。それ以外はfalse。</returns>
        protected virtual bool CanInitializeData()
        {
            // Each check runs only while all earlier ones passed: requested, not yet initialized,
            // document open, "Binder" edit mode, binder settings present. Once one fails, the
            // later status and facade calls are skipped.
            bool isCanConditionSatisfied = true;

            try
            {
                CDtDefines.Logger.LogLocalFunctionStart("CDtChangedNotifyHandleViewModel.CanInitializeData");

                if (false == this.m_isDataInitializationRequested)
                {
                    isCanConditionSatisfied = false;
                }

                // Blocks a second initialization; IsDataInitialized is reset only by DisposeOfData
                // or by InitializeData throwing.
                if (isCanConditionSatisfied && this.IsDataInitialized)
                {
                    isCanConditionSatisfied = false;
                }

                if (isCanConditionSatisfied && !this.BinderStatusViewModel.CommonStatusViewModel.DocumentViewModel.IsOpenOrCreate)
                {
                    isCanConditionSatisfied = false;
                }

                if (isCanConditionSatisfied && !this.BinderStatusViewModel.CommonStatusViewModel.IsCurrentEditMode("Binder"))
                {
                    isCanConditionSatisfied = false;
                }

                if (isCanConditionSatisfied && !this.BinderStatusViewModel.GetFacadeAccessAgent().IsExistBinderSettings())
                {
                    isCanConditionSatisfied = false;
                }
            }
            catch (Exception ex)
            {
                // An exception from any status check is logged and treated as "cannot initialize"
                // rather than passed to the caller.
                CDtDefines.Logger.LogErrorException(ex);

                isCanConditionSatisfied = false;
            }
            finally
            {
                // Logs the final result in every case, including the false set after an exception.
                CDtDefines.Logger.LogLocalFunctionEnd("CDtChangedNotifyHandleViewModel.CanInitializeData", "Return = {0}", isCanConditionSatisfied);
            }

            return isCanConditionSatisfied;
        }
        #endregion

        #region InitializeData
        /// <summary>
        /// データの初期化処理を行います。
        /// </summary>
        protected virtual void InitializeData()
        {
        }
        #endregion
        #endregion

        #region イベント ハンドラ
        #region changedNotifyEventHandler
        /// <summary>
        /// Changed Notifyイベントのイベント ハンドラです。
        /// </summary>
        /// <param name="i_sender">イベント発生オブジェクトです。</param>
        /// <param name="io_args">保持するデータソースの情報です。</param>
        private void changedNotifyEventHandler(object i_sender, CDtBinderChangeEventArgs io_args)
        {
            // The change-notification Update overload is reached only through this check, so
            // subclasses filter each notification themselves.
            if (this.IsUpdateNecessary(io_args))
            {
                this.Update(io_args);
            }
        }
        #endregion

        #region importUpdateViewNotifyHandler
        /// <summary>
        /// インポート後の更新イベントのイベント ハンドラです。
        /// </summary>
        /// <param name="i_sender">イベント発生オブジェクトです。</param>
        /// <param name="io_args">保持するデータソースの情報です。</param>
        private void importUpdateViewNotifyHandler(object i_sender, CDtImportUpdateViewEventArgs io_args)
        {
            if (this.IsUpdateNecessary(io_args))
            {
                this.Update(io_args);
            }
        }
        #endregion

        #region binderStatusViewModelPropertyChangedEventHandler        
        /// <summary>
        /// バインダーステータス情報を保持しているView-Modelのプロパティ値変更イベントのイベント ハンドラです。
        /// </summary>
        /// <param name="i_sender">イベント発生オブジェクトです。</param>  
        /// <param name="i_args">保持するデータ情報です。</param>
        private void binderStatusViewModelPropertyChangedEventHandler(object i_sender, PropertyChangedEventArgs i_args)
        {
            CDtBinderStatusViewModel binderStatusViewModel = i_sender as CDtBinderStatusViewModel;
            // Only InitializeStatus is handled here; every property change, including this one,
            // still reaches the Post hook at the end.
            switch (i_args.PropertyName)
            {
                case nameof(CDtBinderStatusViewModel.InitializeStatus):
                    // Either CanInitialize flag triggers an attempt, but initializeData still
                    // applies all the CanInitializeData gates, including the request flag.
                    if (binderStatusViewModel.InitializeStatus.HasFlag(DtBinderPluginInitializeStatus.CanInitialize)
                        || binderStatusViewModel.InitializeStatus.HasFlag(DtBinderPluginInitializeStatus.CanInitializeWorkPane))
                    {
                        // OpenまたはCreateの場合
                        this.initializeData();
                    }

                    // Example: the status gains OpenedOrCreated while m_isOpenOrCreate is false,
                    // so OpenInitialize and initializeData run and the flag becomes true. Further
                    // notifications that keep OpenedOrCreated do nothing here. A status without it
                    // calls AbortProcessing and clears the flag. If a CanInitialize flag is also
                    // set, the second initializeData returns early after a successful first one,
                    // because IsDataInitialized is already true.
                    if (binderStatusViewModel.InitializeStatus.HasFlag(DtBinderPluginInitializeStatus.OpenedOrCreated))
                    {
                        if (!this.m_isOpenOrCreate)
                        {
                            this.OpenInitialize();

                            // OpenまたはCreateの場合
                            this.initializeData();

                            // Set only after both calls; if either throws, the flag stays false
                            // and the next notification carrying OpenedOrCreated repeats the open
                            // handling.
                            this.m_isOpenOrCreate = true;
                        }
                    }
                    else
                    {
                        // OpenまたはCreate以外の場合

                        // Openされている状態から閉じられた場合
                        if (this.m_isOpenOrCreate)
                        {
                            this.AbortProcessing();
                        }

                        this.m_isOpenOrCreate = false;
                    }

                    break;

                default:
                    break;
            }

            // Subclasses get every property change, after the base handling has updated the open
            // state and initialization.
            this.PostBinderStatusViewModelPropertyChangedEventHandler(binderStatusViewModel, i_args);
        }

        /// <summary>
        /// バインダーステータス情報を保持しているView-Modelのプロパティ値変更イベントのイベント ハンドラの後の処理を行います。
        /// </summary>
        /// <param name="i_binderStatusViewModel">イベント発生オブジェクトです。</param>  
        /// <param name="i_args">保持するデータ情報です。</param>
        protected virtual void PostBinderStatusViewModelPropertyChangedEventHandler(CDtBinderStatusViewModel i_binderStatusViewModel, PropertyChangedEventArgs i_args)
        {
        }
        #endregion

        #region saveFinishedEventHandler
        /// <summary>
        /// 保存終了イベントのイベント ハンドラです。
        /// </summary>
        /// <param name="i_sender">イベント発生オブジェクトです。</param>
        /// <param name="i_args">保持するデータソースの情報です。</param>
        private void saveFinishedEventHandler(object i_sender, EventArgs i_args)
        {
            this.UpdateAfterSave();
        }
        #endregion

        #region requestDataInitializationCommandExecute
        /// <summary>
        /// データの初期化要求を発行するコマンドの実行処理を行います。
        /// </summary>
        /// <param name="i_parameter">コマンド処理が必要とするデータです。nullまたは<see cref="DtViews"/>を受け付けます。<see cref="DtViews"/>が渡された場合、そのViewの初期化を行います。</param>
        private void requestDataInitializationCommandExecute(object i_parameter)
        {
            try
            {
                CDtDefines.Logger.LogLocalFunctionStart("CDtChangedNotifyHandleViewModel.requestDataInitializationCommandExecute", "Argument1 = {0}", i_parameter);

                // The flag is set before the attempt so the request gate passes now. It also stays
                // set, so if another condition blocks this attempt (for example no open document),
                // a later CanInitialize or OpenedOrCreated status can complete the initialization.
                this.m_isDataInitializationRequested = true;
                this.initializeData();

                // Views accumulate with a bitwise OR, so requests for A and then B leave A|B. This
                // runs after the attempt whether or not initialization happened, but is skipped if
                // InitializeData throws.
                if (null != this.BinderStatusViewModel && i_parameter is DtViews requestNavigationView)
                {
                    this.BinderStatusViewModel.DataInitializationRequestedNavigationViews |= requestNavigationView;
                }
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd("CDtChangedNotifyHandleViewModel.requestDataInitializationCommandExecute");
            }
        }
        #endregion

        #region initializeData
        /// <summary>
        /// データの初期化処理を行います。
        /// </summary>
        private void initializeData()
        {
            // IsDataInitialized is set before InitializeData runs, so a nested call made while it
            // runs is rejected by CanInitializeData. On an exception the flag is reset so a later
            // attempt can retry, and the exception is rethrown to the caller.
            if (this.CanInitializeData())
            {
                this.IsDataInitialized = true;
                try
                {
                    this.InitializeData();
                }
                catch (Exception)
                {
                    this.IsDataInitialized = false;
                    throw;
                }
            }
        }
        #endregion
        #endregion
    }
}
