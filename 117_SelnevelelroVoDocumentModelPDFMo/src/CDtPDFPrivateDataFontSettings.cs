/*
 * Holds a font description in which each attribute may be left unset (null), and converts between
 * it and full CDtPDFFontSettings values. A caller can build one from a full font setting and
 * reduce it in place against another instance with CreateDifferenceData, so only attributes that
 * differ remain. ComplementFontSettings fills the remaining gaps from a full setting, and
 * GetTextFontSettings turns the result back into a CDtPDFFontSettings that carries only the
 * attributes set here. The static CreateBaseFontSettings counts each attribute's values across an
 * array of font settings and keeps the most frequent one, using sortValue to rank the counts.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text;

namespace Selnevel.elroVo.DocumentModel.PDFModel.PDFModelCommon
{
    /// <summary>
    ///  Document Toolsアプリケーション用のフォント設定モデルです
    /// </summary>
    public class CDtPDFPrivateDataFontSettings
    {
        #region プロパティ

        /// <summary>
        /// フォント 取り消し線 有無のプロパティ
        /// </summary>
        public Nullable<bool> IsStrikethrough { get; set; }

        /// <summary>
        /// フォント 下線 有無のプロパティ
        /// </summary>
        public Nullable<bool> IsUnderline { get; set; }

        /// <summary>
        /// フォント 太字 有無のプロパティ
        /// </summary>
        public Nullable<bool> IsBold { get; set; }

        /// <summary>
        /// フォント 斜体 有無のプロパティ
        /// </summary>
        public Nullable<bool> IsItalic { get; set; }

        /// <summary>
        /// フォント 名前のプロパティ
        /// </summary>
        public string FontName { get; set; }

        /// <summary>
        /// フォント　サイズのプロパティ
        /// </summary>
        public Nullable<double> FontSize { get; set; }

        /// <summary>
        /// フォント 色のプロパティ
        /// </summary>
        public Nullable<Int32> TextColor { get; set; }

        #endregion プロパティ

        #region 公開メソッド

        /// <summary>
        /// デフォルトコンストラクタ
        /// </summary>
        public CDtPDFPrivateDataFontSettings()
        {
            // Every attribute starts as null, which the other methods treat as not set:
            // ComplementFontSettings fills only null attributes, and GetTextFontSettings copies
            // only non-null ones apart from FontName.
            this.FontName = null;
            this.IsStrikethrough = null;
            this.IsUnderline = null;
            this.IsBold = null;
            this.IsItalic = null;
            this.FontSize = null;
            this.TextColor = null;
        }

        /// <summary>
        /// コンストラクタ 指定したCDtPDFFontSettingsで初期化します。
        /// </summary>
        /// <param name="i_fontSettings">指定フォント情報</param>
        public CDtPDFPrivateDataFontSettings(CDtPDFFontSettings i_fontSettings)
        {
            // A null argument is accepted and leaves every attribute null, as the default
            // constructor does. Note that the source's Color is what fills TextColor.
            if (i_fontSettings != null)
            {
                this.FontName = i_fontSettings.FontName;
                this.IsStrikethrough = i_fontSettings.IsStrikethrough;
                this.IsUnderline = i_fontSettings.IsUnderline;
                this.IsBold = i_fontSettings.IsBold;
                this.IsItalic = i_fontSettings.IsItalic;
                this.FontSize = i_fontSettings.FontSize;
                this.TextColor = i_fontSettings.Color;
            }
        }

        /// <summary>
        /// 指定フォントからフォントデータの差分を作成します。
        /// </summary>
        /// <param name="i_fontSettings">比較対象フォント</param>
        public void CreateDifferenceData(CDtPDFPrivateDataFontSettings i_fontSettings)
        {
            // Rewrites this instance in place into a difference against the argument. An attribute
            // that is non-null here and equal to the argument's becomes null; any other attribute
            // takes the argument's value, which may itself be null. Example: FontSize 10 against
            // 12 becomes 12, 10 against 10 becomes null, and null against 10 becomes 10. The
            // previous values are overwritten, so they are gone after the call. A null argument
            // throws ArgumentNullException before any attribute changes.
            if (i_fontSettings == null)
            {
                throw new ArgumentNullException("i_fontSettings");
            }

            // フォント名
            if (this.FontName == null || !String.Equals(this.FontName, i_fontSettings.FontName, StringComparison.Ordinal))
            {
                // The comparison is ordinal, so names that differ only in letter case count as
                // different and the argument's name is kept.
                this.FontName = i_fontSettings.FontName;
            }
            else
            {
                // The same non-null name on both sides is cleared, so the difference leaves it
                // out.
                this.FontName = null;
            }

            // 取り消し線の有無
            if (this.IsStrikethrough == null || this.IsStrikethrough != i_fontSettings.IsStrikethrough)
            {
                // Nullable comparison: a value of true here against a null in the argument counts
                // as a difference, so null is copied in.
                this.IsStrikethrough = i_fontSettings.IsStrikethrough;
            }
            else
            {
                this.IsStrikethrough = null;
            }

            // 下線の有無
            if (this.IsUnderline == null || this.IsUnderline != i_fontSettings.IsUnderline)
            {
                this.IsUnderline = i_fontSettings.IsUnderline;
            }
            else
            {
                this.IsUnderline = null;
            }

            // 太字の有無
            if (this.IsBold == null || this.IsBold != i_fontSettings.IsBold)
            {
                this.IsBold = i_fontSettings.IsBold;
            }
            else
            {
                this.IsBold = null;
            }

            // 斜体の有無
            if (this.IsItalic == null || this.IsItalic != i_fontSettings.IsItalic)
            {
                this.IsItalic = i_fontSettings.IsItalic;
            }
            else
            {
                this.IsItalic = null;
            }

            // フォントサイズ
            if (this.FontSize == null || this.FontSize != i_fontSettings.FontSize)
            {
                // The sizes are compared as exact doubles, so 10.5 against 10.0 counts as
                // different and 10.0 is taken.
                this.FontSize = i_fontSettings.FontSize;
            }
            else
            {
                this.FontSize = null;
            }

            // フォント色
            if (this.TextColor == null || this.TextColor != i_fontSettings.TextColor)
            {
                // Both sides here are of this class, so TextColor is compared with TextColor.
                // Color is used only where the source is a CDtPDFFontSettings.
                this.TextColor = i_fontSettings.TextColor;
            }
            else
            {
                this.TextColor = null;
            }
        }
        /// <summary>
        /// 指定フォントで未設定フォントの補完を行います。
        /// </summary>
        /// <param name="i_fontSettings">比較対象フォント</param>
        public void ComplementFontSettings(CDtPDFFontSettings i_fontSettings)
        {
            // Fills only the attributes that are still null from a full CDtPDFFontSettings and
            // leaves the set ones untouched. After CreateDifferenceData this turns a difference
            // back into a complete setting, taking every unchanged attribute from the given font.
            // A null argument throws ArgumentNullException before anything changes.
            if (i_fontSettings == null)
            {
                throw new ArgumentNullException("i_fontSettings");
            }

            // フォント名
            if (this.FontName == null)
            {
                this.FontName = i_fontSettings.FontName;
            }

            // 取り消し線の有無
            if (this.IsStrikethrough == null)
            {
                this.IsStrikethrough = i_fontSettings.IsStrikethrough;
            }

            // 下線の有無
            if (this.IsUnderline == null)
            {
                this.IsUnderline = i_fontSettings.IsUnderline;
            }

            // 太字の有無
            if (this.IsBold == null)
            {
                this.IsBold = i_fontSettings.IsBold;
            }

            // 斜体の有無
            if (this.IsItalic == null)
            {
                this.IsItalic = i_fontSettings.IsItalic;
            }

            // フォントサイズ
            if (this.FontSize == null)
            {
                this.FontSize = i_fontSettings.FontSize;
            }

            // フォント色
            if (this.TextColor == null)
            {
                // The source's Color fills TextColor, the same mapping the copying constructor
                // uses.
                this.TextColor = i_fontSettings.Color;
            }
        }

        /// <summary>
        /// 設定項目に設定のみのフォント設定を返します。
        /// </summary>
        /// <returns></returns>
        public CDtPDFFontSettings GetTextFontSettings()
        {
            // Starts from a newly constructed CDtPDFFontSettings. Any attribute that is null here
            // is never assigned, so it keeps whatever the new object was constructed with.
            CDtPDFFontSettings fontsettings = new CDtPDFFontSettings();

            // FontName is copied even when it is null. The other attributes are guarded below.
            fontsettings.FontName = this.FontName;

            if (this.IsStrikethrough != null)
            {
                // The cast is reached only when the value is set, so it cannot throw
                // InvalidOperationException. The same holds for each guarded cast below.
                fontsettings.IsStrikethrough = (bool)this.IsStrikethrough;
            }

            if (this.IsUnderline != null)
            {
                fontsettings.IsUnderline = (bool)this.IsUnderline;
            }

            if (this.IsBold != null)
            {
                fontsettings.IsBold = (bool)this.IsBold;
            }

            if (this.IsItalic != null)
            {
                fontsettings.IsItalic = (bool)this.IsItalic;
            }

            if (this.FontSize != null)
            {
                fontsettings.FontSize = (double)this.FontSize;
            }

            if (this.TextColor != null)
            {
                fontsettings.Color = (int)this.TextColor;
            }

            return fontsettings;
        }

        /// <summary>
        /// 指定した複数のスタンプのフォント設定から単一のフォント設定を生成します。
        /// 各フォント属性のデータ数が多いデータが参照されます
        /// </summary>
        /// <param name="i_fontSettingList">対象となるフォント設定</param>
        /// <returns></returns>
        public static CDtPDFFontSettings CreateBaseFontSettings(CDtPDFFontSettings[] i_fontSettingList)
        {
            // A null array throws ArgumentNullException. A null element inside it is not checked
            // and fails when its properties are read.
            if (i_fontSettingList == null)
            {
                throw new ArgumentNullException("i_fontSettingList");
            }

            // 返却用テキストフォント設定
            CDtPDFFontSettings fontsettings = new CDtPDFFontSettings();

            // 各属性のカウント用Dictionary
            Dictionary<string, Int32> fontNameCount = new Dictionary<string, int>();
            // There is one count table per attribute. Each maps an attribute value to the number
            // of input settings that have it.
            Dictionary<double, Int32> fontSizeCount = new Dictionary<double, int>();
            Dictionary<Int32, Int32> fontColorCount = new Dictionary<Int32, int>();
            Dictionary<bool, Int32> fontBoldCount = new Dictionary<bool, Int32>();
            Dictionary<bool, Int32> fontStrikethroughCount = new Dictionary<bool, Int32>();
            Dictionary<bool, Int32> fontUnderlineCount = new Dictionary<bool, Int32>();
            Dictionary<bool, Int32> fontItalicCount = new Dictionary<bool, Int32>();

            // 各データ数のカウント
            foreach (CDtPDFFontSettings sameblockInfo in i_fontSettingList)
            {
                // フォント名
                if (!fontNameCount.ContainsKey(sameblockInfo.FontName))
                {
                    // The first occurrence of a name starts its count at 1, and later occurrences
                    // increment it. A null FontName cannot be a Dictionary key, so ContainsKey
                    // throws ArgumentNullException for it.
                    fontNameCount.Add(sameblockInfo.FontName, 1);
                }
                else
                {
                    fontNameCount[sameblockInfo.FontName]++;
                }

                // フォントサイズ
                if (!fontSizeCount.ContainsKey(sameblockInfo.FontSize))
                {
                    // The keys are exact double values, so 10.0 and 10.5 are counted separately.
                    fontSizeCount.Add(sameblockInfo.FontSize, 1);
                }
                else
                {
                    fontSizeCount[sameblockInfo.FontSize]++;
                }

                // フォント色
                if (!fontColorCount.ContainsKey(sameblockInfo.Color))
                {
                    fontColorCount.Add(sameblockInfo.Color, 1);
                }
                else
                {
                    fontColorCount[sameblockInfo.Color]++;
                }

                // 太字の有無
                if (!fontBoldCount.ContainsKey(sameblockInfo.IsBold))
                {
                    fontBoldCount.Add(sameblockInfo.IsBold, 1);
                }
                else
                {
                    fontBoldCount[sameblockInfo.IsBold]++;
                }

                // 取り消し線の有無
                if (!fontStrikethroughCount.ContainsKey(sameblockInfo.IsStrikethrough))
                {
                    fontStrikethroughCount.Add(sameblockInfo.IsStrikethrough, 1);
                }
                else
                {
                    fontStrikethroughCount[sameblockInfo.IsStrikethrough]++;
                }

                // 下線の有無
                if (!fontUnderlineCount.ContainsKey(sameblockInfo.IsUnderline))
                {
                    fontUnderlineCount.Add(sameblockInfo.IsUnderline, 1);
                }
                else
                {
                    fontUnderlineCount[sameblockInfo.IsUnderline]++;
                }

                // 斜体の有無
                if (!fontItalicCount.ContainsKey(sameblockInfo.IsItalic))
                {
                    fontItalicCount.Add(sameblockInfo.IsItalic, 1);
                }
                else
                {
                    fontItalicCount[sameblockInfo.IsItalic]++;
                }
            }

            // 標準フォント名
            List<KeyValuePair<string, Int32>> fontNameList = sortValue(fontNameCount);
            // sortValue ranks the counts in descending order, so element 0 is the most frequent
            // value. An empty input array leaves every list empty, and this index then throws
            // ArgumentOutOfRangeException.
            fontsettings.FontName = fontNameList[0].Key;

            // 標準フォントサイズ
            List<KeyValuePair<double, Int32>> fontSizeList = sortValue(fontSizeCount);
            // Example: sizes 10, 10 and 12 give the counts {10: 2, 12: 1}, which sort to 10 first,
            // so 10 is chosen. When two values have equal counts, which one ends up first is not
            // fixed, because List.Sort is not stable.
            fontsettings.FontSize = fontSizeList[0].Key;

            // 標準フォント色
            List<KeyValuePair<Int32, Int32>> fontColorList = sortValue(fontColorCount);
            fontsettings.Color = fontColorList[0].Key;

            // フォント太字・斜体有無
            List<KeyValuePair<bool, Int32>> fontBoldList = sortValue(fontBoldCount);
            // A bool table has at most two entries, so the majority of true or false wins.
            fontsettings.IsBold = fontBoldList[0].Key;

            List<KeyValuePair<bool, Int32>> fontItalicList = sortValue(fontItalicCount);
            fontsettings.IsItalic = fontItalicList[0].Key;

            // フォント文字属性
            List<KeyValuePair<bool, Int32>> fontStrikethroughList = sortValue(fontStrikethroughCount);
            fontsettings.IsStrikethrough = fontStrikethroughList[0].Key;

            List<KeyValuePair<bool, Int32>> fontUnderlineList = sortValue(fontUnderlineCount);
            fontsettings.IsUnderline = fontUnderlineList[0].Key;

            return fontsettings;
        }

        /// <summary>
        /// 文字列化テキストを取得します
        /// </summary>
        /// <returns>文字列化テキスト</returns>
        public override string ToString()
        {
            // Each attribute is appended with no separator between them. An unset value formats as
            // empty text, so a null IsBold prints as "IsBold: " with nothing after it.
            StringBuilder sb = new StringBuilder();
            sb.Append(String.Format(CultureInfo.CurrentCulture, "IsStrikethrough: {0}", this.IsStrikethrough));
            sb.Append(String.Format(CultureInfo.CurrentCulture, "IsUnderline: {0}", this.IsUnderline));
            sb.Append(String.Format(CultureInfo.CurrentCulture, "IsBold: {0}", this.IsBold));
            sb.Append(String.Format(CultureInfo.CurrentCulture, "IsItalic: {0}", this.IsItalic));
            sb.Append(String.Format(CultureInfo.CurrentCulture, "FontName: {0}", this.FontName));
            sb.Append(String.Format(CultureInfo.CurrentCulture, "FontSize: {0}", this.FontSize));
            sb.Append(String.Format(CultureInfo.CurrentCulture, "FontColor: {0}", this.TextColor));
            return sb.ToString();
        }

        #endregion 公開メソッド

        #region 内部プライベートメソッド

        /// <summary>
        /// Copies the dictionary's pairs into a new list and sorts the list by count, largest
        /// first. The dictionary itself is left unchanged.
        /// </summary>
        private static List<KeyValuePair<TKey, TValue>> sortValue<TKey, TValue>(IDictionary<TKey, TValue> i_tartgetDictionary) where TValue : IComparable<TValue>
        {
            List<KeyValuePair<TKey, TValue>> list = new List<KeyValuePair<TKey, TValue>>(i_tartgetDictionary);

            list.Sort((left, right) =>
                {
                    // The operands are swapped (right compared to left) to sort in descending
                    // order.
                    return right.Value.CompareTo(left.Value);
                });

            return list;
        }
        #endregion 内部プライベートメソッド
    }
}
