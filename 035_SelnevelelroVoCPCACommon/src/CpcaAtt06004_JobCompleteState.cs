namespace Selnevel.elroVo.CPCA.Common
{
    /// <summary>
    /// ジョブ情報表示属性
    /// </summary>
    /// <remarks>
    /// ジョブ実施単位の情報を表示する。
    /// </remarks>
    public class CpcaAtt06004_JobCompleteState : CpcaAbsAttUnsignedByte
    {
        /// <summary>
        /// 0x1774 is 6004, as in the class name. Keep AttributeId returning the same value.
        /// </summary>
        public const ushort ID = 0x1774;

        /// <summary>
        /// 対象属性の属性IDを定義する
        /// </summary>
        public override ushort AttributeId
        {
            get { return 0x1774; }
        }
    }
}
