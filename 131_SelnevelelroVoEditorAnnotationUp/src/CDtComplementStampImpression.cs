using Selnevel.iW.Common.Library.Log;

namespace Selnevel.elroVo.Editor.Annotation.Upgrade
{
    /// <summary>
    /// StampImpression(Ver3.10)→StampImpression(Ver4.10)補完処理
    /// </summary>
    internal class CDtComplementStampImpression : CDtComplementUserStamp
    {
        /// <summary>
        /// コンストラクタ
        /// </summary>
        protected CDtComplementStampImpression()
        {
        }

        /// <summary>
        /// コンストラクタ
        /// </summary>
        internal CDtComplementStampImpression(CIwLogger i_logger)
            : base(i_logger)
        {

        }
    }
}
