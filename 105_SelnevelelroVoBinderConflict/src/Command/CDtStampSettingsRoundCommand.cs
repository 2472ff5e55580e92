/*
 * Correction command for the stamp settings attribute. It only binds itself to
 * DtAttribute.StampSetting and inherits all behaviour from CDtRoundCommand. CDtStampRoundCommand
 * reads this attribute to derive the Stamp flag.
 */
using Selnevel.elroVo.Binder.Common;
namespace Selnevel.elroVo.Binder.Conflict.Command
{

    /// <summary>
    /// 「スタンプ設定」属性用の補正コマンド
    /// </summary>
    internal class CDtStampSettingsRoundCommand : CDtRoundCommand
    {

        /// <summary>
        /// 自クラスが制御する属性IDを取得する。
        /// </summary>
        protected override DtAttribute AttributeID
        {
            get
            {
                return DtAttribute.StampSetting;
            }
        }



        public CDtStampSettingsRoundCommand(CDtRoundCommandParameter i_parameter)
            : base(i_parameter)
        {
        }
    }
}
