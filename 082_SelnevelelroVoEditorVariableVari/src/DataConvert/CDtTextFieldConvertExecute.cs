/*
 * Turns one text field's stored definition plus a template RichTextBox into a
 * CDtTextFieldProperty. ConvertTextField builds the text position settings and calls
 * GetOutputStyleSetting, which maps the number, currency and date-time format values onto a
 * CDtOutputStyleSetting. It then calls GetRTBXamlString, which loads the frame, font and
 * field-logic content into the RichTextBox and serializes it with XamlWriter. Field logic is split
 * into plain text, written as Runs and LineBreaks by SetInlines, and tags, written as TextBlocks,
 * with the SetFontSetting and SetFontOrnament overloads applying color, size, weight, italic,
 * underline and strikethrough. The RichTextBox passed in is changed in place, so the caller in
 * CDtUsuallyConvertExecute gives each field its own copy.
 */
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Markup;
using System.Windows.Media;
using Selnevel.iW.Common.Library.Data;
using Selnevel.iW.Wrapper.CPDFL.Common;
using Selnevel.elroVo.Editor.Variable.VariableLib.DataBase;
using Selnevel.elroVo.Editor.Variable.VariableLib.Field;
using Selnevel.elroVo.Editor.Variable.Common;

namespace Selnevel.elroVo.Editor.Variable.VariableLib.DataConvert
{
    internal class CDtTextFieldConvertExecute
    {
        //VFDFFieldPropertyからXAML情報以外のtextFieldPropertyを作成
        internal static CDtTextFieldProperty ConvertTextField(CDtVFDFFieldProperty i_vfdfFieldProperty, RichTextBox i_rtb, CDtFieldPositionSetting i_fieldPositionSetting, CDtFieldDecorationSetting i_fieldDecorationSetting, bool i_dbFileIsTextOrCsv)
        {
            CDtAttributes attribute = i_vfdfFieldProperty.Attributes;

            var textPositionSetting = new CDtTextPositionSetting();
            // A line height of 1.0 here matches the value GetRTBXamlString puts on the document
            // itself.
            textPositionSetting.LineHeight = 1.0;
            textPositionSetting.TextAlignment = attribute.HorizontalAlignment;
            textPositionSetting.IsKerningEmptyDBField = attribute.RemoveBlankLine;
            
            //フィールドの出力書式設定情報
            var outputStyleSetting = GetOutputStyleSetting(i_vfdfFieldProperty.Format);

            //expressionとフォント情報
            string rtbXamlString = GetRTBXamlString(attribute, i_rtb, i_dbFileIsTextOrCsv);

            // Fonts and field logic reach the property only through the serialized XAML string,
            // not as separate settings.
            return new CDtTextFieldProperty(i_fieldPositionSetting, i_fieldDecorationSetting, textPositionSetting, outputStyleSetting, rtbXamlString);
        }

