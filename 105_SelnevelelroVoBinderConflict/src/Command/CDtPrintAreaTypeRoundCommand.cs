/*
 * Binds the shared CDtRoundCommand rounding to the PrintAreaType attribute; no hook is overridden
 * and the constructor only forwards its parameter, so all decisions come from the base class.
 */
using Selnevel.elroVo.Binder.Common;
namespace Selnevel.elroVo.Binder.Conflict.Command
{
    /// <summary>
    /// 余白印刷方式をラウンド処理するためのコマンド
    /// </summary>
    internal class CDtPrintAreaTypeRoundCommand : CDtRoundCommand
    {
        /// <summary>
        /// ラウンド対象の属性
        /// </summary>
        protected override DtAttribute AttributeID
        {
            get
            {
                return DtAttribute.PrintAreaType;
            }
        }

        public CDtPrintAreaTypeRoundCommand(CDtRoundCommandParameter i_parameter)
            : base(i_parameter)
        {
        }
    }
}
