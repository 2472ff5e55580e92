/*
 * Exposes the help commands (operation guide, online operation guide and feeder information) as
 * ICommand properties for binding. On first read, each property builds a handler object and a
 * relay command wrapping that object's execute and can-execute handlers. Later reads return the
 * cached command.
 */
namespace Selnevel.elroVo.Editor.Integrate.Editor.Executor
{
    #region using

    using Common;
    using System.Windows.Input;
    using ViewModel;

    #endregion
    /// <summary>
    /// ヘルプ用Executorクラス
    /// </summary>
    internal class CDtHelpCommandExecutor
    {
        #region Field

        /// <summary>
        /// パラメータ
        /// </summary>
        private CDtEditorParameter m_editorParameter;

        /// <summary>
        /// 操作ガイドコマンド
        /// </summary>
        private Selnevel.elroVo.Editor.Integrate.Editor.ViewModel.CDtManualPortalCommand _manPortalCmd;

        /// <summary>
        /// 操作ガイドコマンド
        /// </summary>
        private CDtIntegrateRelayCommand _manualPortalCommand;

        /// <summary>
        /// オンライン操作ガイドコマンド
        /// </summary>
        private Selnevel.elroVo.Editor.Integrate.Editor.ViewModel.CDtOnlineManualPortalCommand _onlineManPortalCmd;

        /// <summary>
        /// オンライン操作ガイドコマンド
        /// </summary>
        private CDtIntegrateRelayCommand _onlineManualPortalCommand;

        /// <summary>
        /// フィーダ情報コマンド
        /// </summary>
        private Selnevel.elroVo.Editor.Integrate.Editor.ViewModel.CDtFeederInformationCommand _feederInfoPortalCmd;

        /// <summary>
        /// フィーダ情報コマンド
        /// </summary>
        private CDtIntegrateRelayCommand _feederInformationCommand;
        #endregion

        #region Constructor

        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="editorParameter">パラメータ</param>
        internal CDtHelpCommandExecutor(CDtEditorParameter editorParameter)
        {
            // The common status view model is read from this parameter on the first access to each
            // command property, not here.
            m_editorParameter = editorParameter;
        }

        #endregion

        #region プロパティ

        /// <summary>
        /// 操作ガイドコマンド
        /// </summary>
        public ICommand ManualPortalCommand
        {
            get
            {
                // Built once and cached, so every later read returns the same command instance.
                if (this._manualPortalCommand == null)
                {
                    // The handler object is created separately and reused once it exists, so the
                    // relay command always wraps the same handler instance.
                    if (this._manPortalCmd == null)
                    {
                        this._manPortalCmd = new Selnevel.elroVo.Editor.Integrate.Editor.ViewModel.CDtManualPortalCommand();
                    }
                    // Besides the two handlers, the relay command receives the common status view
                    // model from the editor parameter.
                    this._manualPortalCommand = new CDtIntegrateRelayCommand(
                        this._manPortalCmd.ManualPortalCmdExeHandler,
                        this._manPortalCmd.ManualPortalCmdCanExeHandler,
                        m_editorParameter.CommonStatusViewModel);
                }

                return this._manualPortalCommand;
            }
        }

        /// <summary>
        /// オンライン操作ガイドコマンド
        /// </summary>
        public ICommand OnlineManualPortalCommand
        {
            get
            {
                // Same lazy pattern as the operation guide command, using the online guide's
                // handler object; its handler names match the offline ones but belong to a
                // different class.
                if (this._onlineManualPortalCommand == null)
                {
                    if (this._onlineManPortalCmd == null)
                    {
                        this._onlineManPortalCmd = new Selnevel.elroVo.Editor.Integrate.Editor.ViewModel.CDtOnlineManualPortalCommand();
                    }
                    this._onlineManualPortalCommand = new CDtIntegrateRelayCommand(
                        this._onlineManPortalCmd.ManualPortalCmdExeHandler,
                        this._onlineManPortalCmd.ManualPortalCmdCanExeHandler,
                        m_editorParameter.CommonStatusViewModel);
                }

                return this._onlineManualPortalCommand;
            }
        }

        /// <summary>
        /// フィーダ情報コマンド
        /// </summary>
        public ICommand FeederInformationCommand
        {
            get
            {
                // Same lazy pattern again, using the feeder information handlers.
                if (this._feederInformationCommand == null)
                {
                    if (this._feederInfoPortalCmd == null)
                    {
                        this._feederInfoPortalCmd = new Selnevel.elroVo.Editor.Integrate.Editor.ViewModel.CDtFeederInformationCommand();
                    }
                    this._feederInformationCommand = new CDtIntegrateRelayCommand(
                        this._feederInfoPortalCmd.FeederInformationCmdExeHandler,
                        this._feederInfoPortalCmd.FeederInformationCmdCanExeHandler,
                        m_editorParameter.CommonStatusViewModel);
                }
                return this._feederInformationCommand;
            }
        }

        #endregion
    }
}
