// Stand-in for the native iW CPDFL PDF engine (DALVINIA): the entry points of the undo manager, encryption, copy
// info, form and signature fields, piece info, PDF/A conversion info and structure tree interfaces, over their
// engine objects. Numbers are 16.16 fixed point in PDF user space; rectangles come as left, top, right, bottom.
using System;
using System.Collections.Generic;

namespace DALVINIA
{
    public unsafe partial struct ICNPLUndoManager
    {
        /// <summary>Undoes the last edit; the changed area as left, top, right, bottom.</summary>
        public ushort Undo(out int o_left, out int o_top, out int o_right, out int o_bottom, out uint o_detailedErrorCode)
        {
            double[] area = new double[4];
            ushort result = CNplCall.Run<CNplUndoManager>(m_object, u => area = u.Undo(), out o_detailedErrorCode);
            o_left = CNplValue.ToFixed(area[0]);
            o_top = CNplValue.ToFixed(area[3]);
            o_right = CNplValue.ToFixed(area[2]);
            o_bottom = CNplValue.ToFixed(area[1]);
            return result;
        }

        public ushort Redo(out int o_left, out int o_top, out int o_right, out int o_bottom, out uint o_detailedErrorCode)
        {
            double[] area = new double[4];
            ushort result = CNplCall.Run<CNplUndoManager>(m_object, u => area = u.Redo(), out o_detailedErrorCode);
            o_left = CNplValue.ToFixed(area[0]);
            o_top = CNplValue.ToFixed(area[3]);
            o_right = CNplValue.ToFixed(area[2]);
            o_bottom = CNplValue.ToFixed(area[1]);
            return result;
        }

        /// <summary>Whether an IwEditCommand can be used now.</summary>
        public ushort CanUseCommand(int i_command, out int o_canUse, out uint o_detailedErrorCode)
        {
            bool can = false;
            ushort result = CNplCall.Run<CNplUndoManager>(m_object, u => can = u.CanUseCommand(i_command), out o_detailedErrorCode);
            o_canUse = can ? 1 : 0;
            return result;
        }

        public ushort ResetUndo(out uint o_detailedErrorCode)
        {
            return CNplCall.Run<CNplUndoManager>(m_object, u => u.Reset(), out o_detailedErrorCode);
        }

        /// <summary>The page (ICNPLPage*) Undo (i_redo 0) or Redo (1) would change; NO_EDIT_HISTORY when there is none.</summary>
        public ushort GetHistoryPage(int i_redo, out IntPtr o_page, out uint o_detailedErrorCode)
        {
            IntPtr page = IntPtr.Zero;
            ushort result = CNplCall.Run<CNplUndoManager>(m_object, u =>
            {
                int index = i_redo != 0 ? u.RedoPage : u.UndoPage;
                if (index < 0)
                {
                    throw CNplError.Fail(CNplError.NO_EDIT_HISTORY);
                }
                page = u.Document.GetPage(index).Pointer;
            }, out o_detailedErrorCode);
            o_page = page;
            return result;
        }

        /// <summary>Pages (0-based) of the undo (i_redo 0) or redo (1) history, latest first.</summary>
        public ushort GetHistoryPageList(int i_redo, out int[] o_pages, out uint o_detailedErrorCode)
        {
            int[] pages = new int[0];
            ushort result = CNplCall.Run<CNplUndoManager>(m_object, u => pages = i_redo != 0 ? u.RedoPages : u.UndoPages, out o_detailedErrorCode);
            o_pages = pages;
            return result;
        }

