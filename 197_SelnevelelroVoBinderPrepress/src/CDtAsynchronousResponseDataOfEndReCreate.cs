/*
 * Defines a response with no payload whose only content is the EndReCreate kind; its ToString adds
 * nothing to the base text.
 */
namespace Selnevel.elroVo.Binder.Prepress
{
    /// <summary>
    /// DtPrepressControllerからDtPrepressManagerに対して、作り直し完了を通知するデータ。
    /// </summary>
    public class CDtAsynchronousResponseDataOfEndReCreate : CDtAsynchronousResponseData
    {
        /// <summary>
        /// コンストラクタ。
        /// </summary>
        public CDtAsynchronousResponseDataOfEndReCreate()
        {
            // This runs after the base constructor and replaces its None kind.
            Kind = DtAsynchronousResponseKind.EndReCreate;
        }

        /// <summary>
        /// ダンプ用の文字列を生成します。
        /// </summary>
        /// <returns>ダンプ用の文字列。</returns>
        public override string ToString()
        {
            return string.Format(System.Globalization.CultureInfo.CurrentCulture, "Base: {0}", base.ToString());
        }
    }
}
