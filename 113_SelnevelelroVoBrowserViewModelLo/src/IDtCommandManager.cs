namespace Selnevel.elroVo.Browser.ViewModel.Logic
{
    using Selnevel.elroVo.Browser.ViewModel.Common;

    /// <summary>
    /// コマンド管理装置
    /// </summary>
    public interface IDtCommandManager
    {
        /// <summary>
        /// メンバーを初期化する。
        /// </summary>
        /// <param name="i_logicViewModel">ロジックビューモデル</param>
        void InitializeMember(CDtLogicViewModel i_logicViewModel);

        /// <summary>
        /// コマンドを実行できるか否かを返す。
        /// </summary>
        /// <param name="i_commandParameter">コマンドパラメータ</param>
        /// <returns>実行できれば true、できなければ false、このコマンド管理装置が扱わないコマンドなら null</returns>
        bool? CanExecute(CDtCommandParameter i_commandParameter);

        /// <summary>
        /// コマンドを実行する。
        /// </summary>
        /// <param name="i_commandParameter">コマンドパラメータ</param>
        /// <returns>実行結果、このコマンド管理装置が扱わないコマンドなら null</returns>
        bool? Execute(CDtCommandParameter i_commandParameter);

        /// <summary>
        /// ActionCommand を取得する。
        /// </summary>
        /// <param name="i_actionCommandType">ActionCommand の種類</param>
        /// <param name="i_args">引数</param>
        /// <returns>ActionCommand、扱わない種類なら null</returns>
        IDtActionCommandInvokable GetActionCommand(DTActionCommandType i_actionCommandType, object[] i_args);

        /// <summary>
        /// サブコマンド管理装置を取得する。
        /// </summary>
        /// <param name="i_subCommandManagerType">サブコマンド管理装置の種類</param>
        /// <returns>サブコマンド管理装置、ないなら null</returns>
        IDtCommandManager GetSubCommandManager(DtCommandManagerType i_subCommandManagerType);
    }
}
