/*
 * Base for managed wrappers around native structure-tree references; it owns the single pointer
 * field that every Str wrapper here shares. Attach fills the field only when it is empty, and
 * Detach empties it and returns the old value. While the field is null,
 * verifyAccessUnmanagedInstance throws InvalidOperationException, which gates derived methods such
 * as CIwDALVINIAStrElement.CreateElement. throwDalviniaError turns a native ushort code into a
 * CIwAPIException and always throws.
 */
using Selnevel.iW.Common.Library.Log;
using Selnevel.iW.Wrapper.CPDFL.Common;
using System;

namespace Selnevel.iW.Wrapper.CPDFL.Managed
{
    public unsafe class CIwDALVINIAStrReferenceBase
    {
        /// <summary>
        /// Null means nothing is attached; the derived Attach overloads write to this same field.
        /// </summary>
        private protected unsafe DALVINIA.ICNPLStrReferenceBase* m_poDALVINIAStrReferenceBase;

        private protected static CIwLogger s_logger = CIwLogManager.GetLogger("PDM");

        public unsafe CIwDALVINIAStrReferenceBase(DALVINIA.ICNPLStrReferenceBase* _poDALVINIAStrReferenceBase)
        {
            String l_strMethodName = null;

            try
            {
                l_strMethodName = "CIwDALVINIAStrReferenceBase.CIwDALVINIAStrReferenceBase";
                s_logger.LogFunctionStart(l_strMethodName, "Argument1 = {0}", new IntPtr(_poDALVINIAStrReferenceBase));

                Attach(_poDALVINIAStrReferenceBase);
            }
            catch (ArgumentNullException e)
            {
                throw e;
            }
            catch (Exception e)
            {
                throw e;
            }
            finally
            {
                s_logger.LogFunctionEnd(l_strMethodName);
            }
        }

        public unsafe CIwDALVINIAStrReferenceBase()
        {
            String l_strMethodName = null;

            // Explicit null start, so derived parameterless constructors, which chain to this one,
            // begin unattached.
            m_poDALVINIAStrReferenceBase = null;

            l_strMethodName = "CIwDALVINIAStrReferenceBase.CIwDALVINIAStrReferenceBase";
            s_logger.LogFunctionStart(l_strMethodName);

            s_logger.LogFunctionEnd(l_strMethodName);
        }

        /// <summary>
        /// Rejects null and refuses to overwrite a held pointer, so Detach must come between two
        /// Attach calls on the same wrapper.
        /// </summary>
        public unsafe void Attach(DALVINIA.ICNPLStrReferenceBase* _poDALVINIAStrReferenceBase)
        {
            String l_strMethodName = null;

            try
            {
                l_strMethodName = "CIwDALVINIAStrReferenceBase.Attach";
                s_logger.LogFunctionStart(l_strMethodName, "Argument1 = {0}", new IntPtr(_poDALVINIAStrReferenceBase));

                if (_poDALVINIAStrReferenceBase == null)
                {
                    throw new ArgumentNullException("_poDALVINIAStrReferenceBase");
                }
                else
                {
                    if (null != m_poDALVINIAStrReferenceBase)
                    {
                        throw new InvalidOperationException();
                    }
                    else
                    {
                        m_poDALVINIAStrReferenceBase = (DALVINIA.ICNPLStrReferenceBase*)_poDALVINIAStrReferenceBase;
                    }
                }
            }
            finally
            {
                s_logger.LogFunctionEnd(l_strMethodName);
            }
        }

        public unsafe DALVINIA.ICNPLStrReferenceBase* Detach()
        {
            DALVINIA.ICNPLStrReferenceBase* l_poDALVINIAStrReferenceBase = null;

            String l_strMethodName = null;

            l_strMethodName = "CIwDALVINIAStrReferenceBase.Detach";

            try
            {
                s_logger.LogFunctionStart(l_strMethodName);

                // With nothing attached this throws InvalidOperationException before the field is
                // read, so Detach cannot return null.
                verifyAccessUnmanagedInstance();

                l_poDALVINIAStrReferenceBase = m_poDALVINIAStrReferenceBase;

                m_poDALVINIAStrReferenceBase = null;
            }
            finally
            {
                // Logged in finally, so when the access check fails the return is logged as a zero
                // IntPtr.
                s_logger.LogFunctionEnd(l_strMethodName, "Return = {0}", new IntPtr(l_poDALVINIAStrReferenceBase));
            }

            return (l_poDALVINIAStrReferenceBase);
        }

        /// <summary>
        /// Raw read without the access check; returns null when unattached.
        /// </summary>
        public unsafe DALVINIA.ICNPLStrReferenceBase* p_m_dalviniaStrReferenceBase
        {
            get
            {
                DALVINIA.ICNPLStrReferenceBase* l_dalviniaStrReferenceBase = m_poDALVINIAStrReferenceBase;

                return (l_dalviniaStrReferenceBase);
            }

        }

        /// <summary>
        /// Called by derived methods before they dereference the field; a null field means
        /// InvalidOperationException.
        /// </summary>
        protected unsafe void verifyAccessUnmanagedInstance()
        {
            InvalidOperationException l_e = null;

            try
            {
                if (m_poDALVINIAStrReferenceBase == null)
                {
                    l_e = new InvalidOperationException();
                    throw l_e;
                }
            }
            finally
            {
            }
        }

        /// <summary>
        /// Always throws. The ushort code is cast to IwErrorCode and wrapped in CIwAPIException, so
        /// code after a call to it never runs. For example, code 5 becomes (IwErrorCode)5, whether
        /// or not that value names a member.
        /// </summary>
        protected static void throwDalviniaError(ushort i_errorCode, uint? i_detailedErrorCode)
        {
            CIwAPIException l_e = null;

            try
            {
                IwErrorCode l_cpdflErrorCode = (IwErrorCode)i_errorCode;
                l_e = new CIwAPIException(l_cpdflErrorCode);
                throw l_e;
            }
            finally
            {
            }
        }
    }
}
