// 
// @file CIwDALVINIAEditEllipse.cs
// @brief Managed Content edit ellipse class source file
// 
// @attention - 
// 
// @date 2013/03/29 新規作成
// 
using System;
using System.Windows;
using Selnevel.iW.Wrapper.CPDFL.Common;

namespace Selnevel.iW.Wrapper.CPDFL.ThreadManaged
{
    /// <summary>
    /// CIwDALVINIAEditEllipse class
    /// @ingroup DALVINIA_NATIVEAPI_WRAPPER_THREADMANAGED
    /// </summary>
    public class CIwDALVINIAEditEllipse : CIwDALVINIAEditObject
    {

        /// <summary>
        /// Constructor
        /// </summary>
        internal CIwDALVINIAEditEllipse()
            : base()
        {
        }


        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="i_attachEditEllipse">Edit ellipse class on Concrete Native Program Layer</param>
        /// <param name="i_attachThread">Synchronous thread destination for which column operation has been carried out</param>
        public CIwDALVINIAEditEllipse(Selnevel.iW.Wrapper.CPDFL.Managed.CIwDALVINIAEditEllipse i_attachEditEllipse, CIwSynchronousThread i_attachThread)
        {
            try
            {
                Selnevel.iW.Wrapper.CPDFL.Managed.CIwDALVINIAEditObject tempManagedEditObject = null;

                //null確認
                if (i_attachEditEllipse == null)
                {
                    // Both arguments are checked before Attach, so a null one is logged and thrown
                    // as ArgumentNullException and nothing is attached.
                    ArgumentNullException tempException = new ArgumentNullException("i_attachEditEllipse");
                    CIwDefines.LOGGER.LogError("{0}, InnerException : {1}", tempException.Message, tempException.InnerException);
                    throw tempException;
                }
                if (i_attachThread == null)
                {
                    ArgumentNullException tempException = new ArgumentNullException("i_attachThread");
                    CIwDefines.LOGGER.LogError("{0}, InnerException : {1}", tempException.Message, tempException.InnerException);
                    throw tempException;
                }

                tempManagedEditObject = i_attachEditEllipse;

                Attach(tempManagedEditObject);

                // The worker thread is stored after the ellipse edit object is attached.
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
            // Returns only the wrapper's type name, not any ellipse data. It does not go through
            // the worker thread.
            return this.GetType().FullName;

        }


    }
}
