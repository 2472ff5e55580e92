/*
 * Binds the shared CDtRoundCommand rounding to the HeaderFooterCustomSettings attribute; no hook
 * is overridden, so every rounding and validity decision is inherited from the base class.
 */
using Selnevel.elroVo.Binder.Common;

namespace Selnevel.elroVo.Binder.Conflict.Command
{
    /// <summary>
    /// ヘッダー/フッター設定を、ラウンド処理するためのコマンド
    /// </summary>
    internal class CDtHeaderFooterCustomSettingsRoundCommand : CDtRoundCommand
    {
        /// <summary>
        /// ラウンド対象の属性
        /// </summary>
        protected override DtAttribute AttributeID
        {
            get
            {
                return DtAttribute.HeaderFooterCustomSettings;
            }
        }

        public CDtHeaderFooterCustomSettingsRoundCommand(CDtRoundCommandParameter i_parameter)
            : base(i_parameter)
        {
        }
    }
}
