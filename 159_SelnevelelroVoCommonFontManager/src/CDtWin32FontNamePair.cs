/*
 * Pairs a font family name with a second family name marked as the US name, both held as plain
 * settable strings.
 */
using System.Globalization;
using System.Text;

namespace Selnevel.elroVo.Common.FontManager
{
    /// <summary>
    /// フォントパターンを格納するクラス
    /// </summary>
    internal class CDtWin32FontNamePair
    {
        /// <summary>
        /// フォントのファミリー名
        /// </summary>
        public string Win32FontName { get; set; }
        
        /// <summary>
        ///  USフォントのファミリー名
        /// </summary>
        public string Win32USFontName { get; set; }

        /// <summary>
        /// コンストラクタ(デフォルトコンストラクタ)
        /// </summary>
        public CDtWin32FontNamePair()
        {
            // Both names start as empty strings rather than null, so ToString and callers
            // comparing names never meet a null unless one is assigned.
            this.Win32FontName = string.Empty;
            this.Win32USFontName = string.Empty;
        }

        /// <summary>
        /// データ内容を文字列で返します。
        /// </summary>
        /// <returns>文字列</returns>
        public override string ToString()
        {
            StringBuilder sb = new StringBuilder();
            sb.AppendFormat(CultureInfo.CurrentCulture, "Base: {0}", base.ToString());
            sb.AppendFormat(CultureInfo.CurrentCulture, ", {0}: {1}", nameof(Win32FontName), this.Win32FontName);
            sb.AppendFormat(CultureInfo.CurrentCulture, ", {0}: {1}", nameof(Win32USFontName), this.Win32USFontName);
            return sb.ToString();
        }
    }
}
