/*
 * Feeds a single string to the WPF text formatter one run at a time, and every run uses properties
 * derived from FontRendering. A caller assigns Text and FontRendering after the parameterless
 * constructor and must do so before formatting, because GetTextRun and GetPrecedingText read Text
 * without a null check. GetTextRun returns all remaining characters as one TextCharacters run and
 * ends the paragraph at the end of the string. GetPrecedingText returns the characters before a
 * given index.
 */
using System;
using System.Windows;
using System.Windows.Media.TextFormatting;
using System.Globalization;

namespace Selnevel.elroVo.DocumentModel.PDFModel.Variable
{
    /// <summary>
    /// TextSourceクラス
    /// </summary>
    public class CDtTextSource : TextSource
    {
        /// <summary>
        /// コンストラクタ
        /// </summary>
        public CDtTextSource()
        {
            try
            {
                CDtDefines.LOGGER.LogFunctionStart(this.GetType().Name + "." + System.Reflection.MethodInfo.GetCurrentMethod().Name);
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd(this.GetType().Name + "." + System.Reflection.MethodInfo.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// 文字列を取得/設定する
        /// </summary>
        private string m_Text;
        public string Text
        {
            get
            {
                return m_Text;
            }
            set
            {
                m_Text = value;
            }
        }

        /// <summary>
        /// フォントレンダリングデータを取得設定する
        /// </summary>
        private CDtFontRenderingData m_FontRendering;
        public CDtFontRenderingData FontRendering
        {
            get
            {
                // The same rendering object is passed to a new CDtTextRunProperties on each
                // GetTextRun call, so replacing it changes runs fetched afterwards but not runs
                // already returned.
                return m_FontRendering;
            }
            set
            {
                m_FontRendering = value;
            }
        }

        /// <summary>
        /// GetTextRun
        /// </summary>
        /// <param name="textSourceCharacterIndex"></param>
        /// <returns></returns>
        public override TextRun GetTextRun(int textSourceCharacterIndex)
        {
            // Declared outside the try so the finally block can log the run, which is returned
            // only after LogFunctionEnd.
            TextRun run = null;
            try
            {
                CDtDefines.LOGGER.LogFunctionStart(this.GetType().Name + "." + System.Reflection.MethodInfo.GetCurrentMethod().Name, "Argument1 = {0}", textSourceCharacterIndex);

                // Negative indexes are rejected with ArgumentOutOfRangeException after LogError;
                // zero is accepted and yields the run that starts at the first character.
                if (textSourceCharacterIndex < 0)
                {
                    ArgumentOutOfRangeException e = new ArgumentOutOfRangeException("textSourceCharacterIndex", "Value must be greater than 0.");
                    CDtDefines.LOGGER.LogError("{0}", e.Message);
                    throw e;
                }

                // Any index at or past the end gets an end-of-paragraph run of length 1; for
                // example, with Text "abc", index 3 returns it, and so would index 7.
                if (textSourceCharacterIndex >= this.Text.Length)
                {
                    run = new TextEndOfParagraph(1);
                }
                else
                {
                    // The run covers everything from the index to the end; for example, Text "abc"
                    // at index 1 gives a run of length 2 ("bc"), and a later request at index 3
                    // gets the paragraph end.
                    run = new TextCharacters(this.Text, textSourceCharacterIndex, this.Text.Length - textSourceCharacterIndex,
                                             new CDtTextRunProperties(this.FontRendering));
                }
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd(this.GetType().Name + "." + System.Reflection.MethodInfo.GetCurrentMethod().Name, "Return = {0}", run);
            }
            return run;
        }

        /// <summary>
        /// GetPrecedingText
        /// </summary>
        /// <param name="textSourceCharacterIndexLimit"></param>
        /// <returns></returns>
        public override TextSpan<CultureSpecificCharacterBufferRange> GetPrecedingText(int textSourceCharacterIndexLimit)
        {
            // bufText and span start empty and null, so the finally block has something to log if
            // construction throws.
            CharacterBufferRange bufText = CharacterBufferRange.Empty;
            TextSpan<CultureSpecificCharacterBufferRange> span = null;
            try
            {
                CDtDefines.LOGGER.LogFunctionStart(this.GetType().Name + "." + System.Reflection.MethodInfo.GetCurrentMethod().Name, "Argument1 = {0}", textSourceCharacterIndexLimit);
                // Covers characters 0 through textSourceCharacterIndexLimit - 1 of Text; for
                // example, limit 2 on "abc" gives "ab", and limit 0 gives an empty range.
                bufText = new CharacterBufferRange(this.Text, 0, textSourceCharacterIndexLimit);
                // The span length equals the limit, and the text is tagged with the current UI
                // culture, the same culture that CDtTextRunProperties captures for its runs.
                span = new TextSpan<CultureSpecificCharacterBufferRange>(textSourceCharacterIndexLimit, new CultureSpecificCharacterBufferRange(CultureInfo.CurrentUICulture, bufText));
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd(this.GetType().Name + "." + System.Reflection.MethodInfo.GetCurrentMethod().Name, "Return = {0}", span);
            }
            return span;
        }

        /// <summary>
        /// GetTextEffectCharacterIndexFromTextSourceCharacterIndex
        /// </summary>
        /// <param name="textSourceCharacterIndex"></param>
        /// <returns></returns>
        public override int GetTextEffectCharacterIndexFromTextSourceCharacterIndex(int textSourceCharacterIndex)
        {
            int iCount = 0;
            try
            {
                CDtDefines.LOGGER.LogFunctionStart(this.GetType().Name + "." + System.Reflection.MethodInfo.GetCurrentMethod().Name, "Argument1 = {0}", textSourceCharacterIndex);
                InvalidOperationException e = new InvalidOperationException("The method or operation is not implemented.");
                CDtDefines.LOGGER.LogError("{0}", e.Message);
                throw e;
            }
            catch (Exception e)
            {
                CDtDefines.LOGGER.LogErrorException(e);
                throw;
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd(this.GetType().Name + "." + System.Reflection.MethodInfo.GetCurrentMethod().Name, "Return = {0}", iCount);
            }
        }

        /// <summary>
        /// デバッグ用文字列に変換する
        /// </summary>
        /// <returns>文字列</returns>
        public override string ToString()
        {
            // Formats with the current culture; FontRendering prints through
            // CDtFontRenderingData.ToString, and a null Text or FontRendering prints as empty
            // text.
            return string.Format(CultureInfo.CurrentCulture,
            "Base: {0} Text:{1} FontRendering:{2}",
            base.ToString(), Text, FontRendering);
        }
    }
}
