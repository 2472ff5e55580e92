/*
 * Wraps one managed PDFA conversion-info object together with a CIwSynchronousThread and forwards
 * its two queries to that thread. The public constructor checks both arguments, attaches the
 * managed object through Attach and only then stores the thread. Each query first checks that a
 * thread is present. It then runs the managed call inside a delegate passed to m_thread.Run,
 * catches, logs and stores any exception there, and hands that exception to
 * CIwCommon.verifyWrapperException once Run returns. Attach and Detach keep a one-slot ownership
 * rule: a second Attach fails until Detach has emptied the slot.
 */
using System;

namespace Selnevel.iW.Wrapper.CPDFL.ThreadManaged
{
    public class CIwCNPLPDFAConversionInfo
    {
        /// <summary>
        /// Holds the attached managed object, or null after Detach. Attach refuses to replace a
        /// non-null value, so at most one managed object is held at a time.
        /// </summary>
        private Managed.CIwCNPLPDFAConversionInfo m_managedPDFAConversionInfo;
 
        /// <summary>
        /// Set only by the public constructor and never cleared, not even by Detach.
        /// verifyAccessThreadManaged tests only this field.
        /// </summary>
        private CIwSynchronousThread m_thread;

        #region Constructor and Destructor
 
        public CIwCNPLPDFAConversionInfo(Managed.CIwCNPLPDFAConversionInfo i_attachPDFAConversionInfo, CIwSynchronousThread i_attachThread)
        {
            try
            {
                #region Entering Check.

                if (null == i_attachPDFAConversionInfo)
                {
                    // A freshly built exception has no inner exception, so the InnerException slot
                    // in the log line always formats as empty. The exception is logged before it
                    // is thrown.
                    var exception = new ArgumentNullException("i_attachPDFAConversionInfo");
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

                // Attach runs before the thread is stored. On a new instance the slot is empty and
                // the argument was already checked, so neither of Attach's checks can fire here.
                Attach(i_attachPDFAConversionInfo);

                m_thread = i_attachThread;
            }
            finally
            {

            }
        }

        #endregion

        #region Override

        public override String ToString()
        {
            return this.GetType().FullName;
        }

        #endregion
 
        #region Methods
 
        public void Attach(Managed.CIwCNPLPDFAConversionInfo i_attachPDFAConversionInfo)
        {
            try
            {
                #region Entering Check.

                if (null == i_attachPDFAConversionInfo)
                {
                    var exception = new ArgumentNullException("i_attachPDFAConversionInfo");
                    CIwDefines.LOGGER.LogError("{0}, InnerException : {1}", exception.Message, exception.InnerException);

                    throw exception;
                }

                // Refuses to overwrite an attached object. For example, Attach(a) followed by
                // Attach(b) throws InvalidOperationException and leaves a attached; Detach must
                // come in between.
                if (null != m_managedPDFAConversionInfo)
                {
                    var exception = new InvalidOperationException();
                    CIwDefines.LOGGER.LogError("{0}, InnerException : {1}", exception.Message, exception.InnerException);

                    throw exception;
                }

                #endregion

                m_managedPDFAConversionInfo = i_attachPDFAConversionInfo;
            }
            finally
            {

            }
        }

        public Managed.CIwCNPLPDFAConversionInfo Detach()
        {
            Managed.CIwCNPLPDFAConversionInfo returnDetachObject = null;

            try
            {
                #region Entering Check.

                // Detaching twice in a row throws on the second call, because the first call set
                // the field to null.
                if (null == m_managedPDFAConversionInfo)
                {
                    var exception = new InvalidOperationException();
                    CIwDefines.LOGGER.LogError("{0}, InnerException : {1}", exception.Message, exception.InnerException);

                    throw exception;
                }

                #endregion

                returnDetachObject = m_managedPDFAConversionInfo;
                // Clearing the field lets Attach accept a new object. m_thread is kept, so a later
                // query still reaches Run with a null managed object, and the exception that
                // follows is caught inside the delegate like any other.
                m_managedPDFAConversionInfo = null;
            }
            finally
            {

            }

            return returnDetachObject;
        }
        
        public Common.IwPDFAErrorCode GetPDFAError()
        {
            Exception wrapperException = null;
            Common.IwPDFAErrorCode errorCode = Common.IwPDFAErrorCode.None;
            try
            {
                // Throws InvalidOperationException before any work when no thread was set.
                verifyAccessThreadManaged();

                // The result and the exception are captured in locals and read after Run returns,
                // so this method relies on Run having finished the delegate by then.
                m_thread.Run(delegate
                {
                    try
                    {
                        errorCode = m_managedPDFAConversionInfo.GetPDFAError();
                    }
                    catch (Exception managedException)
                    {
                        // Exceptions are caught inside the delegate and carried out through
                        // wrapperException rather than escaping on the other thread.
                        CIwDefines.LOGGER.LogErrorException(managedException);
                        wrapperException = managedException;
                    }
                });
                // Receives null when the managed call returned normally.
                CIwCommon.verifyWrapperException(wrapperException);
            }
            finally
            {
            }
            // Stays None if the delegate never assigned a value.
            return errorCode;
        }

        public int[] GetErrorPageNumber()
        {
            Exception wrapperException = null;
            int[] returnErrorPageArray = null;
            try
            {
                verifyAccessThreadManaged();

                m_thread.Run(delegate
                {
                    try
                    {
                        // The array reference from the managed call is passed back unchanged, and
                        // a null result stays null.
                        returnErrorPageArray = m_managedPDFAConversionInfo.GetErrorPageNumber();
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
            return returnErrorPageArray;
        }

        #endregion

        #region protected function
        
        private void verifyAccessThreadManaged()
        {
            if (m_thread == null)
            {
                var exception = new System.InvalidOperationException();
                CIwDefines.LOGGER.LogError("{0}, InnerException : {1}", exception.Message, exception.InnerException);
                throw exception;
            }
        }

        #endregion
    }
}
