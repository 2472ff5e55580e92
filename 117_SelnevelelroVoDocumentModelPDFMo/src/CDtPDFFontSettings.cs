/*
 * A font description for annotation text: name, size, four style flags, colour and transparency.
 * One constructor gives empty defaults and the other takes every value. Clone rebuilds a new
 * instance through that full constructor, so the copy holds its own font name string. ToString
 * lists the fields after the object's type name.
 */
using System.Globalization;
using System.Text;

namespace Selnevel.elroVo.DocumentModel.PDFModel.PDFModelCommon
{
    /// <summary>
    /// CDtPDFFontSettings.
    /// </summary>
    /// <remarks>
    /// PDFTools DLLネーミングルール : DT_extract_source_[dest_]container_packet_presentaion
    /// PDFEditorAPI DLLネーミングルール : DT_model_merge_op_format ;DT_[source_][dest_]container_packet_presentaion 
    /// </remarks>
    public class CDtPDFFontSettings
    {
        #region Public
        /// <summary>
        /// フォント名を取得、設定します。
        /// </summary>
        public string FontName { get; set; }

        /// <summary>
        /// フォントサイズを取得、設定します。
        /// </summary>
        public double FontSize { get; set; }

        /// <summary>
        /// ボールドかどうかを取得、設定します。
        /// </summary>
        public bool IsBold { get; set; }

        /// <summary>
        /// イタリックかどうかを取得、設定します。
        /// </summary>
        public bool IsItalic { get; set; }

        /// <summary>
        /// アンダーラインかどうかを取得、設定します。
        /// </summary>
        public bool IsUnderline { get; set; }

        /// <summary>
        /// 打ち消し線かどうかを取得、設定します。
        /// </summary>
        public bool IsStrikethrough { get; set; }

        /// <summary>
        ///  色(BGR)を指定される前提。
        /// </summary>
        /// <remarks>
        /// BGRを指定されて来なければ0を指定。BGRを指定されている場合、RBG形式に直す。
        /// ※第二版はRGB形式になります。
        /// </remarks>
        public int Color { get; set; }

        /// <summary>
        /// 透明度を取得、設定します。
        /// </summary>
        public double Transparency { get; set; }
        #endregion
        #region Method (Public)

        #region コンストラクタ
        /// <summary>
        /// コンストラクタ
        /// </summary>
        public CDtPDFFontSettings()
        {
            // The defaults are an empty name, size 0, no styles, colour 0 and transparency 0, and
            // no value is checked.
            this.FontName = string.Empty;
            this.FontSize = 0.0d;
            this.IsBold = false;
            this.IsItalic = false;
            this.IsUnderline = false;
            this.IsStrikethrough = false;
            this.Color = 0;
            this.Transparency = 0.0d;
        }

        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="i_fontName">フォント名</param>
        /// <param name="i_fontSize">フォントサイズ</param>
        /// <param name="i_isBold">ボールドフラグ</param>
        /// <param name="i_isItalic">イタリックフラグ</param>
        /// <param name="i_isUnderline">アンダーラインフラグ</param>
        /// <param name="i_isStrikethrough">打ち消し線フラグ</param>
        /// <param name="i_color">色</param>
        /// <param name="i_transparency">透明度</param>
        public CDtPDFFontSettings(
                string i_fontName, 
                double i_fontSize, 
                bool i_isBold,
                bool i_isItalic,
                bool i_isUnderline,
                bool i_isStrikethrough,
                int i_color,
                double i_transparency)
        {
            // A null name becomes string.Empty, so FontName is non-null after construction unless
            // a caller later assigns null, which Clone turns back into an empty string.
            // string.Copy makes a separate string instance with the same characters.
            this.FontName = i_fontName != null ? string.Copy(i_fontName) : string.Empty;
            // Size, colour and transparency are stored as given, with no range check.
            this.FontSize = i_fontSize;
            this.IsBold = i_isBold;
            this.IsItalic = i_isItalic;
            this.IsUnderline = i_isUnderline;
            this.IsStrikethrough = i_isStrikethrough;
            this.Color = i_color;
            this.Transparency = i_transparency;
        }

        #endregion
        #region メソッドスタブ○
        /// <summary>
        /// ディープコピーを行います。
        /// </summary>
        /// <returns>指定したCDtPDFFontSettingsのクローン</returns>
        /// <remarks>
        /// フォント名がnullの場合は空文字が返却されます。
        /// </remarks>
        public CDtPDFFontSettings Clone()
        {
            // Clone is not virtual and always constructs this base type. Called on a
            // CDtPDFTextBoxFontSettings, it returns a plain CDtPDFFontSettings without the WPF
            // font fields.
            return new CDtPDFFontSettings(
                this.FontName,
                this.FontSize,
                this.IsBold,
                this.IsItalic,
                this.IsUnderline,
                this.IsStrikethrough,
                this.Color,
                this.Transparency);
        }

        /// <summary>
        /// ToString() オーバーライド
        /// </summary>
        /// <returns>文字列</returns>
        public override string ToString()
        {
            StringBuilder status = new StringBuilder();

            // object.ToString gives the runtime type's full name, so a subclass instance shows its
            // own type here. The values are formatted with the current culture.
            status.AppendFormat(CultureInfo.CurrentCulture, "Base: {0}", base.ToString());
            status.AppendFormat(CultureInfo.CurrentCulture, ", FontName: {0}", this.FontName);
            status.AppendFormat(CultureInfo.CurrentCulture, ", FontSize: {0}", this.FontSize);
            status.AppendFormat(CultureInfo.CurrentCulture, ", IsBold: {0}", this.IsBold);
            status.AppendFormat(CultureInfo.CurrentCulture, ", IsItalic: {0}", this.IsItalic);
            status.AppendFormat(CultureInfo.CurrentCulture, ", IsUnderline: {0}", this.IsUnderline);
            status.AppendFormat(CultureInfo.CurrentCulture, ", IsStrikethrough: {0}", this.IsStrikethrough);
            status.AppendFormat(CultureInfo.CurrentCulture, ", Color: {0}", this.Color);
            status.AppendFormat(CultureInfo.CurrentCulture, ", Transparency: {0}", this.Transparency);

            return status.ToString();
        }

        #endregion
        #endregion
    }
}
