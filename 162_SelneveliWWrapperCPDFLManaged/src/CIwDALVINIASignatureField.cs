using Selnevel.iW.Common.Library.Log;
using System;
using System.Diagnostics.CodeAnalysis;
using Selnevel.iW.Wrapper.CPDFL.Common;


namespace Selnevel.iW.Wrapper.CPDFL.Managed
{
    /// <summary>
    /// CIwDALVINIASignatureField.
    /// </summary>
    public class CIwDALVINIASignatureField
    {
        #region private Member
        /// <summary>
        /// Logger used for logging function.
        /// </summary>
        private static readonly CIwLogger s_logger = CIwLogManager.GetLogger("PDM");
        #endregion

        #region  field

        /// <summary>
        /// Pointer
        /// </summary>
        unsafe DALVINIA.ICNPLSignatureField* m_dalviniaSignatureField;

        #endregion

        #region public Member

        /// <summary>
        /// Constructor with arg,m_dalviniaSignatureField initialization
        /// </summary>
        /// <param name="i_dalviniaSignatureField">pointer to the object to be initialized</param>
        public unsafe CIwDALVINIASignatureField(DALVINIA.ICNPLSignatureField* i_dalviniaSignatureField)
        {
            string FUNCTION_NAME = null;

            FUNCTION_NAME = "CIwDALVINIASignatureField.CIwDALVINIASignatureField";
            try
            {
                s_logger.LogFunctionStart(FUNCTION_NAME, "Argument1 = {0}",
                                          new object[] { new IntPtr(i_dalviniaSignatureField) });
                // Attach rejects a null pointer with ArgumentNullException, so this constructor
                // never finishes with nothing attached. The field always starts null here, so the
                // already-attached check in Attach cannot fire.
                this.Attach(i_dalviniaSignatureField);
            }
            catch (ArgumentNullException ex)
            {
                throw ex;
            }
            catch (Exception ex)
            {
                throw ex;
            }
            finally
            {
                // This runs in finally, so the end is logged even when Attach throws.
                s_logger.LogFunctionEnd(FUNCTION_NAME, null, null);
            }
        }

        /// <summary>
        /// Constructor
        /// </summary>
        /// <remarks>Exception is not supposed to be thrown.</remarks>
        public unsafe CIwDALVINIASignatureField()
        {
            //initialiazed to NULL
            this.m_dalviniaSignatureField = null;

            string FUNCTION_NAME = null;
            FUNCTION_NAME = "CIwDALVINIASignatureField.CIwDALVINIASignatureField";
            // Nothing is attached after this constructor, so Detach throws until Attach is called.
            s_logger.LogFunctionStart(FUNCTION_NAME, null, null);
            s_logger.LogFunctionEnd(FUNCTION_NAME, null, null);
        }

        /// <summary>
        ///  Returns object's full name
        /// </summary>
        /// <returns>Object's Full Name</returns>
        ///  <remarks>Exception is not supposed to be thrown.</remarks>
        public override string ToString()
        {
            // Uses the runtime type, so a derived class reports its own name. The pointer value is
            // not included.
            return this.GetType().FullName;
        }

        /// <summary>
        /// To attach the pointer,if the pointer value is null then throw Exception
        /// </summary>
        /// <param name="i_attachSignatureField">The Pointer to attach</param>
        /// <exception cref="System.InvalidOperationException">
        /// Already this class is attached an ICNPLSignatureField
        /// </exception>
        public unsafe void Attach(DALVINIA.ICNPLSignatureField* i_attachSignatureField)
        {
            string FUNCTION_NAME = null;
            FUNCTION_NAME = "CIwDALVINIASignatureField.Attach";

            ArgumentNullException ex1 = null;
            Exception ex = null;
            InvalidOperationException ex2 = null;
            try
            {
                s_logger.LogFunctionStart(FUNCTION_NAME, "Argument1 = {0}",
                                              new object[] { new IntPtr(i_attachSignatureField) });

                // The null check comes first, so a null argument gets ArgumentNullException even
                // when a pointer is already attached.
                if (i_attachSignatureField != null)
                {
                    // A second attach is refused instead of overwriting, so the current pointer
                    // must be taken back with Detach first.
                    if (this.m_dalviniaSignatureField == null)
                    {
                        this.m_dalviniaSignatureField = i_attachSignatureField;
                    }
                    else
                    {
                        ex2 = new InvalidOperationException();
                        throw ex2;
                    }
                }
                else
                {
                    ex1 = new ArgumentNullException("i_attachSignatureField");
                    throw ex1;
                }
            }
            catch (Exception e)
            {
                ex = e;
                throw e;
            }
            finally
            {

                // The end is logged on success and on every throw path.
                s_logger.LogFunctionEnd(FUNCTION_NAME, null, null);
            }
        }

