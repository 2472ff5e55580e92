/*
 * Bundles a run of text with its font name, optional font size, rotation, font style and colour.
 * Six flags record whether the font name, size, style or colour is null, whether the font name is
 * invalid, and whether the string is incomplete. As a struct it is copied on assignment, when
 * passed and when returned, so a change made through one copy does not reach another. Equality
 * depends on the text alone, and == and != both go through Equals.
 */
using System;
namespace Selnevel.elroVo.DocumentModel.PDFModel.PDFModelCommon
{
    /// <summary>
    /// Pdf, word, PowerPointで利用する共通テキスト情報
    /// </summary>
    public struct PdfRichText
    {
        #region private members

        /// <summary>
        /// PDFテキストに対するパス
        /// </summary>
        private string text;

        /// <summary>
        /// フォント名
        /// </summary>
        private String fontName;

        /// <summary>
        /// フォント色
        /// </summary>
        private PdfColor textColor;

        /// <summary>
        /// フォントサイズ
        /// </summary>
        private System.Nullable<Double> fontSize;

        /// <summary>
        /// フォントスタイル
        /// </summary>
        private PdfFontStyle fontStyle;

        /// <summary>
        /// 回転角度
        /// </summary>
        private Double rotate;

        /// <summary>
        /// フォント名がNullかどうか
        /// </summary>
        private bool isFontNameNull;

        /// <summary>
        /// フォントサイズがNullかどうか
        /// </summary>
        private bool isFontSizeNull;

        /// <summary>
        /// フォントスタイルがNullかどうか
        /// </summary>
        private bool isFontStyleNull;

        /// <summary>
        /// テキスト色がNullかどうか
        /// </summary>
        private bool isTextColorNull;

        /// <summary>
        /// 不正なフォント名がかどうか
        /// </summary>
        private bool isFontNameInvalid;

        /// <summary>
        /// 追加文字列ができないかどうか
        /// </summary>
        private bool isStringIncomplete;
        #endregion private members

        #region public methods
        /// <summary>
        /// PdfRichTextムのコンストラクタ
        /// </summary>
        public PdfRichText(string text, String fontName, System.Nullable<Double> fontSize, Double rotate, PdfFontStyle fontStyle, PdfColor textColor, bool isFontNameNull, bool isFontSizeNull, bool isFontStyleNull, bool isTextColorNull, bool isFontNameInvalid, bool isStringIncomplete)
        {
            // Every argument is stored exactly as given; the flags are not derived from the
            // values, so a caller may pass isFontNameNull false with a null fontName and both are
            // kept.
            this.text = text;
            this.fontName = fontName;
            this.fontSize = fontSize;
            this.rotate = rotate;
            this.fontStyle = fontStyle;
            this.textColor = textColor;
            this.isFontNameNull = isFontNameNull;
            this.isFontSizeNull = isFontSizeNull;
            this.isFontStyleNull = isFontStyleNull;
            this.isTextColorNull = isTextColorNull;
            this.isFontNameInvalid = isFontNameInvalid;
            this.isStringIncomplete = isStringIncomplete;
        }

        /// <summary>
        /// フォント色設定関数
        /// </summary>
        /// <param name="red">赤の値</param>
        /// <param name="green">緑の値</param>
        /// <param name="blue">青の値</param>
        public void Color(int red, int green, int blue)
        {
            // Convert.ToByte throws OverflowException for any value outside 0 to 255, so red 255
            // with green 300 sets red and then throws at green. The change goes into this struct's
            // own textColor field, so it is lost when Color is called on a temporary copy, such as
            // one returned by a property.
            textColor.Red = Convert.ToByte(red);
            textColor.Green = Convert.ToByte(green);
            textColor.Blue = Convert.ToByte(blue);
        }

        /// <summary>
        /// フォント色
        /// </summary>
        public PdfColor TextColor
        {
            // Returns a copy of the colour, so changing the copy's channels does not alter this
            // text; use Color or assign a whole new PdfColor instead.
            get{ return textColor; }

            set{ textColor = value; }
        }

        /// <summary>
        /// PDFテキストに対するパス
        /// </summary>
        public string Text
        {
            get{ return text; }

            set{ text = value; }
        }

