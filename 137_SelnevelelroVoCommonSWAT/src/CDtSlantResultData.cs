/*
 * Carries one slant result: an angle plus the source and destination rectangles. The constructor
 * creates both rectangles so the analyzer's nested initializers can fill them, and Clone copies
 * them deeply.
 */
using System;
using System.Globalization;

using Selnevel.iW.Common.Library.Log;

namespace Selnevel.elroVo.Common.SWAT
{
    /// <summary>
    /// 解析結果の傾き情報です。
    /// </summary>
    public class CDtSlantResultData : ICloneable
    {
        /// <summary>
        /// 傾き角度を取得、設定します。
        /// </summary>
        public double Angle { get; set; }

        /// <summary>
        /// 元画像の座標を取得、設定します。
        /// </summary>
        public CDtSlantImageCoordinate SourceCoordinate { get; set; }

        /// <summary>
        /// 傾き補正後の画像の座標を取得、設定します。
        /// </summary>
        public CDtSlantImageCoordinate DestinationCoordinate { get; set; }

        /// <summary>
        /// 既定のコンストラクタです。
        /// </summary>
        public CDtSlantResultData()
        {
            // Both coordinates must exist before an initializer such as SourceCoordinate = { X =
            // ... } runs, because that syntax assigns into the existing object and throws on null.
            this.SourceCoordinate = new CDtSlantImageCoordinate();
            this.DestinationCoordinate = new CDtSlantImageCoordinate();
        }

        /// <summary>
        /// 現在のオブジェクトの文字列表現を返します。
        /// </summary>
        /// <returns>文字列。</returns>
        public override string ToString()
        {
            // The two rectangles are formatted through their own ToString, so their six values
            // appear nested in this text.
            return CIwToStringFormatter.Format(CultureInfo.CurrentCulture,
                "Base", base.ToString(),
                "Angle", this.Angle,
                "SourceCoordinate", this.SourceCoordinate,
                "DestinationCoordinate", this.DestinationCoordinate);
        }

        /// <summary>
        /// 現在のオブジェクトの複製を返します。
        /// </summary>
        /// <returns>複製後のオブジェクト。</returns>
        public virtual object Clone()
        {
            // Each rectangle is cloned, so changing the copy's coordinates leaves this object
            // untouched; this relies on neither property having been set to null.
            return new CDtSlantResultData()
            {
                Angle = this.Angle,
                SourceCoordinate = this.SourceCoordinate.Clone() as CDtSlantImageCoordinate,
                DestinationCoordinate = this.DestinationCoordinate.Clone()
                     as CDtSlantImageCoordinate,
            };
        }
    }
}
