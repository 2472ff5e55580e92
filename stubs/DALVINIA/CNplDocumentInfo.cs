// Stand-in for the native iW CPDFL PDF engine (DALVINIA): the engine document's information and settings:
// document information entries, PDF version, PDF/A identification, output intents, certification, reader
// extension and encryption state, the font settings of the editing functions and the engine's work settings.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Text.RegularExpressions;
using PdfSharp.Pdf;
using PdfSharp.Pdf.Advanced;

namespace DALVINIA
{
    internal sealed partial class CNplDocument
    {
        /// <summary>Font the engine uses for its editing functions until another is set.</summary>
        internal const string DEFAULT_FONT_NAME = "Helvetica";

        /// <summary>The fonts every PDF reader has (the standard 14), which the stand-in can use.</summary>
        private static readonly string[] s_standardFonts =
        {
            "Courier", "Courier-Bold", "Courier-BoldOblique", "Courier-Oblique",
            "Helvetica", "Helvetica-Bold", "Helvetica-BoldOblique", "Helvetica-Oblique",
            "Symbol", "Times-Bold", "Times-BoldItalic", "Times-Italic", "Times-Roman", "ZapfDingbats",
        };

        /// <summary>PDF/A version numbers by part and conformance level.</summary>
        private static readonly string[] s_pdfaVersions = { null, "1A", "1B", "2A", "2B", "2U", "3A", "3B", "3U" };

        private readonly Dictionary<int, string> m_defaultFonts = new Dictionary<int, string>();
        private readonly Dictionary<string, bool> m_embeddedFonts = new Dictionary<string, bool>(StringComparer.Ordinal);
        private bool m_fontReuse;

        /// <summary>Folder for the engine's work files; the system temporary folder until set.</summary>
        internal string TemporaryDirectory { get; private set; }

        /// <summary>Size (bytes) above which the engine writes its work to the temporary folder; 0 for never.</summary>
        internal int AutoSaveThresholdSize { get; private set; }

        #region information and version

        /// <summary>A document information entry ("Title", "Author", ...); empty when the document has none.</summary>
        internal string GetInfo(string i_key)
        {
            RequireOpen();
            if (string.IsNullOrEmpty(i_key))
            {
                throw CNplError.Fail(CNplError.INVALID_ARGUMENT);
            }
            return Pdf.Info.Elements.GetString("/" + i_key);
        }

        /// <summary>Sets a document information entry, as Unicode (i_ascii false) or PDFDocEncoding text.</summary>
        internal void SetInfo(string i_key, string i_value, bool i_ascii)
        {
            RequireOpen();
            if (string.IsNullOrEmpty(i_key) || i_value == null)
            {
                throw CNplError.Fail(CNplError.INVALID_ARGUMENT);
            }
            Pdf.Info.Elements.SetValue("/" + i_key, new PdfString(i_value, i_ascii ? PdfStringEncoding.PDFDocEncoding : PdfStringEncoding.Unicode));
            MarkEdited(null);
        }

        /// <summary>The PDF version as the engine numbers it (1.x: x; 2.0 and later: 9) and as text ("1.7").</summary>
        internal int GetPdfVersion(out string o_versionString)
        {
            RequireOpen();
            int version = Pdf.Version;
            o_versionString = string.Format("{0}.{1}", version / 10, version % 10);
            return version >= 20 ? 9 : version - 10;
        }

        /// <summary>Sets the PDF version written on save: 0-8 for 1.0-1.8 (1.7 at most), 9 for the latest; -2 keeps it.</summary>
        internal void SetPdfVersion(int i_version)
        {
            RequireOpen();
            if (i_version == -2)
            {
                return;
            }
            if (i_version < 0 || i_version > 9)
            {
                throw CNplError.Fail(CNplError.INVALID_ARGUMENT);
            }
            Pdf.Version = 10 + Math.Min(i_version, 7);
            MarkEdited(null);
        }