        /// <summary>
        /// フォント名
        /// </summary>
        public String FontName
        {
            get{ return fontName; }

            set{ fontName = value; }
        }

        /// <summary>
        /// フォントサイズ
        /// </summary>
        public System.Nullable<Double> FontSize
        {
            // Null means no size; IsFontSizeNull is a separate flag and is not kept in step with
            // this value.
            get{ return fontSize; }

            set{ fontSize = value; }
        }

        /// <summary>
        /// 回転角度
        /// </summary>
        public Double Rotate
        {
            get{ return rotate; }

            set{ rotate = value; }
        }

        /// <summary>
        /// フォントスタイル
        /// </summary>
        public PdfFontStyle FontStyle
        {
            get{ return fontStyle; }

            set{ fontStyle = value; }
        }

        /// <summary>
        /// フォント名がNullかどうか
        /// </summary>
        public bool IsFontNameNull
        {
            get{ return isFontNameNull; }

            set{ isFontNameNull = value; }
        }

        /// <summary>
        /// フォントサイズがNullかどうか
        /// </summary>
        public bool IsFontSizeNull
        {
            get{ return isFontSizeNull; }

            set{ isFontSizeNull = value; }
        }

        /// <summary>
        /// フォントスタイルがNullかどうか
        /// </summary>
        public bool IsFontStyleNull
        {
            get{ return isFontStyleNull; }

            set{ isFontStyleNull = value; }
        }

        /// <summary>
        /// テキスト色がNullかどうか
        /// </summary>
        public bool IsTextColorNull
        {
            get{ return isTextColorNull; }

            set{ isTextColorNull = value; }
        }

        /// <summary>
        /// 不正なフォント名がかどうか
        /// </summary>
        public bool IsFontNameInvalid
        {
            get{ return isFontNameInvalid; }

            set{ isFontNameInvalid = value; }
        }

        /// <summary>
        /// 追加文字列ができないかどうか
        /// </summary>
        public bool IsStringIncomplete
        {
            get{ return isStringIncomplete; }

            set{ isStringIncomplete = value; }
        }

        /// <summary>
        /// 等号判定処理
        /// </summary>
        /// <param name="obj">Objectオブジェクト</param>
        /// <returns>等号判定結果。等号しる場合:true</returns>
        public override bool Equals(object obj)
        {
            // Unboxing throws InvalidCastException for another type and NullReferenceException for
            // null, so Equals(object) works only with a boxed PdfRichText.
            PdfRichText filterValue = (PdfRichText)obj;

            // Only Text is compared, ordinally and case-sensitively, so two values with the same
            // text but different fonts, colours or flags are equal.
            if (Text != filterValue.Text)
            {
                return false;
            }
            else
            {
                return true;
            }

        }

        /// <summary>
        /// ハッシュコードを取得する
        /// </summary>
        /// <returns>ハッシュコード</returns>
        public override int GetHashCode()
        {
            // This struct does not override ToString, so ToString yields the type name and every
            // instance gets the same hash code, which stays consistent with the text-only Equals.
            return this.ToString().GetHashCode();
        }

        /// <summary>
        /// 等号判定処理
        /// </summary>
        /// <param name="richText1">比較対象1</param>
        /// <param name="richText2">比較対象2</param>
        /// <returns>等号判定結果。等号しる場合:true</returns>
        public static bool operator ==(
            PdfRichText richText1,
            PdfRichText richText2)
        {
            // Both operands are passed by value, and the comparison is exactly Equals, so only
            // Text matters.
            return (richText1.Equals(richText2));
        }

        /// <summary>
        /// 不等号判定処理
        /// </summary>
        /// <param name="richText1">比較対象1</param>
        /// <param name="richText2">比較対象2</param>
        /// <returns>等号判定結果。不等場合:true</returns>
        public static bool operator !=(
            PdfRichText richText1,
            PdfRichText richText2)
        {
            // Negates Equals, so two values with different texts are unequal even when every other
            // field matches.
            return !(richText1.Equals(richText2));
        }
        #endregion public methods
    }
}
