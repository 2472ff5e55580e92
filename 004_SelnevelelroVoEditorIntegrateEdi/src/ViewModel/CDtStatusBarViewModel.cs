/*
 * Hosts the status bar supplied by the current editing mode, together with zoom controls that
 * write ZoomMode and Zoom into the shared status object. The status bar element is fetched through
 * the mode's GetStatusBarPane delegate on the first load, or whenever ChangeEditModeCommand runs.
 * This class does not listen to the shared object's events itself. The two preset zoom commands
 * set a mode and then ask the work pane for the matching magnification, while zoom in, zoom out
 * and the slider switch to Select and change Zoom directly. Dispose only drops the shared
 * reference.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using Selnevel.elroVo.CommonUI.MVVMToolKit;
using Selnevel.elroVo.Editor.Integrate.Common;
using Selnevel.elroVo.Editor.Integrate.Editor.Common;
using Selnevel.elroVo.Editor.Integrate.Editor.Plugin;

namespace Selnevel.elroVo.Editor.Integrate.Editor.ViewModel
{
    /// <summary>
    /// ステータスバーを表す ViewModel クラスです。
    /// </summary>
    internal class CDtStatusBarViewModel : CDtViewModelBase, IDisposable
    {
        #region Private Field

        /// <summary>
        /// 新規画面に表示する commonStatusViewModel プロパティのデータを格納するフィールドを表します。
        /// </summary>
        private CDtCommonStatusViewModel _commonStatusViewModel;

        /// <summary>
        /// ステータスバーを表示するかどうか
        /// </summary>
        private bool _showStatusBar;
        /// <summary>
        /// ステータスバー部分の UI
        /// </summary>
        private FrameworkElement _statusBarPane;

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
        /// 標準幅を指定する で使用するコマンドを格納するフィールドを表します。
        /// </summary>
        private CDtIntegrateRelayCommand _zoomStandardsWidthCommand;

        /// <summary>
        /// ページ全体を指定する で使用するコマンドを格納するフィールドを表します。
        /// </summary>
        private CDtIntegrateRelayCommand _zoomPageAllCommand;

        /// <summary>
        /// ズームアウトする で使用するコマンドを格納するフィールドを表します。
        /// </summary>
        private CDtIntegrateRelayCommand _zoomOutCommand;

        /// <summary>
        /// ズームインする で使用するコマンドを格納するフィールドを表します。
        /// </summary>
        private CDtIntegrateRelayCommand _zoomInCommand;

        /// <summary>
        /// ズームの値が変更する で使用するコマンドを格納するフィールドを表します。
        /// </summary>
        private CDtIntegrateRelayCommand _zoomValueChangedCommand;

        /// <summary>
        /// 初回の LOAD かどうか
        /// </summary>
        private bool m_FirstLoaded = true;

        #endregion Private Field(RelayCommand)

        #region コンストラクタ

        /// <summary>
        /// インスタンスを初期化します。
        /// </summary>
        private CDtStatusBarViewModel()
        {
            // Only logs, so an instance made this way has no shared state.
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
        internal CDtStatusBarViewModel(CDtEditorParameter i_editorParameter)
        {
            try
            {
                CDtDefines.Logger.LogFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name, null, null);

                // A null i_editorParameter throws NullReferenceException here. Unlike the property
                // pane view model, no PropertyChanged handler is attached to the shared object.
                this.CommonStatusViewModel = i_editorParameter.CommonStatusViewModel;

                // The field starts false, so this assignment passes the compare in the setter and
                // raises one ShowStatusBar notification.
                this.ShowStatusBar = true;
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name, null, null);
            }
        }

        #endregion コンストラクタ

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
            private set
            {
                _commonStatusViewModel = value;
                this.NotifyPropertyChanged("CommonStatusViewModel");
            }
        }

        /// <summary>
        /// ステータスバーを表示するかどうかを取得、または設定します。
        /// </summary>
        public bool ShowStatusBar
        {
            get
            {
                return _showStatusBar;
            }
            set
            {
                // A notification is raised only when the value actually changes; assigning the
                // current value does nothing.
                if (_showStatusBar != value)
                {
                    _showStatusBar = value;
                    this.NotifyPropertyChanged("ShowStatusBar");
                }
            }
        }

        /// <summary>
        /// ステータスバー部分の UI を取得、または設定します。
        /// </summary>
        public FrameworkElement StatusBarPane
        {
            get
            {
                return _statusBarPane;
            }
            set
            {
                // Raises PropertyChanged on every assignment, even null over null, without
                // comparing to the old value.
                _statusBarPane = value;
                this.NotifyPropertyChanged("StatusBarPane");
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
                if (_loadedCommand == null)
                {
                    // The command discards its parameter and calls loadedExecute.
                    _loadedCommand = new CDtIntegrateRelayCommand(
                        param => this.loadedExecute(), false);
                }
                return _loadedCommand;
            }
        }

        /// <summary>
        /// ロードイベント の実際の処理内容を表します。
        /// </summary>
        private void loadedExecute()
        {
            try
            {
                CDtDefines.Logger.LogFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name, null, null);

                // Only the first load refreshes the status bar. Later loads leave StatusBarPane as
                // it is, so later mode changes rely on ChangeEditModeCommand being executed from
                // elsewhere.
                if (m_FirstLoaded == true)
                {
                    this.ChangeEditModeCommand.Execute(null);
                }
            }
            finally
            {
                // The flag is cleared in finally, so it goes false even when the first refresh
                // throws, and a failed first load is not retried on the next load.
                m_FirstLoaded = false;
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
                    // The command is public, so other code can refresh the status bar after a mode
                    // change; its parameter is discarded.
                    _changeEditModeCommand = new CDtIntegrateRelayCommand(
                        param => this.changeEditModeExecute(), false);
                }
                return _changeEditModeCommand;
            }
        }

        /// <summary>
        /// 編集モードを変更する の実際の処理内容を表します。
        /// </summary>
        private void changeEditModeExecute()
        {
            try
            {
                CDtDefines.Logger.LogFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name, null, null);

                //編集モードの設定が存在しない場合は ステータスバーペイン ではなくnullを入力
                if (this.CommonStatusViewModel == null ||
                    this.CommonStatusViewModel.ModeManager.CurrentEditingMode == null ||
                    this.CommonStatusViewModel.ModeManager.CurrentEditingMode.StatusBarPaneInfo == null)
                {
                    // Covers three cases: no shared state, no current mode, or a mode without
                    // StatusBarPaneInfo. In each the status bar becomes empty and nothing is
                    // thrown.
                    this.StatusBarPane = null;
                    return;
                }
                //StatusBarPaneInfoが登録されているのに GetStatusBarPane がない場合は エラー
                else if (CommonStatusViewModel.ModeManager.CurrentEditingMode.StatusBarPaneInfo.GetStatusBarPane == null)
                {
                    // The parameter name is the StatusBarPaneInfo EditModeKey plus
                    // ".GetStatusBarPane". StatusBarPane keeps its previous element when this is
                    // thrown.
                    throw new ArgumentNullException(CommonStatusViewModel.ModeManager.CurrentEditingMode.StatusBarPaneInfo.EditModeKey + ".GetStatusBarPane");
                }

                // The delegate is called on every execution and its result replaces the current
                // element, with a notification even if the same element comes back.
                this.StatusBarPane = CommonStatusViewModel.ModeManager.CurrentEditingMode.StatusBarPaneInfo.GetStatusBarPane();
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name, null, null);
            }
        }

        #endregion 編集モードを変更する

        #region 標準幅を指定する

        /// <summary>
        /// 標準幅を指定する で使用するコマンドを取得します。
        /// </summary>
        public ICommand ZoomStandardsWidthCommand
        {
            get
            {
                if (_zoomStandardsWidthCommand == null)
                {
                    _zoomStandardsWidthCommand = new CDtIntegrateRelayCommand(
                        param => this.zoomStandardsWidthExecute());
                }
                return _zoomStandardsWidthCommand;
            }
        }

        /// <summary>
        /// 標準幅を指定する の実際の処理内容を表します。
        /// </summary>
        private void zoomStandardsWidthExecute()
        {
            try
            {
                CDtDefines.Logger.LogFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name, null, null);

                // ZoomMode is set first because the lines below pass it as the argument for the
                // magnification. If the delegate check below throws, ZoomMode has already changed
                // while Zoom keeps its old value.
                this.CommonStatusViewModel.ZoomMode = DtZoomModes.StandardsWidth;

                // Manuscript-style work panes compute the zoom through
                // ManuscriptWorkPaneViewModel.GetProspectZoom. Every other style uses the mode's
                // GetZoomMagnification delegate, which must be present, or ArgumentNullException
                // is thrown with the WorkPaneInfo EditModeKey plus ".GetZoomMagnification".
                if (DtWorkPaneStyle.Manuscript.Equals(this._commonStatusViewModel.ModeManager.CurrentEditingMode.WorkPaneInfo.WorkPaneStyle))
                {
                    this.CommonStatusViewModel.Zoom = this._commonStatusViewModel.ManuscriptWorkPaneViewModel.GetProspectZoom(this.CommonStatusViewModel.ZoomMode);
                }
                else
                {
                    if (this._commonStatusViewModel.ModeManager.CurrentEditingMode.WorkPaneInfo.GetZoomMagnification == null)
                    {
                        throw new ArgumentNullException(this.CommonStatusViewModel.ModeManager.CurrentEditingMode.WorkPaneInfo.EditModeKey + ".GetZoomMagnification");
                    }
                    this.CommonStatusViewModel.Zoom = this._commonStatusViewModel.ModeManager.CurrentEditingMode.WorkPaneInfo.GetZoomMagnification(this.CommonStatusViewModel.ZoomMode);
                }
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name, null, null);
            }
        }

        #endregion 標準幅を指定する

        #region ページ全体を指定する

        /// <summary>
        /// ページ全体を指定する で使用するコマンドを取得します。
        /// </summary>
        public ICommand ZoomPageAllCommand
        {
            get
            {
                if (_zoomPageAllCommand == null)
                {
                    _zoomPageAllCommand = new CDtIntegrateRelayCommand(
                        param => this.zoomPageAllExecute());
                }
                return _zoomPageAllCommand;
            }
        }

        /// <summary>
        /// ページ全体を指定する の実際の処理内容を表します。
        /// </summary>
        private void zoomPageAllExecute()
        {
            try
            {
                CDtDefines.Logger.LogFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name, null, null);

                // Same sequence as the standard-width command, with PageAll as the mode passed to
                // GetProspectZoom or GetZoomMagnification.
                this.CommonStatusViewModel.ZoomMode = DtZoomModes.PageAll;

                if (DtWorkPaneStyle.Manuscript.Equals(this._commonStatusViewModel.ModeManager.CurrentEditingMode.WorkPaneInfo.WorkPaneStyle))
                {
                    this.CommonStatusViewModel.Zoom = this._commonStatusViewModel.ManuscriptWorkPaneViewModel.GetProspectZoom(this.CommonStatusViewModel.ZoomMode);
                }
                else
                {
                    if (this._commonStatusViewModel.ModeManager.CurrentEditingMode.WorkPaneInfo.GetZoomMagnification == null)
                    {
                        throw new ArgumentNullException(this.CommonStatusViewModel.ModeManager.CurrentEditingMode.WorkPaneInfo.EditModeKey + ".GetZoomMagnification");
                    }
                    this.CommonStatusViewModel.Zoom = this._commonStatusViewModel.ModeManager.CurrentEditingMode.WorkPaneInfo.GetZoomMagnification(this.CommonStatusViewModel.ZoomMode);
                }
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name, null, null);
            }
        }

        #endregion ページ全体を指定する

        #region ズームアウトする

        /// <summary>
        /// ズームアウトする で使用するコマンドを取得します。
        /// </summary>
        public ICommand ZoomOutCommand
        {
            get
            {
                if (_zoomOutCommand == null)
                {
                    _zoomOutCommand = new CDtIntegrateRelayCommand(
                        parameter => this.zoomOutExecute());
                }
                return _zoomOutCommand;
            }
        }

        /// <summary>
        /// ズームアウトする の実際の処理内容を表します。
        /// </summary>
        private void zoomOutExecute()
        {
            try
            {
                CDtDefines.Logger.LogFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name, null, null);

                // Moves a preset mode such as PageAll to Select before the step, writing ZoomMode
                // only when it differs.
                if (this.CommonStatusViewModel.ZoomMode != DtZoomModes.Select)
                {
                    this.CommonStatusViewModel.ZoomMode = DtZoomModes.Select;
                }
                // Steps by 0.1 from the current value, for example from 1.0 to 0.9. No lower bound
                // is applied in this class, so repeated steps keep subtracting.
                this.CommonStatusViewModel.Zoom -= 0.1;
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name, null, null);
            }
        }

        #endregion ズームアウトする

        #region ズームインする

        /// <summary>
        /// ズームインする で使用するコマンドを取得します。
        /// </summary>
        public ICommand ZoomInCommand
        {
            get
            {
                if (_zoomInCommand == null)
                {
                    _zoomInCommand = new CDtIntegrateRelayCommand(
                        parameter => this.zoomInExecute());
                }
                return _zoomInCommand;
            }
        }

        /// <summary>
        /// ズームインする の実際の処理内容を表します。
        /// </summary>
        private void zoomInExecute()
        {
            try
            {
                CDtDefines.Logger.LogFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name, null, null);

                if (this.CommonStatusViewModel.ZoomMode != DtZoomModes.Select)
                {
                    this.CommonStatusViewModel.ZoomMode = DtZoomModes.Select;
                }
                // Mirrors zoom out in the other direction, for example from 1.0 to 1.1, with no
                // upper bound applied in this class.
                this.CommonStatusViewModel.Zoom += 0.1;
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name, null, null);
            }
        }

        #endregion ズームインする

        #region ズームの値が変更する

        /// <summary>
        /// ズームの値が変更する で使用するコマンドを取得します。
        /// </summary>
        public ICommand ZoomValueChangedCommand
        {
            get
            {
                if (_zoomValueChangedCommand == null)
                {
                    // Pairs the execute method with canZoomValueChangedExecute, which reports
                    // false for anything but a Slider that has a DataContext. The shared object
                    // and false are passed to the relay command as further arguments.
                    _zoomValueChangedCommand = new CDtIntegrateRelayCommand(
                        param => this.zoomValueChangedExecute(param),
                        param => this.canZoomValueChangedExecute(param),
                        this.CommonStatusViewModel,
                        false);
                }
                return _zoomValueChangedCommand;
            }
        }

        /// <summary>
        /// ズームの値が変更する の実際の処理内容を表します。
        /// </summary>
        /// <param name="i_element">パラメータ</param>
        private void zoomValueChangedExecute(object i_element)
        {
            try
            {
                CDtDefines.Logger.LogFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name, "Argument1 = {0}", new object[] { i_element });

                // The parameter is expected to be the Slider itself. Anything else becomes null
                // here and throws NullReferenceException at IsMouseOver.
                Slider slider = i_element as Slider;

                // Only a change made while the pointer is over the slider switches the mode to
                // Select. A change with the pointer elsewhere keeps the mode: with ZoomMode
                // PageAll and the slider moving to 1.5, Zoom becomes 1.5 and ZoomMode stays
                // PageAll.
                if (slider.IsMouseOver)
                {
                    if (this.CommonStatusViewModel.ZoomMode != DtZoomModes.Select)
                    {
                        this.CommonStatusViewModel.ZoomMode = DtZoomModes.Select;
                    }
                }
                // The slider value is copied to Zoom whichever branch ran above.
                this.CommonStatusViewModel.Zoom = slider.Value;
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name, null, null);
            }
        }

        /// <summary>
        /// 引数のパラメータが ズームの値が変更する に関して有効かどうかを取得します。
        /// </summary>
        /// <param name="parameter">パラメータ</param>
        /// <returns>ズームの値が変更する に関して有効な場合は true を返します</returns>
        private bool canZoomValueChangedExecute(object parameter)
        {
            // canExecute starts true, so the block below always runs. The result is false for a
            // parameter that is not a Slider and for a Slider whose DataContext is null, and true
            // otherwise.
            bool canExecute = true;

            // UIElement が有効かどうか
            if (canExecute == true)
            {
                Slider s = parameter as Slider;

                if (s == null)
                {
                    canExecute = false;
                }
                else if (s.DataContext == null)
                {
                    canExecute = false;
                }
            }
            return canExecute;
        }

        #endregion ズームの値が変更する

        #endregion Public コマンド

        #region Dispose用

        #region 追加したメソッド

        /// <summary>
        /// リソース解放処理
        /// </summary>
        public void Dispose()
        {
            try
            {
                CDtDefines.Logger.LogFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name, null, null);

                this.Dispose(true);
                GC.SuppressFinalize(this);
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name, null, null);
            }
        }

        /// <summary>
        /// リソース解放処理
        /// </summary>
        /// <param name="disposing">True 全ての解放 False メモリの解放のみ</param>
        protected virtual void Dispose(bool disposing)
        {
            try
            {
                CDtDefines.Logger.LogFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name, null, null);

                // Only the shared reference is dropped, written to the field directly so no
                // notification is raised. StatusBarPane keeps its element, and there is no event
                // subscription in this class to detach. Afterwards the zoom commands throw
                // NullReferenceException when they read CommonStatusViewModel, and
                // changeEditModeExecute sets StatusBarPane to null.
                if (disposing)
                {
                    this._commonStatusViewModel = null;
                }
            }
            catch (Exception ex)
            {
                // Any exception is logged and rethrown unchanged, and the end log still runs in
                // finally.
                CDtDefines.Logger.LogErrorException(ex);
                throw;
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name, null, null);
            }
        }

        /// <summary>
        ///  人が判別しやすい ToString を返す
        /// </summary>
        /// <returns>ToString該当文字列</returns>
        public override string ToString()
        {
            // The list holds the name of the shared-state field and is passed to
            // CDtUtility.MakeToString as its ignore list.
            List<string> ignoreProperties = new List<string>()
                {
                    "_commonStatusViewModel",
                };

            return CDtUtility.MakeToString(this, ignoreProperties);
        }

        #endregion 追加したメソッド

        #endregion Dispose用
    }
}
