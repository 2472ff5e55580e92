/*
 * Holds the font name, size, style flags and colour for Bates number text, starting from an unset
 * state that callers fill in.
 */
using System;
using System.Drawing;
using System.Globalization;
using System.Text;

namespace Selnevel.elroVo.DocumentModel.Common.BatesNumber
{
    /// <summary>
    /// ベイツ付加 フォント設定クラス
    /// </summary>
    public class CDtBatesNumberFontSettings
    {
        /// <summary>
        /// フォントの種別
        /// </summary>
        [Flags]
        public enum DtFontStyle
        {
            /// <summary>
            /// 何もなし
            /// </summary>
            None = 0x00,
            /// <summary>
            /// ボールド体
            /// </summary>
            Bold = 0x01,
            /// <summary>
            /// イタリック体
            /// </summary>
            Italic = 0x02,
        }

        /// <summary>
        /// フォント名を取得し、設定します。
        /// </summary>
        public string Font
        {
            get;
            set;
        }

        /// <summary>
        /// フォントサイズを取得し、設定します。
        /// </summary>
        public double Size
        {
            get;
            set;
        }

        /// <summary>
        /// フォントの種別を取得し、設定します。
        /// </summary>
        public DtFontStyle Style
        {
            get;
            set;
        }

        /// <summary>
        /// フォントの色を取得し、設定します。
        /// </summary>
        public Color Color
        {
            get;
            set;
        }

        /// <summary>
        /// 既定のコンストラクタ。
        /// CDtBatesNumberFontSettings クラスの新しいインスタンスを初期化します。
        /// </summary>
        public CDtBatesNumberFontSettings()
        {
            // Unlike the other settings classes, the font name starts as null rather than empty,
            // so code that reads Font before it is set gets null.
            this.Font = null;
            // Size starts at 0 and is not checked for range here.
            this.Size = 0;
            // Style is a [Flags] enum, so Bold | Italic (value 3) is a valid combination and None
            // (0) means neither.
            this.Style = DtFontStyle.None;
            // Color.Empty differs from black: its IsEmpty is true, which lets a reader tell an
            // unset colour apart from a chosen one.
            this.Color = Color.Empty;
        }

        /// <summary>
        /// パラメータを文字列化したオブジェクトを返します。
        /// </summary>
        /// <returns>パラメータが設定された文字列オブジェクト</returns>
        public override string ToString()
        {
            // Style prints by flag names, e.g. Bold, Italic when both are set; an empty colour
            // prints as Color [Empty]; and Size uses the current culture's decimal separator.
            StringBuilder sb = new StringBuilder();
            sb.AppendFormat(CultureInfo.CurrentCulture, "Base: {0}", base.ToString());
            sb.AppendFormat(CultureInfo.CurrentCulture, ", Font: {0}", this.Font);
            sb.AppendFormat(CultureInfo.CurrentCulture, ", Size: {0}", this.Size);
            sb.AppendFormat(CultureInfo.CurrentCulture, ", Style: {0}", this.Style);
            sb.AppendFormat(CultureInfo.CurrentCulture, ", Color: {0}", this.Color);
            return sb.ToString();
        }
    }
}