        /// <summary>0 when the engine handles the document's PDF version, 1 when the version is newer than it supports.</summary>
        internal int CheckPdf()
        {
            RequireOpen();
            return Pdf.Version > 17 ? 1 : 0;
        }

        #endregion

        #region PDF/A and output intents

        /// <summary>The PDF/A version the metadata declares (0: not PDF/A) and its name ("PDF/A-1b").</summary>
        internal int GetPdfAVersion(out string o_versionString)
        {
            RequireOpen();
            o_versionString = string.Empty;
            string xmp = readMetadata();
            if (xmp == null)
            {
                return 0;
            }
            string part = xmpValue(xmp, "part");
            string conformance = xmpValue(xmp, "conformance");
            if (part == null)
            {
                return 0;
            }
            int version = Array.IndexOf(s_pdfaVersions, part + (conformance ?? string.Empty).ToUpperInvariant());
            o_versionString = "PDF/A-" + part + (conformance ?? string.Empty).ToLowerInvariant();
            return version < 0 ? -1 : version;
        }

        /// <summary>Removes the PDF/A identification from the document's metadata.</summary>
        internal void RemovePdfAInfo()
        {
            RequireOpen();
            string xmp = readMetadata();
            if (xmp == null)
            {
                return;
            }
            string stripped = Regex.Replace(xmp, @"\s*pdfaid:(part|conformance|amd)\s*=\s*(""[^""]*""|'[^']*')", string.Empty);
            stripped = Regex.Replace(stripped, @"<pdfaid:(part|conformance|amd)>[^<]*</pdfaid:\1>\s*", string.Empty);
            if (stripped != xmp)
            {
                PdfDictionary metadata = Pdf.Internals.Catalog.Elements.GetDictionary("/Metadata");
                metadata.Elements.Remove("/Filter");
                metadata.Elements.Remove("/DecodeParms");
                metadata.Stream.Value = Encoding.UTF8.GetBytes(stripped);
                MarkEdited(null);
            }
        }

        /// <summary>Copies the output intents of another document into this one.</summary>
        internal void CopyOutputIntents(CNplDocument i_source)
        {
            RequireOpen();
            if (i_source == null)
            {
                throw CNplError.Fail(CNplError.INVALID_ARGUMENT);
            }
            i_source.RequireOpen();
            PdfArray intents = i_source.Pdf.Internals.Catalog.Elements.GetArray("/OutputIntents");
            if (intents == null)
            {
                throw CNplError.Fail(CNplError.NO_VALUE);
            }
            Pdf.Internals.Catalog.Elements["/OutputIntents"] = CopyItem(intents, Pdf, new Dictionary<PdfObject, PdfObject>());
            MarkEdited(null);
        }

        /// <summary>A deep copy of a PDF item of another document, its indirect objects added to i_target.</summary>
        internal static PdfItem CopyItem(PdfItem i_item, PdfDocument i_target, Dictionary<PdfObject, PdfObject> io_copied)
        {
            PdfReference reference = i_item as PdfReference;
            if (reference != null)
            {
                PdfObject copied;
                if (!io_copied.TryGetValue(reference.Value, out copied))
                {
                    copied = copyObject(reference.Value, i_target, io_copied, true);
                }
                return copied.Reference;
            }
            PdfObject item = i_item as PdfObject;
            return item == null ? i_item : copyObject(item, i_target, io_copied, false);
        }

