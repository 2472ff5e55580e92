/*
 * Gives a DALVINIA.ICNPLStrObjR pointer a managed owner by storing it once in the base class's
 * shared pointer field, and returns it with that type through p_m_dalviniaStrObjR. The pointer
 * constructor goes through Attach. The parameterless constructor chains to the base one, whose
 * field starts as null.
 */
using Selnevel.iW.Common.Library.Log;
using System;

namespace Selnevel.iW.Wrapper.CPDFL.Managed
{
    /// <summary>
    /// Keeps a DALVINIA.ICNPLStrObjR pointer in the shared base field. Detach is inherited and returns
    /// it as the base pointer type.
    /// </summary>
    public class CIwDALVINIAStrObjR : CIwDALVINIAStrReferenceBase
    {
        /// <summary>
        /// Attach raises ArgumentNullException for a null argument, and this constructor rethrows
        /// it.
        /// </summary>
        public unsafe CIwDALVINIAStrObjR(DALVINIA.ICNPLStrObjR* _poDALVINIAStrObjR)
        {
            String l_strMethodName = null;

            try
            {
                l_strMethodName = "CIwDALVINIAStrObjR.CIwDALVINIAStrObjR";
                s_logger.LogFunctionStart(l_strMethodName, "Argument1 = {0}", new IntPtr(_poDALVINIAStrObjR));

                Attach(_poDALVINIAStrObjR);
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

        public CIwDALVINIAStrObjR()
        {
            String l_strMethodName = null;

            l_strMethodName = "CIwDALVINIAStrObjR.CIwDALVINIAStrObjR";
            s_logger.LogFunctionStart(l_strMethodName);

            s_logger.LogFunctionEnd(l_strMethodName);
        }

        /// <summary>
        /// Accepts the pointer only while the shared field is empty; a held pointer from any Attach
        /// overload makes it throw InvalidOperationException.
        /// </summary>
        public unsafe void Attach(DALVINIA.ICNPLStrObjR* _poDALVINIAStrObjR)
        {
            String l_strMethodName = null;

            try
            {
                l_strMethodName = "CIwDALVINIAStrObjR.Attach";
                s_logger.LogFunctionStart(l_strMethodName, "Argument1 = {0}", new IntPtr(_poDALVINIAStrObjR));

                if (_poDALVINIAStrObjR == null)
                {
                    throw new ArgumentNullException("_poDALVINIAStrObjR");
                }
                else
                {
                    if (null != m_poDALVINIAStrReferenceBase)
                    {
                        throw new InvalidOperationException();
                    }
                    else
                    {
                        m_poDALVINIAStrReferenceBase = (DALVINIA.ICNPLStrReferenceBase*)_poDALVINIAStrObjR;
                    }
                }
            }
            finally
            {
                s_logger.LogFunctionEnd(l_strMethodName);
            }
        }

        /// <summary>
        /// Casts the shared field to the ObjR pointer type with no access check; the result is null
        /// when nothing is attached.
        /// </summary>
        public unsafe DALVINIA.ICNPLStrObjR* p_m_dalviniaStrObjR
        {
            get
            {
                DALVINIA.ICNPLStrObjR* l_dalviniaStrObjR = (DALVINIA.ICNPLStrObjR*)m_poDALVINIAStrReferenceBase;

                return (l_dalviniaStrObjR);
            }

        }

        /// <summary>
        /// Hides the base class logger with a logger obtained under the same "PDM" name.
        /// </summary>
        private protected static new CIwLogger s_logger = CIwLogManager.GetLogger("PDM");
    }
}
