// Stand-in for the native iW CPDFL PDF engine (DALVINIA): smaller document objects: optional content groups
// (ICNPLOptionalContent, in the catalog's /OCProperties), the reader extension (ICNPLReaderExtension, the usage
// rights in the catalog's /Perms, see CNplDocument.HasReaderExtension), the result of a PDF/A conversion (ICNPLPDFAConversionInfo) and the structure
// tree (ICNPLStructTreeRoot, ICNPLStrElement: /StructTreeRoot and its /StructElem kids).
using System;
using System.Collections.Generic;
using PdfSharp.Pdf;
using PdfSharp.Pdf.Advanced;

namespace DALVINIA
{
    /// <summary>An engine optional content group.</summary>
    internal sealed class CNplOptionalContent : CNplObject, ICNplRebindable
    {
        internal const int USAGE_NONE = 0, USAGE_HEADER_FOOTER = 1;

        private int m_notedIndex = -1;

        private CNplOptionalContent(CNplDocument i_document, PdfDictionary i_group)
        {
            Document = i_document;
            Group = i_group;
        }

        internal CNplDocument Document { get; private set; }

        /// <summary>The /OCG dictionary.</summary>
        internal PdfDictionary Group { get; private set; }

        /// <summary>
        /// Makes an optional content group of a usage (IwOptionalContentUsage) and lists it, visible, in the
        /// catalog's /OCProperties.
        /// </summary>
        internal static CNplOptionalContent Create(CNplDocument i_document, int i_usage)
        {
            i_document.RequireOpen();
            if (i_usage != USAGE_NONE && i_usage != USAGE_HEADER_FOOTER)
            {
                throw CNplError.Fail(CNplError.INVALID_ARGUMENT);
            }
            PdfDocument pdf = i_document.Pdf;
            PdfDictionary group = new PdfDictionary(pdf);
            group.Elements.SetName("/Type", "/OCG");
            PdfArray groups = Groups(pdf);
            group.Elements.SetString("/Name", i_usage == USAGE_HEADER_FOOTER ? "Header/Footer" : "Layer " + (groups.Elements.Count + 1));
            if (i_usage == USAGE_HEADER_FOOTER)
            {
                PdfDictionary element = new PdfDictionary(pdf);
                element.Elements.SetName("/Subtype", "/HF");
                PdfDictionary usage = new PdfDictionary(pdf);
                usage.Elements["/PageElement"] = element;
                group.Elements["/Usage"] = usage;
            }
            pdf.Internals.AddObject(group);
            groups.Elements.Add(group.Reference);
            PdfDictionary properties = pdf.Internals.Catalog.Elements.GetDictionary("/OCProperties");
            PdfDictionary defaults = properties.Elements.GetDictionary("/D");
            PdfArray on = defaults.Elements.GetArray("/ON");
            if (on == null)
            {
                on = new PdfArray(pdf);
                defaults.Elements["/ON"] = on;
            }
            on.Elements.Add(group.Reference);
            i_document.MarkEdited(null);
            CNplDocumentParts parts = CNplDocumentParts.Of(i_document);
            CNplOptionalContent content = parts.Own(new CNplOptionalContent(i_document, group));
            parts.AddRebindable(content);
            return content;
        }

        /// <summary>The /OCGs array of the catalog's /OCProperties (made with a default configuration when missing).</summary>
        private static PdfArray Groups(PdfDocument i_pdf)
        {
            PdfDictionary properties = i_pdf.Internals.Catalog.Elements.GetDictionary("/OCProperties");
            if (properties == null)
            {
                properties = new PdfDictionary(i_pdf);
                i_pdf.Internals.Catalog.Elements["/OCProperties"] = properties;
            }
            PdfArray groups = properties.Elements.GetArray("/OCGs");
            if (groups == null)
            {
                groups = new PdfArray(i_pdf);
                properties.Elements["/OCGs"] = groups;
            }
            if (properties.Elements.GetDictionary("/D") == null)
            {
                properties.Elements["/D"] = new PdfDictionary(i_pdf);
            }
            return groups;
        }

        void ICNplRebindable.NotePlace()
        {
            PdfArray groups = Groups(Document.Pdf);
            m_notedIndex = -1;
            for (int i = 0; i < groups.Elements.Count; i++)
            {
                if (ReferenceEquals(CNplAnnotation.Resolve(groups.Elements[i]), Group))
                {
                    m_notedIndex = i;
                }
            }
        }

        void ICNplRebindable.Rebind()
        {
            PdfArray groups = Groups(Document.Pdf);
            if (m_notedIndex >= 0 && m_notedIndex < groups.Elements.Count)
            {
                Group = CNplAnnotation.Resolve(groups.Elements[m_notedIndex]);
            }
        }
    }

