/*
 * Wraps one raw pointer to an unmanaged form-field object and forwards queries to it: the field's
 * type, its signature field, its widget rectangle and its read-only flag. The pointer is set once
 * through Attach, either from the pointer constructor or after the parameterless one. Detach hands
 * it back and empties the wrapper, and the class itself never frees it. Every forwarding method
 * first calls verifyAccessUnmanagedInstance, so an empty wrapper throws InvalidOperationException
 * before any unmanaged call. Any nonzero status from the engine becomes a CIwAPIException through
 * throwDalviniaError. Each logged method writes its end entry in a finally block, so start and end
 * entries pair up even when an exception leaves the method.
 */
using System;
using Selnevel.iW.Wrapper.CPDFL;
using Selnevel.iW.Wrapper.CPDFL.Common;
using Selnevel.iW.Common.Library.Log;

namespace Selnevel.iW.Wrapper.CPDFL.Managed
{
    #region Class CIwDALVINIAAcroField
    /// <summary>
    /// Class CIwDALVINIAAcroField
    /// </summary>
    public class CIwDALVINIAAcroField
    {
        #region Member

        /// <summary>
        /// Logger instance
        /// </summary>
        private static CIwLogger s_logger = CIwLogManager.GetLogger("PDM");
        /// <summary>
        /// DALVINIAAcroField instance
        /// </summary>
        private unsafe DALVINIA.ICNPLAcroField* m_dalviniaAcroField;

        #endregion Member

        #region Constructor/Destructor

        /// <summary>
        /// Constructor with the paramter.
        /// </summary>
        /// <param name="i_dalviniaAcroField">DALVINIA Acro Field object</param>
        public unsafe CIwDALVINIAAcroField(DALVINIA.ICNPLAcroField* i_dalviniaAcroField)
        {
            // The same name tags both the start and the end log entry, so the two can be matched
            // in the log.
            const string mname = "CIwDALVINIAAcroField.CIwDALVINIAAcroField";
            try
            {
                // A pointer cannot be boxed to object, so it is wrapped in an IntPtr before it
                // goes into the log arguments.
                object[] args = new object[1];
                args[0] = new IntPtr(i_dalviniaAcroField);
                s_logger.LogFunctionStart(mname, "Argument1 = {0}", args);

                // Attach unmanaged object.
                Attach(i_dalviniaAcroField);

            }
            catch (ArgumentNullException)
            {
                // Both catch clauses rethrow with the original stack trace. A null pointer ends
                // construction with the ArgumentNullException from Attach, and the finally block
                // still logs the end.
                throw;
            }
            catch (Exception)
            {
                throw;
            }
            finally
            {
                s_logger.LogFunctionEnd(mname);
            }
        }

        /// <summary>
        /// Constructor
        /// </summary>
        public unsafe CIwDALVINIAAcroField()
        {
            // The wrapper starts empty. Each forwarding method and Detach throw
            // InvalidOperationException until Attach is given a pointer.
            m_dalviniaAcroField = null;
            const string mname = "CIwDALVINIAAcroField.CIwDALVINIAAcroField";
            s_logger.LogFunctionStart(mname);
            s_logger.LogFunctionEnd(mname);
        }

        #endregion Constructor/Destructor

        #region Method
        /// <summary>
        /// Override method.
        /// </summary>
        /// <returns></returns>
        public override string ToString()
        {               
            // This is Object.GetType, so a derived wrapper reports its own full type name rather
            // than this class's.
            return GetType().FullName;
        }

