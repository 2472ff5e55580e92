/*
 * Adds an Iwe annotation kind to the annotation ID, rounding setting and font name held by the
 * base class.
 */
using Selnevel.elroVo.DocumentModel.Common.AnnotationConvert.Abstract;
using System.Globalization;

namespace Selnevel.elroVo.DocumentModel.Common.AnnotationConvert
{
    /// <summary>
    /// iWeb用アノテーションの丸め込み情報クラス
    /// </summary>
    public class CDtRoundedIweAnnotationInfo : CDtAbstractRoundedAnnotationInfo
    {
        /// <summary>
        /// iWeb用アノテーション種別を取得し、設定します。
        /// </summary>
        public DtRoundedIweAnnotaionType AnnotaionType
        {
            get;
            set;
        }

        /// <summary>
        /// 既定のコンストラクタ。
        /// CDtRoundedIweAnnotationInfo クラスの新しいインスタンスを初期化します。
        /// </summary>
        public CDtRoundedIweAnnotationInfo()
        {
            // After the base constructor sets ID 0, RoundedSettings.None and an empty font name,
            // the kind starts at None, the enum's zero member.
            this.AnnotaionType = DtRoundedIweAnnotaionType.None;
        }

        /// <summary>
        /// パラメータを文字列化したオブジェクトを返します。
        /// </summary>
        /// <returns>パラメータが設定された文字列オブジェクト</returns>
        public override string ToString()
        {
            // The base class has no ToString of its own, so Base: prints only the type name, not
            // the ID or font.
            return string.Format(CultureInfo.CurrentCulture, "Base: {0}, AnnotaionType: {1}",
                base.ToString(), this.AnnotaionType);
        }
    }
}
