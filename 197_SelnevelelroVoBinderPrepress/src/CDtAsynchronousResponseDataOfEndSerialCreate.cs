/*
 * Defines a response with no payload whose only content is the EndSerialCreate kind; its ToString
 * adds nothing to the base text.
 */
namespace Selnevel.elroVo.Binder.Prepress
{
    /// <summary>
    /// DtPrepressControllerからDtPrepressManagerに対して、連続作成完了を通知するデータ。
    /// </summary>
    public class CDtAsynchronousResponseDataOfEndSerialCreate : CDtAsynchronousResponseData
    {
        /// <summary>
        /// コンストラクタ。
        /// </summary>
        public CDtAsynchronousResponseDataOfEndSerialCreate()
        {
            // This runs after the base constructor and replaces its None kind.
            Kind = DtAsynchronousResponseKind.EndSerialCreate;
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
