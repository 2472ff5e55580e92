// Stand-in for the native iW CPDFL PDF engine (DALVINIA): the encryption of a document (ICNPLEncryption), kept
// in the engine and handed on to PDFsharp's standard security handler, which encrypts the document when it is
// written. Levels, permission and contents flags carry the numbers of IwEncryptionLevel, IwPermissionFlag and
// IwEncryptionContentsFlag; authority those of IwAuthority.
using System;
using System.IO;
using PdfSharp.Pdf;
using PdfSharp.Pdf.Security;

namespace DALVINIA
{
    /// <summary>An engine encryption object of a document.</summary>
    internal sealed class CNplEncryption : CNplObject, ICNplRebindable
    {
        internal const int LEVEL_40 = 0, LEVEL_128 = 1, LEVEL_AES128 = 2, LEVEL_AES256 = 3;
        internal const int CONTENTS_ALL = 0, CONTENTS_EXCEPT_METADATA = 1, CONTENTS_ONLY_ATTACHMENTS = 2;
        internal const int AUTHORITY_USER = 0, AUTHORITY_OWNER = 1;

        // IwPermissionFlag bits
        private const int P40_DEFAULT = 0x1, P40_DENY_PRINT = 0x2, P40_DENY_EDIT = 0x4, P40_DENY_COPY = 0x8, P40_DENY_ANNOT_FORM = 0x10;
        private const int P128_DEFAULT = 0x20, P128_DENY_ACCESSIBILITY = 0x40, P128_DENY_COPY = 0x80, P128_DENY_EDIT = 0x100,
            P128_ASSEMBLY = 0x200, P128_FORM_FILL = 0x400, P128_NOTES = 0x800, P128_EDIT = 0x1000,
            P128_DENY_PRINT = 0x2000, P128_LQ_PRINT = 0x4000, P128_PRINT = 0x8000;
        private const int P40_ALL = P40_DEFAULT | P40_DENY_PRINT | P40_DENY_EDIT | P40_DENY_COPY | P40_DENY_ANNOT_FORM;
        private const int P128_ALL = P128_DEFAULT | P128_DENY_ACCESSIBILITY | P128_DENY_COPY | P128_DENY_EDIT | P128_ASSEMBLY |
            P128_FORM_FILL | P128_NOTES | P128_EDIT | P128_DENY_PRINT | P128_LQ_PRINT | P128_PRINT;

        private CNplEncryption(CNplDocument i_document)
        {
            Document = i_document;
        }

        internal CNplDocument Document { get; private set; }

        internal int Level { get; private set; }

        internal int Permission { get; private set; }

        internal int Contents { get; private set; }

        internal string UserPassword { get; private set; }

        internal string OwnerPassword { get; private set; }

        internal int Authority { get; private set; }

        /// <summary>True for the encryption of the opened file while it was not changed through the engine.</summary>
        private bool m_fromFile;

        #region document entry points (ICNPLDocument)

        /// <summary>Sets up the encryption of a document; ENCRYPTION_EXIST when it already has one.</summary>
        internal static CNplEncryption Create(CNplDocument i_document, int i_level, string i_userPassword, string i_ownerPassword,
            int i_permission, int i_contents)
        {
            i_document.RequireOpen();
            CNplDocumentParts parts = CNplDocumentParts.Of(i_document);
            if (Get(i_document) != null)
            {
                throw CNplError.Fail(CNplError.ENCRYPTION_EXIST);
            }
            CNplEncryption encryption = new CNplEncryption(i_document);
            encryption.Authority = AUTHORITY_OWNER;
            encryption.Check(i_level, i_permission, i_contents);
            if (!string.IsNullOrEmpty(i_userPassword) && i_userPassword == i_ownerPassword)
            {
                throw CNplError.Fail(CNplError.CANNOT_SET_SAME_PASSWORD);
            }
            encryption.Level = i_level;
            encryption.Permission = i_permission;
            encryption.Contents = i_contents;
            encryption.UserPassword = i_userPassword;
            encryption.OwnerPassword = i_ownerPassword;
            encryption.Apply();
            parts.Encryption = parts.Own(encryption);
            parts.AddRebindable(encryption);
            return encryption;
        }

