/*
 * Holds a native squiggly annotation pointer in the inherited m_poDALVINIAAnnotation field and
 * adds no native calls of its own beyond storing and releasing it. The pointer constructor hands
 * its argument to Attach, which takes a pointer only while the field is empty. Detach gives the
 * pointer back and leaves the field empty for the next Attach. Start and end of Attach and Detach
 * are logged, the end from a finally block so failures are logged as well.
 */
using Selnevel.iW.Wrapper.CPDFL.Common;
using System;
using Selnevel.iW.Common.Library.Log;

namespace Selnevel.iW.Wrapper.CPDFL.Managed
{
    public class CIwDALVINIASquigglyAnnotation : CIwDALVINIAAnnotation
    {
        internal static CIwLogger s_logger = CIwLogManager.GetLogger("PDM");

        /// <summary>
        /// Goes through Attach, so a null argument ends construction with ArgumentNullException,
        /// rethrown here.
        /// </summary>
        public unsafe CIwDALVINIASquigglyAnnotation(DALVINIA.ICNPLSquigglyAnnotation* _poDALVINIASquigglyAnnotation)
        {
            String l_strMethodName = null;
    
            try
            {
                l_strMethodName = "CIwDALVINIASquigglyAnnotation.CIwDALVINIASquigglyAnnotation";
                s_logger.LogFunctionStart(l_strMethodName);
    
                Attach(_poDALVINIASquigglyAnnotation);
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
        /// Creates the wrapper with no pointer attached by this class; Attach must be called to
        /// give it one.
        /// </summary>
        public CIwDALVINIASquigglyAnnotation()
        {
            String l_strMethodName = null;
    
            l_strMethodName = "CIwDALVINIASquigglyAnnotation.CIwDALVINIASquigglyAnnotation";
            s_logger.LogFunctionStart(l_strMethodName);
    
            s_logger.LogFunctionEnd(l_strMethodName);
        }

        /// <summary>
        /// Always yields "Selnevel.iW.Wrapper.CPDFL.Managed.CIwDALVINIASquigglyAnnotation", not
        /// anything read from the annotation.
        /// </summary>
        public override String ToString()
        {
            Type l_type = null;
    
            l_type = typeof(CIwDALVINIASquigglyAnnotation);
    
            String l_str = l_type.FullName;
    
            return l_str;
        }

        /// <summary>
        /// Takes the pointer only if it is non-null and nothing is held; an already-held pointer
        /// makes it throw InvalidOperationException instead of overwriting.
        /// </summary>
        public unsafe void Attach(DALVINIA.ICNPLSquigglyAnnotation* _poDALVINIASquigglyAnnotation)
        {
            String l_strMethodName = null;
    
            try
            {
                l_strMethodName = "CIwDALVINIASquigglyAnnotation.Attach";
                s_logger.LogFunctionStart(l_strMethodName);
    
                if (_poDALVINIASquigglyAnnotation != null)
                {
                    if (null == m_poDALVINIAAnnotation)
                    {
                        m_poDALVINIAAnnotation = (DALVINIA.ICNPLAnnotation*)_poDALVINIASquigglyAnnotation;
                    }
                    else
                    {
                        throw new InvalidOperationException();
                    }
                }
                else
                {
                    throw new ArgumentNullException("_poDALVINIASquigglyAnnotation");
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
        /// Returns the held pointer cast to the squiggly type and sets the field to null; calling
        /// it when nothing is held throws InvalidOperationException.
        /// </summary>
        public unsafe DALVINIA.ICNPLSquigglyAnnotation* Detach()
        {
            String l_strMethodName = null;
            DALVINIA.ICNPLSquigglyAnnotation* l_poDALVINIASquigglyAnnotation = null;
    
            try
            {
                l_strMethodName = "CIwDALVINIASquigglyAnnotation.Detach";
                s_logger.LogFunctionStart(l_strMethodName);
    
                if (null != m_poDALVINIAAnnotation)
                {
                    l_poDALVINIASquigglyAnnotation = (DALVINIA.ICNPLSquigglyAnnotation*)m_poDALVINIAAnnotation;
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
    
            return l_poDALVINIASquigglyAnnotation;
        }

    }
}
