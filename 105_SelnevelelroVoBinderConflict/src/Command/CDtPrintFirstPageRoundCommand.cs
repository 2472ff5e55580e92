/*
 * Binds the shared CDtRoundCommand rounding to the PrintFirstPage attribute; no hook is overridden
 * and the constructor only forwards its parameter, so all decisions come from the base class.
 */
using Selnevel.elroVo.Binder.Common;

namespace Selnevel.elroVo.Binder.Conflict.Command
{
    /// <summary>
    /// 先頭ページの印刷をラウンド処理するためのコマンド
    /// </summary>
    internal class CDtPrintFirstPageRoundCommand : CDtRoundCommand
    {
        /// <summary>
        /// ラウンド対象の属性
        /// </summary>
        protected override DtAttribute AttributeID
        {
            get
            {
                return DtAttribute.PrintFirstPage;
            }
        }

        public CDtPrintFirstPageRoundCommand(CDtRoundCommandParameter i_parameter)
            : base(i_parameter)
        {
        }
    }
}
