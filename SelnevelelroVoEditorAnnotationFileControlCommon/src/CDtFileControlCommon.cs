using System;
using System.Globalization;
using System.Xml;
using Selnevel.elroVo.DocumentModel.PDFModel.PDFModelCommon;
using Selnevel.elroVo.Editor.Annotation.DataConvert;

namespace Selnevel.elroVo.Editor.Annotation.FileControl.Common
{
    /// <summary>
    /// 注釈の設定ファイルの共通処理。<br/>
    /// Helpers shared by the annotation's settings files: writing elements of the favourites file,
    /// numbering duplicate stamp and e-seal names, and the checks the stamp readers make.
    /// </summary>
    public static class CDtFileControlCommon
    {
        #region 定数

        /// <summary>名前に付ける番号の書式</summary>
        private const string SUFFIX_NUMBER_FORMAT = "({0})";

        #endregion

        #region XML書き込み

        /// <summary>
        /// 要素を書く。値はそのまま要素の内容になる (XML文字列はそのまま子要素になる)。<br/>
        /// Writes &lt;i_tagName&gt;i_value&lt;/i_tagName&gt;, the value as the element's content
        /// as it is: a plain value becomes its text, an XML fragment (a paragraph or ink stroke
        /// list) its child elements, which the favourites reader reads back as such.
        /// </summary>
        /// <param name="i_writer">書き込み先</param>
        /// <param name="i_tagName">要素名</param>
        /// <param name="i_value">値</param>
        public static void WriteXmlString(XmlWriter i_writer, string i_tagName, string i_value)
        {
            if (i_writer == null)
            {
                throw new ArgumentNullException("i_writer");
            }

            i_writer.WriteStartElement(i_tagName);
            if (!string.IsNullOrEmpty(i_value))
            {
                i_writer.WriteRaw(i_value);
            }
            i_writer.WriteEndElement();
        }

        /// <summary>
        /// 値をCDATAセクションにして要素を書く。<br/>
        /// Writes &lt;i_tagName&gt;&lt;![CDATA[i_value]]&gt;&lt;/i_tagName&gt;, so user text
        /// (stamp texts, run texts, date formats) keeps any markup characters.
        /// </summary>
        /// <param name="i_writer">書き込み先</param>
        /// <param name="i_tagName">要素名</param>
        /// <param name="i_value">値</param>
        public static void WriteXmlCData(XmlWriter i_writer, string i_tagName, string i_value)
        {
            if (i_writer == null)
            {
                throw new ArgumentNullException("i_writer");
            }

            i_writer.WriteStartElement(i_tagName);
            i_writer.WriteCData(i_value ?? string.Empty);
            i_writer.WriteEndElement();
        }

        /// <summary>
        /// 文字プロパティを TextProperty 要素に書く。<br/>
        /// Writes a block's text properties as a TextProperty element with one child a property,
        /// named after the property, in the invariant form the favourites reader sets back by
        /// name (booleans, strings, doubles, the colour and the culture name). The culture and the
        /// font name come first, since setting the font name resets the bold and italic choices.
        /// </summary>
        /// <param name="i_writer">書き込み先</param>
        /// <param name="i_textProperty">文字プロパティ</param>
        [CLSCompliant(false)]
        public static void WriteTextPropertyToXmlString(XmlWriter i_writer, CDtTextPropertySettings i_textProperty)
        {
            if (i_writer == null)
            {
                throw new ArgumentNullException("i_writer");
            }
            if (i_textProperty == null)
            {
                throw new ArgumentNullException("i_textProperty");
            }

            i_writer.WriteStartElement(FavoriteAnnotationSettingTags.TextProperty.ToString());

            writeElement(i_writer, "IsEnabledFontName", i_textProperty.IsEnabledFontName.ToString(CultureInfo.InvariantCulture));
            if (i_textProperty.CultureInfo != null)
            {
                writeElement(i_writer, "CultureInfo", i_textProperty.CultureInfo.Name);
            }
            writeElement(i_writer, "FontName", i_textProperty.FontName);
            writeElement(i_writer, "FontSize", i_textProperty.FontSize.ToString(CultureInfo.InvariantCulture));
            writeElement(i_writer, "CanSettingBold", i_textProperty.CanSettingBold.ToString(CultureInfo.InvariantCulture));
            writeElement(i_writer, "CanSettingItalic", i_textProperty.CanSettingItalic.ToString(CultureInfo.InvariantCulture));
            writeElement(i_writer, "IsBold", i_textProperty.IsBold.ToString(CultureInfo.InvariantCulture));
            writeElement(i_writer, "IsItalic", i_textProperty.IsItalic.ToString(CultureInfo.InvariantCulture));
            writeElement(i_writer, "IsUnderline", i_textProperty.IsUnderline.ToString(CultureInfo.InvariantCulture));
            writeElement(i_writer, "IsStrikethrough", i_textProperty.IsStrikethrough.ToString(CultureInfo.InvariantCulture));
            if (i_textProperty.FontColor != null)
            {
                writeElement(i_writer, "FontColor", i_textProperty.FontColor.Color.ToString(CultureInfo.InvariantCulture));
            }

            i_writer.WriteEndElement();
        }

