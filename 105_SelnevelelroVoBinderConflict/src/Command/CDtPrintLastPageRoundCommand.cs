/*
 * Binds the shared CDtRoundCommand rounding to the PrintLastPage attribute; no hook is overridden
 * and the constructor only forwards its parameter, so all decisions come from the base class.
 */
using Selnevel.elroVo.Binder.Common;

namespace Selnevel.elroVo.Binder.Conflict.Command
{
    /// <summary>
    /// 最終ページの印刷をラウンド処理するためのコマンド
    /// </summary>
    internal class CDtPrintLastPageRoundCommand : CDtRoundCommand
    {
        /// <summary>
        /// ラウンド対象の属性
        /// </summary>
        protected override DtAttribute AttributeID
        {
            get
            {
                return DtAttribute.PrintLastPage;
            }
        }

        public CDtPrintLastPageRoundCommand(CDtRoundCommandParameter i_parameter)
            : base(i_parameter)
        {
        }
    }
}
