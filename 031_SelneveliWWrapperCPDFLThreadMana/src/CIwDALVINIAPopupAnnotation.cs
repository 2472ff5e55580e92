/*
 * Adds open-flag access and parent lookup for a popup annotation on top of the inherited
 * annotation wrapper. The constructor checks both arguments, attaches the managed popup through
 * the inherited Attach and then sets the inherited CIwThread. Each public method runs the
 * inherited thread check and makes its managed call inside a delegate on CIwThread.Run. It logs
 * and stores any exception caught there and passes it to CIwCommon.verifyWrapperException after
 * Run returns. GetParent turns the managed parent into a thread-managed wrapper that shares this
 * object's thread.
 */
using System;
using System.Globalization;

namespace Selnevel.iW.Wrapper.CPDFL.ThreadManaged
{
    public class CIwDALVINIAPopupAnnotation : CIwDALVINIAAnnotation
    {
        /// <summary>
        /// Downcasts the inherited ManagedAnnotation with as, so it is null when nothing is
        /// attached or the attached object is not a popup. Calls through it then throw inside the
        /// delegate and are caught there.
        /// </summary>
        private Managed.CIwDALVINIAPopupAnnotation ManagedPopupAnnotation
        {
            get
            {
                return ManagedAnnotation as Managed.CIwDALVINIAPopupAnnotation; 
            }
        }

        /// <summary>
        /// Attaches nothing and sets no thread in this class.
        /// </summary>
        internal CIwDALVINIAPopupAnnotation()
        {
        }

        /// <summary>
        /// Constructor of the pop-up display management class.
        /// </summary>
        /// <param name="Managed.CIwDALVINIAPopupAnnotation">i_attachPopupAnnotation(Granted object.)</param>
        /// <param name="CIwSynchronousThread">i_attachThread(I delegate the thread.)</param>
        /// <returns>none.</returns>
        public CIwDALVINIAPopupAnnotation(Managed.CIwDALVINIAPopupAnnotation i_attachPopupAnnotation, CIwSynchronousThread i_attachThread)
        {
            try
            {
                Managed.CIwDALVINIAAnnotation convertedManagedPopupAnnotation = null;

                #region Entering Check.

                if (null == i_attachPopupAnnotation)
                {
                    var exception = new ArgumentNullException("i_attachPopupAnnotation");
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

                // The popup is held as the base managed annotation type before it goes to the
                // inherited Attach.
                convertedManagedPopupAnnotation = i_attachPopupAnnotation;

                Attach(convertedManagedPopupAnnotation);
                
                // Set only after Attach has returned.
                CIwThread = i_attachThread;
            }
            finally
            {

            }
        }

        #region Override

        public override String ToString()
        {
            // Returns "Base : " followed by the base ToString text.
            return String.Format(CultureInfo.CurrentCulture,
                                 "Base : {0}",
                                 base.ToString());
        }

        #endregion
 
        #region Methods

        /// <summary>
        /// Acquire the open flag of the popup.
        /// </summary>
        /// <param name="o_open">Popup open flag.</param>
        /// <returns>none.</returns>
        public void GetOpenFlag(ref Boolean o_open)
        {
            Exception wrapperException = null;
            // A ref parameter cannot be captured by the anonymous method, so the flag goes through
            // this local. The caller's value is the starting value passed to the managed call.
            Boolean open = o_open;
            try
            {
                verifyAccessThreadManaged();
 
                CIwThread.Run(delegate
                {
                    try
                    {
                        ManagedPopupAnnotation.GetOpenFlag(ref open);
                    }
                    catch (Exception managedException)
                    {
                        CIwDefines.LOGGER.LogErrorException(managedException);
                        wrapperException = managedException;
                    }
                });
                CIwCommon.verifyWrapperException(wrapperException);
                // Copied back only once verifyWrapperException returns. If it throws, o_open keeps
                // the caller's value.
                o_open = open;
            }
            finally
            {
            }
        }

        /// <summary>
        /// Get the work note that is the source of drawing "Popup".
        /// </summary>
        /// <returns>Include information of text annotation that become parent element of subject.</returns>
        public CIwDALVINIAAnnotation GetParent()
        {
            Exception wrapperException = null;
            CIwDALVINIAAnnotation annotation = null;
            try
            {
                verifyAccessThreadManaged();
 
                CIwThread.Run(delegate
                {
                    try
                    {
                        // Both the managed lookup and the wrapping run inside the delegate, so any
                        // exception from either step is caught and stored the same way.
                        Managed.CIwDALVINIAAnnotation parentAnnot = null;
                        parentAnnot = ManagedPopupAnnotation.GetParent();

                        // The new wrapper is given this object's CIwThread, so calls on the parent
                        // go through the same thread as calls on this popup.
                        annotation = CIwCommon.CreateAnnotationInstance(parentAnnot, CIwThread);
                    }
                    catch (Exception managedException)
                    {
                        CIwDefines.LOGGER.LogErrorException(managedException);
                        wrapperException = managedException;
                    }
                });
                CIwCommon.verifyWrapperException(wrapperException);
            }
            finally
            {
            }
            // Null if the delegate threw before assigning the wrapper.
            return annotation;
        }

        /// <summary>
        /// Set the open flag.
        /// </summary>
        /// <param name="i_open">Set to open flag.</param>
        /// <returns>none.</returns>
        public void SetOpenFlag(Boolean i_open)
        {
            Exception wrapperException = null;

            try
            {
                verifyAccessThreadManaged();

                CIwThread.Run(delegate
                {
                    try
                    {                        
                        // The flag is forwarded unchanged, and the method returns nothing to show
                        // whether it took effect.
                        ManagedPopupAnnotation.SetOpenFlag(i_open);
                    }
                    catch (Exception managedException)
                    {
                        CIwDefines.LOGGER.LogErrorException(managedException);
                        wrapperException = managedException;
                    }
                });
                CIwCommon.verifyWrapperException(wrapperException);
            }
            finally
            {
            }
        }

        #endregion
    }
}