        /// <summary>
        /// To detach the pointer
        /// </summary>
        /// <returns>the pointer which attached to this instance</returns>
        public unsafe DALVINIA.ICNPLSignatureField* Detach()
        {
            // Detach the object and leave it to caller
            DALVINIA.ICNPLSignatureField* field = null;//pointer for the detached object
            string FUNCTION_NAME = null;

            FUNCTION_NAME = "CIwDALVINIASignatureField.Detach";
            try
            {
                s_logger.LogFunctionStart(FUNCTION_NAME, null, null);
                // Throws InvalidOperationException when nothing is attached, before the field is
                // read or cleared.
                verifyAccessUnmanagedInstance();
                field = this.m_dalviniaSignatureField;
                // Clearing hands the pointer to the caller and lets this instance accept a new
                // Attach.
                this.m_dalviniaSignatureField = null;
            }
            finally
            {
                // If the verify step threw, field is still null, so the log records a zero
                // pointer.
                object[] returnvalue = new object[] { new IntPtr(field) };
                s_logger.LogFunctionEnd(FUNCTION_NAME, "Return = {0}", returnvalue);
            }
            return field;
        }

        #endregion
        #region private Methods
        /// <summary>
        /// To Verify whether the pointer contains value or not
        /// </summary>
        /// <exception cref="System.InvalidOperationException">
        /// Not attached an ICNPLSignatureField</exception>

        private unsafe void verifyAccessUnmanagedInstance()
        {
            InvalidOperationException ex = null;
            try
            {
                if (this.m_dalviniaSignatureField == null)
                {
                    ex = new InvalidOperationException();
                    throw ex;
                }
            }
            finally
            {
            }
        }

        #endregion

        /// <summary>
        /// Throw the CIwAPIException by error code passed
        /// </summary>
        /// <param name="i_errorCode">Error code</param>
        /// <param name="i_detailedErrorCode">Detailed error code</param>        
        private static void throwDalviniaError(ushort i_errorCode, uint i_detailedErrorCode)
        {
            CIwAPIException apiException = null;
            try
            {
                // The cast does not check that the value is a defined IwErrorCode member, so an
                // unknown code passes through as its raw number.
                IwErrorCode iwErrorCode = (IwErrorCode)i_errorCode;
                apiException = new CIwAPIException(iwErrorCode, i_detailedErrorCode);
                // This method always throws and never returns normally.
                throw apiException;
            }
            finally
            {

            }
        }

        #region Signature

        /// <summary>
        /// Checks the signature over the signed part of the saved file.
        /// </summary>
        /// <param name="o_validState">Set to the state found.</param>
        public unsafe void Verify(ref IwValidState o_validState)
        {
            const string mname = "CIwDALVINIASignatureField.Verify";
            try
            {
                s_logger.LogFunctionStart(mname);
                verifyAccessUnmanagedInstance();
                int state;
                uint detailedErrorCode;
                ushort errorCode = m_dalviniaSignatureField->Verify(out state, out detailedErrorCode);
                if (errorCode != 0)
                {
                    throwDalviniaError(errorCode, detailedErrorCode);
                }
                o_validState = (IwValidState)state;
            }
            finally
            {
                s_logger.LogFunctionEnd(mname);
            }
        }

        /// <summary>
        /// Signs the field with the certificate of the signature info and writes the signed document to a file.
        /// </summary>
        /// <param name="i_signatureInfo">Signer, reason, location, contact, hash algorithm and certificate.</param>
        /// <param name="i_filePath">The file written.</param>
        /// <returns>True when it was signed.</returns>
        public unsafe bool Sign(CIwSignatureInfo i_signatureInfo, string i_filePath)
        {
            const string mname = "CIwDALVINIASignatureField.Sign";
            bool result = false;
            try
            {
                s_logger.LogFunctionStart(mname);
                verifyAccessUnmanagedInstance();
                if (i_signatureInfo == null)
                {
                    throw new ArgumentNullException("i_signatureInfo");
                }
                IW_SIGNATURE_INFO info;
                i_signatureInfo.ToUnmanaged(&info);
                try
                {
                    uint detailedErrorCode;
                    ushort errorCode = m_dalviniaSignatureField->Sign(&info, i_filePath, out detailedErrorCode);
                    if (errorCode != 0)
                    {
                        throwDalviniaError(errorCode, detailedErrorCode);
                    }
                    result = true;
                }
                finally
                {
                    CIwSignatureInfo.ReleaseUnmanaged(&info);
                }
            }
            finally
            {
                s_logger.LogFunctionEnd(mname, "Return = {0}", result);
            }
            return result;
        }