        //VFDFFieldPropertyからoutputStyleSettingを作成
        private static CDtOutputStyleSetting GetOutputStyleSetting(CDtFormat i_format)
        {
            // Each format group is copied onto NumberFormatInfo, whose setters throw on null
            // strings or out-of-range pattern numbers, so the stored format values must already be
            // valid.
            var outputstyleSetting = new CDtOutputStyleSetting();

            //数値書式設定
            outputstyleSetting.NumberFormatInfo.NumberDecimalDigits = i_format.Number.DecimalPlaces;
            outputstyleSetting.NumberFormatInfo.NumberDecimalSeparator = i_format.Number.DecimalSymbol;
            outputstyleSetting.NumberFormatInfo.NumberGroupSeparator = i_format.Number.GroupingSymbol;
            outputstyleSetting.NumberFormatInfo.NumberNegativePattern = i_format.Number.NegativeFormat;
            outputstyleSetting.NumberFormatInfo.NegativeSign = i_format.Number.NegativeSign;
            outputstyleSetting.IsNumberZeroOutput = i_format.Number.LeadingZeroes;
            // When no digit grouping is stored, the NumberFormatInfo keeps its own default group
            // sizes.
            if (i_format.Number.DisitGroup != null)
            {
                outputstyleSetting.NumberFormatInfo.NumberGroupSizes = i_format.Number.DisitGroup;
            }

            //通貨書式設定
            outputstyleSetting.NumberFormatInfo.CurrencySymbol = i_format.Currency.CurrencySymbol;
            outputstyleSetting.NumberFormatInfo.CurrencyDecimalDigits = i_format.Currency.DecimalPlaces;
            outputstyleSetting.NumberFormatInfo.CurrencyDecimalSeparator = i_format.Currency.DecimalSymbol;
            outputstyleSetting.NumberFormatInfo.CurrencyNegativePattern = i_format.Currency.NegativeFormat;
            outputstyleSetting.NumberFormatInfo.CurrencyPositivePattern = i_format.Currency.PositiveFormat;
            outputstyleSetting.NumberFormatInfo.CurrencyGroupSeparator = i_format.Currency.ThousandSeparator;
            outputstyleSetting.IsCurrencyZeroOutput = i_format.Currency.LeadingZeroes;
            if (i_format.Currency.Grouping != null)
            {
                outputstyleSetting.NumberFormatInfo.CurrencyGroupSizes = i_format.Currency.Grouping;
            }

            //日時書式設定
            switch (i_format.DateTime.DisplayType)
            {
                // Only "0", "1" and "2" are mapped; any other DisplayType leaves the DateTime kind
                // at its default.
                case "0":
                    outputstyleSetting.DateTimeFormat.DateTime = DtDateTime.DateAndTime;
                    break;
                case "1":
                    outputstyleSetting.DateTimeFormat.DateTime = DtDateTime.Date;
                    break;
                case "2":
                    outputstyleSetting.DateTimeFormat.DateTime = DtDateTime.Time;
                    break;
            }
            outputstyleSetting.DateTimeFormat.DatePattern = i_format.DateTime.DateFormat;
            outputstyleSetting.DateTimeFormat.TimePattern = i_format.DateTime.TimeFormat;
            outputstyleSetting.DateTimeFormat.AMDesignator = i_format.DateTime.AMSymbol;
            outputstyleSetting.DateTimeFormat.PMDesignator = i_format.DateTime.PMSymbol;

            // The culture name and calendar come from the thread's current culture, so the result
            // depends on the culture of the thread running the conversion.
            var currentCulture = System.Threading.Thread.CurrentThread.CurrentCulture;
            outputstyleSetting.DateTimeFormat.CultureName = currentCulture.Name;
            // CalendarType is a 1-based index into the culture's optional calendars: with 2
            // optional calendars, CalendarType 2 picks element 1.
            if (0 < i_format.DateTime.CalendarType && i_format.DateTime.CalendarType <= currentCulture.OptionalCalendars.Length)
            {
                if (currentCulture.OptionalCalendars.Length > i_format.DateTime.CalendarType - 1)
                {
                    outputstyleSetting.DateTimeFormat.CalendarClassName = currentCulture.OptionalCalendars[i_format.DateTime.CalendarType - 1].GetType().FullName;
                }
            }
            else
            {
                // CalendarType 0, negative or past the end falls back to the culture's first
                // optional calendar.
                outputstyleSetting.DateTimeFormat.CalendarClassName = currentCulture.OptionalCalendars[0].GetType().FullName;
            }

            return outputstyleSetting;
        }

