/*
 * Keeps the editor's property pane in step with the current editing mode held in the shared status
 * object. ChangeEditModeExecute runs through ChangeEditModeCommand and on every load. It clears
 * the pane, sets its title, copies the saved visibility into the shared state and builds the pane
 * with the mode's GetPropertyPane delegate, unless the mode allows delayed building and its info
 * marks the pane hidden. The PropertyChanged handler covers that delayed case by building the pane
 * once the shared IsPropertyPaneVisible turns true. Dispose(true) detaches the handler from the
 * shared object.
 */
using System;
using System.ComponentModel;
using System.Reflection;
using System.Windows;
using System.Windows.Input;
using Selnevel.elroVo.CommonUI.MVVMToolKit;
using Selnevel.elroVo.Editor.Integrate.Editor.Common;
using Selnevel.elroVo.Editor.Integrate.Editor.Plugin;

namespace Selnevel.elroVo.Editor.Integrate.Editor.ViewModel
{
    /// <summary>
    /// プロパティペインを表す ViewModel クラスです。
    /// </summary>
    internal class CDtPropertyPaneViewModel : CDtViewModelBase, IDisposable
    {
        #region Private Field

        /// <summary>
        /// 新規画面に表示する commonStatusViewModel プロパティのデータを格納するフィールドを表します。
        /// </summary>
        private CDtCommonStatusViewModel _commonStatusViewModel;

        /// <summary>
        /// プロパティペイン の UI を格納するフィールドを表します。
        /// </summary>
        private FrameworkElement _propertyPane;

        /// <summary>
        /// プロパティペインのタイトルを格納するフィールドを表します。
        /// </summary>
        private object _propertyPaneTitle;

        /// <summary>
        /// LOAD直後か判断する
        /// </summary>
        private bool m_isFirstLoaded;

        #endregion Private Field

        #region Private Field(RelayCommand)

        /// <summary>
        /// ロードイベント で使用するコマンドを格納するフィールドを表します。
        /// </summary>
        private CDtIntegrateRelayCommand _loadedCommand;

        /// <summary>
        /// 編集モードを変更する で使用するコマンドを格納するフィールドを表します。
        /// </summary>
        private CDtIntegrateRelayCommand _changeEditModeCommand;

        /// <summary>
        /// プロパティペインを非表示にする で使用するコマンドを格納するフィールドを表します。
        /// </summary>
        private CDtIntegrateRelayCommand _isPropertyPaneVisibleFalseCommand;

        #endregion Private Field(RelayCommand)

        #region コンストラクタ

