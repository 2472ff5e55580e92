// Stand-in for the native iW CPDFL PDF engine (DALVINIA): what the engine keeps beside a document for its
// annotation, editing and security objects (encryption, undo manager, clipboard, reader extension), and the
// rebinding of such objects to their PDF objects after the document was written and read back (see CNplDocument).
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;

namespace DALVINIA
{
    /// <summary>An engine object that holds PDFsharp objects of a document and finds them again after a reload.</summary>
    internal interface ICNplRebindable
    {
        /// <summary>Notes where its PDF objects stand (before the document is written).</summary>
        void NotePlace();

        /// <summary>Finds its PDF objects again in the document read back.</summary>
        void Rebind();
    }

    /// <summary>The engine's objects kept beside one document.</summary>
    internal sealed class CNplDocumentParts
    {
        private static readonly ConditionalWeakTable<CNplDocument, CNplDocumentParts> s_parts =
            new ConditionalWeakTable<CNplDocument, CNplDocumentParts>();

        private readonly List<WeakReference> m_rebindables = new List<WeakReference>();
        private readonly List<CNplObject> m_owned = new List<CNplObject>();

        private CNplDocumentParts(CNplDocument i_document)
        {
            Document = i_document;
            i_document.Reloading += delegate { ForEachRebindable(delegate(ICNplRebindable r) { r.NotePlace(); }); };
            i_document.Reloaded += delegate { ForEachRebindable(delegate(ICNplRebindable r) { r.Rebind(); }); };
        }

        /// <summary>The parts of a document, made on first use.</summary>
        internal static CNplDocumentParts Of(CNplDocument i_document)
        {
            if (i_document == null)
            {
                throw CNplError.Fail(CNplError.INVALID_ARGUMENT);
            }
            return s_parts.GetValue(i_document, delegate(CNplDocument d) { return new CNplDocumentParts(d); });
        }

        internal CNplDocument Document { get; private set; }

        /// <summary>Encryption set up through the engine (or found in the opened file), null for none.</summary>
        internal CNplEncryption Encryption { get; set; }

        /// <summary>Undo manager of the document, null until initialized.</summary>
        internal CNplUndoManager UndoManager { get; set; }

        /// <summary>Annotations or edit objects last copied or cut in the document.</summary>
        internal CNplCopyInfo LastCopy { get; set; }

        /// <summary>The engine annotations handed out, by their annotation dictionary.</summary>
        internal readonly Dictionary<PdfSharp.Pdf.PdfDictionary, CNplAnnotation> Annotations =
            new Dictionary<PdfSharp.Pdf.PdfDictionary, CNplAnnotation>(CNplReferenceComparer<PdfSharp.Pdf.PdfDictionary>.Instance);

        /// <summary>The form fields handed out.</summary>
        internal readonly List<CNplAcroField> AcroFields = new List<CNplAcroField>();

        /// <summary>The piece infos of pages handed out.</summary>
        internal readonly List<CNplPieceInfo> PagePieceInfos = new List<CNplPieceInfo>();

        /// <summary>The reader extension handed out, null for none.</summary>
        internal CNplReaderExtension ReaderExtension { get; set; }

        /// <summary>The structure tree root handed out, null for none.</summary>
        internal CNplStructTreeRoot StructTreeRoot { get; set; }

        /// <summary>The contents editors of pages handed out.</summary>
        internal readonly List<CNplContentsEditor> PageEditors = new List<CNplContentsEditor>();

        /// <summary>Registers an object to be rebound after a reload (held weakly).</summary>
        internal void AddRebindable(ICNplRebindable i_object)
        {
            m_rebindables.Add(new WeakReference(i_object));
        }

        /// <summary>Registers an engine object whose pointer is freed with the document (see ReleaseAll).</summary>
        internal T Own<T>(T i_object) where T : CNplObject
        {
            m_owned.Add(i_object);
            return i_object;
        }

        /// <summary>Frees the pointers of the engine objects handed out for a document.</summary>
        internal static void ReleaseAll(CNplDocument i_document)
        {
            CNplDocumentParts parts;
            if (s_parts.TryGetValue(i_document, out parts))
            {
                foreach (CNplObject owned in parts.m_owned)
                {
                    owned.Release();
                }
                parts.m_owned.Clear();
                parts.m_rebindables.Clear();
                s_parts.Remove(i_document);
            }
        }

        private void ForEachRebindable(Action<ICNplRebindable> i_action)
        {
            for (int i = m_rebindables.Count - 1; i >= 0; i--)
            {
                ICNplRebindable target = m_rebindables[i].Target as ICNplRebindable;
                if (target == null)
                {
                    m_rebindables.RemoveAt(i);
                }
            }
            foreach (WeakReference reference in m_rebindables.ToArray())
            {
                ICNplRebindable target = reference.Target as ICNplRebindable;
                if (target != null)
                {
                    i_action(target);
                }
            }
        }
    }

    /// <summary>Compares objects by reference (PDF objects of two documents may be equal in value).</summary>
    internal sealed class CNplReferenceComparer<T> : IEqualityComparer<T> where T : class
    {
        internal static readonly CNplReferenceComparer<T> Instance = new CNplReferenceComparer<T>();

        public bool Equals(T i_x, T i_y)
        {
            return ReferenceEquals(i_x, i_y);
        }

        public int GetHashCode(T i_object)
        {
            return RuntimeHelpers.GetHashCode(i_object);
        }
    }
}