        /// <summary>
        /// Gets whether the signature is visible on its page.
        /// </summary>
        /// <param name="o_isVisible">Set to whether it is visible.</param>
        /// <returns>True when it was got.</returns>
        public unsafe bool IsVisible(ref bool o_isVisible)
        {
            const string mname = "CIwDALVINIASignatureField.IsVisible";
            bool result = false;
            try
            {
                s_logger.LogFunctionStart(mname);
                verifyAccessUnmanagedInstance();
                int visible;
                uint detailedErrorCode;
                ushort errorCode = m_dalviniaSignatureField->IsVisible(out visible, out detailedErrorCode);
                if (errorCode != 0)
                {
                    throwDalviniaError(errorCode, detailedErrorCode);
                }
                o_isVisible = visible != 0;
                result = true;
            }
            finally
            {
                s_logger.LogFunctionEnd(mname, "Return = {0}", result);
            }
            return result;
        }

        /// <summary>
        /// Gets the state of the signature (checked on first use).
        /// </summary>
        /// <param name="o_validState">Set to the state.</param>
        /// <returns>True for a signed field; false for a blank one.</returns>
        public unsafe bool GetValidState(ref IwValidState o_validState)
        {
            const string mname = "CIwDALVINIASignatureField.GetValidState";
            bool result = false;
            try
            {
                s_logger.LogFunctionStart(mname);
                verifyAccessUnmanagedInstance();
                int signed;
                int state;
                uint detailedErrorCode;
                ushort errorCode = m_dalviniaSignatureField->GetValidState(out signed, out state, out detailedErrorCode);
                if (errorCode != 0)
                {
                    throwDalviniaError(errorCode, detailedErrorCode);
                }
                if (signed != 0)
                {
                    o_validState = (IwValidState)state;
                }
                result = signed != 0;
            }
            finally
            {
                s_logger.LogFunctionEnd(mname, "Return = {0}", result);
            }
            return result;
        }

        /// <summary>
        /// Gets the signing method (the signature's sub filter, e.g. adbe.pkcs7.detached).
        /// </summary>
        /// <returns>The method.</returns>
        public unsafe string GetSigningMethod()
        {
            const string mname = "CIwDALVINIASignatureField.GetSigningMethod";
            string result = null;
            try
            {
                s_logger.LogFunctionStart(mname);
                verifyAccessUnmanagedInstance();
                uint detailedErrorCode;
                ushort errorCode = m_dalviniaSignatureField->GetSigningMethod(out result, out detailedErrorCode);
                if (errorCode != 0)
                {
                    throwDalviniaError(errorCode, detailedErrorCode);
                }
            }
            finally
            {
                s_logger.LogFunctionEnd(mname, "Return = {0}", result);
            }
            return result;
        }

        /// <summary>
        /// Writes the signer's certificate to a file.
        /// </summary>
        /// <param name="i_certificateFile">The file written.</param>
        /// <param name="o_certificateType">Set to the kind of the signature.</param>
        public unsafe void GetCertificate(string i_certificateFile, ref IwCertificateType o_certificateType)
        {
            const string mname = "CIwDALVINIASignatureField.GetCertificate";
            try
            {
                s_logger.LogFunctionStart(mname);
                verifyAccessUnmanagedInstance();
                int type;
                uint detailedErrorCode;
                ushort errorCode = m_dalviniaSignatureField->GetCertificate(i_certificateFile, out type, out detailedErrorCode);
                if (errorCode != 0)
                {
                    throwDalviniaError(errorCode, detailedErrorCode);
                }
                o_certificateType = (IwCertificateType)type;
            }
            finally
            {
                s_logger.LogFunctionEnd(mname);
            }
        }

        /// <summary>
        /// Gets the signer name.
        /// </summary>
        /// <returns>The text; empty when the signature has none.</returns>
        public unsafe string GetName()
        {
            const string mname = "CIwDALVINIASignatureField.GetName";
            string result = null;
            try
            {
                s_logger.LogFunctionStart(mname);
                verifyAccessUnmanagedInstance();
                uint detailedErrorCode;
                ushort errorCode = m_dalviniaSignatureField->GetText("/Name", out result, out detailedErrorCode);
                if (errorCode != 0)
                {
                    throwDalviniaError(errorCode, detailedErrorCode);
                }
            }
            finally
            {
                s_logger.LogFunctionEnd(mname, "Return = {0}", result);
            }
            return result;
        }

