/*
 * Holds one glyph run laid out by CDtTextFormatter.AlignGlyphs. It records the font settings, the
 * slice of text the run covers, its position, size and baseline in points, the rotation,
 * per-character pitches and side bearings. The constructor creates the pitch list empty and its
 * setter is private, so callers fill it with Add. The bearings can only be set inside this
 * assembly.
 */
using System.Collections.Generic;
using Selnevel.elroVo.Binder.Common;
using System;
using System.Drawing;

namespace Selnevel.elroVo.Binder.Text
{
    /// <summary>
    /// 配置したグリフの情報
    /// </summary>
    [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly", MessageId = "Dt", Justification = "~CDt")]
    public class CDtGlyphData
    {
        /// <summary>
        /// フォント情報
        /// </summary>
        public CDtFontSettings FontData
        {
            get;
            set;
        }

        /// <summary>
        /// テキスト
        /// </summary>
        public string Text
        {
            get;
            set;
        }

        /// <summary>
        /// 座標
        /// </summary>
        public System.Drawing.Point Point
        {
            // For Angle90, Angle180 and Angle270, AlignGlyphs stores the point after rotating it
            // about the requested origin.
            get;
            set;
        }

        /// <summary>
        /// サイズ
        /// </summary>
        public System.Drawing.Size Size
        {
            // Width and height of the run's text bounds, converted from device pixels to points.
            get;
            set;
        }

        /// <summary>
        /// ベースライン位置
        /// </summary>
        public int Baseline
        {
            // Taken from the whole TextLine, so all runs on one line share the same value.
            get;
            set;
        }

        /// <summary>
        /// ドキュメント作成時文字回転角度
        /// </summary>
        public DtAngle Angle
        {
            get;
            set;
        }

        /// <summary>
        /// 文字ピッチ
        /// </summary>
        public IList<int> CharacterPitches
        {
            // Gets one entry per change in caret distance, so characters with zero advance add
            // nothing and the count can be smaller than Text.Length.
            [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Usage", "CA2227:CollectionPropertiesShouldBeReadOnly", Justification = "_性能劣化防止のためにセッターは未使用とする")]
            get;
            private set;
        }

        /// <summary>
        /// 左側の字送り量
        /// </summary>
        public int LeftSideBearing
        {
            get;
            internal set;
        }

        /// <summary>
        /// 右側の字送り量
        /// </summary>
        public int RightSideBearing
        {
            get;
            internal set;
        }

        /// <summary>
        /// コンストラクタ
        /// </summary>
        public CDtGlyphData()
        {
            try
            {
                CDtDefines.LOGGER.LogFunctionStart(GetType().Name + "." + System.Reflection.MethodInfo.GetCurrentMethod().Name);
                // The list must exist here because the setter is private and AlignGlyphs calls Add
                // directly on it.
                this.CharacterPitches = new List<int>();
            }
            catch (Exception ex)
            {
                CDtDefines.LOGGER.LogErrorException(ex);
                throw;
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd(GetType().Name + "." + System.Reflection.MethodInfo.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// 文字列型に変換
        /// </summary>
        /// <returns>文字列型</returns>
        public override string ToString()
        {
            // CharacterPitches goes through List<int>.ToString, which prints the type name rather
            // than the values; the side bearings are not included.
            return string.Format(System.Globalization.CultureInfo.CurrentCulture, "Base: {0} FontData: {1} Text: {2} Point: {3} Size: {4} Baseline: {5} Angle: {6} CharacterPitches: {7}", base.ToString(), this.FontData, this.Text, this.Point, this.Size, this.Baseline, this.Angle, this.CharacterPitches);
        }
    }
}
