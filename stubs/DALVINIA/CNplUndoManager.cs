// Stand-in for the native iW CPDFL PDF engine (DALVINIA): the undo manager of a document (ICNPLUndoManager), the
// page snapshots it restores (annotations and contents editor objects), the copy/cut store (ICNPLCopyInfo) and
// the copying of PDF values between documents. Between BeginEditObject and EndEditObject the first change of each
// page takes a snapshot of it; EndEditObject records the edit. Writing the document (which reads it back, see
// CNplDocument) ends the history, as its snapshots hold the PDF objects of before.
using System;
using System.Collections.Generic;
using PdfSharp.Pdf;
using PdfSharp.Pdf.Advanced;

namespace DALVINIA
{
    /// <summary>The state of a page's annotations and contents editor objects at one moment.</summary>
    internal sealed class CNplPageSnapshot
    {
        private readonly List<PdfItem> m_annots = new List<PdfItem>();
        private readonly Dictionary<PdfDictionary, KeyValuePair<string, PdfItem>[]> m_elements =
            new Dictionary<PdfDictionary, KeyValuePair<string, PdfItem>[]>(CNplReferenceComparer<PdfDictionary>.Instance);
        private List<CNplEditObject> m_editObjects;

        internal PdfPage Page { get; private set; }

        internal static CNplPageSnapshot Take(CNplDocument i_document, PdfPage i_page)
        {
            CNplPageSnapshot snapshot = new CNplPageSnapshot();
            snapshot.Page = i_page;
            PdfArray annots = CNplAnnotation.Annots(i_page, false);
            if (annots != null)
            {
                foreach (PdfItem item in annots.Elements)
                {
                    snapshot.m_annots.Add(item);
                    PdfDictionary dictionary = CNplAnnotation.Resolve(item);
                    if (dictionary != null)
                    {
                        snapshot.m_elements[dictionary] = ElementsOf(dictionary);
                    }
                }
            }
            CNplContentsEditor editor = CNplContentsEditor.FindForPage(i_document, i_page);
            if (editor != null)
            {
                snapshot.m_editObjects = editor.CloneObjects();
            }
            return snapshot;
        }

        private static KeyValuePair<string, PdfItem>[] ElementsOf(PdfDictionary i_dictionary)
        {
            List<KeyValuePair<string, PdfItem>> elements = new List<KeyValuePair<string, PdfItem>>();
            foreach (string key in i_dictionary.Elements.Keys)
            {
                elements.Add(new KeyValuePair<string, PdfItem>(key, i_dictionary.Elements[key]));
            }
            return elements.ToArray();
        }

        /// <summary>Puts the page back in this state; annotation dictionaries keep their identity.</summary>
        internal void Restore(CNplDocument i_document)
        {
            PdfArray annots = CNplAnnotation.Annots(Page, m_annots.Count > 0);
            if (annots != null)
            {
                annots.Elements.Clear();
                foreach (PdfItem item in m_annots)
                {
                    annots.Elements.Add(item);
                }
            }
            foreach (KeyValuePair<PdfDictionary, KeyValuePair<string, PdfItem>[]> entry in m_elements)
            {
                entry.Key.Elements.Clear();
                foreach (KeyValuePair<string, PdfItem> element in entry.Value)
                {
                    entry.Key.Elements[element.Key] = element.Value;
                }
                CNplAnnotation annotation;
                if (CNplDocumentParts.Of(i_document).Annotations.TryGetValue(entry.Key, out annotation))
                {
                    annotation.ForgetCachedState();
                }
            }
            CNplContentsEditor editor = CNplContentsEditor.FindForPage(i_document, Page);
            if (editor != null)
            {
                editor.RestoreObjects(m_editObjects == null ? new List<CNplEditObject>() : CNplEditObject.CloneList(m_editObjects));
            }
            i_document.MarkEdited(Page);
        }

        /// <summary>The annotations whose dictionary differs between two snapshots of a page (added, removed or changed).</summary>
        internal static List<PdfDictionary> ChangedAnnotations(CNplPageSnapshot i_before, CNplPageSnapshot i_after)
        {
            List<PdfDictionary> changed = new List<PdfDictionary>();
            foreach (KeyValuePair<PdfDictionary, KeyValuePair<string, PdfItem>[]> entry in i_after.m_elements)
            {
                KeyValuePair<string, PdfItem>[] old;
                if (!i_before.m_elements.TryGetValue(entry.Key, out old) || !SameElements(old, entry.Value))
                {
                    changed.Add(entry.Key);
                }
            }
            foreach (PdfDictionary dictionary in i_before.m_elements.Keys)
            {
                if (!i_after.m_elements.ContainsKey(dictionary))
                {
                    changed.Add(dictionary);
                }
            }
            return changed;
        }

