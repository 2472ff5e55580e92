using System;

namespace Selnevel.elroVo.CPCA.Common
{
    /// <summary>
    /// ジョブ情報表示属性
    /// </summary>
    /// <remarks>
    /// ジョブ実施単位の情報を表示する。バージョン2.0
    /// </remarks>
    public class CpcaAtt00358_JobDetailName2 : CpcaAbsAttString16CodeSet
    {
        /// <summary>
        /// 0x0166 is 358, as in the class name. AttributeId returns the same literal, so keep them
        /// equal.
        /// </summary>
        public new const UInt16 ID = 0x0166;

        /// <summary>
        /// 対象属性の属性IDを定義する
        /// </summary>
        public override UInt16 AttributeId
        {
            get { return 0x0166; }
        }
    }
}
