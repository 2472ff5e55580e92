/*
 * Wraps a managed underline annotation so that its calls run on a CIwSynchronousThread. The
 * constructor hands the managed object to the base class through Attach and keeps the thread in
 * CIwThread. GetQuadPoints first checks access with verifyAccessThreadManaged, then runs the
 * managed call in a delegate on that thread. Exceptions from the managed side are logged inside
 * the delegate and checked by CIwCommon.verifyWrapperException after Run returns.
 */
namespace Selnevel.iW.Wrapper.CPDFL.ThreadManaged
{
    using System;
    using System.Globalization;

    using ManagedCommon        = Selnevel.iW.Wrapper.CPDFL.Common;
    using ManagedWrapper       = Selnevel.iW.Wrapper.CPDFL.Managed;
    
    /// <summary>Class of the underline annotation.[ThreadManaged]</summary>
    public class CIwDALVINIAUnderlineAnnotation : CIwDALVINIAAnnotation
    {
        #region property privates

        /// <summary>
        /// Uses an as cast on the base ManagedAnnotation, giving null if nothing is attached or the
        /// attached object is not an underline annotation.
        /// </summary>
        private ManagedWrapper.CIwDALVINIAUnderlineAnnotation ManagedUnderlineAnnotation
        {
            get { return this.ManagedAnnotation as ManagedWrapper.CIwDALVINIAUnderlineAnnotation; }
        }

        #endregion

        #region Constructor

        /// <summary>
        /// Leaves the managed object and the thread unset; GetQuadPoints depends on both.
        /// </summary>
        internal CIwDALVINIAUnderlineAnnotation()
        {
        }

        /// <summary>Standard constructor</summary>
        ///  <param name = "i_attachUnderlineAnnotation">Inherent object</param>
        /// <param name = "i_attachThread">Thread object for execution Wrapper CPDFL functions</param>
        public CIwDALVINIAUnderlineAnnotation(ManagedWrapper.CIwDALVINIAUnderlineAnnotation i_attachUnderlineAnnotation, CIwSynchronousThread i_attachThread)

        {
            try
            {
                ManagedWrapper.CIwDALVINIAAnnotation annotation = null;
                // The annotation is checked before the thread, and both before anything is
                // attached, so a null argument leaves the instance untouched apart from the logged
                // error.
                if (i_attachUnderlineAnnotation == null)
                {
                    var exception = new ArgumentNullException("i_attachUnderlineAnnotation");
                    CIwDefines.LOGGER.LogError("{0}, InnerException : {1}", exception.Message, exception.InnerException);
                    throw exception;
                }
                if (i_attachThread == null)
                {
                    var exception = new ArgumentNullException("i_attachThread");
                    CIwDefines.LOGGER.LogError("{0}, InnerException : {1}", exception.Message, exception.InnerException);
                    throw exception;
                }

                annotation = i_attachUnderlineAnnotation;
                // Attach expects the base annotation type, so the typed argument goes through the
                // widened local.
                base.Attach(annotation);
                this.CIwThread = i_attachThread;
            }
            finally
            {
            }
        }

        #endregion

        #region toString

        /// <summary>Returns the content as a character string</summary> 
        /// <returns>String containing the contents of the object</returns>
        public override string ToString()
        {
            return string.Format(CultureInfo.CurrentCulture, "Base : {0}",
                base.ToString());
        }

        #endregion        

        #region Function call

        /// <summary>Gets the array of the distorted rectangle in underline annotation.</summary>
        /// <returns>Array of the distorted rectangle</returns>
        /// <exception cref="CIwException.CIwFunctionFailedException">wrapperException is null</exception>
        public ManagedCommon.CIwDQuad[] GetQuadPoints()
        {
            Exception wrapperException = null;
            ManagedCommon.CIwDQuad[] dQuad = null;
            try
            {
                this.verifyAccessThreadManaged();
                // Every exception is caught inside the delegate, logged and stored rather than
                // propagated out of Run.
                this.CIwThread.Run(delegate
                {
                    try
                    {
                        dQuad = this.ManagedUnderlineAnnotation.GetQuadPoints();
                    }
                    catch (Exception exception)
                    {
                        CIwDefines.LOGGER.LogErrorException(exception);
                        wrapperException = exception;
                    }
                });
                // Runs on the calling side once Run has returned; the stored error, if any, is
                // handled only here.
                CIwCommon.verifyWrapperException(wrapperException);
            }
            finally
            {
            }
            // Remains null if the managed call failed and the check above let execution continue.
            return dQuad;
        }
        #endregion
    }
}
