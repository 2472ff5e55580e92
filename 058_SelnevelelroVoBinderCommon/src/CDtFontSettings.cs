/*
 * Holds a font name, size, color and style for text, and converts them to and from XML fragments
 * through CDtXmlSerializer. SerializeXml writes the Version, Font, Size, Color and Style elements
 * in that order. DeserializeXml reads Version first and loads the other four only when its major
 * number is not greater than the class's own, so data with a higher major version leaves the
 * current values untouched. Equals compares all four values, with color compared by ARGB value.
 * Clone builds a new instance from the same four values.
 */
using System;
using System.Globalization;
using System.Text;
using System.Xml;
using System.Drawing;
using Selnevel.elroVo.DocumentModel.Common;
using System.Diagnostics.CodeAnalysis;

using Selnevel.elroVo.Common.FontManager;

namespace Selnevel.elroVo.Binder.Common
{
    /// <summary>
    /// <para>機能：フォント設定クラス</para>
    /// <para>備考：</para>
    /// </summary>
    [Serializable]
    public class CDtFontSettings : IDtXmlSerializable
    {
        /// <summary>
        /// <para>機能：バージョン情報</para>
        /// <para>備考：</para>
        /// </summary>
        private const string VERSION = "1.0";

        /// <summary>
        /// <para>機能：Version要素のXML要素名</para>
        /// <para>備考：</para>
        /// </summary>
        private const string XML_ELEMENTNAME_VERSION = "Version";

        /// <summary>
        /// <para>機能：Font要素のXML要素名</para>
        /// <para>備考：</para>
        /// </summary>
        private const string XML_ELEMENTNAME_FONT = "Font";

        /// <summary>
        /// <para>機能：Size要素のXML要素名</para>
        /// <para>備考：</para>
        /// </summary>
        private const string XML_ELEMENTNAME_SIZE = "Size";

        /// <summary>
        /// <para>機能：Color要素のXML要素名</para>
        /// <para>備考：</para>
        /// </summary>
        private const string XML_ELEMENTNAME_COLOR = "Color";

        /// <summary>
        /// <para>機能：スタイル要素のXML要素名</para>
        /// <para>備考：</para>
        /// </summary>
        private const string XML_ELEMENTNAME_STYLE = "Style";

        /// <summary>
        /// <para>機能：デフォルトコンストラクタです。</para>
        /// <para>備考：</para>
        /// </summary>
        public CDtFontSettings()
        {
            // Defaults give an empty font name and size 0, so a default instance names no usable
            // font until Font and Size are set or read from XML.
            Font = String.Empty;
            Size = 0;
            Color = Color.Black;
            Style = DtFontStyle.Normal;
        }
        /// <summary>
        /// <para>機能：フォント名を指定する、デフォルト以外のコンストラクタです。</para>
        /// <para>備考：</para>
        /// </summary>
        /// <param name="i_font">フォント</param>
        /// <param name="i_size">サイズ</param>
        /// <param name="i_color">色</param>
        public CDtFontSettings(string i_font, double i_size, Color i_color)
        {
            Font = i_font;
            Size = i_size;
            Color = i_color;
            // The three-argument form always starts with the Normal style; use the four-argument
            // constructor to carry a bold or italic style.
            Style = DtFontStyle.Normal;
        }

        /// <summary>
        /// <para>機能：フォント名を指定する、デフォルト以外のコンストラクタです。</para>
        /// <para>備考：</para>
        /// </summary>
        /// <param name="i_font">フォント</param>
        /// <param name="i_size">サイズ</param>
        /// <param name="i_color">色</param>
        /// <param name="i_style">スタイル</param>
        public CDtFontSettings(string i_font, double i_size, System.Drawing.Color i_color, DtFontStyle i_style)
        {
            Font = i_font;
            Size = i_size;
            Color = i_color;
            Style = i_style;
        }