        /// <summary>
        /// What the edit Undo (i_redo 0) or Redo (1) would take back changed, per page: the page (ICNPLPage*), the ID
        /// of the first annotation it changed (0 for none) and that annotation's quads (8 numbers each).
        /// </summary>
        public ushort GetHistoryInfo(int i_redo, out IntPtr[] o_pages, out uint[] o_annotationIds, out int[][] o_quads, out uint o_detailedErrorCode)
        {
            List<IntPtr> pages = new List<IntPtr>();
            List<uint> ids = new List<uint>();
            List<int[]> quads = new List<int[]>();
            ushort result = CNplCall.Run<CNplUndoManager>(m_object, u =>
            {
                foreach (CNplHistoryEntry entry in i_redo != 0 ? u.RedoInfo : u.UndoInfo)
                {
                    pages.Add(entry.PageIndex < 0 ? IntPtr.Zero : u.Document.GetPage(entry.PageIndex).Pointer);
                    ids.Add(entry.AnnotationId);
                    quads.Add(entry.Quads);
                }
            }, out o_detailedErrorCode);
            o_pages = pages.ToArray();
            o_annotationIds = ids.ToArray();
            o_quads = quads.ToArray();
            return result;
        }

        public ushort BeginEditObject(int i_command, out uint o_detailedErrorCode)
        {
            return CNplCall.Run<CNplUndoManager>(m_object, u => u.BeginEditObject(i_command), out o_detailedErrorCode);
        }

        public ushort CancelEditObject(out uint o_detailedErrorCode)
        {
            return CNplCall.Run<CNplUndoManager>(m_object, u => u.CancelEditObject(), out o_detailedErrorCode);
        }

        public ushort EndEditObject(out uint o_detailedErrorCode)
        {
            return CNplCall.Run<CNplUndoManager>(m_object, u => u.EndEditObject(), out o_detailedErrorCode);
        }

        /// <summary>What was last copied or cut in the document (ICNPLCopyInfo*); NO_COPY_INFO when nothing was.</summary>
        public ushort GetLastCopyInfo(out IntPtr o_copyInfo, out uint o_detailedErrorCode)
        {
            IntPtr copy = IntPtr.Zero;
            ushort result = CNplCall.Run<CNplUndoManager>(m_object, u => copy = CNplCopyInfo.LastOf(u.Document).Pointer, out o_detailedErrorCode);
            o_copyInfo = copy;
            return result;
        }
    }

    public unsafe partial struct ICNPLCopyInfo
    {
        public ushort IsValid(out int o_valid, out uint o_detailedErrorCode)
        {
            bool valid = false;
            ushort result = CNplCall.Run<CNplCopyInfo>(m_object, c => valid = c.IsValid, out o_detailedErrorCode);
            o_valid = valid ? 1 : 0;
            return result;
        }
    }

    public unsafe partial struct ICNPLEncryption
    {
        /// <summary>IwPermissionFlag bits.</summary>
        public ushort GetPermissionFlag(out int o_permission, out uint o_detailedErrorCode)
        {
            int permission = 0;
            ushort result = CNplCall.Run<CNplEncryption>(m_object, e => permission = e.Permission, out o_detailedErrorCode);
            o_permission = permission;
            return result;
        }

        /// <summary>IwEncryptionLevel number.</summary>
        public ushort GetEncryptionLevel(out int o_level, out uint o_detailedErrorCode)
        {
            int level = -1;
            ushort result = CNplCall.Run<CNplEncryption>(m_object, e => level = e.Level, out o_detailedErrorCode);
            o_level = level;
            return result;
        }

        /// <summary>IwEncryptionContentsFlag number.</summary>
        public ushort GetEncryptionContentsFlag(out int o_contents, out uint o_detailedErrorCode)
        {
            int contents = -1;
            ushort result = CNplCall.Run<CNplEncryption>(m_object, e => contents = e.Contents, out o_detailedErrorCode);
            o_contents = contents;
            return result;
        }

        public ushort SetPermissions(int i_level, int i_permission, int i_contents, out uint o_detailedErrorCode)
        {
            return CNplCall.Run<CNplEncryption>(m_object, e => e.SetPermissions(i_level, i_permission, i_contents), out o_detailedErrorCode);
        }

        public ushort SetUserPassword(string i_password, out uint o_detailedErrorCode)
        {
            return CNplCall.Run<CNplEncryption>(m_object, e => e.SetUserPassword(i_password), out o_detailedErrorCode);
        }