        //i_attributesからRTBに値をセットして、XAML情報を取得
        private static string GetRTBXamlString(CDtAttributes i_attributes, RichTextBox i_rtb, bool i_dbFileIsTextOrCsv)
        {
            //アウトライン情報をセット
            CDtXamlExtend.WriteAttribute(i_rtb, ExtendAttributes.FrameStyle, i_attributes.LineStyle);
            // Frame style and color are written on the RichTextBox itself, so they end up in the
            // XAML saved at the end.
            CDtXamlExtend.WriteAttribute(i_rtb, ExtendAttributes.FrameColor, i_attributes.Color.FrameColor);

            //フォントをセット
            i_rtb.Document = SetFontSetting(i_rtb.Document, i_attributes.Font);
            // IsBold and IsItalic are read back only after SetFontSetting, so they record the
            // weight and style it chose; reading them earlier would record the document's previous
            // values.
            CDtXamlExtend.WriteAttribute(i_rtb.Document, ExtendAttributes.IsBold, i_rtb.Document.FontWeight == FontWeights.Bold);
            CDtXamlExtend.WriteAttribute(i_rtb.Document, ExtendAttributes.IsItalic, i_rtb.Document.FontStyle == FontStyles.Italic);

            //配置と行間をセット
            i_rtb.Document.TextAlignment = i_attributes.HorizontalAlignment;
            i_rtb.Document.LineHeight = 1;

            // Base is ORed in, but later code tests only the Italic, Underline and Strikethrough
            // bits, which Base does not overlap.
            var style = (FontOrnament)(i_attributes.Font.FontOrnament | (int)FontOrnament.Base);

            // With empty field logic no paragraph is added, and the document keeps whatever blocks
            // the template already had.
            if (!string.IsNullOrEmpty(i_attributes.FieldLogic))
            {
                var fieldLogic = i_attributes.FieldLogic;
                var paragraph = new Paragraph();

                //タグに使われているすべての"["の前にある"\"を削除する
                //タグに使われているすべての"]"の前にある"\"を削除する
                //"[", "]"のエスケープ文字置き換え
                fieldLogic = fieldLogic.Replace(@"\[", "[");
                // Escaped brackets are unescaped first; the tag delimiters are the two-character
                // sequences "\<" and "\>", which this replacement does not touch.
                fieldLogic = fieldLogic.Replace(@"\]", "]");

                // Each pass consumes text up to and including one tag. For "Name: \<First\>\nEnd":
                // "Name: " goes to SetInlines, "<First>" becomes a TextBlock, and on the last pass
                // "\nEnd" goes to SetInlines.
                while (true)
                {
                    //タグ"<~>"を探す
                    var index = fieldLogic.IndexOf (@"\<", StringComparison.Ordinal);

                    //タグ"<~>"がなければ
                    if (index == -1)
                    {
                        // Text after the last tag, or logic with no tags at all, is emitted as
                        // plain runs.
                        if (string.IsNullOrEmpty(fieldLogic) == false)
                        {
                            SetInlines(paragraph, fieldLogic, i_attributes.Font.FontName, style);
                        }
                        break;
                    }

                    //引数indexの値は0のときに、対象文字列はない。
                    if (index != 0)
                    {
                        // Text before the tag is emitted, then cut off so the tag starts at index
                        // 0 for the steps below.
                        SetInlines(paragraph, fieldLogic.Substring(0, index), i_attributes.Font.FontName, style);
                        fieldLogic = fieldLogic.Substring(index, fieldLogic.Length - index);
                    }

                    //～を含めてタグ"<~>"の完全文字列の末尾のインデックス番号を求める
                    index = fieldLogic.IndexOf(@"\>", StringComparison.Ordinal);
                    // Each "\<" must be followed by a "\>". Adding 2 moves past it, so for
                    // "\<First\>" the index becomes 9 and Substring(2, 5) yields "First".
                    index += 2;

                    //タグ"<~>"を含めない
                    var temp = fieldLogic.Substring(2, index - 4);

                    //データベースのテキストファイルかCSVファイルはフィールド名の前後の訂正処理を行う。
                    if (i_dbFileIsTextOrCsv)
                    {
                        // For text or CSV databases, enclosing quotes are stripped and doubled
                        // backslashes collapsed before the name is wrapped back in angle brackets.
                        temp = CDtUsuallyConvertExecute.GetCorrectDBFieldName(temp);
                    }

                    temp = "<" + temp + ">";

                    var textBlock = new TextBlock();
                    textBlock.Text = temp;
                    textBlock = SetFontSetting(textBlock, i_attributes.Font);
                    textBlock = SetFontOrnament(textBlock, style);
                    textBlock.TextWrapping = TextWrapping.Wrap;

                    //Defaultにする
                    textBlock.FontStretch = FontStretches.Normal;
                    // A TextBlock is a UIElement, so Inlines.Add wraps it in an InlineUIContainer
                    // and the tag behaves as one unbreakable unit inside the paragraph.
                    paragraph.Inlines.Add(textBlock);

                    // Drops the tag including its "\>" and continues with the remaining text.
                    fieldLogic = fieldLogic.Substring(index, fieldLogic.Length - index);
                }
                i_rtb.Document.Blocks.Add(paragraph);
            }

            // Saves the whole RichTextBox, so the frame attributes, document font settings and the
            // new paragraph all go into the returned XAML.
            return XamlWriter.Save(i_rtb);
        }
        
