using System;
using Selnevel.iW.Common.Library.Log;
namespace Selnevel.iW.Wrapper.CPDFL.Managed
{
    public class CIwDALVINIALineAnnotation : CIwDALVINIAAnnotation
    {
        internal static CIwLogger s_logger = CIwLogManager.GetLogger("PDM");

        #region Constructors and Finalizers

        /// <summary>
        /// Attach rejects null with ArgumentNullException. The end of construction is logged even
        /// then.
        /// </summary>
        public unsafe CIwDALVINIALineAnnotation(DALVINIA.ICNPLLineAnnotation* _poDALVINIALineAnnotation)
        {
            string methodName = null;

            methodName = "CIwDALVINIALineAnnotation.CIwDALVINIALineAnnotation";
            try
            {
                s_logger.LogFunctionStart(methodName, null, null);
                Attach(_poDALVINIALineAnnotation);
            }
            catch (ArgumentNullException)
            {
                throw;
            }
            catch (Exception)
            {
                throw;
            }
            finally
            {
                s_logger.LogFunctionEnd(methodName, null, null);
            }
        }

        /// <summary>
        /// Starts with the inherited slot empty, so Detach throws until Attach runs.
        /// </summary>
        public CIwDALVINIALineAnnotation()
        {
            string methodName = null;

            methodName = "CIwDALVINIALineAnnotation.CIwDALVINIALineAnnotation";
            s_logger.LogFunctionStart(methodName, null, null);
            s_logger.LogFunctionEnd(methodName, null, null);
        }

        #endregion

        #region Public methods

        /// <summary>
        /// Reports this class name even for derived instances, since typeof is fixed at compile
        /// time.
        /// </summary>
        public override string ToString()
        {
            Type type = null;
            type = typeof(CIwDALVINIALineAnnotation);
            var result = type.FullName;
            return result;
        }

        public unsafe void Attach(DALVINIA.ICNPLLineAnnotation* _poDALVINIALineAnnotation)
        {
            string methodName = null;

            methodName = "CIwDALVINIALineAnnotation.Attach";
            try
            {
                s_logger.LogFunctionStart(methodName, null, null);
                // Null is rejected before the slot is examined, so the error is always
                // ArgumentNullException.
                if (_poDALVINIALineAnnotation != null)
                {
                    // The base slot is shared by all annotation kinds. Any pointer already there
                    // makes this Attach throw.
                    if (m_poDALVINIAAnnotation == null)
                    {
                        m_poDALVINIAAnnotation =
                            (DALVINIA.ICNPLAnnotation*)_poDALVINIALineAnnotation;
                    }
                    else
                    {
                        var ex2 = new InvalidOperationException();
                        throw ex2;
                    }
                }
                else
                {
                    var ex = new ArgumentNullException("_poDALVINIALineAnnotation");
                    throw ex;
                }
            }
            catch (Exception)
            {
                throw;
            }
            finally
            {
                s_logger.LogFunctionEnd(methodName, null, null);
            }
        }

        public unsafe DALVINIA.ICNPLLineAnnotation* Detach()
        {
            string methodName = null;

            methodName = "CIwDALVINIALineAnnotation.Detach";
            var result = (DALVINIA.ICNPLLineAnnotation*)0;
            try
            {
                s_logger.LogFunctionStart(methodName, null, null);
                if (m_poDALVINIAAnnotation != null)
                {
                    // Unchecked cast: the slot must have been filled through this class's Attach.
                    result =
                        (DALVINIA.ICNPLLineAnnotation*)m_poDALVINIAAnnotation;
                    // Emptying the slot hands the pointer back and permits a new Attach.
                    m_poDALVINIAAnnotation = null;
                }
                else
                {
                    var ex = new InvalidOperationException();
                    throw ex;
                }
            }
            catch (Exception)
            {
                throw;
            }
            finally
            {
                s_logger.LogFunctionEnd(methodName, null, null);
            }
            DALVINIA.ICNPLLineAnnotation* result2 = result;
            return result2;
        }

        #endregion
    }
}
