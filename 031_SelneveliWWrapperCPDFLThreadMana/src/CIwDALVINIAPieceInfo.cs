/*
 * Gives thread-bound access to a managed piece-info object that stores byte data under string keys
 * and also holds Bates-number data. The public constructor checks both arguments, attaches the
 * managed object and then stores the thread. The internal parameterless constructor leaves both
 * empty, and because m_thread has no other setter, every accessor on such an instance fails in
 * verifyAccessThreadManaged. Each accessor runs its one managed call in a delegate on
 * m_thread.Run, catches and logs any exception there, and hands it to
 * CIwCommon.verifyWrapperException afterwards. The ref overloads of GetData copy the caller's
 * value into a local, let the delegate fill it and copy it back only after that check.
 */
using System;

namespace Selnevel.iW.Wrapper.CPDFL.ThreadManaged
{
    /// <summary>
    /// Piece Information
    /// </summary>
    public class CIwDALVINIAPieceInfo
    {
        /// <summary>
        /// Null until Attach and again after Detach. Attach will not replace a non-null value.
        /// </summary>
        private Managed.CIwDALVINIAPieceInfo m_managedPieceInfo;
 
        /// <summary>
        /// Assigned only in the public constructor and never cleared. Detach leaves it in place.
        /// </summary>
        private CIwSynchronousThread m_thread;

        #region Constructor and Destructor

        /// <summary>
        /// Leaves both fields null. Attach can still supply a managed object later, but the thread
        /// cannot be set, so every accessor throws InvalidOperationException.
        /// </summary>
        internal CIwDALVINIAPieceInfo()
        {
        }
 
