using System;
using System.Globalization;
using Selnevel.iW.Wrapper.CPDFL.ThreadManaged;

namespace Selnevel.iW.Wrapper.CPDFL.ThreadManaged
{
    /// <summary>
    /// DALVINIA Circle type annotation class
    /// </summary>
    public class CIwDALVINIACircleAnnotation : CIwDALVINIAAnnotation
    {
        #region Constructor and others

        /// <summary>
        /// Initializes a new instance of the <see cref="CIwDALVINIACircleAnnotation"/> class.
        /// </summary>
        internal CIwDALVINIACircleAnnotation()
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="CIwDALVINIACircleAnnotation"/> class.
        /// </summary>
        /// <param name="i_attachCircleAnnotation">The attach circle annotation.</param>
        /// <param name="i_attachThread">The attach thread.</param>
        public CIwDALVINIACircleAnnotation(Managed.CIwDALVINIACircleAnnotation i_attachCircleAnnotation, CIwSynchronousThread i_attachThread)
        {
            // These checks repeat the base constructor's because this constructor chains to the
            // parameterless base constructor, which checks nothing. The same order applies:
            // validate both arguments, attach, then set the thread.
            try
            {
                Managed.CIwDALVINIAAnnotation managedAnnotation = null;

                if (null == i_attachCircleAnnotation)
                {
                    ArgumentNullException argumentNullException = new ArgumentNullException("i_attachCircleAnnotation");
                    CIwDefines.LOGGER.LogError("{0}, InnerException : {1}", argumentNullException.Message, argumentNullException.InnerException);
                    throw argumentNullException;
                }

                if (null == i_attachThread)
                {
                    ArgumentNullException argumentNullException = new ArgumentNullException("i_attachThread");
                    CIwDefines.LOGGER.LogError("{0}, InnerException : {1}", argumentNullException.Message, argumentNullException.InnerException);
                    throw argumentNullException;
                }

                // The circle annotation is stored as the base type. Circle-specific members of the
                // managed object need a cast back from ManagedAnnotation.
                managedAnnotation = i_attachCircleAnnotation;
                this.Attach(managedAnnotation);
                this.CIwThread = i_attachThread;
            }
            finally
            {
            }
        }
        #endregion ////Constructor and others

        #region public methods

        /// <summary>
        /// Converts to string
        /// </summary>
        /// <returns> base : {0}".</returns>
        public override string ToString()
        {
            // base.ToString reports the runtime type, so this gives, for example, "Base :
            // Selnevel.iW.Wrapper.CPDFL.ThreadManaged.CIwDALVINIACircleAnnotation".
            return string.Format(CultureInfo.CurrentCulture, "Base : {0}", base.ToString());
        }
        #endregion ////public methods
    }
}
