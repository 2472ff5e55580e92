// Stand-in for the native iW CPDFL PDF engine (DALVINIA): private application data (ICNPLPieceInfo) of a page, kept
// in the page's /PieceInfo dictionary (/IWData /Private, one string per key) so it is saved with the document, or
// of a group or bates number object, kept with the object. Bates number settings (IW_BATES_NUMBER_DATA) are kept
// as one more key in the same store.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Runtime.InteropServices;
using System.Text;
using PdfSharp.Pdf;

namespace DALVINIA
{
    /// <summary>An engine piece info: key/value store of an application's private data.</summary>
    internal sealed class CNplPieceInfo : CNplObject, ICNplRebindable
    {
        private const string APPLICATION = "/IWData";
        private const string BATES_KEY = "IWBatesNumberData";

        private readonly Dictionary<string, byte[]> m_objectData = new Dictionary<string, byte[]>();
        private readonly List<IntPtr> m_handedOut = new List<IntPtr>();
        private int m_notedPage = -1;

        private CNplPieceInfo(CNplDocument i_document, PdfPage i_page)
        {
            Document = i_document;
            PdfPage = i_page;
        }

        internal CNplDocument Document { get; private set; }

        /// <summary>The page whose /PieceInfo holds the data; null for the piece info of an edit object.</summary>
        internal PdfPage PdfPage { get; private set; }

        #region pages and objects

        /// <summary>The piece info of a page (made with a first key and value); INVALID_ARGUMENT for an empty key.</summary>
        internal static CNplPieceInfo CreateForPage(CNplDocument i_document, PdfPage i_page, string i_key, byte[] i_data)
        {
            CNplPieceInfo info = ForPage(i_document, i_page);
            info.SetData(i_key, i_data);
            return info;
        }

        /// <summary>The piece info of a page when the page has one, else null.</summary>
        internal static CNplPieceInfo GetForPage(CNplDocument i_document, PdfPage i_page)
        {
            PdfDictionary pieceInfo = i_page.Elements.GetDictionary("/PieceInfo");
            if (pieceInfo == null || pieceInfo.Elements.GetDictionary(APPLICATION) == null)
            {
                return null;
            }
            return ForPage(i_document, i_page);
        }

        /// <summary>Removes the engine's private data of a page; false when it had none.</summary>
        internal static bool RemoveForPage(CNplDocument i_document, PdfPage i_page)
        {
            PdfDictionary pieceInfo = i_page.Elements.GetDictionary("/PieceInfo");
            if (pieceInfo == null || !pieceInfo.Elements.ContainsKey(APPLICATION))
            {
                return false;
            }
            CNplUndoManager.WillChange(i_document, i_page);
            pieceInfo.Elements.Remove(APPLICATION);
            if (pieceInfo.Elements.Count == 0)
            {
                i_page.Elements.Remove("/PieceInfo");
            }
            i_document.MarkEdited(i_page);
            return true;
        }

        private static CNplPieceInfo ForPage(CNplDocument i_document, PdfPage i_page)
        {
            CNplDocumentParts parts = CNplDocumentParts.Of(i_document);
            foreach (CNplPieceInfo known in parts.PagePieceInfos)
            {
                if (known.PdfPage == i_page)
                {
                    return known;
                }
            }
            CNplPieceInfo info = new CNplPieceInfo(i_document, i_page);
            parts.PagePieceInfos.Add(parts.Own(info));
            parts.AddRebindable(info);
            return info;
        }

        /// <summary>A piece info kept with an edit object (group, bates number).</summary>
        internal static CNplPieceInfo ForObject(CNplDocument i_document)
        {
            return CNplDocumentParts.Of(i_document).Own(new CNplPieceInfo(i_document, null));
        }

        #endregion

        #region data