        /// <summary>The encryption of a document: the one set up, else the one of the opened file; null for none.</summary>
        internal static CNplEncryption Get(CNplDocument i_document)
        {
            i_document.RequireOpen();
            CNplDocumentParts parts = CNplDocumentParts.Of(i_document);
            if (parts.Encryption != null && !parts.Encryption.m_fromFile && !i_document.Pdf.SecuritySettings.IsEncrypted)
            {
                // removed (CNplDocument.RemoveEncryption)
                parts.Encryption = null;
            }
            if (parts.Encryption != null)
            {
                return parts.Encryption;
            }
            PdfDictionary encrypt = EncryptDictionary(i_document.Pdf);
            if (encrypt == null)
            {
                return null;
            }
            CNplEncryption encryption = new CNplEncryption(i_document);
            encryption.m_fromFile = true;
            encryption.ReadFrom(encrypt);
            parts.Encryption = parts.Own(encryption);
            parts.AddRebindable(encryption);
            return encryption;
        }

        #endregion

        #region ICNPLEncryption

        internal void SetPermissions(int i_level, int i_permission, int i_contents)
        {
            RequireOwner();
            Check(i_level, i_permission, i_contents);
            Level = i_level;
            Permission = i_permission;
            Contents = i_contents;
            Apply();
        }

        internal void SetUserPassword(string i_password)
        {
            RequireOwner();
            if (!string.IsNullOrEmpty(i_password) && i_password == OwnerPassword)
            {
                throw CNplError.Fail(CNplError.CANNOT_SET_SAME_PASSWORD);
            }
            UserPassword = i_password;
            Apply();
        }

        internal void SetOwnerPassword(string i_password)
        {
            RequireOwner();
            if (!string.IsNullOrEmpty(i_password) && i_password == UserPassword)
            {
                throw CNplError.Fail(CNplError.CANNOT_SET_SAME_PASSWORD);
            }
            OwnerPassword = i_password;
            Apply();
        }

        internal bool IsUserPasswordSetUp
        {
            get { return !string.IsNullOrEmpty(UserPassword); }
        }

        internal bool IsOwnerPasswordSetUp
        {
            get { return !string.IsNullOrEmpty(OwnerPassword) || m_fromFile; }
        }

        /// <summary>Takes the owner authority with the owner password; INVALID_OWNER_PASSWORD when it does not match.</summary>
        internal void ChangeOwnerAuthority(string i_ownerPassword)
        {
            if (string.IsNullOrEmpty(i_ownerPassword))
            {
                throw CNplError.Fail(CNplError.INVALID_OWNER_PASSWORD);
            }
            if (OwnerPassword != null)
            {
                if (OwnerPassword != i_ownerPassword)
                {
                    throw CNplError.Fail(CNplError.INVALID_OWNER_PASSWORD);
                }
            }
            else
            {
                // The file's owner password is checked by reading the file with it for editing, which PDFsharp
                // allows with the owner password only.
                try
                {
                    if (Document.FilePath == null || !File.Exists(Document.FilePath))
                    {
                        throw CNplError.Fail(CNplError.NO_FILE_OR_DIRECTORY);
                    }
                    CNplDocument.Read(File.ReadAllBytes(Document.FilePath), i_ownerPassword, PdfSharp.Pdf.IO.PdfDocumentOpenMode.Modify);
                }
                catch (CNplException)
                {
                    throw CNplError.Fail(CNplError.INVALID_OWNER_PASSWORD);
                }
                OwnerPassword = i_ownerPassword;
            }
            Authority = AUTHORITY_OWNER;
            Document.Password = i_ownerPassword;
        }

        #endregion

        /// <summary>NO_AUTHORITY unless the document is held with the owner authority.</summary>
        internal void RequireOwner()
        {
            if (Authority != AUTHORITY_OWNER)
            {
                throw CNplError.Fail(CNplError.NO_AUTHORITY);
            }
        }

        private void Check(int i_level, int i_permission, int i_contents)
        {
            if (i_level < LEVEL_40 || i_level > LEVEL_AES256)
            {
                throw CNplError.Fail(CNplError.INVALID_ENCRYPTION_LEVEL);
            }
            int allowed = i_level == LEVEL_40 ? P40_ALL : P128_ALL;
            if ((i_permission & ~allowed) != 0)
            {
                throw CNplError.Fail(CNplError.INVALID_PERMISSION_FLAG);
            }
            if (i_contents < CONTENTS_ALL || i_contents > CONTENTS_ONLY_ATTACHMENTS ||
                (i_level < LEVEL_AES128 && i_contents != CONTENTS_ALL))
            {
                throw CNplError.Fail(CNplError.INVALID_ENCRYPTION_CONTENTS_FLAG);
            }
        }