        /// <summary>
        /// The DALVINIAAcroField attach method.
        /// </summary>
        /// <param name="i_attachAcroField">DALVINIA Acro Field object</param>
        public unsafe void Attach(DALVINIA.ICNPLAcroField* i_attachAcroField)
        {
            const string mname = "CIwDALVINIAAcroField.Attach";

            try
            {
                object[] args = new object[1];
                args[0] = new IntPtr(i_attachAcroField);
                s_logger.LogFunctionStart(mname, "Argument1 = {0}", args);

                // The null check comes first, so a null argument reports ArgumentNullException
                // even when a pointer is already held.
                if (i_attachAcroField == null)
                {
                    throw new ArgumentNullException("i_attachAcroField");
                }

                // A held pointer is never replaced. The caller must Detach it first; a second
                // Attach throws and leaves the first pointer in place.
                if (m_dalviniaAcroField != null)
                {
                    throw new InvalidOperationException();
                }

                m_dalviniaAcroField = i_attachAcroField;

            }
            finally
            {
                s_logger.LogFunctionEnd(mname);
            }
        }

        /// <summary>
        /// The detach method of CIwDALVINIAAcroField.
        /// </summary>
        /// <returns>Unmanaged instance of CIwDALVINIAAcroField.</returns>
        public unsafe DALVINIA.ICNPLAcroField* Detach()
        {
            // Starts null so that the finally block logs a zero pointer when the guard throws.
            DALVINIA.ICNPLAcroField* local = null;

            const string mname = "CIwDALVINIAAcroField.Detach";
            try
            {
                s_logger.LogFunctionStart(mname);
                // Detach on an empty wrapper throws instead of returning null.
                verifyAccessUnmanagedInstance();

                local = m_dalviniaAcroField;

                // From here the wrapper is empty again and the caller holds the pointer. Further
                // calls throw until a new Attach.
                m_dalviniaAcroField = null;
            }
            finally
            {
                object[] args = new object[1];
                args[0] = new IntPtr(local);
                s_logger.LogFunctionEnd(mname, "Return = {0}", args);
            }
            return local;
        }

        /// <summary>
        /// Method to convert the object into unmanaged pointer.
        /// </summary>
        /// <returns></returns>
        public unsafe DALVINIA.ICNPLAcroField* ToUnmanaged()
        {
            // Returns the held pointer without the guard and without emptying the wrapper. It
            // gives null for an empty wrapper, and the wrapper keeps using the same pointer
            // afterwards.
            return m_dalviniaAcroField;
        }

        /// <summary>
        /// Method to verify the instance.
        /// </summary>
        private unsafe void verifyAccessUnmanagedInstance()
        {
            try
            {
                if (m_dalviniaAcroField == null)
                {
                    throw new InvalidOperationException();
                }

            }
            finally
            {
            }
        }

        /// <summary>
        /// Method to throw the DALVINIA Error.
        /// </summary>
        /// <param name="i_errorCode">The error code</param>
        /// <param name="i_detailedErrorCode">Indicate the error code of detailed error code</param>
        private static void throwDalviniaError(ushort i_errorCode, uint i_detailedErrorCode)
        {
            try
            {
                // The ushort status is cast straight to the enum with no range check, so a status
                // with no named member still produces an exception carrying that number.
                IwErrorCode error = (IwErrorCode)(i_errorCode);

                // This always throws. In each caller, the lines after the status check run only
                // when the status is zero.
                throw new CIwAPIException(error, i_detailedErrorCode);

            }
            finally
            {
            }
        }

        #endregion Method
        #region Form field

        /// <summary>
        /// Gets the type of the form field.
        /// </summary>
        /// <returns>The type.</returns>
        public unsafe IwAcroFieldType GetAcroType()
        {
            const string mname = "CIwDALVINIAAcroField.GetAcroType";
            // The default, the enum value zero, is what gets logged when the method throws.
            IwAcroFieldType result = default(IwAcroFieldType);
            try
            {
                s_logger.LogFunctionStart(mname);
                verifyAccessUnmanagedInstance();
                int type;
                uint detailedErrorCode;
                // The engine reports success as status zero and hands the type back through the
                // out parameter. The detailed code matters only when the status is nonzero.
                ushort errorCode = m_dalviniaAcroField->GetAcroType(out type, out detailedErrorCode);
                if (errorCode != 0)
                {
                    throwDalviniaError(errorCode, detailedErrorCode);
                }
                // The int is cast to the enum without a range check.
                result = (IwAcroFieldType)type;
            }
            finally
            {
                s_logger.LogFunctionEnd(mname, "Return = {0}", result);
            }
            return result;
        }