        /// <summary>The /Private dictionary of the page's /PieceInfo /IWData (made when i_create).</summary>
        private PdfDictionary PrivateDictionary(bool i_create)
        {
            PdfDictionary pieceInfo = PdfPage.Elements.GetDictionary("/PieceInfo");
            if (pieceInfo == null)
            {
                if (!i_create)
                {
                    return null;
                }
                pieceInfo = new PdfDictionary(Document.Pdf);
                PdfPage.Elements["/PieceInfo"] = pieceInfo;
            }
            PdfDictionary application = pieceInfo.Elements.GetDictionary(APPLICATION);
            if (application == null)
            {
                if (!i_create)
                {
                    return null;
                }
                application = new PdfDictionary(Document.Pdf);
                pieceInfo.Elements[APPLICATION] = application;
            }
            PdfDictionary data = application.Elements.GetDictionary("/Private");
            if (data == null && i_create)
            {
                data = new PdfDictionary(Document.Pdf);
                application.Elements["/Private"] = data;
            }
            return data;
        }

        private static string KeyName(string i_key)
        {
            if (string.IsNullOrEmpty(i_key))
            {
                throw CNplError.Fail(CNplError.INVALID_ARGUMENT);
            }
            return "/" + i_key;
        }

        internal void SetData(string i_key, byte[] i_data)
        {
            string key = KeyName(i_key);
            if (i_data == null)
            {
                throw CNplError.Fail(CNplError.INVALID_ARGUMENT);
            }
            if (PdfPage == null)
            {
                m_objectData[key] = (byte[])i_data.Clone();
                return;
            }
            CNplUndoManager.WillChange(Document, PdfPage);
            PdfDictionary data = PrivateDictionary(true);
            char[] raw = new char[i_data.Length];
            for (int i = 0; i < i_data.Length; i++)
            {
                raw[i] = (char)i_data[i];
            }
            data.Elements[key] = new PdfString(new string(raw), PdfStringEncoding.RawEncoding);
            PdfDictionary application = PdfPage.Elements.GetDictionary("/PieceInfo").Elements.GetDictionary(APPLICATION);
            application.Elements.SetString("/LastModified", CNplValue.PdfDate(DateTime.Now));
            Document.MarkEdited(PdfPage);
        }

        /// <summary>The data of a key; NO_VALUE when the key is not there.</summary>
        internal byte[] GetData(string i_key)
        {
            string key = KeyName(i_key);
            if (PdfPage == null)
            {
                byte[] value;
                if (!m_objectData.TryGetValue(key, out value))
                {
                    throw CNplError.Fail(CNplError.NO_VALUE);
                }
                return (byte[])value.Clone();
            }
            PdfDictionary data = PrivateDictionary(false);
            if (data == null || !data.Elements.ContainsKey(key))
            {
                throw CNplError.Fail(CNplError.NO_VALUE);
            }
            string text = data.Elements.GetString(key);
            byte[] bytes = new byte[text.Length];
            for (int i = 0; i < text.Length; i++)
            {
                bytes[i] = (byte)text[i];
            }
            return bytes;
        }

        internal bool RemoveData(string i_key)
        {
            string key = KeyName(i_key);
            if (PdfPage == null)
            {
                return m_objectData.Remove(key);
            }
            PdfDictionary data = PrivateDictionary(false);
            if (data == null || !data.Elements.ContainsKey(key))
            {
                return false;
            }
            CNplUndoManager.WillChange(Document, PdfPage);
            data.Elements.Remove(key);
            Document.MarkEdited(PdfPage);
            return true;
        }

        internal bool IsKeyExist(string i_key)
        {
            string key = KeyName(i_key);
            if (PdfPage == null)
            {
                return m_objectData.ContainsKey(key);
            }
            PdfDictionary data = PrivateDictionary(false);
            return data != null && data.Elements.ContainsKey(key);
        }

        #endregion

        #region bates number data (IW_BATES_NUMBER_DATA, 208 bytes)

        /// <summary>Keeps bates number settings read from an IW_BATES_NUMBER_DATA block.</summary>
        internal unsafe void SetBatesNumberData(byte* i_block)
        {
            StringBuilder text = new StringBuilder();
            text.Append(Escape(Marshal.PtrToStringUni(*(IntPtr*)(i_block + 0)))).Append('\n');
            foreach (int offset in new int[] { 8, 12, 16, 20, 24, 28, 32, 36, 40, 44, 48, 52 })
            {
                text.Append((*(int*)(i_block + offset)).ToString(CultureInfo.InvariantCulture)).Append('\n');
            }
            foreach (int position in new int[] { 56, 104 })
            {
                for (int side = 0; side < 3; side++)
                {
                    byte* collection = i_block + position + side * 16;
                    int count = *(int*)collection;
                    byte* options = (byte*)(*(IntPtr*)(collection + 8));
                    text.Append(options == null ? 0 : count).Append('\n');
                    for (int i = 0; options != null && i < count; i++)
                    {
                        byte* option = options + i * 24;
                        text.Append(*(int*)option).Append('\n').Append(*(int*)(option + 4)).Append('\n')
                            .Append(Escape(Marshal.PtrToStringUni(*(IntPtr*)(option + 8)))).Append('\n')
                            .Append(Escape(Marshal.PtrToStringUni(*(IntPtr*)(option + 16)))).Append('\n');
                    }
                }
            }
            SetData(BATES_KEY, Encoding.UTF8.GetBytes(text.ToString()));
        }

