/*
 * Provides two relay commands for the navigation and property panes, created on first access and
 * enabled from state read through a shared common status view model. Each can-execute check walks
 * InternalProperty and CurrentEditMode and requires navigation info or property pane info
 * respectively. The execute handlers only log the matching visibility flag of the status view
 * model.
 */
using Selnevel.elroVo.CommonUI.MVVMToolKit.Command;

namespace Selnevel.elroVo.Editor.Integrate.Editor.ViewModel
{
    /// <summary>
    /// ナビ・プロパティのペインの表示状態の切換えを担うクラス
    /// </summary>
    public class CDtPaneVisibilitySwitcher
    {
        /// <summary>
        /// 共通ステータスビューモデルの参照
        /// </summary>
        private CDtCommonStatusViewModel m_CommonStatusViewModel;

        /// <summary>
        /// Command Attributes
        /// </summary>
        private CDtRelayCommand _switchNavigationPaneVisibilityCommand;
        /// <summary>
        /// Both command fields stay null until their property is first read.
        /// </summary>
        private CDtRelayCommand _switchPropertyPaneVisibilityCommand;

        /// <summary>
        /// コンストラクタ
        /// </summary>
        internal CDtPaneVisibilitySwitcher(CDtCommonStatusViewModel commonStatusViewModel)
        {
            // Kept for the switcher's lifetime; every can-execute check reads the current edit
            // mode through it.
            this.m_CommonStatusViewModel = commonStatusViewModel;
        }

        #region ナビペインの表示/非表示切り替え
        /// <summary>
        /// ナビペインの表示/非表示切り替えコマンド
        /// </summary>
        public CDtRelayCommand SwitchNavigationPaneVisibilityCommand
        {
            get
            {
                // The command is built on the first read and the same instance is returned
                // afterwards, so bindings keep one command object.
                if (_switchNavigationPaneVisibilityCommand == null)
                    _switchNavigationPaneVisibilityCommand =
                        new CDtRelayCommand(switchNavigationPaneVisibilityExecute, canSwitchNavigationPaneVisibilityExecute);
                return _switchNavigationPaneVisibilityCommand;
            }
        }

        // 以下、ナビペインの表示/非表示切り替えコマンドの実行処理に関する実装
        private void switchNavigationPaneVisibilityExecute(object parameter)
        {
            // コマンドログを出力
            CDtDefines.Logger.LogCommand(string.Format("{0}.{1}", "CDtCommonStatusViewModel", Selnevel.iW.Common.Library.Log.CIwLogger.GetMethodName()), "IsNavigationPaneVisible={0}", this.m_CommonStatusViewModel.IsNavigationPaneVisible);
        }

        /// <summary>
        /// Returns false as soon as any link of the chain is null, so a missing edit mode or
        /// navigation info disables the command instead of throwing.
        /// </summary>
        private bool canSwitchNavigationPaneVisibilityExecute(object parameter)
        {
            bool returnValue = false;

            // エクスプローラーダイアログのナビーゲーションタブのパレット内容を表示するコマンドが呼び出しできる条件と合わせてある。
            if (this.m_CommonStatusViewModel.InternalProperty != null
                && this.m_CommonStatusViewModel.InternalProperty.CurrentEditMode != null
                && this.m_CommonStatusViewModel.InternalProperty.CurrentEditMode.NavigationInfo != null)
            {
                returnValue = true;
            }

            return returnValue;
        }

        #endregion // ナビペインの表示/非表示切り替え

        #region プロパティペインの表示/非表示切り替え
        /// <summary>
        /// プロパティペインの表示/非表示切り替えコマンド
        /// </summary>
        public CDtRelayCommand SwitchPropertyPaneVisibilityCommand
        {
            get
            {
                // Built on first read and reused afterwards, like the navigation command.
                if (_switchPropertyPaneVisibilityCommand == null)
                    _switchPropertyPaneVisibilityCommand =
                        new CDtRelayCommand(switchPropertyPaneVisibilityExecute, canSwitchPropertyPaneVisibilityExecute);
                return _switchPropertyPaneVisibilityCommand;
            }
        }

        // 以下、プロパティペインの表示/非表示切り替えコマンドの実行処理に関する実装
        private void switchPropertyPaneVisibilityExecute(object parameter)
        {
            // コマンドログを出力
            CDtDefines.Logger.LogCommand(string.Format("{0}.{1}", "CDtCommonStatusViewModel", Selnevel.iW.Common.Library.Log.CIwLogger.GetMethodName()), "IsPropertyPaneVisible={0}", this.m_CommonStatusViewModel.IsPropertyPaneVisible);
        }

        /// <summary>
        /// Same null chain as the navigation check, ending at PropertyPaneInfo instead of
        /// NavigationInfo.
        /// </summary>
        private bool canSwitchPropertyPaneVisibilityExecute(object parameter)
        {
            bool returnValue = false;

            // エクスプローラーダイアログのプロパティータブのパレット内容を表示するコマンドが呼び出しできる条件と合わせてある。
            if (this.m_CommonStatusViewModel.InternalProperty != null
                && this.m_CommonStatusViewModel.InternalProperty.CurrentEditMode != null
                && this.m_CommonStatusViewModel.InternalProperty.CurrentEditMode.PropertyPaneInfo != null)
            {
                returnValue = true;
            }

            return returnValue;
        }

        #endregion // プロパティペインの表示/非表示切り替え

    }
}