        private static PdfObject copyObject(PdfObject i_object, PdfDocument i_target, Dictionary<PdfObject, PdfObject> io_copied, bool i_indirect)
        {
            PdfDictionary dictionary = i_object as PdfDictionary;
            PdfArray array = i_object as PdfArray;
            PdfObject copy;
            if (dictionary != null)
            {
                PdfDictionary newDictionary = new PdfDictionary(i_target);
                copy = newDictionary;
                if (i_indirect)
                {
                    i_target.Internals.AddObject(copy);
                    io_copied[i_object] = copy;
                }
                foreach (string key in new List<string>(dictionary.Elements.Keys))
                {
                    newDictionary.Elements[key] = CopyItem(dictionary.Elements[key], i_target, io_copied);
                }
                if (dictionary.Stream != null)
                {
                    newDictionary.CreateStream(dictionary.Stream.Value);
                }
            }
            else if (array != null)
            {
                PdfArray newArray = new PdfArray(i_target);
                copy = newArray;
                if (i_indirect)
                {
                    i_target.Internals.AddObject(copy);
                    io_copied[i_object] = copy;
                }
                foreach (PdfItem element in array.Elements)
                {
                    newArray.Elements.Add(CopyItem(element, i_target, io_copied));
                }
            }
            else
            {
                copy = (PdfObject)i_object.Clone();
                if (i_indirect)
                {
                    i_target.Internals.AddObject(copy);
                    io_copied[i_object] = copy;
                }
            }
            return copy;
        }

        private string readMetadata()
        {
            PdfDictionary metadata = Pdf.Internals.Catalog.Elements.GetDictionary("/Metadata");
            if (metadata == null || metadata.Stream == null)
            {
                return null;
            }
            byte[] data = metadata.Stream.UnfilteredValue;
            return data == null ? null : Encoding.UTF8.GetString(data);
        }

        private static string xmpValue(string i_xmp, string i_name)
        {
            Match match = Regex.Match(i_xmp, @"pdfaid:" + i_name + @"\s*=\s*[""']([^""']*)[""']");
            if (!match.Success)
            {
                match = Regex.Match(i_xmp, @"<pdfaid:" + i_name + @">\s*([^<\s]*)\s*</pdfaid:" + i_name + ">");
            }
            return match.Success ? match.Groups[1].Value : null;
        }

        #endregion

        #region security state

        /// <summary>True when the document carries a certification signature (DocMDP); its permission as the engine's flag.</summary>
        internal bool IsCertified(out int o_permission)
        {
            RequireOpen();
            o_permission = 0;
            PdfDictionary perms = Pdf.Internals.Catalog.Elements.GetDictionary("/Perms");
            PdfDictionary docMdp = perms == null ? null : perms.Elements.GetDictionary("/DocMDP");
            if (docMdp == null)
            {
                return false;
            }
            int level = 2;
            PdfArray references = docMdp.Elements.GetArray("/Reference");
            if (references != null)
            {
                foreach (PdfItem item in references.Elements)
                {
                    PdfDictionary reference = (item is PdfReference ? ((PdfReference)item).Value : item) as PdfDictionary;
                    PdfDictionary parameters = reference == null ? null : reference.Elements.GetDictionary("/TransformParams");
                    if (parameters != null && parameters.Elements.ContainsKey("/P"))
                    {
                        level = parameters.Elements.GetInteger("/P");
                    }
                }
            }
            // DocMDP levels: 1 no changes, 2 form fill-in, 3 fill-in and annotations.
            o_permission = level == 1 ? 0x00000100 : level == 3 ? 0x00000800 : 0x00000400;
            return true;
        }

        /// <summary>True when the document carries reader extension rights (UR / UR3 in the catalog's Perms).</summary>
        internal bool HasReaderExtension()
        {
            RequireOpen();
            PdfDictionary perms = Pdf.Internals.Catalog.Elements.GetDictionary("/Perms");
            return perms != null && (perms.Elements.ContainsKey("/UR3") || perms.Elements.ContainsKey("/UR"));
        }

        /// <summary>Removes the reader extension rights.</summary>
        internal void RemoveReaderExtension()
        {
            if (!HasReaderExtension())
            {
                throw CNplError.Fail(CNplError.NO_VALUE);
            }
            PdfDictionary perms = Pdf.Internals.Catalog.Elements.GetDictionary("/Perms");
            perms.Elements.Remove("/UR3");
            perms.Elements.Remove("/UR");
            if (perms.Elements.Count == 0)
            {
                Pdf.Internals.Catalog.Elements.Remove("/Perms");
            }
            MarkEdited(null);
        }