        #endregion

        #region 名前

        /// <summary>
        /// 名前に番号を付ける。<br/>
        /// Appends "(number)" to a name. With AddAndDelete, characters are deleted from the end
        /// of the name so that the result is at most i_maxLength characters; with None the name is
        /// kept whole. For example ("Approved", 2, 31, AddAndDelete) gives "Approved(2)".
        /// </summary>
        /// <param name="i_name">名前</param>
        /// <param name="i_number">番号</param>
        /// <param name="i_maxLength">最大長</param>
        /// <param name="i_appendType">長さの扱い</param>
        /// <returns>番号を付けた名前</returns>
        public static string AppendSuffixNumberToName(string i_name, int i_number, int i_maxLength, DtAppendSuffixType i_appendType)
        {
            string name = i_name ?? string.Empty;
            string suffix = string.Format(CultureInfo.InvariantCulture, SUFFIX_NUMBER_FORMAT, i_number);

            if (i_appendType == DtAppendSuffixType.AddAndDelete)
            {
                int nameLength = Math.Max(0, i_maxLength - suffix.Length);
                if (nameLength < name.Length)
                {
                    name = name.Substring(0, nameLength);
                }
            }

            return name + suffix;
        }

        #endregion

        #region 判定

        /// <summary>
        /// スタンプの余白の値が不正かを判定する。<br/>
        /// A stamp padding is read only when its text is a finite number in the invariant
        /// culture; anything else is invalid and the readers use 0.
        /// </summary>
        /// <param name="i_value">余白の値</param>
        /// <returns>不正な場合 true</returns>
        public static bool IsInvalidStampPaddingValue(string i_value)
        {
            double value;
            bool isNumber = double.TryParse(i_value, NumberStyles.Float | NumberStyles.AllowThousands, CultureInfo.InvariantCulture, out value);
            return !isNumber || double.IsNaN(value) || double.IsInfinity(value);
        }

        /// <summary>
        /// 縦書きスタンプが使えるかを返す。<br/>
        /// Whether vertical text stamps are enabled in the sales area's function list (the
        /// VerticalStamp entry that CDtAnnotationCommon reads; enabled unless it says otherwise).
        /// </summary>
        /// <returns>使える場合 true</returns>
        public static bool IsVerticalStampEnabled()
        {
            return CDtAnnotationCommon.IsVerticalStampEnabled();
        }

        #endregion

        #region ユーザーファイルへの反映

        /// <summary>
        /// 作業用ファイルの内容をユーザーファイルへ反映する。<br/>
        /// Folds the working copies in the editor's temporary folder into the user's files: the
        /// e-seal working copy (its seals with their authors and image file names, and the placed
        /// impressions) when any flag is set, and the stamp working copy (its placed impressions)
        /// with AddImpressionList. Each merge writes the impressions to the user's impression file.
        /// </summary>
        /// <param name="i_mergeFlags">反映する内容</param>
        /// <param name="i_temporaryFolderPath">作業用フォルダ</param>
        public static void MergeData(DtMergeSystemFile i_mergeFlags, string i_temporaryFolderPath)
        {
            if (i_temporaryFolderPath == null)
            {
                throw new ArgumentNullException("i_temporaryFolderPath");
            }

            if (i_mergeFlags != DtMergeSystemFile.None)
            {
                IDtESealControl eSealControl = new CDtESealControl();
                eSealControl.Initialize(i_temporaryFolderPath);
                eSealControl.MergeESealData(null);
            }

            if ((i_mergeFlags & DtMergeSystemFile.AddImpressionList) == DtMergeSystemFile.AddImpressionList)
            {
                IDtStampControl stampControl = new CDtStampControl();
                stampControl.Initialize(i_temporaryFolderPath);
                stampControl.MergeStampData(null);
            }
        }

        #endregion

        #region 非公開メソッド

        /// <summary>
        /// 値のある子要素を書く (空の値は書かない: 読み込み側は空の要素を無視する)。
        /// </summary>
        /// <param name="i_writer">書き込み先</param>
        /// <param name="i_tagName">要素名</param>
        /// <param name="i_value">値</param>
        private static void writeElement(XmlWriter i_writer, string i_tagName, string i_value)
        {
            if (!string.IsNullOrEmpty(i_value))
            {
                i_writer.WriteElementString(i_tagName, i_value);
            }
        }

        #endregion
    }
}
