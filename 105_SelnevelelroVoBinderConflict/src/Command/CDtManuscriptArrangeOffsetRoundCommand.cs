/*
 * Binds the shared CDtRoundCommand rounding to the ManuscriptArrangeOffset attribute; no hook is
 * overridden, so every rounding and validity decision is inherited from the base class.
 */
using Selnevel.elroVo.Binder.Common;

namespace Selnevel.elroVo.Binder.Conflict.Command
{
    /// <summary>
    /// 余白をラウンド処理するためのコマンド
    /// </summary>
    internal class CDtManuscriptArrangeOffsetRoundCommand : CDtRoundCommand
    {
        protected override DtAttribute AttributeID
        {
            get
            {
                return DtAttribute.ManuscriptArrangeOffset;
            }
        }

        public CDtManuscriptArrangeOffsetRoundCommand(CDtRoundCommandParameter i_parameter)
            : base(i_parameter)
        {
        }
    }
}