        public CIwDALVINIAPieceInfo(Managed.CIwDALVINIAPieceInfo i_attachPieceInfo, CIwSynchronousThread i_attachThread)
        {
            try
            {
                #region Entering Check.

                if (null == i_attachPieceInfo)
                {
                    var exception = new ArgumentNullException("i_attachPieceInfo");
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

                // Attach runs before the thread is stored. On a fresh instance the slot is empty
                // and the argument is non-null, so Attach cannot throw here.
                Attach(i_attachPieceInfo);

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
 
        public void Attach(Managed.CIwDALVINIAPieceInfo i_attachPieceInfo)
        {
            try
            {
                #region Entering Check.

                if (null == i_attachPieceInfo)
                {
                    var exception = new ArgumentNullException("i_attachPieceInfo");
                    CIwDefines.LOGGER.LogError("{0}, InnerException : {1}", exception.Message, exception.InnerException);

                    throw exception;
                }

                // A second Attach without a Detach in between throws, and the first object stays
                // attached.
                if (null != m_managedPieceInfo)
                {
                    var exception = new InvalidOperationException();
                    CIwDefines.LOGGER.LogError("{0}, InnerException : {1}", exception.Message, exception.InnerException);

                    throw exception;
                }

                #endregion

                m_managedPieceInfo = i_attachPieceInfo;
            }
            finally
            {

            }
        }

        public Managed.CIwDALVINIAPieceInfo Detach()
        {
            Managed.CIwDALVINIAPieceInfo returnDetachObject = null;

            try
            {
                #region Entering Check.

                // Calling Detach on an empty slot throws. For example, Detach twice in a row
                // throws on the second call.
                if (null == m_managedPieceInfo)
                {
                    var exception = new InvalidOperationException();
                    CIwDefines.LOGGER.LogError("{0}, InnerException : {1}", exception.Message, exception.InnerException);

                    throw exception;
                }

                #endregion

                returnDetachObject = m_managedPieceInfo;
                // Emptying the slot lets Attach accept a new object. Accessors still pass the
                // thread check afterwards and reach the managed field while it is null, and the
                // resulting exception is caught inside the delegate.
                m_managedPieceInfo = null;
            }
            finally
            {

            }

            return returnDetachObject;
        }

        public void GetData(String i_key, ref Byte[] o_outputData)
        {
            Exception wrapperException = null;
            // A ref parameter cannot be captured by an anonymous method, so the value travels
            // through this local and is copied back after the call.
            Byte[] outputData = o_outputData;
            try
            {
                verifyAccessThreadManaged();

                m_thread.Run(delegate
                {
                    try
                    {
                        // The managed call may replace outputData, and whatever it leaves there
                        // becomes the caller's array.
                        m_managedPieceInfo.GetData(i_key, ref outputData);
                    }
                    catch (Exception managedException)
                    {
                        CIwDefines.LOGGER.LogErrorException(managedException);
                        wrapperException = managedException;
                    }
                });
                CIwCommon.verifyWrapperException(wrapperException);
                // Runs only if verifyWrapperException returned. If it throws, the caller's
                // variable keeps its old value.
                o_outputData = outputData;
            }
            finally
            {
            }
        }

        public void GetData(ref Common.CIwBatesNumberData o_batesNumberData)
        {
            Exception wrapperException = null;
            Common.CIwBatesNumberData batesNumberData = o_batesNumberData;
            try
            {
                verifyAccessThreadManaged();

                // The caller's incoming object is discarded and a fresh CIwBatesNumberData is
                // handed to the managed call. For example, a caller passing object X gets back a
                // new object Y, and X is never read or modified here. Because this line comes
                // after the thread check, a missing thread leaves the caller's value untouched.
                batesNumberData = new Common.CIwBatesNumberData();

                m_thread.Run(delegate
                {
                    try
                    {
                        m_managedPieceInfo.GetData(ref batesNumberData);
                    }
                    catch (Exception managedException)
                    {
                        CIwDefines.LOGGER.LogErrorException(managedException);
                        wrapperException = managedException;
                    }
                });
                CIwCommon.verifyWrapperException(wrapperException);
                // Copied back only after the exception check returns, so on failure the caller
                // still holds its original object.
                o_batesNumberData = batesNumberData;
            }
            finally
            {
            }
        }

        public void SetData(String i_key, Byte[] i_inputData)
        {
            Exception wrapperException = null;
            try
            {
                // Throws InvalidOperationException when no thread was set, before anything is
                // stored.
                verifyAccessThreadManaged();

                m_thread.Run(delegate
                {
                    try
                    {
                        // The key and byte array go to the managed call as they are; null or empty
                        // values are not checked in this method.
                        m_managedPieceInfo.SetData(i_key, i_inputData);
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

        public void SetData(Common.CIwBatesNumberData i_batesNumberData)
        {
            Exception wrapperException = null;
            try
            {
                verifyAccessThreadManaged();

                m_thread.Run(delegate
                {
                    try
                    {
                        // The Bates-number object is passed through unchecked, null included.
                        m_managedPieceInfo.SetData(i_batesNumberData);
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

        public Boolean RemoveData(String i_key)
        {
            Exception wrapperException = null;
            // False until the delegate assigns the managed result, which is also what is returned
            // if the managed call threw and the check returned.
            Boolean returnRemoveData = false;
            try
            {
                verifyAccessThreadManaged();

                m_thread.Run(delegate
                {
                    try
                    {
                        returnRemoveData = m_managedPieceInfo.RemoveData(i_key);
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

            return returnRemoveData;
        }

        public Boolean IsKeyExist(String i_key)
        {
            Exception wrapperException = null;
            // False unless the delegate assigns the managed result.
            Boolean returnIsKeyExist = false;
            try
            {
                verifyAccessThreadManaged();

                m_thread.Run(delegate
                {
                    try
                    {
                        returnIsKeyExist = m_managedPieceInfo.IsKeyExist(i_key);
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

            return returnIsKeyExist;
        }

        #endregion

        #region protected function
        
        /// <summary>
        /// Guards every accessor. It checks only the thread, not whether a managed object is
        /// attached.
        /// </summary>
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
