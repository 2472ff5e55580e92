// 
// @file CIwDALVINIAEditImage.cs
// @brief Managed Content edit image class source file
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
    /// Managed content edit image class
    /// @ingroup DALVINIA_NATIVEAPI_WRAPPER_THREADMANAGED
    /// </summary>
    public class CIwDALVINIAEditImage : CIwDALVINIAEditObject
    {

        /// <summary>
        /// Edit image class on Concrete Native Program Layer
        /// </summary>
        private Selnevel.iW.Wrapper.CPDFL.Managed.CIwDALVINIAEditImage ManagedEditImage
        {
            get
            {
                // Uses "as", so this is null when the attached object is not an image edit object.
                // A call through it then throws NullReferenceException inside the worker delegate,
                // which is logged and rethrown.
                return ManagedEditObject as Selnevel.iW.Wrapper.CPDFL.Managed.CIwDALVINIAEditImage;
            }
        }


        /// <summary>
        /// Constructor
        /// </summary>
        internal CIwDALVINIAEditImage()
            : base()
        {
        }


        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="i_attachEditImage">Edit image class on Concrete Native Program Layer</param>
        /// <param name="i_attachThread">Synchronous thread destination for which column operation has been carried out</param>
        public CIwDALVINIAEditImage(Selnevel.iW.Wrapper.CPDFL.Managed.CIwDALVINIAEditImage i_attachEditImage, CIwSynchronousThread i_attachThread)
        {
            try
            {
                Selnevel.iW.Wrapper.CPDFL.Managed.CIwDALVINIAEditObject tempManagedEditObject = null;
                //Null確認

                if (i_attachEditImage == null)
                {
                    // Both arguments are checked before Attach, so a null one is logged and thrown
                    // as ArgumentNullException with nothing attached.
                    ArgumentNullException tempException = new ArgumentNullException("i_attachEditImage");
                    CIwDefines.LOGGER.LogError("{0}, InnerException : {1}", tempException.Message, tempException.InnerException);
                    throw tempException;

                }
                if (i_attachThread == null)
                {
                    ArgumentNullException tempException = new ArgumentNullException("i_attachThread");
                    CIwDefines.LOGGER.LogError("{0}, InnerException : {1}", tempException.Message, tempException.InnerException);
                    throw tempException;

                }
                tempManagedEditObject = i_attachEditImage;

                Attach(tempManagedEditObject);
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
        /// Get resource name.
        /// </summary>
        /// <returns>resource name</returns>
        public String GetResourceName()
        {
            System.Exception wrapperException = null;
            // Replaced by whatever the image returns, including null, once the call succeeds. If
            // the call fails, it is never returned, because the exception is rethrown first.
            string returnGetResourceName = string.Empty;

            try
            {
                verifyAccessThreadManaged();
                // Runs on the worker thread. Its exception is stored in wrapperException because
                // it cannot propagate back across threads, and it is rethrown by
                // verifyWrapperException.
                CIwThread.Run(delegate()
                {
                    try
                    {
                        returnGetResourceName = ManagedEditImage.GetResourceName();

                    }
                    catch (Exception tempException)
                    {
                        CIwDefines.LOGGER.LogErrorException(tempException);
                        wrapperException = tempException;
                    }
                });
                CIwCommon.verifyWrapperException(wrapperException);
            }
            finally
            {

            }
            return returnGetResourceName;
        }
    }
}