        private static bool SameElements(KeyValuePair<string, PdfItem>[] i_a, KeyValuePair<string, PdfItem>[] i_b)
        {
            if (i_a.Length != i_b.Length)
            {
                return false;
            }
            for (int i = 0; i < i_a.Length; i++)
            {
                if (i_a[i].Key != i_b[i].Key || !ReferenceEquals(i_a[i].Value, i_b[i].Value))
                {
                    return false;
                }
            }
            return true;
        }
    }

    /// <summary>The undo manager of a document.</summary>
    internal sealed class CNplUndoManager : CNplObject, ICNplRebindable
    {
        // IwEditCommand numbers
        private const int COMMAND_UNDO = 1, COMMAND_REDO = 2, COMMAND_PASTE = 3;

        /// <summary>One recorded edit: the command and the pages before and after it.</summary>
        private sealed class CNplEdit
        {
            internal int Command;
            internal readonly List<CNplPageSnapshot> Before = new List<CNplPageSnapshot>();
            internal readonly List<CNplPageSnapshot> After = new List<CNplPageSnapshot>();
        }

        private readonly List<CNplEdit> m_undo = new List<CNplEdit>();
        private readonly List<CNplEdit> m_redo = new List<CNplEdit>();
        private CNplEdit m_open;
        private int m_maxOperations;

        private CNplUndoManager(CNplDocument i_document, int i_numOperations)
        {
            Document = i_document;
            m_maxOperations = i_numOperations;
        }

        internal CNplDocument Document { get; private set; }

        #region document entry points (ICNPLDocument)

        /// <summary>Starts (or restarts, with an empty history) the undo manager of a document keeping i_numOperations edits.</summary>
        internal static CNplUndoManager Initialize(CNplDocument i_document, int i_numOperations)
        {
            i_document.RequireOpen();
            if (i_numOperations <= 0)
            {
                throw CNplError.Fail(CNplError.INVALID_ARGUMENT);
            }
            CNplDocumentParts parts = CNplDocumentParts.Of(i_document);
            if (parts.UndoManager != null)
            {
                parts.UndoManager.m_maxOperations = i_numOperations;
                parts.UndoManager.Reset();
                return parts.UndoManager;
            }
            CNplUndoManager manager = new CNplUndoManager(i_document, i_numOperations);
            parts.UndoManager = parts.Own(manager);
            parts.AddRebindable(manager);
            return manager;
        }

        /// <summary>The undo manager of a document; NOT_SUPPORT_UNDO_REDO until it was initialized.</summary>
        internal static CNplUndoManager Get(CNplDocument i_document)
        {
            CNplUndoManager manager = CNplDocumentParts.Of(i_document).UndoManager;
            if (manager == null)
            {
                throw CNplError.Fail(CNplError.NOT_SUPPORT_UNDO_REDO);
            }
            return manager;
        }

        #endregion

        /// <summary>Called before a page's annotations or edit objects change: the first change in an edit snapshots the page.</summary>
        internal static void WillChange(CNplDocument i_document, PdfPage i_page)
        {
            CNplUndoManager manager = CNplDocumentParts.Of(i_document).UndoManager;
            if (manager == null || manager.m_open == null || i_page == null)
            {
                return;
            }
            foreach (CNplPageSnapshot before in manager.m_open.Before)
            {
                if (before.Page == i_page)
                {
                    return;
                }
            }
            manager.m_open.Before.Add(CNplPageSnapshot.Take(i_document, i_page));
        }

        internal void BeginEditObject(int i_command)
        {
            if (m_open != null)
            {
                throw CNplError.Fail(CNplError.ILLEGAL_ACCESS);
            }
            m_open = new CNplEdit();
            m_open.Command = i_command;
        }

        /// <summary>Drops the open edit; the changes made in it stay.</summary>
        internal void CancelEditObject()
        {
            if (m_open == null)
            {
                throw CNplError.Fail(CNplError.ILLEGAL_ACCESS);
            }
            m_open = null;
        }

        /// <summary>Records the open edit (when it changed anything); the redo history ends.</summary>
        internal void EndEditObject()
        {
            if (m_open == null)
            {
                throw CNplError.Fail(CNplError.ILLEGAL_ACCESS);
            }
            CNplEdit edit = m_open;
            m_open = null;
            if (edit.Before.Count == 0)
            {
                return;
            }
            foreach (CNplPageSnapshot before in edit.Before)
            {
                edit.After.Add(CNplPageSnapshot.Take(Document, before.Page));
            }
            m_undo.Add(edit);
            while (m_undo.Count > m_maxOperations)
            {
                m_undo.RemoveAt(0);
            }
            m_redo.Clear();
        }

