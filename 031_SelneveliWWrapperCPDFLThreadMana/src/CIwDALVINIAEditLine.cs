// 
// @file CIwDALVINIAEditLine.cs
// @brief Content edit line class source file (Managed)
// 
// @attention - 
// 
// @date 2013/03/29 新規作成
// 
using System;
using System.Windows;
using Selnevel.iW.Wrapper.CPDFL;
using Selnevel.iW.Wrapper.CPDFL.Common;

namespace Selnevel.iW.Wrapper.CPDFL.ThreadManaged
{
    /// <summary>
    /// Content edit line class (Managed)
    /// @ingroup CPDFL_NATIVEAPI_WRAPPER_THREADMANAGED
    /// </summary>
    public class CIwDALVINIAEditLine : CIwDALVINIAEditObject
    {

        /// <summary>
        /// Edit line class on Concrete Native Program Layer
        /// </summary>
        private Selnevel.iW.Wrapper.CPDFL.Managed.CIwDALVINIAEditLine ManagedEditLine
        {
            // This uses the same 'as' cast as the other edit wrappers: it is null if the attached
            // object is not a managed edit line, and that failure is only seen inside the Run
            // delegates.
            get
            {
                return ManagedEditObject as Selnevel.iW.Wrapper.CPDFL.Managed.CIwDALVINIAEditLine;
            }
        }
        /// <summary>
        /// Constructor
        /// </summary>
        internal CIwDALVINIAEditLine()
            : base()
        {
        }


        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="i_attachEditLine">Edit line class on Concrete Native Program Layer</param>
        /// <param name="i_attachThread">Synchronous thread destination for which column operation has been carried out</param>
        public CIwDALVINIAEditLine(Selnevel.iW.Wrapper.CPDFL.Managed.CIwDALVINIAEditLine i_attachEditLine, CIwSynchronousThread i_attachThread)
        {
            // Both null checks run before Attach, so a rejected argument leaves this object
            // unattached and without a thread.
            try
            {
                Selnevel.iW.Wrapper.CPDFL.Managed.CIwDALVINIAEditObject tempManagedEditObject = null;

                //null確認

                if (i_attachEditLine == null)
                {
                    // The exception is logged before it is thrown; its InnerException is always
                    // null here.
                    ArgumentNullException tempException = new ArgumentNullException("i_attachEditLine");
                    CIwDefines.LOGGER.LogError("{0}, InnerException : {1}", tempException.Message, tempException.InnerException);
                    throw tempException;
                }
                if (i_attachThread == null)
                {
                    ArgumentNullException tempException = new ArgumentNullException("i_attachThread");
                    CIwDefines.LOGGER.LogError("{0}, InnerException : {1}", tempException.Message, tempException.InnerException);
                    throw tempException;
                }

                // The line is upcast to the base edit type that Attach expects; ManagedEditLine
                // casts it back.
                tempManagedEditObject = i_attachEditLine;

                Attach(tempManagedEditObject);

                // GetStartPosition and GetEndPosition run their managed calls through this thread,
                // so it must be stored.
                CIwThread = i_attachThread;
            }
            finally
            {
            }
        }


        /// <summary>
        /// Convert to string
        /// </summary>
        /// <returns>string</returns>
        public override string ToString()
        {
            return this.GetType().FullName;

        }


        /// <summary>
        /// Get the start point.
        /// </summary>
        /// <param name="o_startPositionX">X-coordinate</param>
        /// <param name="o_startPositionY">Y-coordinate</param>
        public void GetStartPosition(ref IW_DALVINIA_FIXED o_startPositionX, ref IW_DALVINIA_FIXED o_startPositionY)
        {
            // Ref parameters cannot be used inside an anonymous method, so the caller's values are
            // copied into locals that the delegate can capture. Their incoming values are what the
            // managed call receives.
            System.Exception wrapperException = null;
            IW_DALVINIA_FIXED startPositionX = o_startPositionX;
            IW_DALVINIA_FIXED startPositionY = o_startPositionY;

            try
            {
                verifyAccessThreadManaged();
                CIwThread.Run(delegate()
                {
                    try
                    {
                        // The managed call overwrites the captured locals in place.
                        ManagedEditLine.GetStartPosition(ref startPositionX, ref startPositionY);
                    }
                    catch (Exception tempException)
                    {
                        CIwDefines.LOGGER.LogErrorException(tempException);
                        wrapperException = tempException;
                    }
                });
                // The caller's ref variables are assigned only after verifyWrapperException
                // returns, so the results are copied back only once this check has passed.
                CIwCommon.verifyWrapperException(wrapperException);
                o_startPositionX = startPositionX;
                o_startPositionY = startPositionY;
            }
            finally
            {
            }
        }


        /// <summary>
        /// Get the end point.
        /// </summary>
        /// <param name="o_endPositionX">X-coordinate</param>
        /// <param name="o_endPositionY">Y-coordinate</param>
        public void GetEndPosition(ref IW_DALVINIA_FIXED o_endPositionX, ref IW_DALVINIA_FIXED o_endPositionY)
        {
            // This uses the same copy-in and copy-out pattern as GetStartPosition, because the ref
            // parameters cannot be captured by the delegate.
            System.Exception wrapperException = null;
            IW_DALVINIA_FIXED endPositionX = o_endPositionX;
            IW_DALVINIA_FIXED endPositionY = o_endPositionY;

            try
            {
                verifyAccessThreadManaged();
                CIwThread.Run(delegate()
                {
                    try
                    {
                        ManagedEditLine.GetEndPosition(ref endPositionX, ref endPositionY);
                    }
                    catch (Exception tempException)
                    {
                        CIwDefines.LOGGER.LogErrorException(tempException);
                        wrapperException = tempException;
                    }
                });
                CIwCommon.verifyWrapperException(wrapperException);
                // These end coordinates are written back only after the exception check above has
                // returned.
                o_endPositionX = endPositionX;
                o_endPositionY = endPositionY;

            }
            finally
            {

            }
        }


    }
}