    /// <summary>The reader extension (usage rights signature) of a document.</summary>
    internal sealed class CNplReaderExtension : CNplObject
    {
        private CNplReaderExtension(CNplDocument i_document)
        {
            Document = i_document;
        }

        internal CNplDocument Document { get; private set; }

        /// <summary>The reader extension of a document, null when the document has none.</summary>
        internal static CNplReaderExtension Get(CNplDocument i_document)
        {
            CNplDocumentParts parts = CNplDocumentParts.Of(i_document);
            if (!i_document.HasReaderExtension())
            {
                parts.ReaderExtension = null;
                return null;
            }
            if (parts.ReaderExtension == null)
            {
                parts.ReaderExtension = parts.Own(new CNplReaderExtension(i_document));
            }
            return parts.ReaderExtension;
        }
    }

    /// <summary>The result of a PDF/A conversion: an error (IwPDFAErrorCode) and the pages it was found on.</summary>
    internal sealed class CNplPDFAConversionInfo : CNplObject
    {
        internal CNplPDFAConversionInfo(int i_error, int[] i_pages)
        {
            Error = i_error;
            Pages = i_pages ?? new int[0];
        }

        internal int Error { get; private set; }

        internal int[] Pages { get; private set; }
    }

    /// <summary>The structure tree root of a document (/StructTreeRoot).</summary>
    internal sealed class CNplStructTreeRoot : CNplObject
    {
        private CNplStructTreeRoot(CNplDocument i_document)
        {
            Document = i_document;
        }

        internal CNplDocument Document { get; private set; }

        /// <summary>The structure tree root of a document, made (with an empty tree) on first use.</summary>
        internal static CNplStructTreeRoot Of(CNplDocument i_document)
        {
            CNplDocumentParts parts = CNplDocumentParts.Of(i_document);
            if (parts.StructTreeRoot == null)
            {
                parts.StructTreeRoot = parts.Own(new CNplStructTreeRoot(i_document));
            }
            return parts.StructTreeRoot;
        }

        /// <summary>The /StructTreeRoot dictionary (made when missing).</summary>
        internal PdfDictionary Dictionary
        {
            get
            {
                Document.RequireOpen();
                PdfDocument pdf = Document.Pdf;
                PdfDictionary root = pdf.Internals.Catalog.Elements.GetDictionary("/StructTreeRoot");
                if (root == null)
                {
                    root = new PdfDictionary(pdf);
                    root.Elements.SetName("/Type", "/StructTreeRoot");
                    pdf.Internals.AddObject(root);
                    pdf.Internals.Catalog.Elements["/StructTreeRoot"] = root.Reference;
                }
                return root;
            }
        }
    }

    /// <summary>A structure element (/StructElem).</summary>
    internal sealed class CNplStrElement : CNplObject
    {
        private CNplStrElement(CNplDocument i_document, PdfDictionary i_element)
        {
            Document = i_document;
            Element = i_element;
        }

        internal CNplDocument Document { get; private set; }

        internal PdfDictionary Element { get; private set; }

        /// <summary>
        /// Makes a structure element of a type (/S) as kid i_index of a parent (-1: last), with a title (/T) when given.
        /// </summary>
        internal static CNplStrElement Create(CNplDocument i_document, PdfDictionary i_parent, string i_type, int i_index, string i_title)
        {
            if (string.IsNullOrEmpty(i_type))
            {
                throw CNplError.Fail(CNplError.INVALID_ARGUMENT);
            }
            PdfDocument pdf = i_document.Pdf;
            PdfDictionary element = new PdfDictionary(pdf);
            element.Elements.SetName("/Type", "/StructElem");
            element.Elements.SetName("/S", "/" + i_type.TrimStart('/'));
            element.Elements["/P"] = i_parent.Reference;
            if (i_title != null)
            {
                CNplAnnotation.SetTextEntry(element, "/T", i_title);
            }
            pdf.Internals.AddObject(element);
            PdfItem kid = i_parent.Elements["/K"];
            PdfArray kids = kid as PdfArray;
            if (kids == null)
            {
                kids = new PdfArray(pdf);
                if (kid != null)
                {
                    kids.Elements.Add(kid);
                }
                i_parent.Elements["/K"] = kids;
            }
            if (i_index < -1 || i_index > kids.Elements.Count)
            {
                throw CNplError.Fail(CNplError.INVALID_ARGUMENT);
            }
            kids.Elements.Insert(i_index < 0 ? kids.Elements.Count : i_index, element.Reference);
            i_document.MarkEdited(null);
            return CNplDocumentParts.Of(i_document).Own(new CNplStrElement(i_document, element));
        }
    }
}
