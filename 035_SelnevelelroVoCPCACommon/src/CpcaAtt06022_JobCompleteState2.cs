namespace Selnevel.elroVo.CPCA.Common
{
    /// <summary>
    /// ジョブ情報表示属性
    /// </summary>
    /// <remarks>
    /// ジョブ実施単位の情報を表示する。
    /// </remarks>
    public class CpcaAtt06022_JobCompleteState2 : CpcaAbsAttJobCompleteState2
    {

        /// <summary>
        /// 0x1786 is 6022, as in the class name. AttributeId returns the same literal, so change
        /// both together.
        /// </summary>
        public new const ushort ID = 0x1786;

        /// <summary>
        /// 対象属性の属性IDを定義する
        /// </summary>
        public override ushort AttributeId
        {
            get { return 0x1786; }
        }
    }
}