        /// <summary>Hands the encryption on to PDFsharp's security handler; the document is encrypted when written.</summary>
        private void Apply()
        {
            PdfDocument pdf = Document.Pdf;
            PdfSecuritySettings settings = pdf.SecuritySettings;
            PdfStandardSecurityHandler handler = pdf.SecurityHandler;
            bool encryptMetadata = Contents == CONTENTS_ALL;
            switch (Level)
            {
                case LEVEL_40: handler.SetEncryptionToV1(); break;
                case LEVEL_128: handler.SetEncryptionToV2With128Bits(); break;
                case LEVEL_AES128: handler.SetEncryptionToV4UsingAES(encryptMetadata); break;
                default: handler.SetEncryptionToV5(encryptMetadata); break;
            }
            if (Contents == CONTENTS_ONLY_ATTACHMENTS)
            {
                handler.EncryptEmbeddedFileStreamsOnly();
            }
            settings.UserPassword = UserPassword ?? string.Empty;
            settings.OwnerPassword = OwnerPassword ?? string.Empty;

            int p = Permission;
            if (Level == LEVEL_40)
            {
                settings.PermitPrint = (p & P40_DENY_PRINT) == 0;
                settings.PermitFullQualityPrint = (p & P40_DENY_PRINT) == 0;
                settings.PermitModifyDocument = (p & P40_DENY_EDIT) == 0;
                settings.PermitAssembleDocument = (p & P40_DENY_EDIT) == 0;
                settings.PermitExtractContent = (p & P40_DENY_COPY) == 0;
                settings.PermitAnnotations = (p & P40_DENY_ANNOT_FORM) == 0;
                settings.PermitFormsFill = (p & P40_DENY_ANNOT_FORM) == 0;
            }
            else
            {
                // Changes allowed: nothing (DenyEdit), page assembly, form filling, notes (comments and forms) or
                // everything but page extraction (Edit); no change flag allows all.
                bool anyChangeFlag = (p & (P128_DENY_EDIT | P128_ASSEMBLY | P128_FORM_FILL | P128_NOTES | P128_EDIT)) != 0;
                settings.PermitModifyDocument = !anyChangeFlag || (p & P128_EDIT) != 0;
                settings.PermitAssembleDocument = !anyChangeFlag || (p & (P128_ASSEMBLY | P128_EDIT)) != 0;
                settings.PermitFormsFill = !anyChangeFlag || (p & (P128_FORM_FILL | P128_NOTES | P128_EDIT)) != 0;
                settings.PermitAnnotations = !anyChangeFlag || (p & (P128_NOTES | P128_EDIT)) != 0;
                settings.PermitExtractContent = (p & P128_DENY_COPY) == 0;
                bool denyPrint = (p & P128_DENY_PRINT) != 0;
                settings.PermitPrint = !denyPrint;
                settings.PermitFullQualityPrint = !denyPrint && (p & P128_LQ_PRINT) == 0;
            }
            m_fromFile = false;
            // The document is read back after each save with this password (see CNplDocument.Serialize).
            Document.Password = !string.IsNullOrEmpty(OwnerPassword) ? OwnerPassword : UserPassword;
            Document.MarkEdited(null);
        }

        /// <summary>Level, permissions and contents flag of the file's /Encrypt dictionary.</summary>
        private void ReadFrom(PdfDictionary i_encrypt)
        {
            int v = i_encrypt.Elements.GetInteger("/V");
            int length = i_encrypt.Elements.GetInteger("/Length");
            if (v >= 5)
            {
                Level = LEVEL_AES256;
            }
            else if (v == 4)
            {
                Level = IsAes(i_encrypt) ? LEVEL_AES128 : LEVEL_128;
            }
            else
            {
                Level = (v >= 2 && length > 40) ? LEVEL_128 : LEVEL_40;
            }
            bool encryptMetadata = !i_encrypt.Elements.ContainsKey("/EncryptMetadata") || i_encrypt.Elements.GetBoolean("/EncryptMetadata");
            Contents = i_encrypt.Elements.ContainsKey("/EFF") && !i_encrypt.Elements.ContainsKey("/StmF") ? CONTENTS_ONLY_ATTACHMENTS :
                (encryptMetadata ? CONTENTS_ALL : CONTENTS_EXCEPT_METADATA);
            Permission = PermissionOf(i_encrypt.Elements.GetInteger("/P"), Level);
            // The engine opens documents for editing, which PDFsharp allows with the owner password only.
            Authority = AUTHORITY_OWNER;
            OwnerPassword = string.IsNullOrEmpty(Document.Password) ? null : Document.Password;
            // The user password is known when it is empty: the file then opens with no password.
            UserPassword = null;
            if (Document.FilePath != null && File.Exists(Document.FilePath))
            {
                try
                {
                    CNplDocument.Read(File.ReadAllBytes(Document.FilePath), string.Empty, PdfSharp.Pdf.IO.PdfDocumentOpenMode.Import);
                    UserPassword = string.Empty;
                }
                catch (CNplException)
                {
                }
            }
        }