        /// <summary>
        /// Writes the kept bates number settings into an IW_BATES_NUMBER_DATA block; its strings and option arrays are
        /// the engine's and stay valid while the piece info lives. NO_VALUE when none were kept.
        /// </summary>
        internal unsafe void GetBatesNumberData(byte* o_block)
        {
            StringReader reader = new StringReader(Encoding.UTF8.GetString(GetData(BATES_KEY)));
            CNplBlock.Clear(o_block, 208);
            *(IntPtr*)(o_block + 0) = HandOut(Unescape(reader.ReadLine()));
            foreach (int offset in new int[] { 8, 12, 16, 20, 24, 28, 32, 36, 40, 44, 48, 52 })
            {
                *(int*)(o_block + offset) = int.Parse(reader.ReadLine(), CultureInfo.InvariantCulture);
            }
            foreach (int position in new int[] { 56, 104 })
            {
                for (int side = 0; side < 3; side++)
                {
                    byte* collection = o_block + position + side * 16;
                    int count = int.Parse(reader.ReadLine(), CultureInfo.InvariantCulture);
                    *(int*)collection = count;
                    if (count == 0)
                    {
                        continue;
                    }
                    IntPtr options = Marshal.AllocHGlobal(count * 24);
                    m_handedOut.Add(options);
                    for (int i = 0; i < count; i++)
                    {
                        byte* option = (byte*)options + i * 24;
                        *(int*)option = int.Parse(reader.ReadLine(), CultureInfo.InvariantCulture);
                        *(int*)(option + 4) = int.Parse(reader.ReadLine(), CultureInfo.InvariantCulture);
                        *(IntPtr*)(option + 8) = HandOut(Unescape(reader.ReadLine()));
                        *(IntPtr*)(option + 16) = HandOut(Unescape(reader.ReadLine()));
                    }
                    *(IntPtr*)(collection + 8) = options;
                }
            }
        }

        private IntPtr HandOut(string i_text)
        {
            if (i_text == null)
            {
                return IntPtr.Zero;
            }
            IntPtr text = Marshal.StringToHGlobalUni(i_text);
            m_handedOut.Add(text);
            return text;
        }

        private static string Escape(string i_text)
        {
            return i_text == null ? "\u0001" : i_text.Replace("\\", "\\\\").Replace("\n", "\\n").Replace("\r", "\\r");
        }

        private static string Unescape(string i_text)
        {
            if (i_text == null || i_text == "\u0001")
            {
                return null;
            }
            StringBuilder result = new StringBuilder();
            for (int i = 0; i < i_text.Length; i++)
            {
                if (i_text[i] == '\\' && i + 1 < i_text.Length)
                {
                    i++;
                    result.Append(i_text[i] == 'n' ? '\n' : (i_text[i] == 'r' ? '\r' : i_text[i]));
                }
                else
                {
                    result.Append(i_text[i]);
                }
            }
            return result.ToString();
        }

        #endregion

        internal override void Release()
        {
            foreach (IntPtr block in m_handedOut)
            {
                Marshal.FreeHGlobal(block);
            }
            m_handedOut.Clear();
            base.Release();
        }

        void ICNplRebindable.NotePlace()
        {
            m_notedPage = PdfPage == null ? -1 : Document.IndexOf(PdfPage);
        }

        void ICNplRebindable.Rebind()
        {
            if (m_notedPage >= 0 && Document.Pdf != null && m_notedPage < Document.Pdf.PageCount)
            {
                PdfPage = Document.Pdf.Pages[m_notedPage];
            }
        }
    }
}