        /// <summary>Undoes the last edit; returns the changed area (x1, y1, x2, y2) of its first page.</summary>
        internal double[] Undo()
        {
            if (m_undo.Count == 0)
            {
                throw CNplError.Fail(CNplError.NO_EDIT_HISTORY);
            }
            CNplEdit edit = m_undo[m_undo.Count - 1];
            m_undo.RemoveAt(m_undo.Count - 1);
            foreach (CNplPageSnapshot before in edit.Before)
            {
                before.Restore(Document);
            }
            m_redo.Add(edit);
            return ChangedArea(edit);
        }

        internal double[] Redo()
        {
            if (m_redo.Count == 0)
            {
                throw CNplError.Fail(CNplError.NO_EDIT_HISTORY);
            }
            CNplEdit edit = m_redo[m_redo.Count - 1];
            m_redo.RemoveAt(m_redo.Count - 1);
            foreach (CNplPageSnapshot after in edit.After)
            {
                after.Restore(Document);
            }
            m_undo.Add(edit);
            return ChangedArea(edit);
        }

        internal bool CanUseCommand(int i_command)
        {
            switch (i_command)
            {
                case COMMAND_UNDO: return m_undo.Count > 0;
                case COMMAND_REDO: return m_redo.Count > 0;
                case COMMAND_PASTE: return CNplDocumentParts.Of(Document).LastCopy != null && CNplDocumentParts.Of(Document).LastCopy.IsValid;
                default: return i_command >= 0;
            }
        }

        internal void Reset()
        {
            m_undo.Clear();
            m_redo.Clear();
            m_open = null;
        }

        /// <summary>Page (0-based) of the edit that Undo (or Redo) would take back; -1 for none.</summary>
        internal int UndoPage
        {
            get { return m_undo.Count == 0 ? -1 : Document.IndexOf(m_undo[m_undo.Count - 1].Before[0].Page); }
        }

        internal int RedoPage
        {
            get { return m_redo.Count == 0 ? -1 : Document.IndexOf(m_redo[m_redo.Count - 1].Before[0].Page); }
        }

        /// <summary>Pages (0-based) of the undo history, latest edit first.</summary>
        internal int[] UndoPages
        {
            get { return PagesOf(m_undo); }
        }

        internal int[] RedoPages
        {
            get { return PagesOf(m_redo); }
        }

        private int[] PagesOf(List<CNplEdit> i_edits)
        {
            List<int> pages = new List<int>();
            for (int i = i_edits.Count - 1; i >= 0; i--)
            {
                pages.Add(Document.IndexOf(i_edits[i].Before[0].Page));
            }
            return pages.ToArray();
        }

        /// <summary>
        /// What the last undoable (or redoable) edit changed: per page its index (0-based), the ID of the first
        /// annotation it changed (0 for none) and that annotation's quad points (fixed, 8 per quad).
        /// </summary>
        internal List<CNplHistoryEntry> UndoInfo
        {
            get { return InfoOf(m_undo.Count == 0 ? null : m_undo[m_undo.Count - 1]); }
        }

        internal List<CNplHistoryEntry> RedoInfo
        {
            get { return InfoOf(m_redo.Count == 0 ? null : m_redo[m_redo.Count - 1]); }
        }

        private List<CNplHistoryEntry> InfoOf(CNplEdit i_edit)
        {
            List<CNplHistoryEntry> result = new List<CNplHistoryEntry>();
            if (i_edit == null)
            {
                return result;
            }
            for (int i = 0; i < i_edit.Before.Count; i++)
            {
                CNplHistoryEntry entry = new CNplHistoryEntry();
                PdfPage page = i_edit.Before[i].Page;
                entry.PageIndex = Document.IndexOf(page);
                List<PdfDictionary> changed = CNplPageSnapshot.ChangedAnnotations(i_edit.Before[i], i_edit.After[i]);
                if (changed.Count > 0)
                {
                    CNplAnnotation annotation = CNplAnnotation.Of(Document, page, changed[0]);
                    entry.AnnotationId = annotation.Id;
                    entry.Quads = annotation.GetPoints("/QuadPoints");
                }
                result.Add(entry);
            }
            return result;
        }