        /// <summary>
        /// Gets the signature field of a signature form field.
        /// </summary>
        /// <returns>The signature field.</returns>
        public unsafe CIwDALVINIASignatureField GetSignatureField()
        {
            const string mname = "CIwDALVINIAAcroField.GetSignatureField";
            CIwDALVINIASignatureField result = null;
            try
            {
                s_logger.LogFunctionStart(mname);
                verifyAccessUnmanagedInstance();
                IntPtr field;
                uint detailedErrorCode;
                ushort errorCode = m_dalviniaAcroField->GetSignatureField(out field, out detailedErrorCode);
                if (errorCode != 0)
                {
                    throwDalviniaError(errorCode, detailedErrorCode);
                }
                // The engine's IntPtr is cast to the signature-field pointer type, and each call
                // builds a new wrapper around it.
                result = new CIwDALVINIASignatureField((DALVINIA.ICNPLSignatureField*)field);
            }
            finally
            {
                s_logger.LogFunctionEnd(mname, "Return = {0}", result);
            }
            return result;
        }

        /// <summary>
        /// Gets the rectangle of the field's widget.
        /// </summary>
        /// <param name="o_left">Set to left.</param>
        /// <param name="o_top">Set to top.</param>
        /// <param name="o_right">Set to right.</param>
        /// <param name="o_bottom">Set to bottom.</param>
        /// <returns>True when it was got.</returns>
        public unsafe bool GetRect(ref IW_DALVINIA_FIXED o_left, ref IW_DALVINIA_FIXED o_top, ref IW_DALVINIA_FIXED o_right, ref IW_DALVINIA_FIXED o_bottom)
        {
            const string mname = "CIwDALVINIAAcroField.GetRect";
            // Errors throw rather than return false, so the method either returns true or throws.
            // False appears only in the end log entry.
            bool result = false;
            try
            {
                s_logger.LogFunctionStart(mname);
                verifyAccessUnmanagedInstance();
                int left, top, right, bottom;
                uint detailedErrorCode;
                ushort errorCode = m_dalviniaAcroField->GetRect(out left, out top, out right, out bottom, out detailedErrorCode);
                if (errorCode != 0)
                {
                    throwDalviniaError(errorCode, detailedErrorCode);
                }
                // The ref outputs are written only after a zero status, so on an exception the
                // caller's values stay as they were. Each int goes through a conversion from int
                // that IW_DALVINIA_FIXED must offer for these assignments to compile.
                o_left = left;
                o_top = top;
                o_right = right;
                o_bottom = bottom;
                result = true;
            }
            finally
            {
                s_logger.LogFunctionEnd(mname, "Return = {0}", result);
            }
            return result;
        }

        /// <summary>
        /// Gets whether the field is read-only.
        /// </summary>
        /// <param name="o_readOnly">Set to whether it is read-only.</param>
        /// <returns>True when it was got.</returns>
        public unsafe bool GetReadOnlyFlag(ref bool o_readOnly)
        {
            const string mname = "CIwDALVINIAAcroField.GetReadOnlyFlag";
            bool result = false;
            try
            {
                s_logger.LogFunctionStart(mname);
                verifyAccessUnmanagedInstance();
                int readOnly;
                uint detailedErrorCode;
                ushort errorCode = m_dalviniaAcroField->GetReadOnlyFlag(out readOnly, out detailedErrorCode);
                if (errorCode != 0)
                {
                    throwDalviniaError(errorCode, detailedErrorCode);
                }
                // Any nonzero int counts as read-only: 1 or -1 give true, and only 0 gives false.
                o_readOnly = readOnly != 0;
                result = true;
            }
            finally
            {
                s_logger.LogFunctionEnd(mname, "Return = {0}", result);
            }
            return result;
        }

        #endregion Form field

    }
    #endregion Class CIwDALVINIAAcroField
}
