/*
 * Holds a managed reader-extension object together with a CIwSynchronousThread and offers only
 * attach and detach of that object. The public constructor checks both arguments, attaches the
 * managed object and then stores the thread in a protected property that derived classes can read
 * and replace. Attach and Detach enforce a single slot: Attach throws while an object is held, and
 * Detach throws while none is held.
 */
using System;

namespace Selnevel.iW.Wrapper.CPDFL.ThreadManaged
{
    public class CIwDALVINIAReaderExtension
    {
        /// <summary>
        /// Null until Attach and again after Detach.
        /// </summary>
        private Managed.CIwDALVINIAReaderExtension m_managedReaderExtension;

        /// <summary>
        /// Protected, so derived classes can set the thread; the internal parameterless constructor
        /// leaves it null.
        /// </summary>
        protected CIwSynchronousThread CIwThread { get; set; }

        #region Constructor and Destructor
        
        /// <summary>
        /// Leaves both the managed object and the thread unset.
        /// </summary>
        internal CIwDALVINIAReaderExtension()
        {
        }        
        
        public CIwDALVINIAReaderExtension(Managed.CIwDALVINIAReaderExtension i_attachReaderExtension, CIwSynchronousThread i_attachThread)
        {
            try
            {
                #region Entering Check.
                if (null == i_attachReaderExtension)
                {
                    var exception = new ArgumentNullException("i_attachReaderExtension");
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

                // On a fresh instance the slot is empty, so Attach can only fail on its null
                // check, which the argument has already passed.
                Attach(i_attachReaderExtension);
                
                CIwThread = i_attachThread;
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
        
        public void Attach(Managed.CIwDALVINIAReaderExtension i_attachReaderExtension)
        {
            try
            {
                #region Entering Check.

                if (null == i_attachReaderExtension)
                {
                    var exception = new ArgumentNullException("i_attachReaderExtension");
                    CIwDefines.LOGGER.LogError("{0}, InnerException : {1}", exception.Message, exception.InnerException);

                    throw exception;
                }

                // Attaching again without a Detach throws, and the first object stays attached.
                if (null != m_managedReaderExtension)
                {
                    var exception = new InvalidOperationException();
                    CIwDefines.LOGGER.LogError("{0}, InnerException : {1}", exception.Message, exception.InnerException);

                    throw exception;
                }

                #endregion

                m_managedReaderExtension = i_attachReaderExtension;
            }
            finally
            {

            }
        }

        public Managed.CIwDALVINIAReaderExtension Detach()
        {
            Managed.CIwDALVINIAReaderExtension returnDetachObject = null;

            try
            {
                #region Entering Check.

                // Detach on an empty slot throws. For example, Detach twice in a row fails on the
                // second call.
                if (null == m_managedReaderExtension)
                {
                    var exception = new InvalidOperationException();
                    CIwDefines.LOGGER.LogError("{0}, InnerException : {1}", exception.Message, exception.InnerException);

                    throw exception;
                }

                #endregion

                returnDetachObject = m_managedReaderExtension;
                // Emptying the slot lets Attach take a new object. CIwThread is left as it was.
                m_managedReaderExtension = null;
            }
            finally
            {

            }

            return returnDetachObject;
        }
       
        #endregion
    }
}
