using System;
using System.Globalization;

namespace Selnevel.iW.Wrapper.CPDFL.ThreadManaged
{
    /// <summary>
    /// Material settings blackening management.
    /// </summary>
    public class CIwDALVINIARedactAnnotation : CIwDALVINIAAnnotation
    {
        /// <summary>
        /// Leaves the managed annotation and thread unset.
        /// </summary>
        internal CIwDALVINIARedactAnnotation()
        {            
        }

        /// <summary>
        /// Constructor of hide annotation creation class.
        /// </summary>
        /// <param name="Managed.CIwDALVINIARedactAnnotation">i_attachRedactAnnotation(Granted object.)</param>
        /// <param name="CIwSynchronousThread">i_attachThread(I delegate the thread.)</param>
        /// <returns>none.</returns>
        public CIwDALVINIARedactAnnotation(Managed.CIwDALVINIARedactAnnotation i_attachRedactAnnotation, CIwSynchronousThread i_attachThread)
        {
            try
            {
                Managed.CIwDALVINIAAnnotation convertedManagedRedactAnnotation = null;

                #region Entering Check.

                if (null == i_attachRedactAnnotation)
                {
                    var exception = new ArgumentNullException("i_attachRedactAnnotation");
                    CIwDefines.LOGGER.LogError("{0}, InnerException : {1}", exception.Message, exception.InnerException);

                    throw exception;
                }

                if (null == i_attachThread)
                {
                    var exception = new ArgumentNullException("i_attachThread");
                    CIwDefines.LOGGER.LogError("{0}, InnerException : {1}", exception.Message, exception.InnerException);

                    throw exception;
                }

                #endregion

                // Attached through the inherited Attach. This class adds no calls of its own, so
                // every operation comes from CIwDALVINIAAnnotation and runs on the thread set below.
                convertedManagedRedactAnnotation = i_attachRedactAnnotation;

                Attach(convertedManagedRedactAnnotation);
                
                CIwThread = i_attachThread;
            }
            finally
            {

            }
        }

        #region Override

        public override String ToString()
        {
            // Formatted with the current culture as "Base : " followed by the base description.
            return String.Format(CultureInfo.CurrentCulture,
                                 "Base : {0}",
                                 base.ToString());
        }

        #endregion
    }
}