        /// <summary>
        /// Whether encryption can be set now: 0 can create, 1 can edit the existing one, 2 certified, 3 reader
        /// extension.
        /// </summary>
        internal int CanEncrypt()
        {
            int permission;
            if (IsCertified(out permission))
            {
                return 2;
            }
            if (HasReaderExtension())
            {
                return 3;
            }
            // PDFsharp opens an encrypted document for editing with its owner password only, so an open
            // encrypted document is one whose encryption can be edited.
            return Pdf.SecuritySettings.IsEncrypted ? 1 : 0;
        }

        /// <summary>Removes the encryption; the document is written without it.</summary>
        internal void RemoveEncryption()
        {
            RequireOpen();
            if (!Pdf.SecuritySettings.IsEncrypted)
            {
                throw CNplError.Fail(CNplError.NO_VALUE);
            }
            Pdf.SecurityHandler.SetEncryptionToNoneAndResetPasswords();
            Password = null;
            MarkEdited(null);
        }

        #endregion

        #region font settings

        /// <summary>The fonts the engine can use for text it makes.</summary>
        internal string[] GetSupportFontNames()
        {
            List<string> names = new List<string>(s_standardFonts);
            foreach (string name in m_defaultFonts.Values)
            {
                if (!names.Contains(name))
                {
                    names.Add(name);
                }
            }
            return names.ToArray();
        }

        /// <summary>Font information flags (IwFontInfoFlags) of a font the document uses or the engine knows; 0 when unknown.</summary>
        internal int GetFontInfoFlags(string i_fontName)
        {
            RequireOpen();
            if (string.IsNullOrEmpty(i_fontName))
            {
                throw CNplError.Fail(CNplError.INVALID_ARGUMENT);
            }
            int flags = 0;
            bool installed = Array.IndexOf(s_standardFonts, i_fontName) >= 0;
            foreach (PdfPage page in Pdf.Pages)
            {
                PdfDictionary fonts = page.Resources.Elements.GetDictionary("/Font");
                if (fonts == null)
                {
                    continue;
                }
                foreach (string key in fonts.Elements.Keys)
                {
                    PdfDictionary font = fonts.Elements.GetDictionary(key);
                    string baseFont = font == null ? null : font.Elements.GetName("/BaseFont");
                    if (baseFont == null || stripSubset(baseFont.TrimStart('/')) != i_fontName)
                    {
                        continue;
                    }
                    string subtype = font.Elements.GetName("/Subtype");
                    flags |= subtype == "/TrueType" ? 0x1000 : subtype == "/Type1" ? 0x2000 : subtype == "/Type3" ? 0x4000 : 0;
                    PdfDictionary descriptor = font.Elements.GetDictionary("/FontDescriptor");
                    bool embedded = descriptor != null && (descriptor.Elements.ContainsKey("/FontFile") ||
                        descriptor.Elements.ContainsKey("/FontFile2") || descriptor.Elements.ContainsKey("/FontFile3"));
                    flags |= embedded ? 0x4 : 0x1;
                }
            }
            bool embed;
            if (m_embeddedFonts.TryGetValue(i_fontName, out embed))
            {
                flags |= embed ? 0x2 : 0x1;
            }
            if (flags != 0 || installed)
            {
                flags |= installed ? 0x200 : 0x100;
            }
            return flags;
        }

        private static string stripSubset(string i_name)
        {
            int plus = i_name.IndexOf('+');
            return plus == 6 ? i_name.Substring(7) : i_name;
        }

        /// <summary>Sets whether text the engine makes in a font embeds the font.</summary>
        internal void SetEmbeddedFont(string i_fontName, bool i_embedded)
        {
            if (string.IsNullOrEmpty(i_fontName))
            {
                throw CNplError.Fail(CNplError.INVALID_ARGUMENT);
            }
            m_embeddedFonts[i_fontName] = i_embedded;
        }

        /// <summary>True when the engine embeds a font in the text it makes (as set; embedding is the default).</summary>
        internal bool IsEmbeddedFont(string i_fontName)
        {
            bool embedded;
            return !m_embeddedFonts.TryGetValue(i_fontName ?? string.Empty, out embedded) || embedded;
        }

