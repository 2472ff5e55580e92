/*
 * Binds the shared CDtRoundCommand rounding to the IsManuscriptZoom attribute; no hook is
 * overridden, so every rounding and validity decision is inherited from the base class.
 */
using Selnevel.elroVo.Binder.Common;

namespace Selnevel.elroVo.Binder.Conflict.Command
{
    /// <summary>
    /// 手書き文字のを原稿に合わせて拡大するをラウンド処理するためのコマンド
    /// </summary>
    internal class CDtIsManuscriptZoom : CDtRoundCommand
    {
        protected override DtAttribute AttributeID
        {
            get
            {
                return DtAttribute.IsManuscriptZoom;
            }
        }

        public CDtIsManuscriptZoom(CDtRoundCommandParameter i_parameter)
            : base(i_parameter)
        {
        }
    }
}