        //FlowDocumentに対して、フォント情報をセットする
        private static FlowDocument SetFontSetting(FlowDocument i_flowDocument, CDtVFDFFont i_font)
        {
            //フォントカラーの取得
            byte blueValue = byte.Parse(i_font.FontColor.Substring(0, 2), System.Globalization.NumberStyles.AllowHexSpecifier, CultureInfo.InvariantCulture);
            // FontColor holds at least six hex digits in blue, green, red order: "0000FF" gives
            // blue 0, green 0, red 255, which is pure red. Shorter or non-hex strings make
            // Substring or byte.Parse throw.
            byte greenValue = byte.Parse(i_font.FontColor.Substring(2, 2), System.Globalization.NumberStyles.AllowHexSpecifier, CultureInfo.InvariantCulture);
            byte redValue = byte.Parse(i_font.FontColor.Substring(4, 2), System.Globalization.NumberStyles.AllowHexSpecifier, CultureInfo.InvariantCulture);

            //フォントカラーのセット
            i_flowDocument.Foreground = new SolidColorBrush(System.Windows.Media.Color.FromRgb(redValue, greenValue, blueValue));

            //フォントサイズのセット
            i_flowDocument.FontSize = i_font.FontSize;

            //フォント名のセット
            var fontFamily = new FontFamily(i_font.FontName);
            i_flowDocument.FontFamily = fontFamily;

            //フォントウェイトのセット
            if (i_font.FontStyle == "400")
            {
                // Weight is set only for "400" and "700"; any other FontStyle value leaves the
                // document's current weight.
                i_flowDocument.FontWeight = CDtFontUtility.GetNormalWeight(fontFamily, i_font.FontName);
            }
            else if (i_font.FontStyle == "700")
            {
                i_flowDocument.FontWeight = CDtFontUtility.GetBoldWeight(fontFamily,i_font.FontName);
            }

            //フォント装飾のイタリックのセット
            if (((i_font.FontOrnament | (int)FontOrnament.Base) & (int)FontOrnament.Italic) == (int)FontOrnament.Italic)
            {
                // Because Base does not overlap bit 0, this test is true exactly when the stored
                // ornament has the Italic bit.
                i_flowDocument.FontStyle = CDtFontUtility.GetItalicStyle(fontFamily, i_font.FontName);
            }
            else
            {
                //ノーマルスタイルのセット
                i_flowDocument.FontStyle = CDtFontUtility.GetNormalStyle(fontFamily, i_font.FontName);
            }

            //フォント名の変更をXMLElementとして残す
            CDtXamlExtend.WriteAttribute(i_flowDocument, ExtendAttributes.FontName, i_font.FontName);

            return i_flowDocument;
        }

        //TextBlockに対して、フォント情報をセットする
        private static TextBlock SetFontSetting(TextBlock i_textBlock, CDtVFDFFont i_font)
        {
            //フォントカラーの取得
            byte blueValue = byte.Parse(i_font.FontColor.Substring(0, 2), System.Globalization.NumberStyles.AllowHexSpecifier, CultureInfo.InvariantCulture);
            byte greenValue = byte.Parse(i_font.FontColor.Substring(2, 2), System.Globalization.NumberStyles.AllowHexSpecifier, CultureInfo.InvariantCulture);
            byte redValue = byte.Parse(i_font.FontColor.Substring(4, 2), System.Globalization.NumberStyles.AllowHexSpecifier, CultureInfo.InvariantCulture);

            //フォントカラーのセット
            i_textBlock.Foreground = new SolidColorBrush(System.Windows.Media.Color.FromRgb(redValue, greenValue, blueValue));

            //フォントサイズのセット
            i_textBlock.FontSize = i_font.FontSize;

            //フォントウェイトのセット
            if (i_font.FontStyle == "400")
            {
                // Unlike the FlowDocument overload, tag TextBlocks use the fixed WPF weight and
                // style constants rather than CDtFontUtility.
                i_textBlock.FontWeight = FontWeights.Normal;
            }
            else if (i_font.FontStyle == "700")
            {
                i_textBlock.FontWeight = FontWeights.Bold;
            }

            if (((i_font.FontOrnament | (int)FontOrnament.Base) & (int)FontOrnament.Italic) == (int)FontOrnament.Italic)
            {
                i_textBlock.FontStyle = FontStyles.Italic;
            }
            else
            {
                i_textBlock.FontStyle = FontStyles.Normal;
            }

            //フォント名のセット
            i_textBlock.FontFamily = new FontFamily(i_font.FontName);
            //フォント名の変更をXMLElementとして残す
            CDtXamlExtend.WriteAttribute(i_textBlock, ExtendAttributes.FontName, i_font.FontName);

            return i_textBlock;
        }