        /// <summary>The default font of a target (1 edit text, 2 form fields, 4 annotations); "@" before a vertical one.</summary>
        internal string GetDefaultFont(bool i_horizontal, int i_target)
        {
            int bit = lowestTarget(i_target);
            string name;
            if (!m_defaultFonts.TryGetValue(bit, out name))
            {
                name = DEFAULT_FONT_NAME;
            }
            return i_horizontal ? name : "@" + name;
        }

        /// <summary>Sets the default font of the targets given (bit set of 1, 2 and 4).</summary>
        internal void SetDefaultFont(string i_fontName, int i_targets)
        {
            if (i_fontName == null || (i_targets & 7) == 0 || (i_targets & ~7) != 0)
            {
                throw CNplError.Fail(CNplError.INVALID_ARGUMENT);
            }
            for (int bit = 1; bit <= 4; bit <<= 1)
            {
                if ((i_targets & bit) != 0)
                {
                    // An empty name clears the target's preference.
                    if (i_fontName.Length == 0)
                    {
                        m_defaultFonts.Remove(bit);
                    }
                    else
                    {
                        m_defaultFonts[bit] = i_fontName.TrimStart('@');
                    }
                }
            }
        }

        private static int lowestTarget(int i_target)
        {
            for (int bit = 1; bit <= 4; bit <<= 1)
            {
                if ((i_target & bit) != 0)
                {
                    return bit;
                }
            }
            throw CNplError.Fail(CNplError.INVALID_ARGUMENT);
        }

        /// <summary>Starts, ends (keeps) or cancels a run in which fonts the engine adds are shared between edits.</summary>
        internal void SetFontReuse(bool i_start)
        {
            if (m_fontReuse == i_start)
            {
                throw CNplError.Fail(CNplError.ILLEGAL_ACCESS);
            }
            m_fontReuse = i_start;
        }

        /// <summary>True between StartFontReuse and EndFontReuse / CancelFontReuse.</summary>
        internal bool IsFontReuse
        {
            get { return m_fontReuse; }
        }

        #endregion

        #region work settings

        /// <summary>Sets the folder for the engine's work files; it must exist.</summary>
        internal void SetTemporaryDirectory(string i_path)
        {
            if (string.IsNullOrEmpty(i_path))
            {
                throw CNplError.Fail(CNplError.INVALID_ARGUMENT);
            }
            if (!Directory.Exists(i_path))
            {
                throw CNplError.Fail(CNplError.NO_FILE_OR_DIRECTORY);
            }
            TemporaryDirectory = i_path;
        }

        /// <summary>Sets the size above which work goes to the temporary folder (0: never).</summary>
        internal void SetAutoSaveThresholdSize(int i_size)
        {
            if (i_size < 0)
            {
                throw CNplError.Fail(CNplError.INVALID_ARGUMENT);
            }
            AutoSaveThresholdSize = i_size;
        }

        #endregion
        #region PDF/A export

        /// <summary>PDF/A errors (IwPDFAErrorCode) the stand-in finds.</summary>
        private const int PDFA_DOC_IS_ENCRYPTED = 5;
        private const int PDFA_EF_ENTRY_IN_NAMES_DICT = 17;
        private const int PDFA_XFA_PRESENT = 20;

        /// <summary>PDF/A conversion options (IwPDFAConversionOption).</summary>
        private const int PDFA_OPTION_REMOVE_ALL_ANNOTS = 0x1;
        private const int PDFA_OPTION_ABORT_IF_XFA_PRESENT = 0x4;

