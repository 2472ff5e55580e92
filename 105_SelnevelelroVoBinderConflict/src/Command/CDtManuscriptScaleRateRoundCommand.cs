/*
 * Binds the shared CDtRoundCommand rounding to the ManuscriptScaleRate attribute; no hook is
 * overridden, so every rounding and validity decision is inherited from the base class.
 */
using Selnevel.elroVo.Binder.Common;

namespace Selnevel.elroVo.Binder.Conflict.Command
{
    /// <summary>
    /// 拡大比率をラウンド処理するためのコマンド
    /// </summary>
    internal class CDtManuscriptScaleRateRoundCommand : CDtRoundCommand
    {
        protected override DtAttribute AttributeID
        {
            get
            {
                return DtAttribute.ManuscriptScaleRate;
            }
        }

        public CDtManuscriptScaleRateRoundCommand(CDtRoundCommandParameter i_parameter)
            : base(i_parameter)
        {
        }
    }
}
