/*
 * A command that adds nothing to its base class except a fixed ExecutingMouseCursor chosen at
 * construction. When pushed through the invoker, it takes part in the cursor scan like any other
 * listed command.
 */
using System.Windows.Input;

using Selnevel.elroVo.Browser.Common;
using Selnevel.elroVo.Browser.ViewModel.Common;

namespace Selnevel.elroVo.Browser.ViewModel.Logic
{
    /// <summary>
    /// ダミーのActionCommand
    /// </summary>
    public class CDtDummyActionCommand : CDtActionCommandBase
    {
        /// <summary>
        /// 実行中のマウスカーソルを取得する。
        /// </summary>
        public override Cursor ExecutingMouseCursor
        {
            get { return this.m_executingMouseCursor; }
        }
        /// <summary>
        /// 実行中のマウスカーソル
        /// </summary>
        private Cursor m_executingMouseCursor;

        /// <summary>
        /// CDtDummyActionCommand
        /// </summary>
        public CDtDummyActionCommand() 
        {
            // Arrow is neither Wait nor AppStarting, so this instance leaves the invoker's
            // computed cursor unchanged.
            this.m_executingMouseCursor = Cursors.Arrow;
        }

        /// <summary>
        /// CDtDummyActionCommand
        /// </summary>
        /// <param name="i_executingMouseCursor">実行中のマウスカーソル</param>
        public CDtDummyActionCommand(Cursor i_executingMouseCursor)
        {
            // This constructor and the parameterless one use the base class's parameterless
            // constructor; only the third passes a view model and a parameter.
            this.m_executingMouseCursor = i_executingMouseCursor;
        }
        /// <summary>
        /// CDtDummyActionCommand
        /// </summary>
        /// <param name="i_logicViewModel">CDtLogicViewModel</param>
        /// <param name="i_commandParameter">CDtCommandParameter</param>
        /// <param name="i_executingMouseCursor">実行中のマウスカーソル</param>
        public CDtDummyActionCommand(CDtLogicViewModel i_logicViewModel, CDtCommandParameter i_commandParameter, Cursor i_executingMouseCursor)
            : base(i_logicViewModel, i_commandParameter)
        {
            // Passing Cursors.Wait or Cursors.AppStarting makes the invoker show that cursor on
            // the command's window while the command is listed.
            this.m_executingMouseCursor = i_executingMouseCursor;
        }
    }
}