        private static bool IsAes(PdfDictionary i_encrypt)
        {
            PdfDictionary filters = i_encrypt.Elements.GetDictionary("/CF");
            PdfDictionary standard = filters == null ? null : filters.Elements.GetDictionary("/StdCF");
            return standard != null && standard.Elements.GetName("/CFM") == "/AESV2";
        }

        /// <summary>IwPermissionFlag bits of a /P value.</summary>
        private static int PermissionOf(int i_p, int i_level)
        {
            bool print = (i_p & 4) != 0, modify = (i_p & 8) != 0, copy = (i_p & 16) != 0, annotations = (i_p & 32) != 0;
            bool forms = (i_p & 256) != 0, accessibility = (i_p & 512) != 0, assemble = (i_p & 1024) != 0, fullPrint = (i_p & 2048) != 0;
            if (i_level == LEVEL_40)
            {
                return P40_DEFAULT | (print ? 0 : P40_DENY_PRINT) | (modify ? 0 : P40_DENY_EDIT) |
                    (copy ? 0 : P40_DENY_COPY) | (annotations ? 0 : P40_DENY_ANNOT_FORM);
            }
            int result = P128_DEFAULT | (accessibility ? 0 : P128_DENY_ACCESSIBILITY) | (copy ? 0 : P128_DENY_COPY);
            if (modify && annotations && forms && assemble)
            {
                // all changes allowed: no change flag
            }
            else if (modify)
            {
                result |= P128_EDIT;
            }
            else if (annotations)
            {
                result |= P128_NOTES;
            }
            else if (forms)
            {
                result |= P128_FORM_FILL;
            }
            else if (assemble)
            {
                result |= P128_ASSEMBLY;
            }
            else
            {
                result |= P128_DENY_EDIT;
            }
            result |= !print ? P128_DENY_PRINT : (fullPrint ? P128_PRINT : P128_LQ_PRINT);
            return result;
        }

        /// <summary>
        /// The /Encrypt dictionary of the opened file (read into the security handler, which PDFsharp then no longer
        /// counts as encrypting), null when it is not encrypted.
        /// </summary>
        private static PdfDictionary EncryptDictionary(PdfDocument i_pdf)
        {
            PdfDictionary handler = i_pdf.SecurityHandler;
            return i_pdf.SecuritySettings.IsEncrypted || handler.Elements.ContainsKey("/Filter") ? handler : null;
        }

        /// <summary>
        /// Before the document is written: forgets an encryption removed from it (CNplDocument.RemoveEncryption);
        /// hands the encryption of the opened file on to PDFsharp again when both its passwords are known, as PDFsharp
        /// writes a document it decrypted without encryption. (With an unknown user password it cannot be kept.)
        /// </summary>
        void ICNplRebindable.NotePlace()
        {
            CNplDocumentParts parts = CNplDocumentParts.Of(Document);
            if (parts.Encryption != this)
            {
                return;
            }
            if (m_fromFile)
            {
                if (OwnerPassword != null && UserPassword != null)
                {
                    Apply();
                }
            }
            else if (!Document.Pdf.SecuritySettings.IsEncrypted)
            {
                parts.Encryption = null;
            }
        }

        /// <summary>The document read back after a save carries the encryption again for the next save.</summary>
        void ICNplRebindable.Rebind()
        {
            if (!m_fromFile && CNplDocumentParts.Of(Document).Encryption == this)
            {
                Apply();
            }
        }
    }
}