        public ushort SetOwnerPassword(string i_password, out uint o_detailedErrorCode)
        {
            return CNplCall.Run<CNplEncryption>(m_object, e => e.SetOwnerPassword(i_password), out o_detailedErrorCode);
        }

        public ushort IsUserPasswordSetUp(out int o_setUp, out uint o_detailedErrorCode)
        {
            bool setUp = false;
            ushort result = CNplCall.Run<CNplEncryption>(m_object, e => setUp = e.IsUserPasswordSetUp, out o_detailedErrorCode);
            o_setUp = setUp ? 1 : 0;
            return result;
        }

        public ushort IsOwnerPasswordSetUp(out int o_setUp, out uint o_detailedErrorCode)
        {
            bool setUp = false;
            ushort result = CNplCall.Run<CNplEncryption>(m_object, e => setUp = e.IsOwnerPasswordSetUp, out o_detailedErrorCode);
            o_setUp = setUp ? 1 : 0;
            return result;
        }

        /// <summary>IwAuthority number.</summary>
        public ushort GetAuthority(out int o_authority, out uint o_detailedErrorCode)
        {
            int authority = -1;
            ushort result = CNplCall.Run<CNplEncryption>(m_object, e => authority = e.Authority, out o_detailedErrorCode);
            o_authority = authority;
            return result;
        }

        public ushort ChangeOwnerAuthority(string i_ownerPassword, out uint o_detailedErrorCode)
        {
            return CNplCall.Run<CNplEncryption>(m_object, e => e.ChangeOwnerAuthority(i_ownerPassword), out o_detailedErrorCode);
        }
    }

    public unsafe partial struct ICNPLAcroField
    {
        /// <summary>IwAcroFieldType number.</summary>
        public ushort GetAcroType(out int o_type, out uint o_detailedErrorCode)
        {
            int type = 0;
            ushort result = CNplCall.Run<CNplAcroField>(m_object, f => type = f.Type, out o_detailedErrorCode);
            o_type = type;
            return result;
        }

        /// <summary>The signature field (ICNPLSignatureField*) of a signature form field.</summary>
        public ushort GetSignatureField(out IntPtr o_signatureField, out uint o_detailedErrorCode)
        {
            IntPtr field = IntPtr.Zero;
            ushort result = CNplCall.Run<CNplAcroField>(m_object, f => field = CNplSignatureField.Of(f).Pointer, out o_detailedErrorCode);
            o_signatureField = field;
            return result;
        }

        public ushort GetRect(out int o_left, out int o_top, out int o_right, out int o_bottom, out uint o_detailedErrorCode)
        {
            double[] rect = new double[4];
            ushort result = CNplCall.Run<CNplAcroField>(m_object, f => rect = f.Rect, out o_detailedErrorCode);
            o_left = CNplValue.ToFixed(rect[0]);
            o_top = CNplValue.ToFixed(rect[3]);
            o_right = CNplValue.ToFixed(rect[2]);
            o_bottom = CNplValue.ToFixed(rect[1]);
            return result;
        }

        public ushort GetReadOnlyFlag(out int o_readOnly, out uint o_detailedErrorCode)
        {
            bool readOnly = false;
            ushort result = CNplCall.Run<CNplAcroField>(m_object, f => readOnly = f.ReadOnly, out o_detailedErrorCode);
            o_readOnly = readOnly ? 1 : 0;
            return result;
        }
    }

    public unsafe partial struct ICNPLSignatureField
    {
        /// <summary>Checks the signature; the IwValidState number found.</summary>
        public ushort Verify(out int o_state, out uint o_detailedErrorCode)
        {
            int state = CNplSignatureField.STATE_UNKNOWN;
            ushort result = CNplCall.Run<CNplSignatureField>(m_object, s => state = s.Verify(), out o_detailedErrorCode);
            o_state = state;
            return result;
        }

