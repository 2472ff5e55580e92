/*
 * Binds the shared CDtRoundCommand rounding to the ManuscriptArrange attribute; no hook is
 * overridden, so every rounding and validity decision is inherited from the base class.
 */
using Selnevel.elroVo.Binder.Common;

namespace Selnevel.elroVo.Binder.Conflict.Command
{
    /// <summary>
    /// 手書き文字の位置をラウンド処理するためのコマンド
    /// </summary>
    internal class CDtManuscriptArrangeRoundCommand : CDtRoundCommand
    {
        protected override DtAttribute AttributeID
        {
            get
            {
                return DtAttribute.ManuscriptArrange;
            }
        }

        public CDtManuscriptArrangeRoundCommand(CDtRoundCommandParameter i_parameter)
            : base(i_parameter)
        {
        }
    }
}
