/*
 * Defines a response carrying a tree position and a tree node object, with the SetTreeStructure
 * kind set in its constructor.
 */
using Selnevel.elroVo.Binder.Common;

namespace Selnevel.elroVo.Binder.Prepress
{
    /// <summary>
    /// DtPrepressControllerからDtPrepressManagerに対して、ツリー情報ノードのセットを依頼するデータ。
    /// </summary>
    public class CDtAsynchronousResponseDataOfSetTreeStructure : CDtAsynchronousResponseData
    {
        /// <summary>
        /// ツリー位置。
        /// </summary>
        public CDtTreePosition TreePosition { get; set; }

        /// <summary>
        /// ツリー情報ノード。
        /// </summary>
        public object TreeObject { get; set; }

        /// <summary>
        /// コンストラクタ。
        /// </summary>
        public CDtAsynchronousResponseDataOfSetTreeStructure()
        {
            Kind         = DtAsynchronousResponseKind.SetTreeStructure;

            // TreePosition starts as a new, non-null object; TreeObject is typed object, so it can
            // hold any node type, and it starts null.
            TreePosition = new CDtTreePosition();
            TreeObject   = null;
        }

        /// <summary>
        /// ダンプ用の文字列を生成します。
        /// </summary>
        /// <returns>ダンプ用の文字列。</returns>
        public override string ToString()
        {
            return string.Format(System.Globalization.CultureInfo.CurrentCulture, "Base: {0} TreePosition: {1} TreeObject: {2}", base.ToString(), TreePosition, TreeObject);
        }
    }
}
