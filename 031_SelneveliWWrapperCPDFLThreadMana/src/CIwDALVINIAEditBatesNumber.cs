// 
// @file CIwDALVINIAEditBatesNumber.cs
// @brief Managed content edit Bates Number class source file
// 
// @attention - 
// 
// @date 2013/03/27 New creation 
// 
using System;
using System.Windows;
using Selnevel.iW.Wrapper.CPDFL;
using Selnevel.iW.Wrapper.CPDFL.Common;

namespace Selnevel.iW.Wrapper.CPDFL.ThreadManaged
{
    /// <summary>
    /// Managed content edit Bates Number class
    /// @ingroup DALVINIA_NATIVEAPI_WRAPPER_THREADMANAGED
    /// </summary>
    public class CIwDALVINIAEditBatesNumber : CIwDALVINIAEditObject
    {

        /// <summary>
        /// Edit Bates Number class on Concrete Native Program Layer
        /// </summary>
        private Selnevel.iW.Wrapper.CPDFL.Managed.CIwDALVINIAEditBatesNumber ManagedEditBatesNumber
        {
            get
            {
                // Uses "as", so this is null when the attached object is not a Bates number edit
                // object. A call through it then throws NullReferenceException inside the worker
                // delegate, which is logged and rethrown like any other failure.
                return ManagedEditObject as Selnevel.iW.Wrapper.CPDFL.Managed.CIwDALVINIAEditBatesNumber;
            }
        }


        /// <summary>
        /// Constructor
        /// </summary>
        internal CIwDALVINIAEditBatesNumber()
            : base()
        {
        }


        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="i_attachEditBatesNumber">Edit Bates Number class on Concrete Native Program Layer</param>
        /// <param name="i_attachThread">Synchronous thread destination for which column operation has been carried out</param>
        public CIwDALVINIAEditBatesNumber(Selnevel.iW.Wrapper.CPDFL.Managed.CIwDALVINIAEditBatesNumber i_attachEditBatesNumber, CIwSynchronousThread i_attachThread)
        {
            try
            {
                Selnevel.iW.Wrapper.CPDFL.Managed.CIwDALVINIAEditObject tempManagedEditObject = null;

                //null確認

                if (i_attachEditBatesNumber == null)
                {
                    // Both arguments are checked before Attach, so a null one is logged and thrown
                    // as ArgumentNullException with nothing attached.
                    ArgumentNullException tempException = new ArgumentNullException("i_attachEditBatesNumber");
                    CIwDefines.LOGGER.LogError("{0}, InnerException : {1}", tempException.Message, tempException.InnerException);
                    throw tempException;
                }
                if (i_attachThread == null)
                {
                    ArgumentNullException tempException = new ArgumentNullException("i_attachThread");
                    CIwDefines.LOGGER.LogError("{0}, InnerException : {1}", tempException.Message, tempException.InnerException);
                    throw tempException;
                }


                tempManagedEditObject = i_attachEditBatesNumber;
                Attach(tempManagedEditObject);
                // Every later call through this wrapper is queued on this thread.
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
        /// Get Contents edit class.
        /// </summary>
        /// <param name="io_patternMatchingOption">[IN]pattern matching option / [OUT]pattern matching option</param>
        /// <returns>Contents edit class</returns>
        public CIwDALVINIAContentsEditor GetContentsEditor(ref IwPatternMatchingOption io_patternMatchingOption)
        {
            System.Exception wrapperException = null;
            CIwDALVINIAContentsEditor returnContentsEditor = null;
            // Checked conversion: a negative option, such as (IwPatternMatchingOption)(-1), throws
            // OverflowException here before anything reaches the worker thread.
            uint patternMatchingOption = checked((uint)(int)io_patternMatchingOption);

            try
            {
                verifyAccessThreadManaged();
                // The delegate runs on the worker thread. Its exception is kept in
                // wrapperException rather than escaping there, and verifyWrapperException rethrows
                // it on the calling thread.
                CIwThread.Run(delegate()
                {
                    try
                    {
                        Selnevel.iW.Wrapper.CPDFL.Managed.CIwDALVINIAContentsEditor managedContentsEditor = null;
                        managedContentsEditor = ManagedEditBatesNumber.GetContentsEditor(ref patternMatchingOption);
                        // The new editor is bound to the same worker thread, so its calls are
                        // queued with this object's calls.
                        returnContentsEditor = new CIwDALVINIAContentsEditor(managedContentsEditor, CIwThread);
                    }
                    catch (Exception tempException)
                    {
                        CIwDefines.LOGGER.LogErrorException(tempException);
                        wrapperException = tempException;
                    }
                });
                CIwCommon.verifyWrapperException(wrapperException);
                // Written back only after the check, so on failure the caller's option is
                // unchanged. A returned value above int.MaxValue, such as 0x80000000, throws
                // OverflowException.
                io_patternMatchingOption = (IwPatternMatchingOption)checked((int)patternMatchingOption);
            }
            finally
            {
            }
            return returnContentsEditor;
        }
    }
}