        /// <summary>
        /// Bit flags for the stored ornament value; Italic, Underline and Strikethrough are tested
        /// by mask, so more than one can be set at once.
        /// </summary>
        [Flags]
        private enum FontOrnament
        {
            Italic = 1,
            Underline = 1 << 1,
            Strikethrough = 1 << 2,
            Base = 1 << 16 | 1 << 15  //この値を固定する。
        }

        //Paragraphに対してRunをAddする。
        private static void SetInlines(Paragraph i_paragraph, string i_text, string i_fontName, FontOrnament i_fontOrnament)
        {
            Run run;
            // Splits on the two-character sequence backslash-n: "A\nB" becomes Run "A", a
            // LineBreak, then Run "B". Each new run is tagged with the font name before any text
            // is known.
            while (true)
            {
                run = new Run();
                CDtXamlExtend.WriteAttribute(run, ExtendAttributes.FontName, i_fontName);
                var indexOfLineBreak = i_text.IndexOf(@"\n", 0, StringComparison.Ordinal);
                if (indexOfLineBreak == -1)
                {
                    break;
                }
                else
                {
                    run.Text = i_text.Substring(0, indexOfLineBreak);
                    run = SetFontOrnament(run, i_fontOrnament);
                    i_paragraph.Inlines.Add(run);
                    i_paragraph.Inlines.Add(new LineBreak());
                    i_text = i_text.Substring(indexOfLineBreak + 2, i_text.Length - (indexOfLineBreak + 2));
                }
            }
            // The last run is always added, even when empty, so text ending in "\n" adds an empty
            // run after the final LineBreak.
            run.Text = i_text;
            run = SetFontOrnament(run, i_fontOrnament);
            i_paragraph.Inlines.Add(run);
        }

        private static Run SetFontOrnament(Run i_run, FontOrnament i_fontOrnament)
        {
            // Decorations are added to the existing collection rather than replacing it, so
            // strikethrough and underline can both apply.
            if ((i_fontOrnament & FontOrnament.Strikethrough) == FontOrnament.Strikethrough)
            {
                var textDecoration = new TextDecoration();
                textDecoration.Location = TextDecorationLocation.Strikethrough;
                i_run.TextDecorations.Add(textDecoration);
            }

            if ((i_fontOrnament & FontOrnament.Underline) == FontOrnament.Underline)
            {
                TextDecoration textDecoration = new TextDecoration();
                textDecoration.Location = TextDecorationLocation.Underline;
                i_run.TextDecorations.Add(textDecoration);
            }
            return i_run;
        }

        private static TextBlock SetFontOrnament(TextBlock i_textBlock, FontOrnament i_fontOrnament)
        {
            if ((i_fontOrnament & FontOrnament.Strikethrough) == FontOrnament.Strikethrough)
            {
                var textDecoration = new TextDecoration();
                textDecoration.Location = TextDecorationLocation.Strikethrough;
                i_textBlock.TextDecorations.Add(textDecoration);
            }

            if ((i_fontOrnament & FontOrnament.Underline) == FontOrnament.Underline)
            {
                TextDecoration textDecoration = new TextDecoration();
                textDecoration.Location = TextDecorationLocation.Underline;
                i_textBlock.TextDecorations.Add(textDecoration);
            }
            return i_textBlock;
        }
    }
}
