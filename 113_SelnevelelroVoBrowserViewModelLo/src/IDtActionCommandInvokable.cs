namespace Selnevel.elroVo.Browser.ViewModel.Logic
{
    using System.Windows.Input;

    /// <summary>
    /// ActionCommandInvoker から実行できる ActionCommand
    /// </summary>
    public interface IDtActionCommandInvokable
    {
        /// <summary>
        /// 実行の優先度
        /// </summary>
        DtActionCommandPriorityType ActionCommandPriority { get; }

        /// <summary>
        /// 実行元
        /// </summary>
        DtActionCommandRunFromType ActionCommandRunFrom { get; }

        /// <summary>
        /// 同じ種類のコマンドの多重実行
        /// </summary>
        DtActionCommandMultiType ActionCommandMulti { get; }

        /// <summary>
        /// 実行中に表示するマウスカーソル
        /// </summary>
        Cursor ExecutingMouseCursor { get; }

        /// <summary>
        /// コマンドを実行する。
        /// </summary>
        void Execute();

        /// <summary>
        /// コマンドの実行をキャンセルする。
        /// </summary>
        void Cancel();
    }
}