        /// <summary>
        /// <para>機能：文字列表現指定</para>
        /// <para>戻り値：自オブジェクトの文字列表現</para>
        /// </summary>
        /// <returns>自オブジェクトの文字列表現</returns>
        public override string ToString()
        {
            string result = string.Empty;

            try
            {
                StringBuilder l_builder = new StringBuilder();
                // The output has the shape ( Font: name, Size: n, Color: c, Style: s ). The size
                // is formatted with the current culture, so 10.5 prints as 10,5 under a culture
                // that uses a comma as its decimal separator.
                l_builder.AppendFormat(CultureInfo.CurrentCulture, "( ");
                l_builder.AppendFormat(CultureInfo.CurrentCulture, "Font: {0}", Font);
                l_builder.AppendFormat(CultureInfo.CurrentCulture, ", Size: {0}", Size);
                l_builder.AppendFormat(CultureInfo.CurrentCulture, ", Color: {0}", Color);
                l_builder.AppendFormat(CultureInfo.CurrentCulture, ", Style: {0}", Style);
                l_builder.AppendFormat(CultureInfo.CurrentCulture, " )");

                result = l_builder.ToString();
            }
            catch (Exception)
            {
                result = string.Empty;
                // Any formatting failure is rethrown unchanged to the caller rather than being
                // turned into an empty string.
                throw;
            }
            return result;
        }

        /// <summary>
        /// <para>機能：ディープコピーを行います。</para>
        /// <para>戻り値：クローンＯＢＪ</para>
        /// <para>備考：</para>
        /// </summary>
        /// <returns>クローンＯＢＪ</returns>
        public CDtFontSettings Clone()
        {
            CDtFontSettings l_obj = null;

            // Every member is a string, double, Color struct or enum, so copying the four values
            // gives a copy that shares no mutable state with this instance.
            l_obj = new CDtFontSettings(Font, Size, Color, Style);

            return l_obj;
        }

        /// <summary>
        /// <para>機能：フォント名</para>
        /// <para>備考：</para>
        /// </summary>
        public string Font
        {
            get;
            set;
        }

        /// <summary>
        /// <para>機能：サイズ</para>
        /// <para>備考：</para>
        /// </summary>
        public double Size
        {
            get;
            set;
        }

        /// <summary>
        /// <para>機能：色</para>
        /// <para>備考：</para>
        /// </summary>
        public Color Color
        {
            get;
            set;
        }

        /// <summary>
        /// <para>機能：スタイル (bold italic)</para>
        /// <para>備考：</para>
        /// </summary>
        public DtFontStyle Style
        {
            get;
            set;
        }
        /// <summary>
        /// <para>機能：同値性を比較する。同値ならtrue。</para>
        /// <para>戻り値：</para>
        /// <para>備考：</para>
        /// </summary>
        /// <param name="obj">比較対象オブジェクト</param>
        /// <returns>同値： true</returns>
        public override bool Equals(object obj)
        {
            bool canCompare = true;

            try
            {
                // A null argument or an object of another type makes the result false without
                // reading any member.
                CDtFontSettings l_other = obj as CDtFontSettings;
                if (l_other == null)
                {
                    canCompare = false;
                }
                if (canCompare)
                {
                    // Font names are compared with string.Equals, which is ordinal and
                    // case-sensitive, so Arial and arial count as different.
                    canCompare = Font.Equals(l_other.Font);
                }
                if (canCompare)
                {
                    // Sizes must match exactly as doubles: 10.5 and 10.500001 are unequal.
                    canCompare = Size.Equals(l_other.Size);
                }
                if (canCompare)
                {
                    // Comparing ToArgb values instead of Color structs makes a named color equal
                    // to an unnamed color with the same value. For example, Color.Black and
                    // Color.FromArgb(255, 0, 0, 0) give the same ARGB integer and compare equal
                    // here, though Color.Equals treats them as different.
                    canCompare = Object.Equals(Color.ToArgb(), l_other.Color.ToArgb());
                }
                if (canCompare)
                {
                    canCompare = (l_other.Style == Style);
                }
            }
            finally
            {

            }

            return canCompare;
        }

