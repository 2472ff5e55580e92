/*
 * Binds the ScaleAccordingPrintArea attribute to a round command that overrides nothing else, so
 * its rounding and validation behaviour come entirely from CDtRoundCommand.
 */
using Selnevel.elroVo.Binder.Common;

namespace Selnevel.elroVo.Binder.Conflict.Command
{
    /// <summary>
    /// 【丸め】原稿合わせモードに対して有効性をチェックを行うコマンドクラスです。
    /// </summary>
    internal class CDtManuscriptScalingModeRoundCommand : CDtRoundCommand
    {
        /// <summary>
        /// 属性ID
        /// </summary>
        protected override DtAttribute AttributeID
        {
            get { return DtAttribute.ScaleAccordingPrintArea; }
        }

        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="i_parameter">パラメタ</param>
        public CDtManuscriptScalingModeRoundCommand(CDtRoundCommandParameter i_parameter)
            : base(i_parameter) { }
    }
}