        /// <summary>
        /// Writes a PDF/A copy of the document (version as IwPdfAVersion; -2 keeps the declared one, else 1b):
        /// LZW streams are recompressed, layers dropped for PDF/A-1, XFA forms dropped (unless the option aborts),
        /// annotations removed on request, and the identification added to the metadata. What the stand-in
        /// cannot make conform (encryption, embedded files before PDF/A-3, XFA with the abort option) is returned
        /// as conversion errors and nothing is written.
        /// </summary>
        internal List<CNplPDFAConversionInfo> ExportPdfA(string i_filePath, int i_version, int i_option)
        {
            RequireOpen();
            if (string.IsNullOrEmpty(i_filePath) || i_version < -2 || i_version == 0 || i_version >= s_pdfaVersions.Length)
            {
                throw CNplError.Fail(CNplError.INVALID_ARGUMENT);
            }
            if (i_version < 0)
            {
                string declared;
                i_version = GetPdfAVersion(out declared);
                i_version = i_version > 0 ? i_version : 2;
            }
            string version = s_pdfaVersions[i_version];
            List<CNplPDFAConversionInfo> errors = new List<CNplPDFAConversionInfo>();
            PdfDictionary catalog = Pdf.Internals.Catalog;
            PdfDictionary acroForm = catalog.Elements.GetDictionary("/AcroForm");
            PdfDictionary names = catalog.Elements.GetDictionary("/Names");
            if (Pdf.SecuritySettings.IsEncrypted)
            {
                errors.Add(new CNplPDFAConversionInfo(PDFA_DOC_IS_ENCRYPTED, null));
            }
            if (version[0] != '3' && names != null && names.Elements.ContainsKey("/EmbeddedFiles"))
            {
                errors.Add(new CNplPDFAConversionInfo(PDFA_EF_ENTRY_IN_NAMES_DICT, null));
            }
            if ((i_option & PDFA_OPTION_ABORT_IF_XFA_PRESENT) != 0 && acroForm != null && acroForm.Elements.ContainsKey("/XFA"))
            {
                errors.Add(new CNplPDFAConversionInfo(PDFA_XFA_PRESENT, null));
            }
            if (errors.Count > 0)
            {
                return errors;
            }

            PdfDocument copy = Read(Serialize(true), Password, PdfSharp.Pdf.IO.PdfDocumentOpenMode.Modify);
            PdfDictionary copyCatalog = copy.Internals.Catalog;
            PdfDictionary copyAcroForm = copyCatalog.Elements.GetDictionary("/AcroForm");
            if (copyAcroForm != null)
            {
                copyAcroForm.Elements.Remove("/XFA");
            }
            if (version[0] == '1')
            {
                copyCatalog.Elements.Remove("/OCProperties");
            }
            foreach (PdfObject item in copy.Internals.GetAllObjects())
            {
                PdfDictionary dictionary = item as PdfDictionary;
                if (dictionary != null && dictionary.Stream != null && dictionary.Elements.GetName("/Filter") == "/LZWDecode")
                {
                    byte[] data = dictionary.Stream.UnfilteredValue;
                    dictionary.Elements.Remove("/Filter");
                    dictionary.Elements.Remove("/DecodeParms");
                    dictionary.Stream.Value = data;
                    dictionary.Stream.Zip();
                }
            }
            if ((i_option & PDFA_OPTION_REMOVE_ALL_ANNOTS) != 0)
            {
                foreach (PdfPage page in copy.Pages)
                {
                    page.Elements.Remove("/Annots");
                }
            }
            copy.Version = version[0] == '1' ? 14 : 17;
            byte[] written;
            using (MemoryStream stream = new MemoryStream())
            {
                copy.Save(stream, false);
                written = stream.ToArray();
            }
            File.WriteAllBytes(i_filePath, withPdfAIdentification(written, version));
            return errors;
        }

