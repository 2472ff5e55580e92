using System;

namespace Selnevel.elroVo.CPCA.Common
{
    /// <summary>
    /// ジョブ情報表示属性
    /// </summary>
    /// <remarks>
    /// ジョブ実施単位の情報を表示する。
    /// </remarks>
    public class CpcaAtt00282_ComponentState2 : CpcaAbsAttObjectState
    {
        public const UInt16 ID = 0x011A;

        /// <summary>
        /// 対象属性の属性IDを定義する
        /// </summary>
        public override UInt16 AttributeId
        {
            get { return 0x011A; }
        }
    }
}
