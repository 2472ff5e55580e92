/*
 * Binds the generic conversion result to CDtRoundedIweAnnotationInfo; the per-page storage, its
 * argument checks and the IsRounded flag all come from the base class.
 */
using Selnevel.elroVo.DocumentModel.Common.AnnotationConvert.Abstract;
using System.Globalization;

namespace Selnevel.elroVo.DocumentModel.Common.AnnotationConvert
{
    /// <summary>
    /// アノテーション 丸め込み処理結果クラス
    /// </summary>
    public class CDtIweAnnotationConvertResult : CDtAbstractAnnotationConvertResult<CDtRoundedIweAnnotationInfo>
    {
        /// <summary>
        /// 既定のコンストラクタ。
        /// CDtIweAnnotationConvertResult クラスの新しいインスタンスを初期化します。
        /// </summary>
        public CDtIweAnnotationConvertResult()
        {
        }

        /// <summary>
        /// パラメータを文字列化したオブジェクトを返します。
        /// </summary>
        /// <returns>パラメータが設定された文字列オブジェクト</returns>
        public override string ToString()
        {
            // Adds no fields of its own, so this only nests the base log text under another Base:
            // label.
            return string.Format(CultureInfo.CurrentCulture, "Base: {0}",
                base.ToString());
        }
    }
}
