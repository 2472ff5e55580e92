/*
 * Hands a single string to WPF's TextFormatter as one paragraph. A request at index i returns
 * everything from i to the end of Text as one TextCharacters run formatted from FontRendering, and
 * an end-of-paragraph marker once i reaches the end. Text and FontRendering must be set before
 * formatting starts, because every call reads both.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.Windows.Media.TextFormatting;

namespace Selnevel.elroVo.Binder.Text
{
    /// <summary>
    /// 配置するテキストをテキストフォーマッタに渡すテキストソース
    /// </summary>
    [SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly", MessageId = "Dt", Justification = "~CDt")]
    internal class CDtTextSource : TextSource
    {
        /// <summary>
        /// テキスト
        /// </summary>
        public string Text
        {
            get;
            set;
        }

        /// <summary>
        /// レンダリング設定
        /// </summary>
        public CDtFontRenderingData FontRendering
        {
            get;
            set;
        }

        /// <summary>
        /// 指定位置から文末までを1つのテキストランとして返す
        /// </summary>
        /// <param name="textSourceCharacterIndex">文字位置</param>
        /// <returns>テキストラン(文末以降は段落の終わり)</returns>
        public override TextRun GetTextRun(int textSourceCharacterIndex)
        {
            TextRun run = null;
            try
            {
                CDtDefines.LOGGER.LogFunctionStart(this.GetType().Name + "." + System.Reflection.MethodInfo.GetCurrentMethod().Name, "Argument1 = {0}", textSourceCharacterIndex);
                // A negative index is rejected and logged by the catch below before being
                // rethrown.
                if (textSourceCharacterIndex < 0)
                {
                    throw new ArgumentOutOfRangeException("textSourceCharacterIndex");
                }

                // With Text "abc", index 1 yields a run "bc" of length 2 and index 3 yields
                // TextEndOfParagraph of length 1; an empty Text yields the end marker at once.
                if (textSourceCharacterIndex >= this.Text.Length)
                {
                    run = new TextEndOfParagraph(1);
                }
                else
                {
                    // A new properties object is built on every call, so a change to FontRendering
                    // between calls shows up in later runs.
                    run = new TextCharacters(this.Text, textSourceCharacterIndex, this.Text.Length - textSourceCharacterIndex,
                                             new CDtTextRunProperties(this.FontRendering));
                }
            }
            catch (Exception ex)
            {
                CDtDefines.LOGGER.LogErrorException(ex);
                throw;
            }
            finally
            {
                // Logged in finally, so the return value is recorded even when an exception is
                // thrown, in which case it is null.
                CDtDefines.LOGGER.LogFunctionEnd(this.GetType().Name + "." + System.Reflection.MethodInfo.GetCurrentMethod().Name, "Return = {0}", run);
            }
            return run;
        }

        /// <summary>
        /// 指定位置より前のテキストを返す
        /// </summary>
        /// <param name="textSourceCharacterIndexLimit">文字位置</param>
        /// <returns>先頭から指定位置までのテキスト</returns>
        public override TextSpan<CultureSpecificCharacterBufferRange> GetPrecedingText(int textSourceCharacterIndexLimit)
        {
            // Returns the first textSourceCharacterIndexLimit characters; for "abc" and a limit of
            // 2 the span covers "ab" with length 2.
            CharacterBufferRange bufText = new CharacterBufferRange(this.Text, 0, textSourceCharacterIndexLimit);
            return new TextSpan<CultureSpecificCharacterBufferRange>(textSourceCharacterIndexLimit, new CultureSpecificCharacterBufferRange(CultureInfo.CurrentUICulture, bufText));
        }

        /// <summary>
        /// テキスト効果の文字位置を返す(隠し文字が無いため、テキストソースの文字位置と同じ)
        /// </summary>
        /// <param name="textSourceCharacterIndex">テキストソースの文字位置</param>
        /// <returns>テキスト効果の文字位置</returns>
        public override int GetTextEffectCharacterIndexFromTextSourceCharacterIndex(int textSourceCharacterIndex)
        {
            // The text has no hidden characters, so effect positions and source positions are the
            // same.
            return textSourceCharacterIndex;
        }
    }
}