        /// <summary>
        /// Signs with the signature info of an IW_SIGNATURE_INFO block (name, reason, location, contact, hash
        /// algorithm, certificate context) and writes the signed document to a file.
        /// </summary>
        public ushort Sign(void* i_signatureInfo, string i_filePath, out uint o_detailedErrorCode)
        {
            byte* info = (byte*)i_signatureInfo;
            string name = System.Runtime.InteropServices.Marshal.PtrToStringUni(*(IntPtr*)(info + 0));
            string reason = System.Runtime.InteropServices.Marshal.PtrToStringUni(*(IntPtr*)(info + 8));
            string location = System.Runtime.InteropServices.Marshal.PtrToStringUni(*(IntPtr*)(info + 16));
            string contact = System.Runtime.InteropServices.Marshal.PtrToStringUni(*(IntPtr*)(info + 24));
            int hash = *(int*)(info + 36);
            IntPtr certificate = *(IntPtr*)(info + 48);
            return CNplCall.Run<CNplSignatureField>(m_object, s => s.Sign(name, reason, location, contact, hash, certificate, i_filePath), out o_detailedErrorCode);
        }

        public ushort IsVisible(out int o_visible, out uint o_detailedErrorCode)
        {
            bool visible = false;
            ushort result = CNplCall.Run<CNplSignatureField>(m_object, s => visible = s.IsVisible, out o_detailedErrorCode);
            o_visible = visible ? 1 : 0;
            return result;
        }

        /// <summary>The state of the signature (IwValidState); o_signed 0 for a blank field.</summary>
        public ushort GetValidState(out int o_signed, out int o_state, out uint o_detailedErrorCode)
        {
            bool signed = false;
            int state = CNplSignatureField.STATE_BLANK;
            ushort result = CNplCall.Run<CNplSignatureField>(m_object, s => signed = s.TryGetValidState(out state), out o_detailedErrorCode);
            o_signed = signed ? 1 : 0;
            o_state = state;
            return result;
        }

        public ushort GetSigningMethod(out string o_method, out uint o_detailedErrorCode)
        {
            string method = null;
            ushort result = CNplCall.Run<CNplSignatureField>(m_object, s => method = s.SigningMethod, out o_detailedErrorCode);
            o_method = method;
            return result;
        }

        /// <summary>Writes the signer's certificate to a file; its IwCertificateType number.</summary>
        public ushort GetCertificate(string i_filePath, out int o_type, out uint o_detailedErrorCode)
        {
            int type = 0;
            ushort result = CNplCall.Run<CNplSignatureField>(m_object, s => type = s.WriteCertificate(i_filePath), out o_detailedErrorCode);
            o_type = type;
            return result;
        }

        /// <summary>A text entry of the signature: /Name, /Reason, /Location or /ContactInfo.</summary>
        public ushort GetText(string i_key, out string o_text, out uint o_detailedErrorCode)
        {
            string text = null;
            ushort result = CNplCall.Run<CNplSignatureField>(m_object, s => text = s.GetText(i_key), out o_detailedErrorCode);
            o_text = text;
            return result;
        }

        /// <summary>Fills an IW_DATE block with the signing time.</summary>
        public ushort GetDate(void* o_date, out uint o_detailedErrorCode)
        {
            CNplDate date = null;
            ushort result = CNplCall.Run<CNplSignatureField>(m_object, s => date = s.Date, out o_detailedErrorCode);
            if (date != null)
            {
                date.Write((byte*)o_date);
            }
            return result;
        }

        public ushort GetLogo(string i_destinationFolderPath, string i_prefix, out string o_filePath, out uint o_detailedErrorCode)
        {
            string path = null;
            ushort result = CNplCall.Run<CNplSignatureField>(m_object, s => path = s.WriteLogo(i_destinationFolderPath, i_prefix), out o_detailedErrorCode);
            o_filePath = path;
            return result;
        }
    }

