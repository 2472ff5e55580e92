using System;
using Selnevel.iW.Wrapper.CPDFL.Common;

namespace Selnevel.iW.Wrapper.CPDFL.ThreadManaged
{
    /// <summary>
    /// This object child object about copy manipulation of EditObject.<br />
    /// It is generated with a function for copying EditObject by DALVINIAContentsEditor.CopyObject.
    /// </summary>
    public class CIwDALVINIACopyInfo
    {
        //===================================
        //
        //    Attribute
        //
        //===================================
        #region Attribute

        private Managed.CIwDALVINIACopyInfo m_managedCopyInfo;      // <!-- C++ Wrapper Class Attribute

        /// <summary>
        /// Set only by the two-argument constructor. An instance from the public parameterless
        /// constructor has no thread, and IsValid then throws from verifyAccessThreadManaged.
        /// </summary>
        private CIwSynchronousThread m_thread;                  // <!-- SynchronousThread Object


        #endregion

        //===================================
        //
        //    Constructor/Destructor
        //
        //===================================
        #region Constructor/Destructor

        /// <summary>
        /// Constructor.
        /// </summary>
        public CIwDALVINIACopyInfo()
        { }

        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="i_attachCopyInfo">[IN] Attach target CopyInfo.</param>
        /// <param name="i_attachThread">[IN] Thread to attach</param>
        /// <exception cref="System.InvalidOperationException">
        /// Managed object attach in constructor is executed.
        /// </exception>
        public CIwDALVINIACopyInfo(Managed.CIwDALVINIACopyInfo i_attachCopyInfo, CIwSynchronousThread i_attachThread)
        {
            try
            {
                // Only the first null argument is reported. When both are null the exception names
                // i_attachCopyInfo, because the thread check below is skipped once a name is set.
                String strParamNameToThrow = null;

                if (null == i_attachCopyInfo)
                {
                    strParamNameToThrow = "i_attachCopyInfo";
                }

                if ((null == strParamNameToThrow) && (null == i_attachThread))
                {
                    strParamNameToThrow = "i_attachThread";
                }

                if (null != strParamNameToThrow)
                {
                    ArgumentNullException argumentNullException = new ArgumentNullException(strParamNameToThrow);
                    CIwDefines.LOGGER.LogError("{0}, InnerException : {1}", argumentNullException.Message, argumentNullException.InnerException);
                    throw argumentNullException;
                }

                // Attach runs before the thread is stored, so a failed Attach leaves no thread
                // behind.
                this.Attach(i_attachCopyInfo);

                m_thread = i_attachThread;
            }
            finally
            {
            }
        }

        #endregion

        //===================================
        //
        //    Public
        //
        //===================================
        #region Method

        /// <summary>
        /// Get the type name string.
        /// </summary>
        /// <returns>Name of this type</returns>
        public override String ToString()
        {
            return this.GetType().FullName;
        }

        /// <summary>
        /// To put (absorb) C++ wrapper.<br />
        /// This method makes C# wrapper and C++/CLI Managed and C++ (Native) in many cases.
        /// </summary>
        /// <param name="i_attachCopyInfo">[IN] Attachment object DALVINIACopyInfo</param>
        /// <exception cref="System.ArgumentNullException">
        /// i_attachCopyInfo is Null
        /// </exception>
        /// <exception cref="System.InvalidOperationException">
        /// m_managedCopyInfo is not Null
        /// </exception>
        public void Attach(Managed.CIwDALVINIACopyInfo i_attachCopyInfo)
        {
            try
            {
                // Same rules as the editor's Attach. A null argument throws ArgumentNullException,
                // and an already attached object throws InvalidOperationException and keeps its
                // current value.
                if (null != i_attachCopyInfo)
                {
                    if (null == m_managedCopyInfo)
                    {

                        m_managedCopyInfo = i_attachCopyInfo;
                    }
                    else
                    {
                        InvalidOperationException invalidOperationException = new InvalidOperationException();
                        CIwDefines.LOGGER.LogError("{0}, InnerException : {1}", invalidOperationException.Message, invalidOperationException.InnerException);
                        throw invalidOperationException;
                    }
                }
                else
                {
                    ArgumentNullException argumentNullException = new ArgumentNullException("i_attachCopyInfo");
                    CIwDefines.LOGGER.LogError("{0}, InnerException : {1}", argumentNullException.Message, argumentNullException.InnerException);
                    throw argumentNullException;
                }
            }
            finally
            {
            }
        }

        /// <summary>
        /// To detach attached C++ wrapper.<br />
        /// This method deleting C# wrapper and C++/CLI Managed and C++ (Native) in many cases.<br />
        /// This method is done when C++/CLI Managed is. Since it is released.
        /// </summary>
        /// <returns>Detached C++/CLI Managed objects.</returns>
        /// <exception cref="System.InvalidOperationException">
        /// m_managedCopyInfo is Null
        /// </exception>
        public Managed.CIwDALVINIACopyInfo Detach()
        {
            Managed.CIwDALVINIACopyInfo i_detachCopyInfo = null;

            try
            {
                // Detach returns the managed object and clears the field, so a second Detach
                // throws and a later Attach can succeed.
                if (null != m_managedCopyInfo)
                {

                    i_detachCopyInfo = m_managedCopyInfo;

                    m_managedCopyInfo = null;
                }
                else
                {
                    InvalidOperationException invalidOperationException = new InvalidOperationException();
                    CIwDefines.LOGGER.LogError("{0}, InnerException : {1}", invalidOperationException.Message, invalidOperationException.InnerException);
                    throw invalidOperationException;
                }
            }
            finally
            {
            }

            return i_detachCopyInfo;
        }

        /// <summary>
        /// This function determines whether the object attached with C++ wrapper is valid or not.<br />
        /// indicates that the object has most likely been used and discarded when it returns false.
        /// </summary>
        /// <returns>
        /// Valid        : True<br />
        /// Invalid      : False
        /// </returns>
        public Boolean IsValid()
        {
            Exception wrapperException = null;
            // false also remains if the engine call throws before assigning.
            Boolean isValid = false;

            try
            {
                this.verifyAccessThreadManaged();

                m_thread.Run(() =>
                {
                    try
                    {
                        // After Detach the managed field is null, so this call throws inside the
                        // delegate. The exception is captured instead of the method returning
                        // false.
                        isValid = m_managedCopyInfo.IsValid();
                    }
                    catch (Exception e)
                    {
                        CIwDefines.LOGGER.LogErrorException(e);
                        wrapperException = e;
                    }
                });

                // <!-- wrapperException verify
                CIwCommon.verifyWrapperException(wrapperException);
            }
            finally
            { }
            return isValid;
        }


        #endregion

        //===================================
        //
        //    Private
        //
        //===================================
        #region Method
        private void verifyAccessThreadManaged()
        {
            if (null == m_thread)
            {
                InvalidOperationException invalidOperationException = new InvalidOperationException();
                CIwDefines.LOGGER.LogError("{0}, InnerException : {1}", invalidOperationException.Message, invalidOperationException.InnerException);
                throw invalidOperationException;
            }
        }
        #endregion
    }
}
