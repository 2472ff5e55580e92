/*
 * Wraps one native PDF signature field so the document model can read its validation state,
 * certificate, visibility, descriptive strings, signing date and logo, and can sign it into an
 * output file. Each method calls the wrapped field once and turns native result codes into the
 * model's own enums or plain .NET values. Native CIwAPIException failures go to base-class helpers
 * inherited from CDtPDFError, together with a per-method list of error codes and a filter mode.
 * When a helper returns without throwing, the method returns a neutral fallback such as
 * Valid_NOCHECKING, IW_DALVINIA_NONE, false or null. Any other exception is logged and rethrown
 * unchanged.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.IO;
using System.Collections.Generic;
using System.Security.Permissions;
using Selnevel.iW.Wrapper.CPDFL.ThreadManaged;
using Selnevel.iW.Wrapper.CPDFL.Common;
using Selnevel.elroVo.DocumentModel.PDFModel.PDFModelCommon;


namespace Selnevel.elroVo.DocumentModel.PDFModel
{
    using CIwAPIException = Selnevel.iW.Wrapper.CPDFL.ThreadManaged.CIwAPIException;
    /// <summary>
    /// Holds no state besides the wrapped field, so every call goes straight to the native object;
    /// the parent passed to the base constructor is where the error helpers used in the catch
    /// blocks come from.
    /// </summary>
    internal class CDtDALVINIASignatureFieldAccess : CDtPDFError
    {
        /// <summary>
        /// Set once in the constructor and never replaced; every method depends on it, and a null
        /// here surfaces on first use as a non-API exception that the generic catch logs and
        /// rethrows.
        /// </summary>
        private CIwDALVINIASignatureField m_dalviniaSignatureField;

        /// <summary>
        ///    CDtDALVINIASignatureFieldAccess Constructor 
        /// </summary>
        /// <param name="i_cpdflCignatureField"></param>
        /// <param name="i_parent"></param>
        internal CDtDALVINIASignatureFieldAccess(CIwDALVINIASignatureField i_cpdflCignatureField, CDtPDFError i_parent)
            : base(i_parent)
        {
            m_dalviniaSignatureField = i_cpdflCignatureField;
        }

        /// <summary>
        /// GetSignatureValidState
        /// </summary>
        /// <returns>valid state</returns>
        internal SignatureValidState GetSignatureValidState()
        {
            // Fallback result for when a filtered API error is handled by the base helper instead
            // of being thrown.
            SignatureValidState state = SignatureValidState.Valid_NOCHECKING;
            try
            {
                IwValidState validState = IwValidState.VS_UNKNOWN;
                // A false return from the native query is treated as an unsigned field, so it maps
                // to Valid_NOSIGNATURE rather than Valid_NOCHECKING.
                if (!m_dalviniaSignatureField.GetValidState(ref validState)) validState = IwValidState.VS_BLANK;

                // Maps native states one to one onto SignatureValidState; for example
                // VS_VALID_CHANGE becomes Valid_VALID_CHANGE, and VS_UNKNOWN or any value added
                // later falls to the default branch.
                switch (validState)
                {
                    case IwValidState.VS_VALID:
                        state = SignatureValidState.Valid_VALID;
                        break;
                    case IwValidState.VS_BLANK:
                        state = SignatureValidState.Valid_NOSIGNATURE;
                        break;
                    case IwValidState.VS_VALID_CHANGE:
                        state = SignatureValidState.Valid_VALID_CHANGE;
                        break;
                    case IwValidState.VS_INVALID:
                        state = SignatureValidState.Valid_INVALID;
                        break;
                    default:
                        state = SignatureValidState.Valid_NOCHECKING;
                        break;
                }

            }
            catch (CIwAPIException exCPDFL)
            {
                // Error codes passed to the base helper together with DtThrowErrorType.Except; the
                // same four codes recur in most getters below.
                List<IwErrorCode> listFiltering = new List<IwErrorCode>();
                listFiltering.Add(IwErrorCode.DalviniaErrorInvalidArgument);
                listFiltering.Add(IwErrorCode.DalviniaErrorDocumentNotOpened);
                listFiltering.Add(IwErrorCode.DalviniaErrorGeneral);
                listFiltering.Add(IwErrorCode.DalviniaErrorNoValue);
                ThrowExceptionSpecificCPDFLError(exCPDFL, listFiltering.ToArray(), DtThrowErrorType.Except);

                // Only reached when the helper returned, so the caller sees "not checked" instead
                // of an exception.
                state = SignatureValidState.Valid_NOCHECKING;
            }
            catch (Exception e)
            {
                CDtDefines.LOGGER.LogErrorException(e);
                throw;
            }

            return state;

        }




        /// <summary>
        /// VerifySignature
        /// </summary>
        /// <returns>valid state</returns>
        internal SignatureValidState VerifySignature()
        {
            SignatureValidState state = SignatureValidState.Valid_NOCHECKING;
            try
            {
                IwValidState validState = IwValidState.VS_UNKNOWN;
                // The boolean result of Verify is ignored, so if the native call does not write
                // validState it stays VS_UNKNOWN and the method returns Valid_NOCHECKING.
                m_dalviniaSignatureField.Verify(ref validState);

                switch (validState)
                {
                    case IwValidState.VS_VALID:
                        state = SignatureValidState.Valid_VALID;
                        break;
                    case IwValidState.VS_BLANK:
                        state = SignatureValidState.Valid_NOSIGNATURE;
                        break;
                    case IwValidState.VS_VALID_CHANGE:
                        state = SignatureValidState.Valid_VALID_CHANGE;
                        break;
                    case IwValidState.VS_INVALID:
                        state = SignatureValidState.Valid_INVALID;
                        break;
                    default:
                        state = SignatureValidState.Valid_NOCHECKING;
                        break;
                }

            }
            catch (CIwAPIException exCPDFL)
            {
                //Identify error type.
                List<IwErrorCode> listFiltering = new List<IwErrorCode>();
                listFiltering.Add(IwErrorCode.DalviniaErrorNotEnoughMemoryForOperation);
                listFiltering.Add(IwErrorCode.DalviniaErrorGeneral);
                // Unlike the getters, this call uses DtThrowErrorType.Include with a shorter list
                // of memory and general error codes.
                ThrowExceptionSpecificCPDFLError(exCPDFL, listFiltering.ToArray(), DtThrowErrorType.Include);

                //If the IwException is IW_ERRCODE_SECURITY_VERIFY_FAILED. 
                CDtDefines.LOGGER.LogComment(1, "verify_ExceptionReturnCode : {0}", exCPDFL._ReturnCode);

                // The return code was logged just above, and the result stays "not checked" when
                // the helper did not throw.
                state = SignatureValidState.Valid_NOCHECKING;
            }
            catch (Exception e)
            {
                CDtDefines.LOGGER.LogErrorException(e);
                throw;
            }
            return state;

        }



        /// <summary>
        /// GetCertificate
        /// </summary>
        /// <param name="szFilePath">File path</param>
        internal IwCertificateType GetCertificate(string szFilePath)
        {
            IwCertificateType certType = IwCertificateType.IW_DALVINIA_NONE;
            try
            {
                FileInfo fiFile = new FileInfo(szFilePath);
                // Removes any existing file at szFilePath before the native call writes the
                // certificate there; FileInfo.Delete does nothing when the file does not exist,
                // but a bad path or a locked file throws here and reaches the generic catch.
                fiFile.Delete();

                certType = IwCertificateType.IW_DALVINIA_NONE;
                // certType is reset to IW_DALVINIA_NONE right before the call, so it reports none
                // unless the native side writes a type.
                m_dalviniaSignatureField.GetCertificate(szFilePath, ref certType);
            }
            catch (CIwAPIException exCPDFL)
            {
                //Identify error type.
                List<IwErrorCode> listFiltering = new List<IwErrorCode>();
                listFiltering.Add(IwErrorCode.DalviniaErrorInvalidArgument);
                // This is the only filter list that includes DalviniaErrorNoFileOrDirectory,
                // because this is the only method that passes a file path to the native field.
                listFiltering.Add(IwErrorCode.DalviniaErrorNoFileOrDirectory);
                listFiltering.Add(IwErrorCode.DalviniaErrorDocumentNotOpened);
                listFiltering.Add(IwErrorCode.DalviniaErrorGeneral);
                listFiltering.Add(IwErrorCode.DalviniaErrorNoValue);

                ThrowExceptionSpecificCPDFLError(exCPDFL, listFiltering.ToArray(), DtThrowErrorType.Except);

                certType = IwCertificateType.IW_DALVINIA_NONE;
            }
            catch (Exception e)
            {
                CDtDefines.LOGGER.LogErrorException(e);
                throw;
            }

            return certType;
        }


        /// <summary>
        /// IsSignatureVisible
        /// </summary>
        /// <returns>visibility</returns>
        internal bool IsSignatureVisible()
        {
            Boolean tagetValue = false;
            try
            {
                // A false return from the native query forces false even if the ref value was
                // changed, so only a successful "visible" answer yields true.
                if (!m_dalviniaSignatureField.IsVisible(ref tagetValue)) tagetValue = false;
            }
            catch (CIwAPIException exCPDFL)
            {
                //Identify error type.
                List<IwErrorCode> listFiltering = new List<IwErrorCode>();
                listFiltering.Add(IwErrorCode.DalviniaErrorInvalidArgument);
                listFiltering.Add(IwErrorCode.DalviniaErrorDocumentNotOpened);
                listFiltering.Add(IwErrorCode.DalviniaErrorGeneral);
                listFiltering.Add(IwErrorCode.DalviniaErrorNoValue);

                ThrowExceptionSpecificCPDFLError(exCPDFL, listFiltering.ToArray(), DtThrowErrorType.Except);

                tagetValue = false;
            }
            catch (Exception e)
            {
                CDtDefines.LOGGER.LogErrorException(e);
                throw;
            }
            return tagetValue;
        }




        /// <summary>
        /// GetSigningMethod
        /// </summary>
        /// <returns>method string</returns>
        internal string GetSigningMethod()
        {
            string tagetValue = null;
            try
            {
                // The string comes back as the native wrapper gives it; a handled API error leaves
                // it null, so callers must allow null for the signing method.
                tagetValue = m_dalviniaSignatureField.GetSigningMethod();
            }
            catch (CIwAPIException exCPDFL)
            {
                //Identify error type.
                List<IwErrorCode> listFiltering = new List<IwErrorCode>();
                listFiltering.Add(IwErrorCode.DalviniaErrorInvalidArgument);
                listFiltering.Add(IwErrorCode.DalviniaErrorGeneral);
                listFiltering.Add(IwErrorCode.DalviniaErrorNoValue);
                ThrowExceptionSpecificCPDFLError(exCPDFL, listFiltering.ToArray(), DtThrowErrorType.Except);

                tagetValue = null;
            }
            catch (Exception e)
            {
                CDtDefines.LOGGER.LogErrorException(e);
                throw;
            }

            return tagetValue;
        }

        /// <summary>
        /// GetName
        /// </summary>
        /// <returns>Name string</returns>
        internal string GetSignatureName()
        {
            string tagetValue = null;
            try
            {
                tagetValue = m_dalviniaSignatureField.GetName();
            }
            catch (CIwAPIException exCPDFL)
            {
                //Identify error type.
                List<IwErrorCode> listFiltering = new List<IwErrorCode>();
                listFiltering.Add(IwErrorCode.DalviniaErrorInvalidArgument);
                // DalviniaErrorBlankSignature is filtered only for the name, so an unsigned field
                // can produce a null name here.
                listFiltering.Add(IwErrorCode.DalviniaErrorBlankSignature);
                listFiltering.Add(IwErrorCode.DalviniaErrorDocumentNotOpened);
                listFiltering.Add(IwErrorCode.DalviniaErrorGeneral);
                listFiltering.Add(IwErrorCode.DalviniaErrorNoValue);
                ThrowExceptionSpecificCPDFLError(exCPDFL, listFiltering.ToArray(), DtThrowErrorType.Except);

                tagetValue = null;
            }
            catch (Exception e)
            {
                CDtDefines.LOGGER.LogErrorException(e);
                throw;
            }

            return tagetValue;
        }

        /// <summary>
        /// GetReason
        /// </summary>
        /// <returns>reason string</returns>
        internal string GetSignatureReason()
        {
            string tagetValue = null;
            try
            {
                tagetValue = m_dalviniaSignatureField.GetReason();
            }
            catch (CIwAPIException exCPDFL)
            {
                //Identify error type.
                List<IwErrorCode> listFiltering = new List<IwErrorCode>();
                listFiltering.Add(IwErrorCode.DalviniaErrorDocumentNotOpened);
                listFiltering.Add(IwErrorCode.DalviniaErrorInvalidArgument);
                listFiltering.Add(IwErrorCode.DalviniaErrorGeneral);
                listFiltering.Add(IwErrorCode.DalviniaErrorNoValue);
                ThrowExceptionSpecificCPDFLError(exCPDFL, listFiltering.ToArray(), DtThrowErrorType.Except);

                tagetValue = null;
            }
            catch (Exception e)
            {
                CDtDefines.LOGGER.LogErrorException(e);
                throw;
            }


            return tagetValue;
        }

        /// <summary>
        /// GetLocation
        /// </summary>
        /// <returns>locaion string</returns>
        internal string GetSignatureLocation()
        {
            string tagetValue = null;
            try
            {
                tagetValue = m_dalviniaSignatureField.GetLocation();
            }
            catch (CIwAPIException exCPDFL)
            {
                //Identify error type.
                List<IwErrorCode> listFiltering = new List<IwErrorCode>();
                listFiltering.Add(IwErrorCode.DalviniaErrorDocumentNotOpened);
                listFiltering.Add(IwErrorCode.DalviniaErrorInvalidArgument);
                listFiltering.Add(IwErrorCode.DalviniaErrorGeneral);
                listFiltering.Add(IwErrorCode.DalviniaErrorNoValue);
                ThrowExceptionSpecificCPDFLError(exCPDFL, listFiltering.ToArray(), DtThrowErrorType.Except);

                tagetValue = null;
            }
            catch (Exception e)
            {
                CDtDefines.LOGGER.LogErrorException(e);
                throw;
            }

            return tagetValue;
        }

        /// <summary>
        /// GetContactInfo
        /// </summary>
        /// <returns>contact info string</returns>
        internal string GetSignatureContactInfo()
        {
            string tagetValue = null;
            try
            {
                tagetValue = m_dalviniaSignatureField.GetContactInfo();
            }
            catch (CIwAPIException exCPDFL)
            {
                //Identify error type.
                List<IwErrorCode> listFiltering = new List<IwErrorCode>();
                listFiltering.Add(IwErrorCode.DalviniaErrorDocumentNotOpened);
                listFiltering.Add(IwErrorCode.DalviniaErrorInvalidArgument);
                listFiltering.Add(IwErrorCode.DalviniaErrorGeneral);
                listFiltering.Add(IwErrorCode.DalviniaErrorNoValue);
                ThrowExceptionSpecificCPDFLError(exCPDFL, listFiltering.ToArray(), DtThrowErrorType.Except);

                tagetValue = null;
            }
            catch (Exception e)
            {
                CDtDefines.LOGGER.LogErrorException(e);
                throw;
            }

            return tagetValue;
        }


        /// <summary>
        /// GetDate
        /// </summary>
        /// <returns>Date data</returns>
        internal DateTime? GetSignatureDateTime()
        {
            DateTime? tagetValue = null;
            try
            {
                CIwDate iwDate = null;
                // A false return clears iwDate before its fields are converted. Each component
                // goes through Convert.ToInt32 into the DateTime constructor, and an impossible
                // date such as month 13 or 31 February raises ArgumentOutOfRangeException. That
                // exception is swallowed by the empty catch blocks below and the method returns
                // null, while an OverflowException from the conversion goes to the generic catch
                // and is rethrown.
                if (!m_dalviniaSignatureField.GetDate(ref iwDate)) iwDate = null;

                //Acquire local time
                tagetValue = new System.DateTime(
                    Convert.ToInt32(iwDate.Year),
                    Convert.ToInt32(iwDate.Month),
                    Convert.ToInt32(iwDate.Day),
                    Convert.ToInt32(iwDate.Hour),
                    Convert.ToInt32(iwDate.Minute),
                    Convert.ToInt32(iwDate.Second));
            }
            catch (CIwAPIException exCPDFL)
            {
                //Identify error type.
                List<IwErrorCode> listFiltering = new List<IwErrorCode>();
                listFiltering.Add(IwErrorCode.DalviniaErrorDocumentNotOpened);
                listFiltering.Add(IwErrorCode.DalviniaErrorInvalidArgument);
                listFiltering.Add(IwErrorCode.DalviniaErrorGeneral);
                // DalviniaErrorDecodeFailed is added only here, where the stored date must be
                // parsed by the native side.
                listFiltering.Add(IwErrorCode.DalviniaErrorDecodeFailed);
                listFiltering.Add(IwErrorCode.DalviniaErrorNoValue);
                ThrowExceptionSpecificCPDFLError(exCPDFL, listFiltering.ToArray(), DtThrowErrorType.Except);
            }
            catch (ArgumentOutOfRangeException)
            {
            }
            catch (ArgumentException)
            {
            }
            catch (Exception e)
            {
                CDtDefines.LOGGER.LogErrorException(e);
                throw;
            }
            // Returns null when the API error was handled or the components formed no valid
            // DateTime; in the second case nothing is logged, so a malformed date is
            // indistinguishable from a missing one.
            return tagetValue;
        }


        /// <summary>
        /// GetLogo
        /// </summary>
        /// <param name="szDataPath">DataPath</param>
        /// <param name="szPreFix">prefix</param>
        /// <returns>logo string</returns>
        internal string GetSignatureLogo(string szDataPath, string szPreFix)
        {
            string tagetValue = null;
            try
            {
                // Both path and prefix go to the native call unchanged; the returned string is
                // passed back as is, with no check here that it names an existing file.
                tagetValue = m_dalviniaSignatureField.GetLogo(szDataPath, szPreFix);
            }
            catch (CIwAPIException exCPDFL)
            {
                IwErrorCode code = 0;
                // When the base helper can extract an error code, every such code is turned into a
                // null result, whatever its value; the code variable itself is not read
                // afterwards.
                if (GetCPDFLErrorCode(exCPDFL, ref code) == true)
                {
                    tagetValue = null;
                }
                else
                {
                    // Errors without a recognisable code go to the general support helper, which
                    // may throw; if it returns, the method still returns null.
                    SupportCPDFLAPIException(exCPDFL);
                }
            }
            catch (Exception e)
            {
                CDtDefines.LOGGER.LogErrorException(e);
                throw;
            }


            return tagetValue;
        }

        /// <summary>
        /// AddSign
        /// </summary>
        /// <param name="szFileName">output file name</param>
        /// <param name="signatureData">signature data</param>
        [SecurityPermissionAttribute(SecurityAction.Demand, Unrestricted = true)]
        internal void AddSign(
                                    string szFileName,
                                    CDtSignatureDataSet signatureData)
        {
            CIwSignatureInfo TargetInfo = new CIwSignatureInfo();
            // The appearance flag is a fixed raw value cast to IwAppearanceFlag; the logo comes
            // from the caller's data set and the hash algorithm is fixed to SHA-1.
            TargetInfo.AppearanceFlag = (IwAppearanceFlag)(0x00000020);
            TargetInfo.Logo = signatureData.LogoImage;
            TargetInfo.HashAlgorithmType = IwHashAlgorithmType.Signature_HA_SHA1;

            try
            {
                // Without a certificate the method returns silently and does not sign or report
                // anything.
                if (signatureData.X509Certificate != null)
                {
                    // Passes the native certificate context handle of the X509Certificate, so that
                    // certificate object must not be disposed before Sign returns.
                    TargetInfo.PvCertContext = signatureData.X509Certificate.Handle;

                    m_dalviniaSignatureField.Sign(TargetInfo, szFileName);
                }
            }
            catch (CIwAPIException exCPDFL)
            {
                // Every API failure during signing goes to the general helper and is not filtered
                // by error code.
                SupportCPDFLAPIException(exCPDFL);
            }
            catch (Exception e)
            {
                CDtDefines.LOGGER.LogErrorException(e);
                throw;
            }


        }

    }
}