        /// <summary>
        /// <para>機能：ハッシュ値を返す</para>
        /// <para>戻り値：値が大きいのと大小関係に意味はない</para>
        /// <para>備考：オブジェクトをハッシュベースのコレクション内の鍵として使うときに有用</para>
        /// </summary>
        /// <returns>ハッシュ値</returns>
        public override int GetHashCode()
        {
            return base.GetHashCode();
        }

        #region Serialize/Deserialize

        /// <summary>
        /// <para>機能：フォント情報クラスの内容をシリアライズして自オブジェクトのXML表現文字列を返す。</para>
        /// <para>戻り値：シリアライズ後の文字列</para>
        /// <para>備考：</para>
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1062:パブリック メソッドのパラメータを null にしないことを検証", Justification = "<保留中>")]
        public string SerializeXml()
        {
            string retValue = string.Empty;

            try
            {
                // Version is written first because DeserializeXml uses it to decide whether to
                // read the rest. The fragments are concatenated with no enclosing element, so the
                // caller supplies the parent node.
                retValue +=     CDtXmlSerializer.ToXml(XML_ELEMENTNAME_VERSION, VERSION);
                retValue +=     CDtXmlSerializer.ToXml(XML_ELEMENTNAME_FONT, Font);
                retValue += CDtXmlSerializer.ToXml(XML_ELEMENTNAME_SIZE, Size);
                retValue += CDtXmlSerializer.ToXml(XML_ELEMENTNAME_COLOR, Color);
                retValue +=     CDtXmlSerializer.ToXml(XML_ELEMENTNAME_STYLE, Style);
            }
            finally
            { }

            return retValue;
        }

        /// <summary>
        /// <para>機能：フォント情報クラスの内容をXMLからデシリアライズします。</para>
        /// <para>備考：</para>
        /// </summary>
        /// <param name="i_element">デシリアライズ対象のXmlNode</param>
        [SuppressMessage("Microsoft.Design", "CA1062:パブリック メソッドのパラメータを null にしないことを検証", Justification = "<保留中>")]
        public void DeserializeXml(XmlNode i_element)
        {
            try
            {
                // Without a Version element nothing is read, and every property keeps its current
                // value.
                object value = CDtXmlSerializer.ToObject(i_element, XML_ELEMENTNAME_VERSION);
                {
                    if (value != null)
                    {
                        // new Version needs at least a major and a minor part, so a stored value
                        // such as "1", or a non-numeric one, throws before any property changes.
                        Version l_version = new Version((string)value);
                        Version l_baceVersion = new Version(VERSION);
                        // Only the major number is compared. With the class version 1.0, stored
                        // versions 1.0 and 1.7 are loaded, while 2.0 is skipped entirely.
                        if (l_version.Major <= l_baceVersion.Major)
                        {
                            value = CDtXmlSerializer.ToObject(i_element, XML_ELEMENTNAME_FONT);
                            if (value != null)
                            {
                                string fontName = (string)value;
                                // The stored name is passed through
                                // CDtFontManager.ConvertInvariantCultureFontNameForOnlyFontCache,
                                // and the converted result is what Font holds.
                                Font = CDtFontManager.ConvertInvariantCultureFontNameForOnlyFontCache(fontName);
                            }
                            value = CDtXmlSerializer.ToObject(i_element, XML_ELEMENTNAME_SIZE);
                            if (value != null)
                            {
                                // Each element is optional: a missing one leaves that property
                                // unchanged, so loading onto a reused instance can mix old and new
                                // values. The casts need ToObject to return a double, a Color and
                                // a DtFontStyle. Otherwise an InvalidCastException ends the load,
                                // with the earlier properties already assigned.
                                Size = (double)value;
                            }
                            value = CDtXmlSerializer.ToObject(i_element, XML_ELEMENTNAME_COLOR);
                            if (value != null)
                            {
                                Color = (System.Drawing.Color)value;
                            }
                            value = CDtXmlSerializer.ToObject(i_element, XML_ELEMENTNAME_STYLE);
                            if (value != null)
                            {
                                Style = (DtFontStyle)value;
                            }
                        }
                    }
                }

            }
            finally
            { }
        }
        #endregion//Serialize/Deserialize
    }
}