        /// <summary>
        /// PDFsharp writes its own XMP metadata on every save. The PDF/A identification (part and conformance, e.g.
        /// "1B") is added to it by an incremental update of the written file: a new revision of the metadata
        /// stream, its cross-reference section and a trailer pointing back to the first one.
        /// </summary>
        private static byte[] withPdfAIdentification(byte[] i_pdf, string i_version)
        {
            string text = Encoding.GetEncoding(28591).GetString(i_pdf);
            Match startXref = Regex.Match(text, @"startxref\s+(\d+)\s+%%EOF\s*$");
            int trailerAt = text.LastIndexOf("trailer", StringComparison.Ordinal);
            if (!startXref.Success || trailerAt < 0)
            {
                throw CNplError.Fail(CNplError.GENERAL);
            }
            string trailer = text.Substring(trailerAt, startXref.Index - trailerAt);
            Match root = Regex.Match(trailer, @"/Root\s+(\d+)\s+(\d+)\s+R");
            Match size = Regex.Match(trailer, @"/Size\s+(\d+)");
            if (!root.Success || !size.Success)
            {
                throw CNplError.Fail(CNplError.GENERAL);
            }
            Match catalog = Regex.Match(text, @"(?<![0-9])" + root.Groups[1].Value + @"\s+" + root.Groups[2].Value + @"\s+obj(.*?)endobj", RegexOptions.Singleline);
            Match metadataRef = catalog.Success ? Regex.Match(catalog.Groups[1].Value, @"/Metadata\s+(\d+)\s+(\d+)\s+R") : Match.Empty;
            if (!metadataRef.Success)
            {
                throw CNplError.Fail(CNplError.GENERAL);
            }
            Match metadata = Regex.Match(text, @"(?<![0-9])" + metadataRef.Groups[1].Value + @"\s+" + metadataRef.Groups[2].Value +
                @"\s+obj.*?stream\r?\n(.*?)\r?\nendstream", RegexOptions.Singleline);
            if (!metadata.Success || metadata.Groups[1].Value.IndexOf("</rdf:RDF>", StringComparison.Ordinal) < 0)
            {
                throw CNplError.Fail(CNplError.GENERAL);
            }
            string xmp = Encoding.UTF8.GetString(Encoding.GetEncoding(28591).GetBytes(metadata.Groups[1].Value));
            int rdfEnd = xmp.LastIndexOf("</rdf:RDF>", StringComparison.Ordinal);
            xmp = xmp.Substring(0, rdfEnd) +
                "  <rdf:Description rdf:about=\"\" xmlns:pdfaid=\"http://www.aiim.org/pdfa/ns/id/\">\n" +
                "    <pdfaid:part>" + i_version.Substring(0, 1) + "</pdfaid:part>\n" +
                "    <pdfaid:conformance>" + i_version.Substring(1) + "</pdfaid:conformance>\n" +
                "  </rdf:Description>\n" + xmp.Substring(rdfEnd);
            byte[] xmpBytes = Encoding.UTF8.GetBytes(xmp);
            string idPart = Regex.Match(trailer, @"/ID\s*\[[^\]]*\]").Value;
            string infoPart = Regex.Match(trailer, @"/Info\s+\d+\s+\d+\s+R").Value;
            using (MemoryStream stream = new MemoryStream())
            {
                stream.Write(i_pdf, 0, i_pdf.Length);
                long objectAt = stream.Length + 1;
                byte[] head = Encoding.ASCII.GetBytes("\n" + metadataRef.Groups[1].Value + " " + metadataRef.Groups[2].Value +
                    " obj\n<</Type/Metadata/Subtype/XML/Length " + xmpBytes.Length + ">>\nstream\n");
                stream.Write(head, 0, head.Length);
                stream.Write(xmpBytes, 0, xmpBytes.Length);
                long xrefAt = stream.Length + "\nendstream\nendobj\n".Length;
                byte[] tail = Encoding.ASCII.GetBytes("\nendstream\nendobj\n" +
                    "xref\n" + metadataRef.Groups[1].Value + " 1\n" + objectAt.ToString("D10") + " " + int.Parse(metadataRef.Groups[2].Value).ToString("D5") + " n \n" +
                    "trailer\n<</Size " + size.Groups[1].Value + "/Root " + root.Groups[1].Value + " " + root.Groups[2].Value + " R" + infoPart + idPart +
                    "/Prev " + startXref.Groups[1].Value + ">>\nstartxref\n" + xrefAt + "\n%%EOF\n");
                stream.Write(tail, 0, tail.Length);
                return stream.ToArray();
            }
        }

        #endregion
    }
}
