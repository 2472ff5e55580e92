/*
 * Wraps an optional encryption handle for a PDF document and answers questions about it: whether
 * encryption exists, whether owner or user passwords are set, whether only file attachments are
 * encrypted, and whether the current authority is owner. It can also switch the handle to owner
 * authority with a password. Each method checks the shared handle for null first and falls back to
 * a fixed default when it is null. Library API exceptions go to the inherited
 * SupportCPDFLAPIException. Any other exception is logged and rethrown.
 */
namespace Selnevel.elroVo.DocumentModel.PDFModel
{
    using CIwAPIException = Selnevel.iW.Wrapper.CPDFL.ThreadManaged.CIwAPIException;
    using Selnevel.iW.Common.Library;
    using Selnevel.iW.Wrapper.CPDFL.Common;
    using Selnevel.iW.Wrapper.CPDFL.ThreadManaged;
    using System;
    using System.Windows;

    /// <summary>
    /// Errors are reported through the CDtPDFError chain, with i_parent passed to the base
    /// constructor.
    /// </summary>
    class CDtDALVINIAEncryptionAccess : CDtPDFError
    {
        /// <summary>
        /// Null means the document has no encryption. Every query below then returns its default
        /// without touching the library.
        /// </summary>
        private CIwDALVINIAEncryption m_dalviniaEncryption = null;

        #region Constructor
        internal CDtDALVINIAEncryptionAccess(CIwDALVINIAEncryption i_dalviniaEncryption, CDtPDFError i_parent)
            : base(i_parent)
        {
            // The handle is stored as given and may be null.
            m_dalviniaEncryption = i_dalviniaEncryption;
        }
        #endregion

        /// <summary>
        /// Check if the encryption is exist.
        /// </summary>
        /// <returns>False: Does not exist.   True: Existing.</returns>
        internal bool IsEncryptionExists()
        {
            bool isExists = false;
            // Presence is decided only by whether a handle was supplied. The library is never
            // asked.
            if (m_dalviniaEncryption != null)
            {
                isExists = true;
            }

            return isExists;
        }

        /// <summary>
        /// Check if owner password exists.
        /// </summary>
        /// <returns>False: Passcode unnecessary.  True: Passcode necessary.</returns>
        internal bool IsNeededOwnerPassWord()
        {
            // Stays false when the handle is null, or when SupportCPDFLAPIException returns after
            // handling an API error.
            bool isNeededPassWord = false;

            try
            {
                if (m_dalviniaEncryption != null)
                {
                    if (m_dalviniaEncryption.IsOwnerPasswordSetUp())
                    {
                        isNeededPassWord = true;
                    }
                }
            }
            catch (CIwAPIException ex)
            {
                SupportCPDFLAPIException(ex);
            }
            catch (Exception ex)
            {
                CDtDefines.LOGGER.LogErrorException(ex);
                // A bare throw keeps the original stack trace after logging.
                throw;
            }

            return isNeededPassWord;
        }

        /// <summary>
        /// Check if encryption target is only file attachments.
        /// </summary>
        /// <returns>False: Other than file attachments.  True: File attachments only.</returns>
        internal bool IsEncryptionContentsOnlyFileAttachments()
        {
            bool isFileAttachmentsOnly = false;

            try
            {
                if (m_dalviniaEncryption != null)
                {
                    // Only this exact flag counts. Any other contents flag, or a null handle,
                    // yields false.
                    if (m_dalviniaEncryption.GetEncryptionContentsFlag() == IwEncryptionContentsFlag.EncryptionContentsOnlyFileAttachments)
                    {
                        isFileAttachmentsOnly = true;
                    }
                }
            }
            catch (CIwAPIException ex)
            {
                SupportCPDFLAPIException(ex);
            }
            catch (Exception ex)
            {
                CDtDefines.LOGGER.LogErrorException(ex);
                throw;
            }

            return isFileAttachmentsOnly;
        }

        /// <summary>
        /// Check if User password exists.
        /// </summary>
        /// <returns>False: Passcode unnecessary.   True: Passcode necessary.</returns>
        internal bool IsNeededUserPassword()
        {
            // As with the owner check, false covers both "no user password" and "no encryption at
            // all".
            bool isNeededPassWord = false;
            try
            {
                if (m_dalviniaEncryption != null)
                {
                    if (m_dalviniaEncryption.IsUserPasswordSetUp())
                    {
                        isNeededPassWord = true;
                    }
                }
            }
            catch (CIwAPIException ex)
            {
                SupportCPDFLAPIException(ex);
            }
            catch (Exception ex)
            {
                CDtDefines.LOGGER.LogErrorException(ex);
                throw;
            }

            return isNeededPassWord;
        }

        /// <summary>
        /// Change to the owner authority using owner password.
        /// </summary>
        /// <param name="i_ownerPassword"> owner password.</param>
        internal void ChangeToOwnerAuthority(string i_ownerPassword)
        {
            try
            {
                if (m_dalviniaEncryption != null)
                {
                    // With a null handle this does nothing and reports nothing. A wrong password
                    // surfaces only as a CIwAPIException routed to SupportCPDFLAPIException.
                    // Callers can confirm the outcome with IsOwnerAuthority.
                    m_dalviniaEncryption.ChangeOwnerAuthority(i_ownerPassword);
                }
            }
            catch (CIwAPIException ex)
            {
                SupportCPDFLAPIException(ex);
            }
            catch (Exception ex)
            {
                CDtDefines.LOGGER.LogErrorException(ex);
                throw;
            }
        }

        /// <summary>
        /// 権限状態を確認する。
        /// </summary>
        /// <returns>False：オーナー権限ではない。True：オーナー権限である。</returns>
        internal bool IsOwnerAuthority()
        {
            // Starts as true, unlike the other queries. A null handle reports owner authority, so
            // an unencrypted document counts as fully authorised. If GetAuthority throws an API
            // error and SupportCPDFLAPIException returns, the result also stays true.
            bool isOwnerAuthority = true;

            try
            {
                if (m_dalviniaEncryption != null)
                {
                    // Any authority other than owner, such as a user-level one, turns the result
                    // false.
                    if (m_dalviniaEncryption.GetAuthority() != IwAuthority.EncryptionOwnerAuthority)
                    {
                        isOwnerAuthority = false;
                    }
                }
            }
            catch (CIwAPIException ex)
            {
                SupportCPDFLAPIException(ex);
            }
            catch (Exception ex)
            {
                CDtDefines.LOGGER.LogErrorException(ex);
                throw;
            }

            return isOwnerAuthority;
        }
    }
}
