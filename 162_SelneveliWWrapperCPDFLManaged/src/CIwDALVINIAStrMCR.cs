/*
 * Gives a DALVINIA.ICNPLStrMCR pointer a managed owner by storing it once in the base class's
 * shared pointer field, and reads it back with that type through p_m_dalviniaStrMCR. Construction
 * with a pointer goes through Attach. The parameterless constructor chains to the base one and so
 * starts with a null field.
 */
using Selnevel.iW.Common.Library.Log;
using System;

namespace Selnevel.iW.Wrapper.CPDFL.Managed
{
    /// <summary>
    /// Keeps a DALVINIA.ICNPLStrMCR pointer in the shared base field. Detach is inherited and returns
    /// it as the base pointer type.
    /// </summary>
    public class CIwDALVINIAStrMCR : CIwDALVINIAStrReferenceBase
    {

        /// <summary>
        /// A null argument throws ArgumentNullException inside Attach, which is rethrown here.
        /// </summary>
        public unsafe CIwDALVINIAStrMCR(DALVINIA.ICNPLStrMCR* _poDALVINIAStrMCR)
        {
            String l_strMethodName = null;

            try
            {
                l_strMethodName = "CIwDALVINIAStrMCR.CIwDALVINIAStrMCR";
                s_logger.LogFunctionStart(l_strMethodName, "Argument1 = {0}", new IntPtr(_poDALVINIAStrMCR));

                Attach(_poDALVINIAStrMCR);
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

        public CIwDALVINIAStrMCR()
        {
            String l_strMethodName = null;

            l_strMethodName = "CIwDALVINIAStrMCR.CIwDALVINIAStrMCR";
            s_logger.LogFunctionStart(l_strMethodName);

            s_logger.LogFunctionEnd(l_strMethodName);
        }

        /// <summary>
        /// Only an empty field accepts a pointer; a pointer already held, from any Attach overload,
        /// makes it throw InvalidOperationException.
        /// </summary>
        public unsafe void Attach(DALVINIA.ICNPLStrMCR* _poDALVINIAStrMCR)
        {
            String l_strMethodName = null;

            try
            {
                l_strMethodName = "CIwDALVINIAStrMCR.Attach";
                s_logger.LogFunctionStart(l_strMethodName, "Argument1 = {0}", new IntPtr(_poDALVINIAStrMCR));

                if (_poDALVINIAStrMCR == null)
                {
                    throw new ArgumentNullException("_poDALVINIAStrMCR");
                }
                else
                {
                    if (null != m_poDALVINIAStrReferenceBase)
                    {
                        throw new InvalidOperationException();
                    }
                    else
                    {
                        m_poDALVINIAStrReferenceBase = (DALVINIA.ICNPLStrReferenceBase*)_poDALVINIAStrMCR;
                    }
                }
            }
            finally
            {
                s_logger.LogFunctionEnd(l_strMethodName);
            }
        }

        /// <summary>
        /// Reinterprets whatever the shared field holds as an MCR pointer, without the access
        /// check; it is null before Attach and after Detach.
        /// </summary>
        public unsafe DALVINIA.ICNPLStrMCR* p_m_dalviniaStrMCR
        {
            get
            {
                DALVINIA.ICNPLStrMCR* l_dalviniaStrMCR = (DALVINIA.ICNPLStrMCR*)m_poDALVINIAStrReferenceBase;

                return (l_dalviniaStrMCR);
            }

        }

        /// <summary>
        /// Hides the base logger with one obtained under the same "PDM" name.
        /// </summary>
        private protected static new CIwLogger s_logger = CIwLogManager.GetLogger("PDM");
    }
}
