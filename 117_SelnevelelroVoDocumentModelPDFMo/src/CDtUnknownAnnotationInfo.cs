/*
 * Adds to CDtAbstractAnnotationInfo a single flags value, RestrictOperationInfo. It starts as
 * DtRestrictOperationFlags.None and is changed only by callers. ToString appends it after the base
 * text.
 */
using System.Linq;

namespace Selnevel.elroVo.DocumentModel.PDFModel.PDFModelCommon
{
    /// <summary>
    /// 未知の注釈情報
    /// </summary>
    public class CDtUnknownAnnotationInfo : CDtAbstractAnnotationInfo
    {
        #region プロパティ
        /// <summary>
        /// 操作制限情報のプロパティ
        /// </summary>
        public DtRestrictOperationFlags RestrictOperationInfo
        {
            // The value stays None until a caller assigns flags. Being a flags type, it can hold
            // several restrictions combined.
            get;
            set;
        }

        #endregion プロパティ

        #region コンストラクタ
        /// <summary>
        /// 指定した注釈種別でインスタンスを初期化します。
        /// </summary>
        /// <param name="i_appAnnotationType">注釈種別</param>
        public CDtUnknownAnnotationInfo(AnnotationTypes i_appAnnotationType)
            : base(i_appAnnotationType)
        {
            // デフォルト値の設定
            this.RestrictOperationInfo = DtRestrictOperationFlags.None;
        }
        #endregion コンストラクタ

        #region 公開メソッド
        /// <summary>
        /// 文字列化テキストを取得します
        /// </summary>
        /// <returns>文字列化テキスト</returns>
        public override string ToString()
        {
            System.Text.StringBuilder sb = new System.Text.StringBuilder();
            sb.Append("Base : ").Append(base.ToString());
            // No space separates the base text from this label, so the two run together in the
            // output.
            sb.Append("RestrictOperationInfo : ").Append(this.RestrictOperationInfo);

            return sb.ToString();
        }
        #endregion 公開メソッド
    }
}