    public unsafe partial struct ICNPLPieceInfo
    {
        public ushort GetData(string i_key, out byte[] o_data, out uint o_detailedErrorCode)
        {
            byte[] data = null;
            ushort result = CNplCall.Run<CNplPieceInfo>(m_object, p => data = p.GetData(i_key), out o_detailedErrorCode);
            o_data = data;
            return result;
        }

        public ushort SetData(string i_key, byte[] i_data, out uint o_detailedErrorCode)
        {
            return CNplCall.Run<CNplPieceInfo>(m_object, p => p.SetData(i_key, i_data), out o_detailedErrorCode);
        }

        /// <summary>Fills an IW_BATES_NUMBER_DATA block with the kept bates number settings (strings stay the engine's).</summary>
        public ushort GetBatesNumberData(void* o_data, out uint o_detailedErrorCode)
        {
            byte* data = (byte*)o_data;
            return CNplCall.Run<CNplPieceInfo>(m_object, p => p.GetBatesNumberData(data), out o_detailedErrorCode);
        }

        public ushort SetBatesNumberData(void* i_data, out uint o_detailedErrorCode)
        {
            byte* data = (byte*)i_data;
            return CNplCall.Run<CNplPieceInfo>(m_object, p => p.SetBatesNumberData(data), out o_detailedErrorCode);
        }

        public ushort RemoveData(string i_key, out int o_removed, out uint o_detailedErrorCode)
        {
            bool removed = false;
            ushort result = CNplCall.Run<CNplPieceInfo>(m_object, p => removed = p.RemoveData(i_key), out o_detailedErrorCode);
            o_removed = removed ? 1 : 0;
            return result;
        }

        public ushort IsKeyExist(string i_key, out int o_exists, out uint o_detailedErrorCode)
        {
            bool exists = false;
            ushort result = CNplCall.Run<CNplPieceInfo>(m_object, p => exists = p.IsKeyExist(i_key), out o_detailedErrorCode);
            o_exists = exists ? 1 : 0;
            return result;
        }
    }

    public unsafe partial struct ICNPLPDFAConversionInfo
    {
        /// <summary>IwPDFAErrorCode number.</summary>
        public ushort GetPDFAError(out int o_error, out uint o_detailedErrorCode)
        {
            int error = 0;
            ushort result = CNplCall.Run<CNplPDFAConversionInfo>(m_object, i => error = i.Error, out o_detailedErrorCode);
            o_error = error;
            return result;
        }

        public ushort GetErrorPageNumber(out int[] o_pages, out uint o_detailedErrorCode)
        {
            int[] pages = new int[0];
            ushort result = CNplCall.Run<CNplPDFAConversionInfo>(m_object, i => pages = (int[])i.Pages.Clone(), out o_detailedErrorCode);
            o_pages = pages;
            return result;
        }
    }

    public unsafe partial struct ICNPLStructTreeRoot
    {
        /// <summary>Makes a structure element (ICNPLStrElement*) as kid i_index of the root (-1: last).</summary>
        public ushort CreateElement(string i_type, int i_index, string i_title, out IntPtr o_element, out uint o_detailedErrorCode)
        {
            IntPtr element = IntPtr.Zero;
            ushort result = CNplCall.Run<CNplStructTreeRoot>(m_object, r =>
                element = CNplStrElement.Create(r.Document, r.Dictionary, i_type, i_index, i_title).Pointer, out o_detailedErrorCode);
            o_element = element;
            return result;
        }
    }

    public unsafe partial struct ICNPLStrElement
    {
        /// <summary>Makes a structure element (ICNPLStrElement*) as kid i_index of this one (-1: last).</summary>
        public ushort CreateElement(string i_type, int i_index, string i_title, out IntPtr o_element, out uint o_detailedErrorCode)
        {
            IntPtr element = IntPtr.Zero;
            ushort result = CNplCall.Run<CNplStrElement>(m_object, e =>
                element = CNplStrElement.Create(e.Document, e.Element, i_type, i_index, i_title).Pointer, out o_detailedErrorCode);
            o_element = element;
            return result;
        }
    }
}