        /// <summary>
        /// インスタンスを初期化します。
        /// </summary>
        private CDtPropertyPaneViewModel()
        {
            // Only logs, so an instance made this way has no shared state and
            // ChangeEditModeExecute returns at once.
            try
            {
                CDtDefines.Logger.LogLocalFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name, null, null);
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name, null, null);
            }
        }

        /// <summary>
        /// インスタンスを初期化します。
        /// </summary>
        /// <param name="i_editorParameter">エディタに渡す情報</param>
        internal CDtPropertyPaneViewModel(CDtEditorParameter i_editorParameter)
        {
            try
            {
                CDtDefines.Logger.LogFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name, null, null);

                // The setter raises a CommonStatusViewModel notification. A null i_editorParameter
                // throws NullReferenceException here.
                this.CommonStatusViewModel = i_editorParameter.CommonStatusViewModel;

                // The shared object holds this instance through the handler until Dispose(true)
                // removes it.
                this.CommonStatusViewModel.PropertyChanged += this.commonStatusViewModelPropertyChanged;

                m_isFirstLoaded = false;
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name, null, null);
            }
        }

        #endregion コンストラクタ

        #region イベントを登録

        /// <summary>
        /// commonStatusViewModelのPropertyChanged記述部
        /// </summary>
        /// <param name="sender">送信元</param>
        /// <param name="e">プロパティに値をチェック</param>
        private void commonStatusViewModelPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            try
            {
                CDtDefines.Logger.LogFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name, null, null);

                // Only IsPropertyPaneVisible is handled; every other property name reaches the
                // default branch and does nothing.
                switch (e.PropertyName)
                {
                    // This is the delayed build. A mode with CanDelayGetPropertyPane true and its
                    // info hidden leaves PropertyPane null in ChangeEditModeExecute, and the first
                    // later change of the shared flag to true builds the pane here. Once a pane
                    // exists, later true values do not rebuild it, and false values leave it in
                    // place.
                    case "IsPropertyPaneVisible":
                        //編集モードの設定が存在しない場合はプロパティペインの状態を変更しない
                        if ((this.CommonStatusViewModel.ModeManager.CurrentEditingMode.PropertyPaneInfo != null)
                            && (this.CommonStatusViewModel.IsPropertyPaneVisible == true)
                            && (this.PropertyPane == null))
                        {
                            this.PropertyPane = this.CommonStatusViewModel.ModeManager.CurrentEditingMode.PropertyPaneInfo.GetPropertyPane();
                        }
                        break;
                    default:
                        break;
                }

            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name, null, null);
            }
        }

        #endregion イベントを登録

        #region Public パブリック プロパティ

        /// <summary>
        /// アプリケーション全体の状態を保持する オブジェクト を取得します。
        /// </summary>
        public CDtCommonStatusViewModel CommonStatusViewModel
        {
            get
            {
                return _commonStatusViewModel;
            }
            // Only the constructor assigns through this setter; Dispose writes the field directly,
            // so clearing it raises no notification.
            private set
            {
                _commonStatusViewModel = value;
                this.NotifyPropertyChanged("CommonStatusViewModel");
            }
        }

        /// <summary>
        /// プロパティペイン の UI を取得、または設定します。
        /// </summary>
        public FrameworkElement PropertyPane
        {
            get
            {
                return _propertyPane;
            }
            // Raises PropertyChanged on every assignment, even when the same element or null is
            // assigned again.
            set
            {
                _propertyPane = value;
                this.NotifyPropertyChanged("PropertyPane");
            }
        }

        /// <summary>
        /// プロパティペインのタイトルを取得、または設定します。
        /// </summary>
        public object PropertyPaneTitle
        {
            get
            {
                return _propertyPaneTitle;
            }
            // Holds a string looked up from application resources, the glossary ID object itself,
            // or null, as chosen in ChangeEditModeExecute.
            set
            {
                _propertyPaneTitle = value;
                this.NotifyPropertyChanged("PropertyPaneTitle");
            }
        }

        #endregion Public パブリック プロパティ

        #region Public コマンド

        #region ロードイベント

        /// <summary>
        /// ロードイベント で使用するコマンドを取得します。
        /// </summary>
        public ICommand LoadedCommand
        {
            get
            {
                // Created once on first read and then reused; it passes the command parameter to
                // LoadedExecute.
                if (_loadedCommand == null)
                {
                    _loadedCommand = new CDtIntegrateRelayCommand(
                        this.LoadedExecute, false);
                }
                return _loadedCommand;
            }
        }

        /// <summary>
        /// ロードイベント の実際の処理内容を表します。
        /// </summary>
        /// <param name="parameter">パラメータ</param>
        private void LoadedExecute(object parameter)
        {
            CDtDefines.Logger.LogFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name, "Argument1 = {0}", new object[] { parameter });
            try
            {
                //LOAD直後はプロパティペイン表示の変更時に表示させない
                if (m_isFirstLoaded != true)
                {
                    // The flag only moves from false to true; nothing in this class sets it back.
                    m_isFirstLoaded = true;
                }

                // Runs on every load, not only the first, so each load clears the pane, rebuilds
                // it for the current mode and reapplies the saved visibility.
                this.ChangeEditModeCommand.Execute(null);
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name, null, null);
            }
        }

        #endregion ロードイベント

        #region 編集モードを変更する

        /// <summary>
        /// 編集モードを変更する で使用するコマンドを取得します。
        /// </summary>
        public ICommand ChangeEditModeCommand
        {
            get
            {
                if (_changeEditModeCommand == null)
                {
                    // LoadedExecute also executes this with a null parameter, which
                    // ChangeEditModeExecute only writes to the log.
                    _changeEditModeCommand = new CDtIntegrateRelayCommand(
                        this.ChangeEditModeExecute, false);
                }
                return _changeEditModeCommand;
            }
        }

        /// <summary>
        /// 編集モードを変更する の実際の処理内容を表します。
        /// </summary>
        /// <param name="parameter">パラメータ</param>
        private void ChangeEditModeExecute(object parameter)
        {
            try
            {
                CDtDefines.Logger.LogFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name, "Argument1 = {0}", new object[] { parameter });

                // With no shared state (for example after Dispose), no current mode, or IsEnding
                // set, the method returns before touching the pane, so the existing pane and title
                // stay as they are.
                if (this.CommonStatusViewModel == null || this.CommonStatusViewModel.ModeManager.CurrentEditingMode == null || this.CommonStatusViewModel.IsEnding)
                {
                    return;
                }

                //プロパティ内部ペインをクリア
                this.PropertyPane = null;

                // PropertyPane is already null here, so the old mode's element never stays beside
                // the new title, and the PropertyChanged handler treats the new mode as not yet
                // built.
                if (this.CommonStatusViewModel.ModeManager.CurrentEditingMode.PropertyPaneInfo != null)
                {
                    // A mode that registers PropertyPaneInfo must also supply GetPropertyPane.
                    // Otherwise ArgumentNullException is thrown, named from the WorkPaneInfo
                    // EditModeKey plus ".GetPropertyPane", and the pane is left null.
                    if (this.CommonStatusViewModel.ModeManager.CurrentEditingMode.PropertyPaneInfo.GetPropertyPane == null)
                    {
                        throw new ArgumentNullException(this.CommonStatusViewModel.ModeManager.CurrentEditingMode.WorkPaneInfo.EditModeKey + ".GetPropertyPane");
                    }

                    //プロパティ内部ペインのタイトルをセットする
                    if (typeof(string) == CommonStatusViewModel.ModeManager.CurrentEditingMode.PropertyPaneInfo.PropertyPaneTitleGlossaryID.GetType())
                    {
                        // A string ID is used as a resource key. TryFindResource gives null when
                        // no resource has that key, and the as cast gives null for a resource that
                        // is not a string, so either way the title becomes null. Any other ID
                        // object becomes the title unchanged. The ID must not be null, because
                        // GetType is called on it.
                        this.PropertyPaneTitle = Application.Current.TryFindResource(CommonStatusViewModel.ModeManager.CurrentEditingMode.PropertyPaneInfo.PropertyPaneTitleGlossaryID) as string;
                    }
                    else
                    {
                        this.PropertyPaneTitle = CommonStatusViewModel.ModeManager.CurrentEditingMode.PropertyPaneInfo.PropertyPaneTitleGlossaryID;
                    }

                    // Two different flags are used from here on. The saved data's visibility goes
                    // to the shared IsPropertyPaneVisible, while the branch below reads the info's
                    // own IsPropertyPaneVisible. With CanDelayGetPropertyPane false the pane is
                    // always built. With it true the pane is built only when the info's flag is
                    // true, and otherwise stays null for the PropertyChanged handler to build.
                    CDtPropertyPaneInfoData propertyPaneInfoData = this.CommonStatusViewModel.ModeManager.CurrentEditingMode.PropertyPaneInfo.LoadPropertyPaneInfoData();
                    this.CommonStatusViewModel.IsPropertyPaneVisible = propertyPaneInfoData.IsPropertyPaneVisible;

                    //遅延表示フラグが ON の場合
                    if (this.CommonStatusViewModel.ModeManager.CurrentEditingMode.PropertyPaneInfo.CanDelayGetPropertyPane == true)
                    {
                        //プロパティ内部ペイン表示が ON の場合
                        if (this.CommonStatusViewModel.ModeManager.CurrentEditingMode.PropertyPaneInfo.IsPropertyPaneVisible == true)
                        {
                            //プロパティ内部ペイン表示処理のデリゲートを呼ぶ
                            this.PropertyPane = this.CommonStatusViewModel.ModeManager.CurrentEditingMode.PropertyPaneInfo.GetPropertyPane();
                        }
                        else
                        {
                            //表示しない
                        }
                    }
                        //遅延表示フラグが OFF の場合
                    else
                    {
                        //プロパティ内部ペイン表示処理のデリゲートを呼ぶ
                        this.PropertyPane = this.CommonStatusViewModel.ModeManager.CurrentEditingMode.PropertyPaneInfo.GetPropertyPane();
                    }
                }
                else
                {
                    //編集モード設定がない場合は非表示
                    this.PropertyPane = null;

                    // The shared flag is lowered too, and with no PropertyPaneInfo the handler
                    // builds nothing on later visibility changes.
                    this.CommonStatusViewModel.IsPropertyPaneVisible = false;

                    this.PropertyPaneTitle = null;
                }

            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name, null, null);
            }
        }

        #endregion 編集モードを変更する

        #region プロパティペインを非表示にする

        /// <summary>
        /// プロパティペインを非表示にする で使用するコマンドを取得します。
        /// </summary>
        public ICommand IsPropertyPaneVisibleFalseCommand
        {
            get
            {
                if (_isPropertyPaneVisibleFalseCommand == null)
                {
                    _isPropertyPaneVisibleFalseCommand = new CDtIntegrateRelayCommand(
                        this.IsPropertyPaneVisibleFalseExecute);
                }
                return _isPropertyPaneVisibleFalseCommand;
            }
        }

        /// <summary>
        /// プロパティペインを非表示にする の実際の処理内容を表します。
        /// </summary>
        /// <param name="parameter">パラメータ</param>
        private void IsPropertyPaneVisibleFalseExecute(object parameter)
        {
            CDtDefines.Logger.LogFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name, "Argument1 = {0}", new object[] { parameter });
            try
            {
                // Only lowers the shared flag and keeps the element in PropertyPane. Turning the
                // flag back on therefore shows the same element, because the handler builds only
                // when PropertyPane is null. After Dispose this line throws
                // NullReferenceException, as CommonStatusViewModel is then null.
                this.CommonStatusViewModel.IsPropertyPaneVisible = false;
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name, null, null);
            }
        }

        #endregion

        #endregion Public コマンド

        #region Dispose用

        /// <summary>
        /// リソース解放処理
        /// </summary>
        public void Dispose()
        {
            this.Dispose(true);
            // SuppressFinalize tells the runtime not to finalize this object, since Dispose(true)
            // has already done the release.
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// リソース解放処理
        /// </summary>
        /// <param name="disposing">True 全ての解放 False メモリの解放のみ</param>
        protected virtual void Dispose(bool disposing)
        {
            try
            {
                CDtDefines.Logger.LogFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name, "Argument1 = {0}", new object[] { disposing });

                // Dispose(false) releases nothing; the fields are cleared only when disposing is
                // true.
                if (disposing == false)
                {
                    //処理しない
                }
                else
                {
                    // The handler on the shared state is detached and the references dropped.
                    // Neither the pane element nor the shared state is disposed here.
                    if (this._propertyPane != null)
                    {
                        this._propertyPane = null;
                    }
                    if (this._commonStatusViewModel != null)
                    {
                        // The handler is removed before the field is cleared, because it could not
                        // be detached afterwards. A second Dispose finds both fields null and does
                        // nothing.
                        this._commonStatusViewModel.PropertyChanged -= this.commonStatusViewModelPropertyChanged;
                        this._commonStatusViewModel = null;
                    }
                }
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name, null, null);
            }
        }
        #endregion

    }
}