        private double[] ChangedArea(CNplEdit i_edit)
        {
            PdfPage page = i_edit.Before[0].Page;
            List<PdfDictionary> changed = CNplPageSnapshot.ChangedAnnotations(i_edit.Before[0], i_edit.After[0]);
            if (changed.Count == 0)
            {
                return new double[] { 0, 0, page.Width.Point, page.Height.Point };
            }
            double x1 = double.MaxValue, y1 = double.MaxValue, x2 = double.MinValue, y2 = double.MinValue;
            foreach (PdfDictionary dictionary in changed)
            {
                PdfRectangle rect = dictionary.Elements.GetRectangle("/Rect");
                x1 = Math.Min(x1, Math.Min(rect.X1, rect.X2));
                y1 = Math.Min(y1, Math.Min(rect.Y1, rect.Y2));
                x2 = Math.Max(x2, Math.Max(rect.X1, rect.X2));
                y2 = Math.Max(y2, Math.Max(rect.Y1, rect.Y2));
            }
            return new double[] { x1, y1, x2, y2 };
        }

        void ICNplRebindable.NotePlace()
        {
        }

        void ICNplRebindable.Rebind()
        {
            Reset();
        }
    }

    /// <summary>What an edit changed on a page (see CNplUndoManager.UndoInfo).</summary>
    internal sealed class CNplHistoryEntry
    {
        internal int PageIndex;
        internal uint AnnotationId;
        internal int[] Quads = new int[0];
    }

    /// <summary>Annotations or edit objects copied or cut, kept for pasting (ICNPLCopyInfo).</summary>
    internal sealed class CNplCopyInfo : CNplObject
    {
        internal CNplCopyInfo(CNplDocument i_document, List<PdfDictionary> i_annotations, List<CNplEditObject> i_editObjects)
        {
            Document = i_document;
            Annotations = i_annotations;
            EditObjects = i_editObjects;
        }

        /// <summary>The document copied from.</summary>
        internal CNplDocument Document { get; private set; }

        /// <summary>Copies of the annotation dictionaries (null when edit objects were copied).</summary>
        internal List<PdfDictionary> Annotations { get; private set; }

        /// <summary>Copies of the edit objects (null when annotations were copied).</summary>
        internal List<CNplEditObject> EditObjects { get; private set; }

        /// <summary>True while the document copied from is open and something was copied.</summary>
        internal bool IsValid
        {
            get
            {
                return Document.Pdf != null &&
                    ((Annotations != null && Annotations.Count > 0) || (EditObjects != null && EditObjects.Count > 0));
            }
        }

        /// <summary>The last copy of a document; NO_COPY_INFO when nothing was copied there.</summary>
        internal static CNplCopyInfo LastOf(CNplDocument i_document)
        {
            CNplCopyInfo copy = CNplDocumentParts.Of(i_document).LastCopy;
            if (copy == null)
            {
                throw CNplError.Fail(CNplError.NO_COPY_INFO);
            }
            return copy;
        }
    }

    /// <summary>Copies of PDF values for another place or document.</summary>
    internal static class CNplPdfCopy
    {
        // Entries that tie an annotation to its page or to other annotations; a copy goes without them.
        private static readonly string[] s_annotationLinks = { "/P", "/Popup", "/IRT", "/RT", "/Parent", "/NM", "/StructParent" };

        /// <summary>A copy of an annotation dictionary, for i_target (not yet added to it).</summary>
        internal static PdfDictionary CopyAnnotation(PdfDictionary i_source, PdfDocument i_target)
        {
            PdfDictionary copy = (PdfDictionary)CopyItem(i_source, i_target, i_source.Owner == i_target);
            foreach (string key in s_annotationLinks)
            {
                copy.Elements.Remove(key);
            }
            return copy;
        }

        /// <summary>
        /// A copy of a PDF value: arrays and dictionaries are copied, indirect objects are shared within a
        /// document and left out when the copy goes to another one (appearances are made again there).
        /// </summary>
        internal static PdfItem CopyItem(PdfItem i_item, PdfDocument i_target, bool i_sameDocument)
        {
            PdfReference reference = i_item as PdfReference;
            if (reference != null)
            {
                return i_sameDocument ? reference : null;
            }
            PdfArray array = i_item as PdfArray;
            if (array != null)
            {
                PdfArray copy = new PdfArray(i_target);
                foreach (PdfItem element in array.Elements)
                {
                    PdfItem copied = CopyItem(element, i_target, i_sameDocument);
                    if (copied != null)
                    {
                        copy.Elements.Add(copied);
                    }
                }
                return copy;
            }
            PdfDictionary dictionary = i_item as PdfDictionary;
            if (dictionary != null)
            {
                PdfDictionary copy = new PdfDictionary(i_target);
                foreach (string key in dictionary.Elements.Keys)
                {
                    PdfItem copied = CopyItem(dictionary.Elements[key], i_target, i_sameDocument);
                    if (copied != null)
                    {
                        copy.Elements[key] = copied;
                    }
                }
                return copy;
            }
            return i_item;
        }
    }
}
