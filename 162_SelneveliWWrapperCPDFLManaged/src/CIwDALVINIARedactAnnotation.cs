/*
 * Holds a native redaction annotation pointer in the inherited m_poDALVINIAAnnotation field. Its
 * own methods cover only attaching, detaching and naming the type; none of them calls into native
 * code. The pointer constructor passes its argument to Attach, which fills the field once. Detach
 * returns the pointer and empties the field, after which Attach can be called again. Attach and
 * Detach log their start and end, the end in a finally block so it is logged on exceptions too.
 */
using Selnevel.iW.Wrapper.CPDFL.Common;
using System;
using Selnevel.iW.Common.Library.Log;

namespace Selnevel.iW.Wrapper.CPDFL.Managed
{
    public class CIwDALVINIARedactAnnotation : CIwDALVINIAAnnotation
    {
        internal static CIwLogger s_logger = CIwLogManager.GetLogger("PDM");

        /// <summary>
        /// Construction fails with ArgumentNullException for a null pointer; the exception is
        /// raised inside Attach and rethrown here.
        /// </summary>
        public unsafe CIwDALVINIARedactAnnotation(DALVINIA.ICNPLRedactAnnotation* _poDALVINIARedactAnnotation)
        {
            String l_strMethodName = null;

            try
            {
                l_strMethodName = "CIwDALVINIARedactAnnotation.CIwDALVINIARedactAnnotation";
                s_logger.LogFunctionStart(l_strMethodName);

                Attach(_poDALVINIARedactAnnotation);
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

        /// <summary>
        /// Attaches nothing; an instance built this way gets a native pointer from this class only
        /// through a later Attach.
        /// </summary>
        public CIwDALVINIARedactAnnotation()
        {
            String l_strMethodName = null;

            l_strMethodName = "CIwDALVINIARedactAnnotation.CIwDALVINIARedactAnnotation";
            s_logger.LogFunctionStart(l_strMethodName);

            s_logger.LogFunctionEnd(l_strMethodName);
        }

        /// <summary>
        /// Returns "Selnevel.iW.Wrapper.CPDFL.Managed.CIwDALVINIARedactAnnotation" regardless of
        /// which pointer is held.
        /// </summary>
        public override String ToString()
        {
            Type l_type = null;

            l_type = typeof(CIwDALVINIARedactAnnotation);

            String l_str = l_type.FullName;

            return l_str;
        }

        /// <summary>
        /// Stores the pointer only when it is non-null and the field is empty. A second attach
        /// throws InvalidOperationException rather than replacing the held pointer.
        /// </summary>
        public unsafe void Attach(DALVINIA.ICNPLRedactAnnotation* _poDALVINIARedactAnnotation)
        {
            String l_strMethodName = null;

            try
            {
                l_strMethodName = "CIwDALVINIARedactAnnotation.Attach";
                s_logger.LogFunctionStart(l_strMethodName);

                if (_poDALVINIARedactAnnotation != null)
                {
                    if (null == m_poDALVINIAAnnotation)
                    {
                        m_poDALVINIAAnnotation = (DALVINIA.ICNPLAnnotation*)_poDALVINIARedactAnnotation;
                    }
                    else
                    {
                        throw new InvalidOperationException();
                    }
                }
                else
                {
                    throw new ArgumentNullException("_poDALVINIARedactAnnotation");
                }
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

        /// <summary>
        /// Casts the field back to the redaction type, nulls it and returns it; with no pointer
        /// held it throws InvalidOperationException.
        /// </summary>
        public unsafe DALVINIA.ICNPLRedactAnnotation* Detach()
        {
            String l_strMethodName = null;
            DALVINIA.ICNPLRedactAnnotation* l_poDALVINIARedactAnnotation = null;

            try
            {
                l_strMethodName = "CIwDALVINIARedactAnnotation.Detach";
                s_logger.LogFunctionStart(l_strMethodName);

                if (null != m_poDALVINIAAnnotation)
                {
                    l_poDALVINIARedactAnnotation = (DALVINIA.ICNPLRedactAnnotation*)m_poDALVINIAAnnotation;
                    m_poDALVINIAAnnotation = null;
                }
                else
                {
                    throw new InvalidOperationException();
                }
            }
            catch (Exception e)
            {
                throw e;
            }
            finally
            {
                s_logger.LogFunctionEnd(l_strMethodName);
            }

            return l_poDALVINIARedactAnnotation;
        }

    }
}
