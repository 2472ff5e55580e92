// Stand-in for the native iW CPDFL PDF engine (DALVINIA): the text search of a document (ICNPLSearchManager). It
// searches the text the page's content shows (and, on request, the annotations' contents) and gives each hit as
// quadrilaterals in PDF user space. The stand-in has no font metrics: a character is taken as half the font
// size wide.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Runtime.InteropServices;
using System.Text;
using PdfSharp.Pdf;
using PdfSharp.Pdf.Annotations;

namespace DALVINIA
{
    /// <summary>The search of one document: the hits of the last search.</summary>
    internal sealed class CNplSearchManager : CNplObject
    {
        /// <summary>Search options (IwSearchOption).</summary>
        internal const int OPTION_CASE_SENSITIVE = 0x01;
        internal const int OPTION_INCLUDE_ANNOTATION = 0x02;
        internal const int OPTION_IGNORE_KANA_TYPE = 0x04;
        internal const int OPTION_IGNORE_WIDTH = 0x08;

        /// <summary>Size of an IW_QUAD_INFO block: flags, font size (16.16), then the four corners (16.16).</summary>
        internal const int QUAD_INFO_SIZE = 40;

        private sealed class Hit
        {
            internal int WordIndex;
            internal double FontSize;
            internal double[] Corners;
        }

        private readonly List<Hit> m_hits = new List<Hit>();
        private IntPtr m_quadBlock;

        internal CNplSearchManager(CNplDocument i_document)
        {
            Document = i_document;
        }

        internal CNplDocument Document { get; private set; }

        /// <summary>Number of hits of the last search.</summary>
        internal int WordCount
        {
            get { return m_hits.Count; }
        }

        /// <summary>
        /// Searches a page for the words; mode 1 (match any) also finds a word written in another case or width,
        /// mode 0 only as written unless the options say otherwise.
        /// </summary>
        internal void SearchWord(int i_pageIndex, string[] i_words, int i_mode, int i_option)
        {
            Document.RequirePageIndex(i_pageIndex);
            if (i_words == null || i_words.Length == 0)
            {
                throw CNplError.Fail(CNplError.INVALID_ARGUMENT);
            }
            int option = i_mode == 1 ? i_option | OPTION_IGNORE_WIDTH | OPTION_IGNORE_KANA_TYPE : i_option;
            m_hits.Clear();
            PdfPage page = Document.Pdf.Pages[i_pageIndex];
            foreach (CNplTextRun run in CNplContent.Read(page).TextRuns)
            {
                string text = normalize(run.Text, option);
                for (int word = 0; word < i_words.Length; word++)
                {
                    string find = normalize(i_words[word] ?? string.Empty, option);
                    if (find.Length == 0)
                    {
                        continue;
                    }
                    for (int at = text.IndexOf(find, StringComparison.Ordinal); at >= 0; at = text.IndexOf(find, at + find.Length, StringComparison.Ordinal))
                    {
                        double perChar = run.Advance / Math.Max(1, run.Text.Length);
                        double x1 = run.X + perChar * at;
                        double x2 = x1 + perChar * find.Length;
                        double bottom = run.Y - run.FontSize * 0.2;
                        double top = run.Y + run.FontSize * 0.8;
                        m_hits.Add(new Hit { WordIndex = word, FontSize = run.FontSize, Corners = new[] { x1, top, x2, top, x1, bottom, x2, bottom } });
                    }
                }
            }
            if ((option & OPTION_INCLUDE_ANNOTATION) != 0)
            {
                for (int i = 0; i < page.Annotations.Count; i++)
                {
                    PdfAnnotation annotation = page.Annotations[i];
                    string contents = normalize(annotation.Elements.GetString("/Contents"), option);
                    PdfRectangle rect = annotation.Elements.GetRectangle("/Rect");
                    for (int word = 0; word < i_words.Length; word++)
                    {
                        string find = normalize(i_words[word] ?? string.Empty, option);
                        if (find.Length > 0 && contents.IndexOf(find, StringComparison.Ordinal) >= 0)
                        {
                            m_hits.Add(new Hit { WordIndex = word, FontSize = 0, Corners = new[] { rect.X1, rect.Y2, rect.X2, rect.Y2, rect.X1, rect.Y1, rect.X2, rect.Y1 } });
                        }
                    }
                }
            }
        }

        /// <summary>
        /// The quadrilateral of a hit as an IW_QUAD_INFO block (valid until the next call) with its count, and the
        /// index of the searched word it matches.
        /// </summary>
        internal IntPtr GetQuad(int i_wordIndex, out int o_count, out int o_relatedIndex)
        {
            if (i_wordIndex < 0 || i_wordIndex >= m_hits.Count)
            {
                throw CNplError.Fail(CNplError.INVALID_ARGUMENT);
            }
            Hit hit = m_hits[i_wordIndex];
            freeQuadBlock();
            m_quadBlock = Marshal.AllocHGlobal(QUAD_INFO_SIZE);
            Marshal.WriteInt32(m_quadBlock, 0, 0);
            Marshal.WriteInt32(m_quadBlock, 4, CNplValue.ToFixed(hit.FontSize));
            for (int i = 0; i < 8; i++)
            {
                Marshal.WriteInt32(m_quadBlock, 8 + i * 4, CNplValue.ToFixed(hit.Corners[i]));
            }
            o_count = 1;
            o_relatedIndex = hit.WordIndex;
            return m_quadBlock;
        }

        private void freeQuadBlock()
        {
            if (m_quadBlock != IntPtr.Zero)
            {
                Marshal.FreeHGlobal(m_quadBlock);
                m_quadBlock = IntPtr.Zero;
            }
        }

        internal override void Release()
        {
            freeQuadBlock();
            base.Release();
        }

        /// <summary>Text as compared: folded case unless case sensitive, half width, hiragana for katakana.</summary>
        private static string normalize(string i_text, int i_option)
        {
            string text = i_text ?? string.Empty;
            if ((i_option & OPTION_IGNORE_WIDTH) != 0)
            {
                text = text.Normalize(NormalizationForm.FormKC);
            }
            if ((i_option & OPTION_IGNORE_KANA_TYPE) != 0)
            {
                StringBuilder folded = new StringBuilder(text.Length);
                foreach (char c in text)
                {
                    folded.Append(c >= '\u30A1' && c <= '\u30F6' ? (char)(c - 0x60) : c);
                }
                text = folded.ToString();
            }
            if ((i_option & OPTION_CASE_SENSITIVE) == 0)
            {
                text = text.ToUpperInvariant();
            }
            return text;
        }
    }
}