        /// <summary>
        /// Gets the reason for signing.
        /// </summary>
        /// <returns>The text; empty when the signature has none.</returns>
        public unsafe string GetReason()
        {
            const string mname = "CIwDALVINIASignatureField.GetReason";
            string result = null;
            try
            {
                s_logger.LogFunctionStart(mname);
                verifyAccessUnmanagedInstance();
                uint detailedErrorCode;
                ushort errorCode = m_dalviniaSignatureField->GetText("/Reason", out result, out detailedErrorCode);
                if (errorCode != 0)
                {
                    throwDalviniaError(errorCode, detailedErrorCode);
                }
            }
            finally
            {
                s_logger.LogFunctionEnd(mname, "Return = {0}", result);
            }
            return result;
        }

        /// <summary>
        /// Gets the location of signing.
        /// </summary>
        /// <returns>The text; empty when the signature has none.</returns>
        public unsafe string GetLocation()
        {
            const string mname = "CIwDALVINIASignatureField.GetLocation";
            string result = null;
            try
            {
                s_logger.LogFunctionStart(mname);
                verifyAccessUnmanagedInstance();
                uint detailedErrorCode;
                ushort errorCode = m_dalviniaSignatureField->GetText("/Location", out result, out detailedErrorCode);
                if (errorCode != 0)
                {
                    throwDalviniaError(errorCode, detailedErrorCode);
                }
            }
            finally
            {
                s_logger.LogFunctionEnd(mname, "Return = {0}", result);
            }
            return result;
        }

        /// <summary>
        /// Gets the contact information of the signer.
        /// </summary>
        /// <returns>The text; empty when the signature has none.</returns>
        public unsafe string GetContactInfo()
        {
            const string mname = "CIwDALVINIASignatureField.GetContactInfo";
            string result = null;
            try
            {
                s_logger.LogFunctionStart(mname);
                verifyAccessUnmanagedInstance();
                uint detailedErrorCode;
                ushort errorCode = m_dalviniaSignatureField->GetText("/ContactInfo", out result, out detailedErrorCode);
                if (errorCode != 0)
                {
                    throwDalviniaError(errorCode, detailedErrorCode);
                }
            }
            finally
            {
                s_logger.LogFunctionEnd(mname, "Return = {0}", result);
            }
            return result;
        }

        /// <summary>
        /// Gets the time of signing.
        /// </summary>
        /// <param name="o_date">Filled with the time.</param>
        /// <returns>True when it was got.</returns>
        public unsafe bool GetDate(ref CIwDate o_date)
        {
            const string mname = "CIwDALVINIASignatureField.GetDate";
            bool result = false;
            try
            {
                s_logger.LogFunctionStart(mname);
                verifyAccessUnmanagedInstance();
                IW_DATE date;
                uint detailedErrorCode;
                ushort errorCode = m_dalviniaSignatureField->GetDate(&date, out detailedErrorCode);
                if (errorCode != 0)
                {
                    throwDalviniaError(errorCode, detailedErrorCode);
                }
                if (o_date == null)
                {
                    o_date = new CIwDate();
                }
                o_date.FromUnmanaged(&date);
                result = true;
            }
            finally
            {
                s_logger.LogFunctionEnd(mname, "Return = {0}", result);
            }
            return result;
        }

        /// <summary>
        /// Writes the logo image of the signature's appearance to a folder.
        /// </summary>
        /// <param name="i_destinationFolderPath">The folder.</param>
        /// <param name="i_prefix">The file name without extension.</param>
        /// <returns>The path of the file written.</returns>
        public unsafe string GetLogo(string i_destinationFolderPath, string i_prefix)
        {
            const string mname = "CIwDALVINIASignatureField.GetLogo";
            string result = null;
            try
            {
                s_logger.LogFunctionStart(mname);
                verifyAccessUnmanagedInstance();
                uint detailedErrorCode;
                ushort errorCode = m_dalviniaSignatureField->GetLogo(i_destinationFolderPath, i_prefix, out result, out detailedErrorCode);
                if (errorCode != 0)
                {
                    throwDalviniaError(errorCode, detailedErrorCode);
                }
            }
            finally
            {
                s_logger.LogFunctionEnd(mname, "Return = {0}", result);
            }
            return result;
        }

        #endregion Signature

    }

}
